using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs actions after a delay of game time, once or repeating, from an ordinary object of the
/// active scene, so a schedule ends with the scene that made it.
/// </summary>
public class ScheduleManager : MonoBehaviour
{
    private static ScheduleManager _instance;

    /// <summary>
    /// Runs action once after delay seconds; with repeat, again every interval seconds after that.
    /// </summary>
    public static void Schedule(Action action, float delay, bool repeat = false, float interval = 0f)
    {
        if (_instance == null)
        {
            _instance = new GameObject("[ScheduleManager]").AddComponent<ScheduleManager>();
        }
        _instance.StartCoroutine(Run(action, delay, repeat, interval));
    }

    private static IEnumerator Run(Action action, float delay, bool repeat, float interval)
    {
        yield return new WaitForSeconds(delay);
        action();
        while (repeat)
        {
            yield return new WaitForSeconds(interval);
            action();
        }
    }
}

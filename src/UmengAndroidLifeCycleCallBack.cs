/*
 * Persists across scenes and passes the app's pause, resume and quit events to Umeng.Analytics.
 */
using UnityEngine;

/// <summary>
/// 生命周期接收类
/// 用于接收activity生命周期方法
/// </summary>
public class UmengAndroidLifeCycleCallBack : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    /// <summary>
    /// Unity sends this on both pausing and resuming.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        //在此处调用pause/resume方法，这样无须再在activity中调用
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume();
        }
    }

    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}

// Stand-in for the Unity host's part, used by the example and the tests: frames, pointer input, focus, pause, scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Host
{
    /// <summary>Called with the scene's name after a load clears the old scene, to build the new scene's objects.</summary>
    public static Action<string> SceneBuilder { set { World.sceneBuilder = value; } }

    public static string ActiveScene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>Steps frames of the given length (60 per second by default) for that much game time.</summary>
    public static void Run(float seconds, float frame = 1f / 60)
    {
        for (float t = 0; t < seconds - 1e-4f; t += frame) World.Frame(frame);
    }

    /// <summary>Steps frames until the condition holds or the game time runs out; frames are paced in real time, for downloads.</summary>
    public static bool RunUntil(Func<bool> done, float seconds, float frame = 1f / 60)
    {
        for (float t = 0; t < seconds; t += frame)
        {
            if (done()) return true;
            World.Frame(frame);
            System.Threading.Thread.Sleep((int)(frame * 1000));
        }
        return done();
    }

    /// <summary>Builds the objects of a layout file into the active scene.</summary>
    public static List<GameObject> Load(string layoutFile) => Layout.Build(File.ReadAllLines(layoutFile), true);

    /// <summary>A tap on the active object at that path, through the scene's EventSystem.</summary>
    public static void Click(string path) => Click(Object(path));
    public static void Click(GameObject target)
    {
        if (EventSystem.current == null) return;
        var data = Pointer(target.transform.position);
        EventSystem.Execute<IPointerClickHandler>(EventSystem.Handler<IPointerClickHandler>(target), h => h.OnPointerClick(data));
    }

    /// <summary>A drag that starts on the object and ends at a world point, over a few frames.</summary>
    public static void Drag(string path, Vector3 toWorld, int steps = 5) => Drag(Object(path), toWorld, steps);
    public static void Drag(GameObject target, Vector3 toWorld, int steps = 5)
    {
        if (EventSystem.current == null) return;
        var cam = Camera.main;
        Vector2 from = cam.WorldToScreenPoint(target.transform.position), to = cam.WorldToScreenPoint(toWorld);
        var data = Pointer(target.transform.position);
        var handler = EventSystem.Handler<IDragHandler>(target);
        Input.button = true;
        for (int i = 1; i <= steps; i++)
        {
            var next = Vector2.Lerp(from, to, (float)i / steps);
            data.delta = next - data.position;
            data.position = next;
            Input.mousePosition = next;
            // As in Unity's input module, the drag begins on the first move, with that move's position and delta.
            if (i == 1) EventSystem.Execute<IBeginDragHandler>(EventSystem.Handler<IBeginDragHandler>(target), h => h.OnBeginDrag(data));
            data.dragging = true;
            EventSystem.Execute<IDragHandler>(handler, h => h.OnDrag(data));
            World.Frame(1f / 60);
        }
        Input.button = false;
        EventSystem.Execute<IEndDragHandler>(EventSystem.Handler<IEndDragHandler>(target), h => h.OnEndDrag(data));
        data.dragging = false;
    }

    static PointerEventData Pointer(Vector3 world)
    {
        Vector2 screen = Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(world) : Vector2.zero;
        Input.mousePosition = screen;
        return new PointerEventData(EventSystem.current) { position = screen, pressPosition = screen };
    }

    static GameObject Object(string path) => GameObject.Find(path) ?? throw new ArgumentException("no active object at " + path);

    /// <summary>Holds the pointer down at a screen point for one frame, as a touch that scripts poll.</summary>
    public static void Touch(Vector2 screen)
    {
        Input.mousePosition = screen;
        Input.button = true;
        World.Frame(1f / 60);
        Input.button = false;
    }

    public static void SetScreen(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
    }

    /// <summary>Delivers OnApplicationFocus, OnApplicationPause or OnApplicationQuit to every live script.</summary>
    public static void Focus(bool focus) => Send("OnApplicationFocus", focus);
    public static void Pause(bool pause) => Send("OnApplicationPause", pause);
    public static void Quit() => Send("OnApplicationQuit", null);
    static void Send(string message, object value)
    {
        foreach (var mb in World.AllComponents().OfType<MonoBehaviour>().ToList()) World.Call(mb, message, value == null ? null : new[] { value });
    }

    /// <summary>Delivers a 2D trigger message (Enter, Stay or Exit) to the scripts on an object.</summary>
    public static void Trigger(GameObject target, string phase, Collider2D other) =>
        target.SendMessage("OnTrigger" + phase + "2D", other);

    /// <summary>Destroys every object, persistent ones too, and drops timers, coroutines and the scene to load.</summary>
    public static void Clear()
    {
        World.Clear();
        World.sceneBuilder = null;
        UnityEngine.SceneManagement.SceneManager.SetActive("startAnimation");
        Time.time = 0;
        Application.isQuit = false;
        Application.lastOpenedURL = null;
        Debug.log.Clear();
    }
}

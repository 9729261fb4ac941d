// Stand-in for Unity's UI, events, event system and scene manager (UnityEngine.UI, .Events, .EventSystems, .SceneManagement, .Networking).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Runtime listeners, and the inspector's persistent ones (a method of a component, called with the owner).</summary>
    public abstract class UnityEventBase
    {
        internal List<(Component target, string method, Component arg)> persistent = new List<(Component, string, Component)>();
        internal void AddPersistent(Component target, string method, Component arg) => persistent.Add((target, method, arg));
        protected void InvokePersistent()
        {
            foreach (var (target, method, arg) in persistent.ToList())
                if (target && target is MonoBehaviour mb) World.Call(mb, method, new object[] { arg });
        }
        internal UnityEventBase CopyFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => (Map(p.target, map), p.method, Map(p.arg, map))).ToList();
            return copy;
        }
        static Component Map(Component c, Dictionary<object, object> map) => c != null && map.TryGetValue(c, out var m) ? (Component)m : c;
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            InvokePersistent();
            foreach (var l in listeners.ToList()) l();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (var l in listeners.ToList()) l(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
        public Vector2 delta;
        public bool dragging;
        public PointerEventData(EventSystem eventSystem) { }
    }

    /// <summary>Input reaches handlers only through an enabled EventSystem in the scene.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => World.AllComponents().OfType<EventSystem>().FirstOrDefault(e => e.enabled);

        /// <summary>The nearest object, this one or an ancestor, with an enabled handler of that kind.</summary>
        internal static GameObject Handler<T>(GameObject go)
        {
            for (var t = go?.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Any()) return t.gameObject;
            return null;
        }
        static IEnumerable<T> Handlers<T>(GameObject go) =>
            go.components.Where(c => !c.destroyed && (!(c is Behaviour b) || b.enabled)).OfType<T>();

        /// <summary>Sends to every enabled handler on that object; an exception is logged, not thrown.</summary>
        internal static void Execute<T>(GameObject go, Action<T> send)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (var h in Handlers<T>(go).ToList())
            {
                try { send(h); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// Any pointer button fires onClick here and the stub has no interactable flag; Unity's
        /// Button responds only to the left button and only while it is interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        public class ToggleEvent : Events.UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        bool m_isOn;
        /// <summary>Setting a new value fires onValueChanged; in a group, the others turn off.</summary>
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value) return;
                m_isOn = value;
                // Only toggles under the group's own transform are switched off here; Unity's
                // ToggleGroup switches off every toggle registered with it, wherever that toggle
                // sits in the hierarchy.
                if (value && group != null)
                    foreach (var other in group.transform.GetComponentsInChildren<Toggle>(true).Where(t => t != this && t.group == group && t.isOn))
                        other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            // A click on a toggle that is on and in a group leaves it on, as in Unity with
            // allowSwitchOff false; this stub's ToggleGroup has no setting to allow switching off.
            if (isActiveAndEnabled && !(isOn && group != null)) isOn = !isOn;
        }
    }

    public class ToggleGroup : MonoBehaviour { }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        /// <summary>Moves the content with the pointer along the enabled axes.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            // The raw screen delta moves the content with no bounds, elasticity or inertia;
            // Unity's ScrollRect converts the pointer into content space and limits the content by
            // its movement type.
            content.anchoredPosition = content.anchoredPosition + new Vector2(horizontal ? eventData.delta.x : 0, vertical ? eventData.delta.y : 0);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>A load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        static readonly string[] buildOrder = { "startAnimation", "Start", "chooselevel", "maingame" };
        static Scene active = new Scene { name = "startAnimation", buildIndex = 0 };
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => World.pendingScene = sceneName;
        internal static void SetActive(string name) => active = new Scene { name = name, buildIndex = Array.IndexOf(buildOrder, name) };
    }
}

namespace UnityEngine.Networking
{
    // The scripts name this namespace but call nothing in it: WWW serves their downloads.
    internal static class Unused { }
}

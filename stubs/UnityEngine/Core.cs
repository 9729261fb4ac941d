// Stand-in for Unity's object model: Object, GameObject, Component, MonoBehaviour, Transform and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_name = "";
        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && !Alive(this));
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (Alive(obj)) World.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)World.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)World.Clone(original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = (T)World.Clone(original, null);
            var t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate<Object>(original, position, rotation);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool persistent;
        internal bool template;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            template = World.buildingTemplate;
            // Every object gets a RectTransform here, where Unity gives a plain Transform to
            // anything that isn't UI. So a check that the transform is a RectTransform is true for
            // all objects.
            components.Add(new RectTransform { gameObjectField = this });
            if (!template) World.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => !destroyed && !template && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            var before = World.Live(this);
            activeSelfField = value;
            World.Changed(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectField = this;
            components.Add(c);
            if (live) World.Wake(c);
            return c;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();

        /// <summary>Calls every method of that name on this object's components, private ones too.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // This stub silently ignores a method name that no component has. Unity's default
            // SendMessage logs an error when nothing receives the message.
            foreach (var c in components.ToList())
            {
                if (c is MonoBehaviour mb) World.Call(mb, methodName, value == null ? null : new[] { value });
            }
        }

        /// <summary>Active objects only, by name or by a path from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var path = name.TrimStart('/');
                int cut = path.IndexOf('/');
                var root = World.roots.FirstOrDefault(g => g.live && g.name == path.Substring(0, cut));
                var t = root?.transform.Find(path.Substring(cut + 1));
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return World.AllObjects().FirstOrDefault(g => g.live && g.name == name);
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;
        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField.transform;
        public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
        public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }
        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectField.GetComponent(type);
        public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => gameObjectField.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        internal bool awoken, started;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && awoken && gameObject.live) World.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => m_enabled && gameObject.live;
    }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string methodName;
        internal object waitingOn;
        internal bool done;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this };
            World.coroutines.Add(co);
            World.Advance(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = World.Method(GetType(), methodName);
            var co = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
            co.methodName = methodName;
            return co;
        }
        public void StopAllCoroutines() { foreach (var co in World.coroutines.Where(c => c.owner == this)) co.done = true; }

        public void Invoke(string methodName, float time) => World.invokes.Add(new World.Invocation { owner = this, method = methodName, at = Time.time + time, interval = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => World.invokes.Add(new World.Invocation { owner = this, method = methodName, at = Time.time + time, interval = repeatRate });
        public void CancelInvoke() => World.invokes.RemoveAll(i => i.owner == (object)this);
        public void CancelInvoke(string methodName) => World.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform p) => SetParent(p, true);
        /// <summary>Keeps the world position, rotation and scale unless told otherwise.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            var before = World.Live(gameObject);
            if (parentField != null) parentField.children.Remove(this);
            else World.roots.Remove(gameObject);
            parentField = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.template) World.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            World.Changed(gameObject, before);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Transform root => parentField == null ? this : parentField.root;
        public int childCount => children.Count;
        public void SetAsLastSibling()
        {
            var list = parentField?.children;
            // A root object keeps its place here, while Unity moves it to the end of the scene's
            // list of roots.
            if (list == null) return;
            list.Remove(this);
            list.Add(this);
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>By name or path below this transform, inactive children too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);
        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
            set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public new T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            World.Tree(gameObject).Where(g => includeInactive || g.activeInHierarchy || g.template).SelectMany(g => g.GetComponents<T>()).ToArray();
        public new T GetComponentInParent<T>()
        {
            // This stub searches inactive ancestors too. Unity's GetComponentInParent, without
            // includeInactive, returns only components on active objects.
            for (var t = this; t != null; t = t.parentField)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    /// <summary>
    /// Every transform is a RectTransform. The anchored position is the local position: layouts are
    /// not computed, so the anchors and size are kept as they are set.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                var d = value - offsetMin;
                sizeDelta = sizeDelta - d;
                anchoredPosition = anchoredPosition + Vector2.Scale(d, Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                var d = value - offsetMax;
                sizeDelta = sizeDelta + d;
                anchoredPosition = anchoredPosition + Vector2.Scale(d, pivot);
            }
        }
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }

    /// <summary>The running game's objects, coroutines, timers and the frame loop.</summary>
    internal static class World
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static bool buildingTemplate;
        internal static string pendingScene;
        internal static Action<string> sceneBuilder;

        internal class Invocation { public MonoBehaviour owner; public string method; public float at, interval; }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var g in Tree(c.gameObject)) yield return g;
        }
        internal static List<GameObject> Live(GameObject root) => Tree(root).Where(g => g.live).ToList();
        /// <summary>Awakes or enables what a change made live, disables what it took out.</summary>
        internal static void Changed(GameObject root, List<GameObject> before)
        {
            var after = Live(root);
            foreach (var g in before.Except(after)) Deactivate(g);
            foreach (var g in after.Except(before)) Activate(g);
        }
        internal static IEnumerable<GameObject> AllObjects() => roots.ToList().SelectMany(Tree);
        internal static IEnumerable<Component> AllComponents() =>
            AllObjects().Where(g => g.live).SelectMany(g => g.components.Where(c => !c.destroyed).ToList());

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        /// <summary>Runs a message as Unity does: an exception is logged, not thrown.</summary>
        internal static object Call(MonoBehaviour mb, string name, object[] args = null)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            if (ps.Length == 0) args = null;
            else if (args == null || args.Length != ps.Length) args = ps.Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            try
            {
                var r = m.Invoke(mb, args);
                if (r is IEnumerator e && (name == "Start")) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return null;
        }

        internal static void Wake(Component c)
        {
            if (c is Behaviour b && !b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour mb)
                {
                    Call(mb, "Awake");
                    if (b.enabled && b.gameObject.live) Call(mb, "OnEnable");
                }
            }
        }
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                if (c is Behaviour b && !b.awoken) Wake(b);
                else if (c is MonoBehaviour mb && mb.enabled) Call(mb, "OnEnable");
            }
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Call(mb, "OnDisable");
            foreach (var co in coroutines.Where(co => co.owner.gameObject == go)) co.done = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Component comp && !(obj is Transform))
            {
                if (comp is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.live) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                return;
            }
            // Here a Transform passed to Destroy removes its whole GameObject. Unity refuses to
            // destroy a Transform, logs an error and leaves the object in place.
            var go = obj as GameObject ?? (obj as Transform)?.gameObject;
            if (go == null) { obj.destroyed = true; return; }
            var tree = Tree(go).ToList();
            foreach (var g in tree)
            {
                foreach (var c in g.components.ToList())
                {
                    if (c is MonoBehaviour mb && mb.awoken)
                    {
                        if (mb.enabled && g.live) Call(mb, "OnDisable");
                        Call(mb, "OnDestroy");
                    }
                }
            }
            foreach (var g in tree)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
            roots.Remove(go);
        }

        /// <summary>Deep copy of a tree: fields copied, references inside the tree pointed at the copies.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) throw new ArgumentException("Instantiate: the object to copy is null");
            var map = new Dictionary<object, object>();
            var copy = CopyTree(srcGo, map);
            copy.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (var g in Live(copy)) Activate(g);
            return (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var prev = buildingTemplate;
            buildingTemplate = false;
            var go = new GameObject(src.name) { tag = src.tag, activeSelfField = src.activeSelfField };
            buildingTemplate = prev;
            map[src] = go;
            var st = (RectTransform)src.transform;
            var dt = (RectTransform)go.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax; dt.pivot = st.pivot; dt.sizeDelta = st.sizeDelta;
            foreach (var c in src.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectField = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                roots.Remove(cc);
                cc.transform.parentField = dt;
                dt.children.Add(cc.transform);
            }
            return go;
        }
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.Name == "awoken" || f.Name == "started") continue;
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Object).Assembly)) continue;
                    // Lists, arrays and plain classes held in fields are shared with the original
                    // rather than duplicated as in Unity's serialized copy. Fields of types Unity
                    // wouldn't serialize are copied as well. Only references into the copied tree
                    // are redirected to their copies.
                    var v = f.GetValue(src);
                    if (v != null && map.TryGetValue(v, out var mapped)) v = mapped;
                    else if (v is Events.UnityEventBase ev) v = ev.CopyFor(map);
                    f.SetValue(dst, v);
                }
            }
        }

        internal static void Advance(Coroutine co)
        {
            if (co.done) return;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception ex) { co.done = true; Debug.LogException(ex); return; }
            var y = co.routine.Current;
            // Any other yielded value, null included, resumes on the next frame's coroutine pass.
            // Unity gives WaitForEndOfFrame and WaitForFixedUpdate their own points in the frame.
            if (y is WaitForSeconds w) co.waitingOn = Time.time + w.seconds;
            else if (y is IEnumerator e) co.waitingOn = co.owner.StartCoroutine(e);
            else co.waitingOn = y;
        }
        static bool Ready(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case float t: return Time.time >= t - 1e-5f;
                case Coroutine inner: return inner.done;
                case WWW www: return www.isDone;
                default: return true;
            }
        }

        /// <summary>One frame: Start, Update, coroutines, timers, LateUpdate, then destroys and a scene load.</summary>
        internal static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            var behaviours = AllComponents().OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b && b.isActiveAndEnabled)) Call(b, "Update");
            // Physics steps once a frame by the frame's delta, and this loop calls no FixedUpdate.
            // Unity steps physics, and calls FixedUpdate, on a fixed timestep independent of the
            // frame rate.
            foreach (var rb in AllComponents().OfType<Rigidbody2D>().ToList()) rb.Step(dt);
            foreach (var co in coroutines.ToList())
            {
                if (!co.owner || co.done) { co.done = true; continue; }
                if (Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var inv in invokes.Where(i => Time.time >= i.at - 1e-5f).ToList())
            {
                if (!inv.owner) { invokes.Remove(inv); continue; }
                if (inv.interval > 0) inv.at += inv.interval; else invokes.Remove(inv);
                Call(inv.owner, inv.method);
            }
            foreach (var b in behaviours.Where(b => b && b.isActiveAndEnabled)) Call(b, "LateUpdate");
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                foreach (var go in roots.Where(g => !g.persistent).ToList()) DestroyNow(go);
                SceneManagement.SceneManager.SetActive(name);
                sceneBuilder?.Invoke(name);
            }
        }

        internal static void Clear()
        {
            for (int i = 0; i < 3 && roots.Count > 0; i++)
                foreach (var go in roots.ToList()) DestroyNow(go);
            roots.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingScene = null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}

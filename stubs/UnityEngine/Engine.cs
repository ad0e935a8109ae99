// A stand-in for Unity: the player loop that a host drives, the life-cycle calls, coroutines,
// Instantiate's deep copy, scenes and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>What Unity's player does: the host registers scenes and resources and runs frames.</summary>
    public static class Engine
    {
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
        private static string pendingScene;
        private static AsyncOperation pendingOperation;

        public static string ActiveScene { get; private set; }

        /// <summary>Registers a scene by name: the action builds its GameObjects.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        /// <summary>Registers what Resources.Load returns for a path.</summary>
        public static void RegisterResource(string path, Func<Object> load) { resources[path] = load; }

        /// <summary>Forgets every object, scene, resource and coroutine: a new player.</summary>
        public static void Reset()
        {
            foreach (Object o in Object.live.ToList()) o.destroyed = true;
            Object.live.Clear(); pendingDestroy.Clear(); coroutines.Clear(); awoken.Clear(); started.Clear();
            scenes.Clear(); resources.Clear(); pendingScene = null; pendingOperation = null; ActiveScene = null;
            Time.time = 0; Time.deltaTime = 0; Application.targetFrameRate = -1;
            Input.Reset();
        }

        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (GameObject go in Object.live.OfType<GameObject>().Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
                if (!go.destroyed) go.destroyNow();
            ActiveScene = name;
            scenes[name]();
        }

        internal static void QueueScene(string name, AsyncOperation op) { pendingScene = name; pendingOperation = op; }

        /// <summary>Runs one frame of 1 / Application.targetFrameRate seconds where it is set, else of 1/60 s.</summary>
        public static void Frame() { Frame(Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f); }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, then destruction and scene loads.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            startPending();
            // FixedUpdate runs exactly once per Frame with the frame's deltaTime, whereas Unity
            // runs it zero or more times per frame on a fixed timestep.
            foreach (Behaviour b in behaviours()) if (b.isActiveAndEnabled) Invoke(b, "FixedUpdate");
            foreach (Behaviour b in behaviours()) if (b.isActiveAndEnabled && started.Contains(b)) Invoke(b, "Update");
            foreach (Coroutine c in coroutines.ToList()) c.step();
            coroutines.RemoveAll(c => c.done);
            foreach (Behaviour b in behaviours()) if (b.isActiveAndEnabled && started.Contains(b)) Invoke(b, "LateUpdate");
            // OnGUI runs only when the host sets Event.current or calls SendEvent, while Unity
            // calls it for layout and repaint events every frame.
            if (Event.current != null) SendEvent(Event.current);
            Input.EndFrame();
            foreach (Object o in pendingDestroy.ToList()) if (!o.destroyed) o.destroyNow();
            pendingDestroy.Clear();
            if (pendingOperation != null && pendingOperation.allowSceneActivation)
            {
                string name = pendingScene; AsyncOperation op = pendingOperation;
                pendingScene = null; pendingOperation = null;
                LoadScene(name);
                op.finish();
            }
        }

        /// <summary>Sends one GUI event through every OnGUI, as Unity does between frames.</summary>
        public static void SendEvent(Event e)
        {
            Event.current = e;
            startPending();
            foreach (Behaviour b in behaviours()) if (b.isActiveAndEnabled) Invoke(b, "OnGUI");
            Event.current = null;
        }

        /// <summary>Start comes before a behaviour's first Update or OnGUI.</summary>
        private static void startPending()
        {
            foreach (Behaviour b in behaviours()) if (!started.Contains(b) && b.isActiveAndEnabled) { started.Add(b); Invoke(b, "Start"); }
        }

        private static List<Behaviour> behaviours() { return Object.live.OfType<Behaviour>().Where(b => !b.destroyed).ToList(); }

        /// <summary>Calls a message method, public or not, as Unity does; an exception is logged and the frame goes on.</summary>
        internal static void Invoke(Component c, string method)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try
                {
                    object result = m.Invoke(c, null);
                    // Any message that returns an IEnumerator is started as a coroutine here;
                    // Unity does so only for messages such as Start, not for Awake or Update.
                    if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
                }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
                return;
            }
        }

        internal static void Awake(Component c)
        {
            if (!awoken.Add(c)) return;
            if (c is MonoBehaviour) Invoke(c, "Awake");
        }
        internal static void Enable(Component c)
        {
            if (c is Behaviour b && b.enabledFlag && !c.destroyed && c is MonoBehaviour) Invoke(c, "OnEnable");
        }
        internal static void Disable(Component c)
        {
            if (c is Behaviour b && b.enabledFlag && c is MonoBehaviour) Invoke(c, "OnDisable");
        }
        internal static void Destroyed(Component c)
        {
            if (c is MonoBehaviour && awoken.Contains(c)) Invoke(c, "OnDestroy");
            awoken.Remove(c); started.Remove(c);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToList())
            {
                if (active) { Awake(c); Enable(c); } else Disable(c);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active) ActivationChanged(child.gameObject, active);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.step();
            return c;
        }

        /// <summary>Instantiate: a deep copy of the tree, each field that points into the original pointing into the copy.</summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return (Object)shallowCopy(original);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = copyTree(source, null, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) copyFields(pair.Key, pair.Value, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Value is GameObject g && g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) { Awake(c); Enable(c); }
            return original is GameObject ? copy : (Object)map[original];
        }

        private static GameObject copyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name + (parent == null ? "(Clone)" : ""));
            copy.active = source.active; copy.layer = source.layer; copy.hideFlags = source.hideFlags;
            map[source] = copy;
            if (source.transform is RectTransform srt)
            {
                copy.AddComponent<RectTransform>();
                RectTransform crt = (RectTransform)copy.transform;
                crt.sizeDelta = srt.sizeDelta; crt.anchorMin = srt.anchorMin; crt.anchorMax = srt.anchorMax; crt.pivot = srt.pivot;
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null) { copy.transform.parentTransform = parent; parent.children.Add(copy.transform); }
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) copyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static void copyFields(object from, object to, Dictionary<object, object> map)
        {
            // Every instance field is copied, private and NonSerialized ones too, unlike Unity's
            // Instantiate, which copies only serialized fields and leaves the rest as the new
            // component's constructor sets them.
            foreach (FieldInfo f in fieldsOf(from.GetType(), typeof(Component)))
            {
                object value = f.GetValue(from);
                f.SetValue(to, copyValue(value, f.FieldType, map));
            }
        }

        /// <summary>The instance fields that a type declares and its bases up to, not including, stop (or Object).</summary>
        internal static IEnumerable<FieldInfo> fieldsOf(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        private static object copyValue(object value, Type type, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is UnityEvent ev) { UnityEvent copy = new UnityEvent(); copy.copyFrom(ev, o => map.TryGetValue(o, out object m) ? m : o); return copy; }
            if (value is string || value is Object || value is Delegate || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Array array && array.GetType().GetElementType().IsSubclassOf(typeof(Object)))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(copyValue(copy.GetValue(i), null, map), i);
                return copy;
            }
            if (value.GetType().IsValueType) return value;
            return shallowCopy(value, map);
        }

        private static object shallowCopy(object value, Dictionary<object, object> map = null)
        {
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(map == null ? item : copyValue(item, null, map));
                return copy;
            }
            // A value of a non-serializable type is shared by the original and the copy, where
            // Unity would not copy such a field at all.
            if (!value.GetType().IsSerializable && !(value is Object)) return value;
            (value as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            if (clone is ISerializationCallbackReceiver receiver)
            {
                // As Unity's Instantiate does, the copy is rebuilt from its serialized fields alone.
                foreach (FieldInfo f in fieldsOf(clone.GetType(), null)) if (f.IsNotSerialized) f.SetValue(clone, null);
                receiver.OnAfterDeserialize();
            }
            if (clone is Object o) { o.destroyed = false; Object.live.Add(o); typeof(Object).GetField("instanceId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, Object.nextInstanceId()); }
            return clone;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        private float waitUntil;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal void step()
        {
            if (done) return;
            if (owner == null || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (!ready()) return;
            waitingOn = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                waitingOn = current;
                if (current is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
            done = true;
        }

        private bool ready()
        {
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= waitUntil;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool finished;
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Progress is a fixed 0.9 until the load finishes, while Unity's rises from 0 as the scene
        /// loads.
        /// </summary>
        public float progress { get { return finished ? 1f : 0.9f; } }
        public bool isDone { get { return finished; } }
        internal void finish() { finished = true; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Func<Object> load) ? load() : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.QueueScene(sceneName, new AsyncOperation()); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.QueueScene(sceneName, op);
            return op;
        }
    }
}

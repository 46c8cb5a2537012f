// Stand-in for the Unity engine: the frame loop (lifecycle, coroutines, Invoke, destroys, scenes) and the host's entry points.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the start program (or a test) calls to play Unity's part.</summary>
    public static class EngineHost
    {
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        public static void Start(string firstScene, params Assembly[] scripts)
        {
            Engine.Reset();
            Engine.LoadSceneNow(firstScene);
            foreach (Assembly asm in scripts)
                foreach (Type type in asm.GetTypes())
                    foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!m.ContainsGenericParameters && m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                            Engine.Run(() => m.Invoke(null, null));
        }

        public static void Frame(float deltaTime) => Engine.Frame(deltaTime);

        public static void Press(GameObject target)
        {
            Transform t = target.transform;
            Camera cam = Camera.main;
            // UI objects (RectTransform) sit in screen pixels already, as on an overlay canvas.
            Input.position = t is RectTransform || cam == null ? t.position : cam.WorldToScreenPoint(t.position);
            Input.held = Input.down = true;
            Input.up = false;
            Engine.pressed = target;
        }

        public static void Release()
        {
            Input.held = false;
            Input.up = true;
            Engine.pressed = null;
        }

        public static GameObject[] Roots() => Engine.roots.Where(r => r).ToArray();
    }

    internal static class Engine
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly ConcurrentQueue<Action> completions = new ConcurrentQueue<Action>();
        internal static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
        internal static string pendingLoad;
        internal static string activeScene = "";
        internal static GameObject pressed;
        internal static int frame;
        static int building;
        static float fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Reset()
        {
            foreach (GameObject r in roots.ToArray()) DestroyNow(r);
            roots.Clear(); pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear(); sceneLoads.Clear();
            completions.Clear();
            pendingLoad = null; pressed = null; frame = 0; fixedTime = 0;
            Time.time = 0; Time.deltaTime = 0;
            Input.held = Input.up = Input.down = false;
        }

        internal static void Frame(float dt)
        {
            frame++;
            Time.deltaTime = dt;
            Time.time += dt;
            while (completions.TryDequeue(out Action done)) Run(done);

            if (pendingLoad != null)
            {
                string n = pendingLoad;
                pendingLoad = null;
                Run(() => LoadSceneNow(n));
            }
            // Async loads go one at a time, as Unity queues them.
            if (sceneLoads.Count > 0)
            {
                AsyncOperation op = sceneLoads[0];
                // Progress grows by a fixed 0.3 each frame, whatever the scene, where Unity's
                // follows real loading: a load queued before frame 1 reads 0.3, 0.6 and then 0.9
                // after frames 1 to 3, and its scene is built in frame 4 if activation is allowed.
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    sceneLoads.RemoveAt(0);
                    Run(() => LoadSceneNow(op.sceneName));
                    op.progress = 1;
                    op.isDone = true;
                }
                else op.progress = Math.Min(0.9f, op.progress + 0.3f);
            }

            Sweep();
            foreach (MonoBehaviour b in Live()) StartIfNeeded(b);

            fixedTime += dt;
            // FixedUpdate runs once for each whole fixed step in the accumulated time, with no
            // cap, where Unity limits the steps in one frame by Time.maximumDeltaTime; with dt
            // 0.05 and the 0.02 default, frames run 2, then 3, then 2 steps.
            while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                foreach (GameObject go in ActiveObjects())
                    foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) rb.Step(Time.fixedDeltaTime);
                Time.deltaTime = dt;
            }

            CallAll("Update");

            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.waitFrame < frame && co.Ready()) Step(co);

            foreach (var inv in invokes.ToArray())
            {
                if (!inv.owner) { invokes.Remove(inv); continue; }
                if (Time.time < inv.at) continue;
                invokes.Remove(inv);
                Call(inv.owner, inv.method);
            }

            CallAll("LateUpdate");

            Object[] dying = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in dying) DestroyNow(o);
            Input.up = Input.down = false;
        }

        internal static void Run(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            catch (Exception e) { Debug.LogError(e); }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            // A message such as Start declared to return IEnumerator is only invoked here and the
            // returned enumerator is dropped, so none of its body runs; Unity runs an IEnumerator
            // Start as a coroutine.
            if (m != null) Run(() => m.Invoke(b, null));
        }

        static void StartIfNeeded(MonoBehaviour b)
        {
            if (b.started || !b.isActiveAndEnabled || b.destroyed) return;
            b.started = true;
            Call(b, "Start");
        }

        static void CallAll(string name)
        {
            foreach (MonoBehaviour b in Live())
            {
                if (b.destroyed || !b.isActiveAndEnabled) continue;
                StartIfNeeded(b);
                Call(b, name);
            }
        }

        // Every object active in the hierarchy of the scene (and DontDestroyOnLoad), parents first.
        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            void Walk(GameObject go)
            {
                if (!go.activeSelf || go.destroyed) return;
                list.Add(go);
                foreach (Transform c in go.transform.children) Walk(c.gameObject);
            }
            foreach (GameObject r in roots) Walk(r);
            return list;
        }

        static List<MonoBehaviour> Live() =>
            ActiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.awoken && b.enabled).ToList();

        static bool InScene(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            return !t.gameObject.asset && !go.destroyed;
        }

        // Awake for behaviours of objects that have become active in the hierarchy (not during a scene build).
        internal static void Activate(GameObject go)
        {
            if (building == 0 && go.activeInHierarchy && InScene(go)) Awaken(go);
        }

        /// <summary>
        /// Only Awake is called here; OnEnable, which Unity calls right after each behaviour's
        /// Awake, is not.
        /// </summary>
        static void Awaken(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Awaken(child.gameObject);
        }

        static void Sweep()
        {
            if (building > 0) return;
            foreach (GameObject r in roots.ToArray())
                if (r.activeInHierarchy) Awaken(r);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            if (wasActive && !now) coroutines.RemoveAll(c => !c.owner || !c.owner.gameObject.activeInHierarchy);
        }

        internal static void RemoveRef<T>(List<T> list, T item)
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        /// <summary>
        /// No OnDisable or OnDestroy message reaches the destroyed behaviours, unlike Unity; a
        /// Transform passed on its own is left as it is, where Unity refuses it with an error.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.transform.parent != null) RemoveRef(go.transform.parent.children, go.transform);
                else RemoveRef(roots, go);
                MarkDestroyed(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                RemoveRef(c.gameObject.components, c);
                c.destroyed = true;
            }
            coroutines.RemoveAll(co => !co.owner);
            invokes.RemoveAll(inv => !inv.owner);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void LoadSceneNow(string name)
        {
            Action build = scenes[name];
            foreach (GameObject r in roots.ToArray())
                if (!r.keep) DestroyNow(r);
            activeScene = name;
            building++;
            try { build(); }
            finally { building--; }
            Sweep();
        }

        // Runs a coroutine until its next yield; a yielded IEnumerator runs nested.
        internal static void Step(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    IEnumerator e = co.stack.Peek();
                    if (!e.MoveNext()) { co.stack.Pop(); continue; }
                    object y = e.Current;
                    if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                    co.wait = y;
                    co.waitFrame = frame;
                    if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception ex) { Debug.LogError(ex); }
            co.done = true;
            coroutines.Remove(co);
        }

        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 pos, Quaternion rot) where T : Object
        {
            GameObject src = original is Component comp ? comp.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copies = new List<Component>();
            GameObject clone = CloneTree(src, map, copies);
            foreach (Component c in copies)
            {
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c), nv = Remap(v, map);
                        if (!ReferenceEquals(v, nv)) f.SetValue(c, nv);
                    }
                if (c is MonoBehaviour b) b.awoken = b.started = false;
            }
            clone.name = src.name + "(Clone)";
            Transform ct = clone.transform;
            ct.parentT = parent;
            if (parent != null) parent.children.Add(ct);
            else
            {
                roots.Add(clone);
                ct.localPosition = src.transform.position;
                ct.localRotation = src.transform.rotation;
            }
            if (placed) { ct.position = pos; ct.rotation = rot; }
            Activate(clone);
            return original is Component ? (T)map[original] : (T)(Object)clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> copies)
        {
            var go = (GameObject)src.CloneRaw();
            go.asset = go.keep = go.destroyed = false;
            go.components = new List<Component>();
            map[src] = go;
            foreach (Component c in src.components)
            {
                var cc = (Component)c.CloneRaw();
                map[c] = cc;
                go.components.Add(cc);
                copies.Add(cc);
            }
            go.transform = (Transform)map[src.transform];
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, map, copies);
            return go;
        }

        // References into the copied tree point at the copies; arrays and lists are copied too.
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : v;
            if (v is Array a && a.Rank == 1)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++)
                    if (copy.GetValue(i) is Object e) copy.SetValue(Remap(e, map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) copy.Add(e is Object ? Remap(e, map) : e);
                return copy;
            }
            return v;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int waitFrame;
        internal bool done;

        internal bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= resumeAt;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Yielding one runs it as a nested enumerator: it waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }
}

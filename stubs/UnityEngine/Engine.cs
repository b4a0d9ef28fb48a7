// Stand-in for the Unity engine's player loop. Stand-in-only API for the host and the tests:
// Engine.RegisterScene, Engine.Step (one frame of 0.02 s game time), Engine.Run(seconds),
// Engine.Tap / Engine.Key (input for one frame), Engine.Lookup (find without creating),
// Engine.UnitySendMessage (what an Android plug-in calls; delivered at the start of the next frame),
// Engine.Reset and Engine.QuitRequested.
// Frame order: messages, Start, FixedUpdate, WaitForFixedUpdate, Update, coroutines, Invoke, tweens,
// LateUpdate, WaitForEndOfFrame, destroys, scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame here advances game time by exactly 0.02 s and runs FixedUpdate exactly once.
        /// In Unity the frame time varies, and FixedUpdate runs zero or more times a frame to keep
        /// its own fixed step.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static long frame;
        internal static bool creatingAsset;
        internal static bool inFrame;
        static bool loading;
        static readonly List<Transform> roots = new List<Transform>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        // Start comes in the order the behaviours were enabled, as in Unity.
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(double at, Object obj)> destroys = new List<(double, Object)>();
        static readonly List<(double at, MonoBehaviour mb, string method)> invokes = new List<(double, MonoBehaviour, string)>();
        static readonly Queue<(string obj, string method, string msg)> messages = new Queue<(string, string, string)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static string sceneToLoad;

        /// <summary>Runs after the Update phase of every frame (the tween library hooks in here).</summary>
        public static event Action AfterUpdate;
        public static bool QuitRequested { get; internal set; }
        /// <summary>Exceptions the scripts threw, logged and passed over as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string ActiveScene { get; private set; }

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void LoadFirstScene(string name) { LoadScene(name); }

        public static void UnitySendMessage(string objectName, string method, string message)
        {
            lock (messages) messages.Enqueue((objectName, method, message));
        }

        public static void Tap()
        {
            Input.touches = 1;
            Input.mouseDown = true;
            Step();
        }

        public static void Key(KeyCode key)
        {
            Input.keyDown = key;
            Step();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>
        /// Finds the object at a hierarchy path, or null; creates nothing. "Name[2]" is the third of
        /// the children so named.
        /// </summary>
        public static GameObject Lookup(string path)
        {
            string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            foreach (Transform root in roots.ToArray())
            {
                if (root.name != parts[0] || root.destroyed) continue;
                Transform t = root;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    string name = parts[i];
                    int nth = 0;
                    int open = name.LastIndexOf('[');
                    if (name.EndsWith("]") && open > 0 && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out nth)) name = name.Substring(0, open);
                    t = t.children.FindAll(c => c.name == name && !c.destroyed).ElementAtOrDefault(nth);
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (Transform root in roots.ToArray()) Collect(root, list);
            return list;
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            if (t.destroyed) return;
            list.Add(t.gameObject);
            foreach (Transform c in t.children.ToArray()) Collect(c, list);
        }

        /// <summary>Destroys every object and forgets all frames, scenes' objects and messages.</summary>
        public static void Reset()
        {
            foreach (GameObject go in SceneObjects())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            roots.Clear();
            behaviours.Clear();
            pendingAwake.Clear();
            startQueue.Clear();
            coroutines.Clear();
            destroys.Clear();
            invokes.Clear();
            lock (messages) messages.Clear();
            sceneToLoad = null;
            QuitRequested = false;
            Errors.Clear();
            frame = 0;
            Input.Clear();
            Resources.Clear();
        }

        public static void Step()
        {
            inFrame = true;
            frame++;
            (string obj, string method, string msg)[] pending;
            lock (messages) { pending = messages.ToArray(); messages.Clear(); }
            foreach (var m in pending)
            {
                // A message for an object that is not found is dropped silently here. Unity logs
                // an error for it.
                GameObject target = Lookup(m.obj);
                if (target != null) target.SendMessage(m.method, m.msg);
            }

            foreach (MonoBehaviour mb in startQueue.ToArray())
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            startQueue.RemoveAll(mb => mb.started || mb.destroyed);
            foreach (MonoBehaviour mb in Live()) if (mb.started && Runs(mb)) Call(mb, "FixedUpdate");
            ResumeCoroutines(c => c.wait is WaitForFixedUpdate);
            foreach (MonoBehaviour mb in Live()) if (mb.started && Runs(mb)) Call(mb, "Update");
            ResumeCoroutines(Ready);
            foreach (var inv in invokes.ToArray())
            {
                if (Time.timeAsDouble + 1e-6 < inv.at) continue;
                invokes.Remove(inv);
                // If the named method does not exist, Call returns without a word. Unity logs that
                // the invoked method couldn't be called.
                if (!inv.mb.destroyed) Call(inv.mb, inv.method);
            }
            AfterUpdate?.Invoke();
            foreach (MonoBehaviour mb in Live()) if (mb.started && Runs(mb)) Call(mb, "LateUpdate");
            ResumeCoroutines(c => c.wait is WaitForEndOfFrame);
            Input.Clear();
            inFrame = false;

            foreach (var d in destroys.ToArray())
            {
                if (Time.timeAsDouble + 1e-6 < d.at) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }
        static List<MonoBehaviour> Live() { behaviours.RemoveAll(b => b.destroyed); return new List<MonoBehaviour>(behaviours); }

        internal static void RequestScene(string name)
        {
            // Unity only logs this message as an error and leaves the current scene running. Here
            // it is thrown to the caller.
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            sceneToLoad = name;
        }

        static void LoadScene(string name)
        {
            foreach (Transform root in roots.ToArray())
                if (!root.gameObject.kept) DestroyNow(root.gameObject);
            ActiveScene = name;
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            var awake = new List<MonoBehaviour>(pendingAwake);
            pendingAwake.Clear();
            foreach (MonoBehaviour mb in awake) Wake(mb);
        }

        internal static void AddRoot(Transform t) { if (!roots.Contains(t)) roots.Add(t); }
        internal static void RemoveRoot(Transform t) { roots.Remove(t); }
        internal static bool IsRoot(Transform t) { return roots.Contains(t); }

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy) return;
            if (loading) pendingAwake.Add(mb);
            else Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        internal static void WakeInactive(MonoBehaviour mb)
        {
            if (loading || mb.awoken || mb.gameObject.isAsset) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void Enable(MonoBehaviour mb)
        {
            Call(mb, "OnEnable");
            if (!mb.started && !startQueue.Contains(mb)) startQueue.Add(mb);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            var list = new List<GameObject>();
            Collect(go.transform, list);
            foreach (GameObject g in list)
            {
                if (active && !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (active)
                    {
                        if (!mb.awoken) { if (loading) { if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb); } else Wake(mb); }
                        else if (mb.enabled) Enable(mb);
                    }
                    else
                    {
                        StopCoroutines(mb);
                        if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                    }
                }
            }
        }

        internal static void Call(MonoBehaviour mb, string method)
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                // Any method called here that returns an IEnumerator runs as a coroutine. Unity
                // allows this for Start and some event messages, but reports an error for Awake,
                // Update, FixedUpdate and LateUpdate.
                try { object r = m.Invoke(mb, null); if (r is IEnumerator e) StartCoroutine(mb, e); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return;
            }
        }

        internal static void SendToAll(string method)
        {
            foreach (MonoBehaviour mb in Live()) if (Runs(mb)) Call(mb, method);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add((Time.timeAsDouble + t, obj));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var list = new List<GameObject>();
                Collect(go.transform, list);
                foreach (GameObject g in list)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed)
                        {
                            StopCoroutines(mb);
                            if (mb.awoken && mb.enabled && g.activeInHierarchy) Call(mb, "OnDisable");
                            if (mb.awoken) Call(mb, "OnDestroy");
                        }
                go.transform.Detach();
                foreach (GameObject g in list)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                comp.destroyed = true;
                // Any component is removed here, the Transform included. Unity refuses to destroy
                // a Transform and logs an error.
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        internal static void Invoke(MonoBehaviour mb, string method, float time)
        {
            invokes.Add((Time.timeAsDouble + time, mb, method));
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (c.owner == (object)mb) c.Stop();
        }

        static bool Ready(Coroutine c)
        {
            object w = c.wait;
            if (w is WaitForFixedUpdate || w is WaitForEndOfFrame) return false;
            if (w is WaitForSeconds ws) return Time.timeAsDouble + 1e-6 >= c.resumeAt;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (w is AsyncOperation op) return op.isDone;
            if (w is Coroutine other) return other.done;
            return true;
        }

        static void ResumeCoroutines(Predicate<Coroutine> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
                if (c.yieldedFrame == frame && !(c.wait is WaitForEndOfFrame)) continue;
                if (!ready(c)) continue;
                Advance(c);
                if (c.done) coroutines.Remove(c);
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { co.done = true; Debug.LogException(e); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.yieldedFrame = inFrame ? frame : frame - 1;
                if (y is WaitForEndOfFrame && !inFrame) co.yieldedFrame = frame;
                if (y is WaitForSeconds ws) co.resumeAt = Time.timeAsDouble + ws.seconds;
                return;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal bool done;
        internal long yieldedFrame;
        internal double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
        internal void Stop() { done = true; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Every operation here is done from the start, so a coroutine that yields one resumes on
        /// the next frame. Unity's operations, such as async scene loads, take frames to finish.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }
}

// Stands in for the Unity player loop: scene load, the messages Unity sends to scripts (Awake, OnEnable,
// Start, Update, FixedUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit), coroutines,
// simulated Time, end-of-frame Destroy, and the game-loop queue that the other stand-ins deliver on.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int waitFrame;
        internal float waitUntil;
        internal bool done;
    }

    public static class Player
    {
        /// <summary>
        /// Every frame advances time by exactly this amount, whereas Unity's frame time varies.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        static List<Behaviour> behaviours = new List<Behaviour>();
        static List<Behaviour> pendingStart = new List<Behaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();
        static List<Task> pendingIO = new List<Task>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool running;
        internal static bool inFixedStep;
        internal static bool paused;
        internal static float time, fixedTime, realtime;
        internal static int frameCount;

        /// <summary>Errors logged by the game (exceptions in messages and coroutines, Debug.LogError).</summary>
        public static List<string> Errors = new List<string>();
        public static bool QuitRequested { get; private set; }
        public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

        /// <summary>Ends the scene and gives every static of the game and the stand-ins its first value, as a new process would.</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToArray()) MarkDestroyed(root);
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var asmName = asm.GetName().Name;
                if (asmName != "Game" && asmName != "Stubs") continue;
                foreach (var type in asm.GetTypes())
                {
                    if (type.ContainsGenericParameters) continue;
                    var fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
                    if (fields.Length == 0) continue;
                    foreach (var f in fields) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    if (type.TypeInitializer == null) continue;
                    var rerun = new System.Reflection.Emit.DynamicMethod("cctor", null, null, type.Module, true);
                    var il = rerun.GetILGenerator();
                    il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
                    il.Emit(System.Reflection.Emit.OpCodes.Ret);
                    rerun.Invoke(null, null);
                }
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>The scene is built: deserialization callbacks, then Awake and OnEnable for every active object.</summary>
        public static void Load()
        {
            running = true;
            foreach (var root in roots.ToArray()) Deserialized(root);
            foreach (var root in roots.ToArray()) Activate(root);
        }

        internal static void Deserialized(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
            foreach (var child in go.transform.children.ToArray()) Deserialized(child.gameObject);
        }

        public static void Invoke(Action action) { actions.Enqueue(action); }

        public static void Track(Task task) { lock (pendingIO) pendingIO.Add(task); }

        public static void Run(float seconds)
        {
            if (paused) { realtime += seconds; return; }
            // The span is rounded to whole frames, so Run(0.05f) runs 2 frames (0.05 / 0.0333 =
            // 1.5, rounded to 2) and Run(0.01f) runs none.
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            WaitForIO();
            frameCount++;
            time += FrameTime;
            realtime += FrameTime;
            Input.BeginFrame();

            while (fixedTime + Time.fixedDeltaTime <= time + 1e-5f)
            {
                fixedTime += Time.fixedDeltaTime;
                inFixedStep = true;
                foreach (var b in Live()) Send(b, "FixedUpdate");
                Resume(c => c.wait is WaitForFixedUpdate);
                inFixedStep = false;
            }

            RunStarts();
            while (actions.TryDequeue(out var action)) Guard(action);
            foreach (var b in Live()) Send(b, "Update");
            Resume(c => c.wait == null ? c.waitFrame < frameCount
                : c.wait is WaitForSeconds ? time >= c.waitUntil - 1e-5f
                : c.wait is Coroutine inner ? inner.done
                : c.wait is WWW www ? www.isDone
                : false);
            Resume(c => c.wait is WaitForEndOfFrame);
            Input.EndFrame();
            DestroyQueued();
        }

        static void WaitForIO()
        {
            Task[] tasks;
            lock (pendingIO) { tasks = pendingIO.ToArray(); pendingIO.Clear(); }
            if (tasks.Length == 0) return;
            try { Task.WaitAll(tasks, TimeSpan.FromSeconds(15)); } catch (AggregateException) { }
            lock (pendingIO) pendingIO.AddRange(tasks.Where(t => !t.IsCompleted));
        }

        public static void Pause(bool pause)
        {
            paused = pause;
            foreach (var b in Live()) Send(b, "OnApplicationPause", pause);
        }

        public static void Quit()
        {
            if (QuitRequested) return;
            foreach (var b in Live()) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>GameObject at a path of names joined by '/', from a scene root; active matches come first.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            IEnumerable<GameObject> level = roots.ToArray();
            GameObject found = null;
            foreach (var part in parts)
            {
                var matches = level.Where(g => g.name == part).ToList();
                found = matches.FirstOrDefault(g => g.activeInHierarchy) ?? matches.FirstOrDefault();
                if (found == null) return null;
                level = found.transform.children.Select(t => t.gameObject).ToArray();
            }
            return found;
        }

        static IEnumerable<Behaviour> Live()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy) yield return b;
        }

        static void RunStarts()
        {
            while (true)
            {
                var ready = pendingStart.Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy).ToList();
                if (ready.Count == 0) break;
                foreach (var b in ready)
                {
                    pendingStart.Remove(b);
                    b.started = true;
                    Send(b, "Start");
                }
            }
            pendingStart.RemoveAll(b => b.destroyed);
        }

        internal static void ActiveChanged(GameObject go, bool now)
        {
            if (!running) return;
            if (now) Activate(go); else Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                Activate(go, c);
                if (!go.activeInHierarchy) return;
            }
            foreach (var child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Activate(GameObject go, Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                behaviours.Add(b);
                pendingStart.Add(b);
                Send(b, "Awake");
            }
            if (b.enabled && go.activeInHierarchy && !b.enableDelivered) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.enableDelivered = true;
            Send(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            b.enableDelivered = false;
            // Setting enabled to false ends the behaviour's coroutines here too, whereas Unity
            // keeps them running and stops them only when the GameObject is deactivated or the
            // behaviour is destroyed.
            coroutines.RemoveAll(c => c.owner == b);
            Send(b, "OnDisable");
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour m) StopCoroutines(m);
                if (c is Behaviour b && b.enableDelivered) Disable(b);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        static void DestroyQueued()
        {
            var queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var obj in queue)
            {
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    if (go.activeInHierarchy) Deactivate(go);
                    DestroyMessages(go);
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    else roots.Remove(go);
                    MarkDestroyed(go);
                }
                else if (obj is Component c)
                {
                    if (c is Behaviour b && b.enableDelivered) Disable(b);
                    if (c is Behaviour awake && awake.awoken) Send(awake, "OnDestroy");
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else obj.destroyed = true;
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void DestroyMessages(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
            foreach (var child in go.transform.children.ToArray()) DestroyMessages(child.gameObject);
        }

        static MethodInfo Message(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                if (m != null) break;
            }
            methods[(type, name)] = m;
            return m;
        }

        static void Send(Behaviour b, string name, params object[] args)
        {
            var m = Message(b.GetType(), name, args.Length);
            if (m != null) Guard(() => m.Invoke(b, args.Length == 0 ? null : args));
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner).ToArray()) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine co)
        {
            bool more = false;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); }
            if (!more || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            co.wait = co.routine.Current;
            co.waitFrame = frameCount;
            if (co.wait is WaitForSeconds w) co.waitUntil = time + w.seconds;
            else if (co.wait is IEnumerator nested) co.wait = StartCoroutine(co.owner, nested);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.enabled || !co.owner.gameObject.activeInHierarchy || !ready(co)) continue;
                Step(co);
                if (co.done) coroutines.Remove(co);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        static float fixedDelta = 0.02f;
        /// <summary>
        /// Time.time gives the frame time even inside FixedUpdate, while Unity gives the fixed-step
        /// time there.
        /// </summary>
        public static float time { get { return Player.time; } }
        public static float deltaTime { get { return Player.inFixedStep ? fixedDelta : Player.FrameTime; } }
        public static float fixedDeltaTime { get { return fixedDelta; } set { fixedDelta = value; } }
        /// <summary>
        /// Real time advances by one FrameTime per frame, and by the given seconds during a paused
        /// Run, not by the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return Player.realtime; } }
    }
}

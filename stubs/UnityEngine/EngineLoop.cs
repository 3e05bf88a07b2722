// Stand-in for the Unity engine's player loop: lifecycle messages, coroutines, Invoke, deferred Destroy, start-up methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class Invocation { public string method; public float at; }

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly HashSet<MonoBehaviour> s_Invokers = new HashSet<MonoBehaviour>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        /// <summary>Calls every [RuntimeInitializeOnLoadMethod] method of the assembly, as the player does at start.</summary>
        public static void Boot(Assembly assembly)
        {
            var methods = assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Select(m => new { m, a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() })
                .Where(x => x.a != null).OrderBy(x => x.a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad ? 0 : 1);
            foreach (var x in methods) Guard(() => x.m.Invoke(null, null));
        }

        /// <summary>Runs one frame: Start, Update, Invoke, coroutines, LateUpdate, end of frame, deferred destroys.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
                if (!mb.m_Started && mb.isActiveAndEnabled) { mb.m_Started = true; Call(mb, "Start", null); }
            // No FixedUpdate pass runs in this frame; Unity calls FixedUpdate on its fixed time
            // step before Update.
            foreach (MonoBehaviour mb in all) if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "Update", null);
            RunInvokes();
            StepCoroutines(false);
            foreach (MonoBehaviour mb in all) if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "LateUpdate", null);
            StepCoroutines(true);
            foreach (var d in s_DestroyQueue.ToArray())
                if (d.Value <= Time.time) { s_DestroyQueue.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
        }

        /// <summary>Sends a message (OnApplicationPause, OnApplicationQuit, ...) to every live behaviour.</summary>
        public static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (!mb.m_Destroyed) Call(mb, message, arg);
        }

        /// <summary>The root objects of the scene, in creation order.</summary>
        public static GameObject[] Roots() { return AllObjects().Where(g => g.transform.parent == null).ToArray(); }

        internal static IEnumerable<GameObject> AllObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToArray(); }
        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static MethodInfo Find(Type type, string name, bool withArg)
        {
            string key = type.FullName + ":" + name + ":" + withArg;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArg ? 1 : 0));
            s_Methods[key] = found;
            return found;
        }

        // Calls a message by name; a method with one parameter gets the argument. Returns what it returned.
        internal static object CallByName(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name, true) ?? Find(mb.GetType(), name, false);
            if (m == null) return null;
            object result = null;
            Guard(() => result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null));
            return result;
        }

        static void Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = (arg == null ? null : Find(mb.GetType(), name, true)) ?? Find(mb.GetType(), name, false);
            if (m == null) return;
            object result = null;
            Guard(() => result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null));
            // Any message that returns an IEnumerator starts a coroutine here, Update and
            // LateUpdate included; Unity runs Start as a coroutine but not Update.
            if (result is IEnumerator routine && mb.isActiveAndEnabled) StartCoroutine(mb, routine, name);
        }

        // Brings each object of the subtree to its current active state: Awake/OnEnable or OnDisable.
        internal static void UpdateActive(GameObject go)
        {
            if (go.m_Destroyed) return;
            bool now = go.activeInHierarchy;
            if (now != go.m_WasActive)
            {
                go.m_WasActive = now;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (now) Activate(c, true); else Deactivate(c);
                    if (go.activeInHierarchy != now) break;
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) UpdateActive(child.gameObject);
        }

        // A component whose Awake waited for its object to become active (built by the scene, or cloned)
        // gets placeholders for its unwired fields; one added to an active object at run time does not.
        internal static void Activate(Component c, bool scene)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                if (scene) Placeholders.Fill(mb);
                s_Behaviours.Add(mb);
                Call(mb, "Awake", null);
            }
            if (mb.m_Enabled && !mb.m_OnEnabled && mb.gameObject.activeInHierarchy && !mb.m_Destroyed)
            {
                mb.m_OnEnabled = true;
                Call(mb, "OnEnable", null);
            }
        }

        static void Deactivate(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            mb.StopAllCoroutines();
            if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, "OnDisable", null); }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_Enabled) Activate(mb, true);
            else if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, "OnDisable", null); }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                Transform parent = go.transform.parent;
                DestroyTree(go);
                if (parent != null) parent.m_Children.Remove(go.transform);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                Deactivate(c);
                if (c is MonoBehaviour mb && mb.m_Awoken) Call(mb, "OnDestroy", null);
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
                s_Behaviours.Remove(c as MonoBehaviour);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            if (go.m_Destroyed) return;
            if (go.m_WasActive) foreach (Component c in go.m_Components.ToArray()) Deactivate(c);
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); if (mb.m_Awoken) Call(mb, "OnDestroy", null); }
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) { c.m_Destroyed = true; s_Behaviours.Remove(c as MonoBehaviour); }
            s_Objects.Remove(go);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            owner.m_Coroutines.Add(c);
            s_Coroutines.Add(c);
            Run(c);
            return c;
        }

        internal static void Stopped(Coroutine c) { s_Coroutines.Remove(c); c.m_Owner.m_Coroutines.Remove(c); }

        // Advances the coroutine until it yields something it has to wait for.
        static void Run(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.Stop(); return; }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { c.Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                if (y is Coroutine sub && sub.m_Done) continue;
                c.m_Wait = y;
                c.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                object w = c.m_Wait;
                bool ready;
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= c.m_ResumeAt;
                else if (w is Coroutine sub) ready = sub.m_Done;
                else if (w != null && w.GetType().GetProperty("isDone") != null) ready = (bool)w.GetType().GetProperty("isDone").GetValue(w);
                else ready = Time.frameCount > c.m_WaitFrame;
                if (ready) { c.m_Wait = null; Run(c); }
            }
        }

        // ---------------------------------------------------------------- Invoke

        internal static void Invoking(MonoBehaviour mb) { s_Invokers.Add(mb); }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in s_Invokers.ToArray())
            {
                if (mb.m_Destroyed) { s_Invokers.Remove(mb); continue; }
                foreach (Invocation inv in mb.m_Invokes.ToArray())
                {
                    if (inv.at > Time.time || !mb.gameObject.activeInHierarchy) continue;
                    mb.m_Invokes.Remove(inv);
                    CallByName(mb, inv.method, null);
                }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_ResumeAt;
        internal bool m_Done;

        internal void Stop()
        {
            if (m_Done) return;
            m_Done = true;
            EngineLoop.Stopped(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Until;
        public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        public bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// Only 0 or 1 here; Unity reports progress in between while an operation runs.
        /// </summary>
        public float progress { get { return m_IsDone ? 1f : 0f; } }
    }
}

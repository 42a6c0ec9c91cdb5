// Stand-in for the Unity engine: the frame loop that Unity's player runs, the scene's roots, Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>The frame loop: the Player host and tests drive it with Step or Run.</summary>
    public static class PlayerLoop
    {
        /// <summary>
        /// Game time in Run always moves by exactly this much per frame, whereas Unity measures
        /// each frame's length on the real clock.
        /// </summary>
        public const float FrameTime = 1f / 30;

        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<MonoBehaviour> s_Updaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_LateUpdaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal sealed class Invocation
        {
            public readonly MonoBehaviour target; public readonly string method; public readonly float time;
            public Invocation(MonoBehaviour target, string method, float time) { this.target = target; this.method = method; this.time = time; }
        }

        public static int frameCount { get; private set; }

        /// <summary>One frame: pending Start calls, Update, due Invoke calls, coroutine steps, LateUpdate, deferred Destroy.</summary>
        public static void Step(float deltaSeconds)
        {
            frameCount++;
            Time.Advance(deltaSeconds);

            var starts = s_PendingStart.ToArray();
            s_PendingStart.Clear();
            foreach (var mb in starts)
            {
                mb.m_StartQueued = false;
                if (mb.m_Destroyed || mb.m_Started || !mb.m_EnableCalled) continue;
                mb.m_Started = true;
                if (Send(mb, "Start") is IEnumerator routine && mb.m_EnableCalled) mb.StartCoroutine(routine);
            }

            foreach (var mb in s_Updaters.ToArray())
                if (!mb.m_Destroyed && mb.m_EnableCalled && mb.m_Started) Send(mb, "Update");

            var due = s_Invokes.FindAll(i => i.time <= Time.time);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (var inv in due)
            {
                if (!s_Invokes.Remove(inv) || inv.target.m_Destroyed) continue;
                var m = FindMethod(inv.target.GetType(), inv.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.target, m);
            }

            foreach (var co in s_Coroutines.ToArray())
                if (!co.m_Done && co.m_StepFrame != frameCount && co.Ready) co.Step();
            s_Coroutines.RemoveAll(co => co.m_Done);

            foreach (var mb in s_LateUpdaters.ToArray())
                if (!mb.m_Destroyed && mb.m_EnableCalled && mb.m_Started) Send(mb, "LateUpdate");

            while (s_DestroyQueue.Count > 0)
            {
                var list = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            s_Updaters.RemoveAll(mb => mb.m_Destroyed);
            s_LateUpdaters.RemoveAll(mb => mb.m_Destroyed);
        }

        /// <summary>Runs frames of 1/30 s for that many seconds, paced on the real clock (network replies arrive meanwhile).
        /// Stops early when Application.Quit was called.</summary>
        public static void Run(float seconds)
        {
            var clock = Stopwatch.StartNew();
            // Run(1) gives 30 frames and Run(0) still gives one; when a frame runs slow, the sleep
            // is skipped to catch up, and deltaTime stays 1/30 instead of growing as it would in
            // Unity.
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 1; i <= frames && !Application.quitRequested; i++)
            {
                Step(FrameTime);
                double left = i * FrameTime - clock.Elapsed.TotalSeconds;
                if (left > 0) Thread.Sleep(TimeSpan.FromSeconds(left));
            }
        }

        /// <summary>At quit: OnApplicationQuit to every script, then every object in the scene is destroyed.</summary>
        public static void Shutdown()
        {
            foreach (var root in s_Roots.ToArray())
                foreach (var mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                    if (mb.m_Awoken) Send(mb, "OnApplicationQuit");
            foreach (var root in s_Roots.ToArray()) DestroyNow(root);
        }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause(paused) to every awake script.</summary>
        public static void Pause(bool paused)
        {
            foreach (var root in s_Roots.ToArray())
                foreach (var mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    MethodInfo m = null;
                    for (var t = mb.GetType(); t != null && m == null; t = t.BaseType)
                        m = t.GetMethod("OnApplicationPause", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
                    if (m == null || !mb.m_Awoken) continue;
                    try { m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, new object[] { paused }, null); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }

        /// <summary>Finds an object in the scene by name or by a path whose first part names a root object
        /// (as GameObject.Find takes it); with includeInactive, inactive objects are found too.</summary>
        public static GameObject Find(string path, bool includeInactive)
        {
            if (path == null) return null;
            path = path.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (var root in s_Roots.ToArray())
            {
                if (root.m_Destroyed) continue;
                if (slash < 0)
                {
                    var hit = FindByName(root.transform, path, includeInactive);
                    if (hit != null) return hit;
                }
                else if (root.name == path.Substring(0, slash))
                {
                    var hit = root.transform.Find(path.Substring(slash + 1));
                    if (hit != null) return hit.gameObject;
                }
            }
            return null;
        }

        static GameObject FindByName(Transform t, string name, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeSelf) return null;
            if (t.name == name) return t.gameObject;
            foreach (var child in t.m_Children)
            {
                var hit = FindByName(child, name, includeInactive);
                if (hit != null) return hit;
            }
            return null;
        }

        // ---- life cycle ----

        /// <summary>A script on a live object: Awake once, then OnEnable if enabled, and Start queued for the next frame.</summary>
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                if (FindMethod(mb.GetType(), "Update") != null) s_Updaters.Add(mb);
                if (FindMethod(mb.GetType(), "LateUpdate") != null) s_LateUpdaters.Add(mb);
                Send(mb, "Awake");
            }
            if (!mb.enabled || mb.m_EnableCalled || mb.m_Destroyed || !mb.gameObject.IsLive) return;
            mb.m_EnableCalled = true;
            Send(mb, "OnEnable");
            if (!mb.m_Started && !mb.m_StartQueued) { mb.m_StartQueued = true; s_PendingStart.Add(mb); }
        }

        internal static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.m_EnableCalled) return;
            mb.m_EnableCalled = false;
            Send(mb, "OnDisable");
        }

        /// <summary>The object went live (nowActive) or stopped being live: its subtree's scripts get
        /// Awake/OnEnable, or OnDisable with their coroutines stopped, as Unity does.</summary>
        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (nowActive)
                {
                    if (!go.IsLive) return;
                    Activate(mb);
                }
                else
                {
                    Deactivate(mb);
                    StopCoroutines(mb);
                }
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeSelf && child.m_Parent == go.transform) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in s_Coroutines)
                if ((object)co.m_Owner == mb) co.Stop();
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!s_DestroyQueue.Exists(o => ReferenceEquals(o, obj))) s_DestroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.IsLive) ActivationChanged(go, false);
                    SendDestroy(go);
                    go.transform.Detach();
                    MarkDestroyed(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject '" + t.name + "' instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) { Deactivate(mb); if (mb.m_Awoken) Send(mb, "OnDestroy"); Forget(mb); }
                    c.gameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void SendDestroy(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Send(mb, "OnDestroy");
            foreach (var child in go.transform.m_Children.ToArray()) SendDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (var c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour mb) Forget(mb);
            }
            foreach (var child in go.transform.m_Children) MarkDestroyed(child.gameObject);
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            s_Invokes.RemoveAll(i => (object)i.target == mb);
        }

        // ---- messages, found by name as Unity does (private, protected or public, no parameters) ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            s_Methods[(type, name)] = m;
            return m;
        }

        static object Send(MonoBehaviour mb, string message)
        {
            var m = FindMethod(mb.GetType(), message);
            return m == null ? null : Call(mb, m);
        }

        /// <summary>Calls a script's method; an exception is logged and the frame goes on.</summary>
        static object Call(MonoBehaviour mb, MethodInfo m)
        {
            try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }
    }

    public static class Time
    {
        /// <summary>
        /// realtimeSinceStartup counts from when the Time class is first set up, not from the start
        /// of the player as in Unity.
        /// </summary>
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        /// <summary>
        /// time grows only by the deltaSeconds handed to Step, so it stands still between calls;
        /// unlike Unity, there is no timeScale here.
        /// </summary>
        public static float time { get; private set; }
        public static float deltaTime { get; private set; } = PlayerLoop.FrameTime;
        public static float smoothDeltaTime { get; private set; } = PlayerLoop.FrameTime;
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;
        public static int frameCount => PlayerLoop.frameCount;

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
            smoothDeltaTime = smoothDeltaTime * 0.8f + dt * 0.2f;
        }
    }
}

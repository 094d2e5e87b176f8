// Stand-in for the Unity engine (UnityEngine): the host-facing Engine and the world it runs (scene, frames, life cycle, invokes, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static bool BuildingPrefabs;
        public static Action<string> Log = Console.WriteLine;

        /// <summary>
        /// Each Step advances the clock by exactly one sixtieth of a second (scaled by timeScale
        /// for time), so frame timing here is fixed, while Unity measures each frame's real
        /// duration.
        /// </summary>
        internal const float Frame = 1f / 60f;
        internal const float FixedStep = 0.02f;
        const double Eps = 1e-5;

        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();

        static bool building;
        internal static int loadedLevel;
        internal static int pendingLevel = -1;
        internal static int frameCount;
        internal static double time, realtime;
        static double fixedClock;
        internal static float timeScale = 1f;
        internal static bool inFixedStep;

        static Vector2[] fingers = new Vector2[0];
        static Vector2[] lastFingers = new Vector2[0];
        internal static Touch[] touches = new Touch[0];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefabs[path] = prefab;
        }

        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray())
            {
                MarkDestroyed(go);
            }
            foreach (GameObject go in prefabs.Values)
            {
                MarkDestroyed(go);
            }
            scene.Clear();
            prefabs.Clear();
            scenes.Clear();
            invokes.Clear();
            routines.Clear();
            doomed.Clear();
            Physics.pairs.Clear();
            building = false;
            BuildingPrefabs = false;
            loadedLevel = 0;
            pendingLevel = -1;
            frameCount = 0;
            time = realtime = fixedClock = 0;
            timeScale = 1f;
            fingers = new Vector2[0];
            lastFingers = new Vector2[0];
            touches = new Touch[0];
            keys.Clear();
            RenderSettings.Reset();
            QualitySettings.Reset();
            PlayerPrefs.Load();
            SdkState.Reset();
        }

        public static void LoadScene(int index)
        {
            Action build;
            if (!scenes.TryGetValue(index, out build))
            {
                Log("Error: scene " + index + " is not registered");
                return;
            }
            pendingLevel = -1;
            foreach (GameObject go in scene.ToArray())
            {
                if (!go.destroyed && go.tr.parentT == null && !go.keep)
                {
                    DestroyNow(go);
                }
            }
            loadedLevel = index;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in scene.ToArray())
            {
                RefreshOwn(go);
            }
        }

        public static void Step()
        {
            frameCount++;
            // realtime grows by the fixed frame length on each Step, not by wall-clock time as
            // Unity's realtimeSinceStartup does, so it ignores both timeScale and how long a Step
            // really takes to run.
            realtime += Frame;
            time += Frame * timeScale;
            UpdateTouches();
            List<Behaviour> live = new List<Behaviour>();
            foreach (GameObject go in scene)
            {
                foreach (Component c in go.components)
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && MessagesOf(b.GetType()).PerFrame)
                    {
                        live.Add(b);
                    }
                }
            }
            foreach (Behaviour b in live)
            {
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    Fire(b, MessagesOf(b.GetType()).Start);
                }
            }
            fixedClock += Frame * timeScale;
            while (fixedClock >= FixedStep - Eps)
            {
                fixedClock -= FixedStep;
                inFixedStep = true;
                try
                {
                    foreach (Behaviour b in live)
                    {
                        if (Runs(b) && b.started)
                        {
                            Fire(b, MessagesOf(b.GetType()).FixedUpdate);
                        }
                    }
                    Physics.Step();
                }
                finally
                {
                    inFixedStep = false;
                }
            }
            foreach (Behaviour b in live)
            {
                if (Runs(b) && b.started)
                {
                    Fire(b, MessagesOf(b.GetType()).Update);
                }
            }
            RunInvokes();
            RunRoutines();
            foreach (Behaviour b in live)
            {
                if (Runs(b) && b.started)
                {
                    Fire(b, MessagesOf(b.GetType()).LateUpdate);
                }
            }
            DestroyDue();
            if (pendingLevel >= 0)
            {
                LoadScene(pendingLevel);
            }
        }

        static void DestroyDue()
        {
            for (int i = 0; i < doomed.Count; )
            {
                if (doomed[i].Value <= time + Eps)
                {
                    Object o = doomed[i].Key;
                    doomed.RemoveAt(i);
                    DestroyNow(o);
                }
                else
                {
                    i++;
                }
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static List<GameObject> SceneObjects()
        {
            return new List<GameObject>(scene);
        }

        public static void SetTouches(params Vector2[] fingers)
        {
            Engine.fingers = fingers == null ? new Vector2[0] : (Vector2[])fingers.Clone();
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        public static void Send(GameObject target, string method, string arg)
        {
            bool received = false;
            foreach (Component c in target.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                {
                    continue;
                }
                int argc = arg == null ? 0 : 1;
                MethodInfo m = FindMethod(mb.GetType(), method, argc) ?? FindMethod(mb.GetType(), method, 1 - argc);
                if (m == null)
                {
                    continue;
                }
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new object[] { Convert(arg, ps[0].ParameterType) };
                IEnumerator routine = Call(mb, m, args) as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(mb, routine);
                }
            }
            if (!received)
            {
                Log("SendMessage " + method + " has no receiver!");
            }
            DestroyDue();
        }

        static object Convert(string arg, Type type)
        {
            if (arg == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, arg);
            }
            return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        internal static void Register(GameObject go)
        {
            scene.Add(go);
        }

        internal static GameObject Prefab(string path)
        {
            GameObject go;
            return prefabs.TryGetValue(path, out go) ? go : null;
        }

        sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
            public MethodInfo OnTriggerEnter, OnTriggerStay, OnTriggerExit;
            public bool PerFrame;
        }

        static Messages MessagesOf(Type t)
        {
            Messages m;
            if (!messages.TryGetValue(t, out m))
            {
                m = new Messages();
                m.Awake = FindMethod(t, "Awake", 0);
                m.OnEnable = FindMethod(t, "OnEnable", 0);
                m.Start = FindMethod(t, "Start", 0);
                m.Update = FindMethod(t, "Update", 0);
                m.LateUpdate = FindMethod(t, "LateUpdate", 0);
                m.FixedUpdate = FindMethod(t, "FixedUpdate", 0);
                m.OnDisable = FindMethod(t, "OnDisable", 0);
                m.OnDestroy = FindMethod(t, "OnDestroy", 0);
                m.OnTriggerEnter = FindMethod(t, "OnTriggerEnter", 1);
                m.OnTriggerStay = FindMethod(t, "OnTriggerStay", 1);
                m.OnTriggerExit = FindMethod(t, "OnTriggerExit", 1);
                m.PerFrame = m.Start != null || m.Update != null || m.LateUpdate != null || m.FixedUpdate != null;
                messages[t] = m;
            }
            return m;
        }

        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, target.GetType().Name + "." + m.Name);
                return null;
            }
        }

        static void Report(Exception e, string where)
        {
            string at = "";
            if (e.StackTrace != null)
            {
                at = ", " + e.StackTrace.Split('\n')[0].Trim();
            }
            Log(e.GetType().Name + ": " + e.Message + " (" + where + at + ")");
        }

        static void Fire(Behaviour b, MethodInfo m)
        {
            if (m == null)
            {
                return;
            }
            IEnumerator routine = Call(b, m, null) as IEnumerator;
            MonoBehaviour mb = b as MonoBehaviour;
            if (routine != null && mb != null)
            {
                StartCoroutine(mb, routine);
            }
        }

        static bool Runs(Behaviour b)
        {
            return !b.destroyed && b.onEnabled;
        }

        internal static void Refresh(Behaviour b)
        {
            GameObject go = b.go;
            if (building || b.destroyed || go.prefab || go.destroyed)
            {
                return;
            }
            Messages msg = MessagesOf(b.GetType());
            if (!b.awoken && go.activeInHierarchy)
            {
                b.awoken = true;
                Fire(b, msg.Awake);
            }
            bool run = b.awoken && !b.destroyed && b.enabled && go.activeInHierarchy;
            if (run && !b.onEnabled)
            {
                b.onEnabled = true;
                Fire(b, msg.OnEnable);
            }
            else if (!run && b.onEnabled)
            {
                b.onEnabled = false;
                Fire(b, msg.OnDisable);
            }
        }

        internal static void RefreshOwn(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    Refresh(b);
                }
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            RefreshOwn(go);
            foreach (Transform child in go.tr.children.ToArray())
            {
                RefreshTree(child.go);
            }
        }

        internal static void SendTrigger(GameObject go, string message, Collider other)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                {
                    continue;
                }
                Messages msg = MessagesOf(mb.GetType());
                MethodInfo m = message == "OnTriggerEnter" ? msg.OnTriggerEnter : message == "OnTriggerStay" ? msg.OnTriggerStay : msg.OnTriggerExit;
                if (m != null)
                {
                    Call(mb, m, new object[] { other });
                }
            }
        }

        internal static void DestroyLater(Object o, float delay)
        {
            if (!ReferenceEquals(o, null))
            {
                doomed.Add(new KeyValuePair<Object, double>(o, time + delay));
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            GameObject go = o as GameObject;
            Component c = o as Component;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component k in g.components.ToArray())
                    {
                        Behaviour b = k as Behaviour;
                        if (b != null)
                        {
                            Unload(b);
                        }
                    }
                }
                if (go.tr.parentT != null)
                {
                    go.tr.parentT.children.Remove(go.tr);
                }
                MarkDestroyed(go);
                scene.RemoveAll(g => g.destroyed);
            }
            else if (c is Transform)
            {
                Log("Error: can't destroy Transform component of '" + c.go.name + "'");
            }
            else if (c != null)
            {
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    Unload(b);
                }
                c.destroyed = true;
                c.go.components.RemoveAll(k => ReferenceEquals(k, c));
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.tr.children)
            {
                Collect(child.go, tree);
            }
        }

        static void Unload(Behaviour b)
        {
            Messages msg = MessagesOf(b.GetType());
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Fire(b, msg.OnDisable);
            }
            if (b.awoken)
            {
                Fire(b, msg.OnDestroy);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.tr.children)
            {
                MarkDestroyed(child.go);
            }
        }

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && i.method == method);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(i => ReferenceEquals(i.owner, owner) && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.due > time + Eps)
                {
                    continue;
                }
                invokes.Remove(inv);
                if (inv.owner.destroyed)
                {
                    continue;
                }
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null)
                {
                    Log("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                }
                else
                {
                    Call(inv.owner, m, null);
                }
            }
        }

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public Coroutine handle;
            public int wakeFrame;
            public double wakeTime;
            public Coroutine waitFor;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.go.activeInHierarchy || owner.go.prefab)
            {
                Log("Coroutine couldn't be started because the the game object '" + owner.go.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner, body = body, handle = new Coroutine() };
            Advance(r);
            if (!r.handle.done)
            {
                routines.Add(r);
            }
            return r.handle;
        }

        static void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Report(e, r.owner.GetType().Name + "." + r.body.GetType().Name);
                more = false;
            }
            if (!more)
            {
                r.handle.done = true;
                return;
            }
            object yielded = r.body.Current;
            // Unity resumes WaitForEndOfFrame at the end of the frame and WaitForFixedUpdate after
            // the next fixed step, but here any yielded value other than WaitForSeconds or a
            // Coroutine just resumes on the next frame's routine pass, which runs after Update and
            // before LateUpdate.
            r.wakeFrame = frameCount + 1;
            r.wakeTime = 0;
            r.waitFor = yielded as Coroutine;
            WaitForSeconds wait = yielded as WaitForSeconds;
            if (wait != null)
            {
                r.wakeTime = time + wait.seconds;
            }
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.handle.done || r.owner.destroyed || !r.owner.go.activeInHierarchy)
                {
                    r.handle.done = true;
                    routines.Remove(r);
                    continue;
                }
                if (frameCount < r.wakeFrame || r.wakeTime > time + Eps || (r.waitFor != null && !r.waitFor.done))
                {
                    continue;
                }
                Advance(r);
                if (r.handle.done)
                {
                    routines.Remove(r);
                }
            }
        }

        static void UpdateTouches()
        {
            touches = new Touch[fingers.Length];
            for (int i = 0; i < fingers.Length; i++)
            {
                // Touches are matched to the previous frame by array index only, and a lifted
                // finger simply vanishes from the array, so no touch ever reports
                // TouchPhase.Ended, unlike Unity, which reports Ended on the frame a finger lifts.
                TouchPhase phase = i >= lastFingers.Length ? TouchPhase.Began : fingers[i] == lastFingers[i] ? TouchPhase.Stationary : TouchPhase.Moved;
                touches[i] = new Touch { position = fingers[i], phase = phase };
            }
            lastFingers = (Vector2[])fingers.Clone();
        }
    }
}

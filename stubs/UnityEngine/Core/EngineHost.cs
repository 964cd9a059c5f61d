// Stand-in for the Unity engine (UnityEngine): the host side of the engine — frame loop, messages, destroys, reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the engine does around the scripts: the start and the tests drive frames, screen, platform and language here.
    /// </summary>
    public static partial class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<Behaviour> startQueue = new List<Behaviour>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static double clock;

        /// <summary>Raised by Reset after every object is gone, so other parts clear their state.</summary>
        public static event Action Resetting;

        /// <summary>Every live GameObject, active or not.</summary>
        public static IEnumerable<GameObject> GameObjects { get { return objects.ToList(); } }

        /// <summary>Advances one frame of dt seconds: Start, Update, coroutines, LateUpdate, then destroys.</summary>
        public static void Step(float dt)
        {
            // Time.deltaTime takes dt unchanged, with no cap, unlike Unity, which keeps it at or
            // below Time.maximumDeltaTime.
            Time.deltaTime = dt;
            clock += Time.deltaTime;
            Time.frameCount++;
            Raise(FrameStarting);
            while (startQueue.Count > 0)
            {
                Behaviour[] queue = startQueue.ToArray();
                startQueue.Clear();
                foreach (Behaviour b in queue)
                {
                    b.startQueued = false;
                    if (b.live && !b.started && !b.destroyed)
                    {
                        b.started = true;
                        if (Send(b, "Start", out object r) && r is IEnumerator e && b is MonoBehaviour m)
                        {
                            m.StartCoroutine(e);
                        }
                    }
                }
            }
            // No FixedUpdate is ever sent in this stub, whereas Unity calls it on its fixed
            // timestep ahead of Update, so script code in FixedUpdate never runs here.
            Broadcast("Update");
            Coroutine.ResumeAll();
            Broadcast("LateUpdate");
            Raise(SceneManagement.SceneManager.Switch);
            while (pendingDestroys.Count > 0)
            {
                Object o = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(o);
            }
        }

        /// <summary>Steps frames of dt until the given time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (double t = dt; t <= seconds + 1e-6; t += dt)
            {
                Step(dt);
            }
        }

        /// <summary>Destroys every object and clears pending work and time; then raises Resetting.</summary>
        public static void Reset()
        {
            for (int n = 0; n < 5 && objects.Count > 0; n++)
            {
                objects.Where(g => g.transform.parent == null).ToList().ForEach(DestroyNow);
            }
            pendingDestroys.Clear();
            startQueue.Clear();
            Coroutine.all.Clear();
            clock = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0f;
            Raise(Resetting);
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }

        public static void SetLanguage(SystemLanguage language) { Application.systemLanguage = language; }

        /// <summary>Quits the app: OnApplicationQuit to every behaviour, then the preferences are saved.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit", b => b.awoken);
            PlayerPrefs.Save();
        }

        static void Raise(Action a)
        {
            try
            {
                a?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void Broadcast(string message, Func<Behaviour, bool> filter = null)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (filter?.Invoke(b) ?? (b.live && b.started))
                {
                    Send(b, message, out _);
                }
            }
        }

        /// <summary>Sends Awake, OnEnable or OnDisable as the behaviour's active-and-enabled state requires.</summary>
        internal static void Refresh(Behaviour b)
        {
            GameObject g = b.gameObject;
            if (b.destroyed)
            {
                return;
            }
            if (!g.activeInHierarchy)
            {
                Coroutine.Stop(c => c.owner == b);
            }
            else if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake", out _);
            }
            bool want = b.enabledField && g.activeInHierarchy && !b.destroyed;
            if (want != b.live)
            {
                b.live = want;
                if (want && !b.started && !b.startQueued)
                {
                    b.startQueued = true;
                    startQueue.Add(b);
                }
                Send(b, want ? "OnEnable" : "OnDisable", out _);
            }
        }

        /// <summary>Refreshes every behaviour at and below the object, parents first.</summary>
        internal static void Refresh(GameObject g)
        {
            foreach (Transform t in g.transform.Tree())
            {
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
                {
                    Refresh(b);
                }
            }
        }

        /// <summary>Calls the named method, found on the type or a base type, private too; exceptions are printed.</summary>
        internal static bool Send(Behaviour b, string message, out object result, object value = null, bool passValue = false)
        {
            result = null;
            Type type = b.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo[] found))
            {
                found = new MethodInfo[0];
                for (Type k = type; k != null && found.Length == 0; k = k.BaseType)
                {
                    found = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == message && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                        .OrderBy(m => m.GetParameters().Length).ToArray();
                }
                methods[(type, message)] = found;
            }
            if (found.Length == 0)
            {
                return false;
            }
            MethodInfo method = passValue ? found.Last() : found[0];
            ParameterInfo[] ps = method.GetParameters();
            object arg = ps.Length == 0 ? null : value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
            try
            {
                result = method.Invoke(b, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        /// <summary>Destroys at once: OnDisable then OnDestroy below the object, after which it equals null.</summary>
        internal static void DestroyNow(Object o)
        {
            // A Transform passed in is ignored without any message, where Unity refuses to destroy
            // a Transform and logs an error.
            if (o.destroyed || o is Transform)
            {
                return;
            }
            List<Component> parts = o is GameObject g ? g.transform.Tree().SelectMany(t => t.gameObject.components).ToList() : new List<Component> { o as Component };
            foreach (Behaviour b in parts.OfType<Behaviour>().Where(b => b.live))
            {
                b.live = false;
                Send(b, "OnDisable", out _);
            }
            foreach (Behaviour b in parts.OfType<Behaviour>().Where(b => b.awoken))
            {
                Send(b, "OnDestroy", out _);
            }
            foreach (Component c in parts)
            {
                c.destroyed = true;
                if (c is Behaviour b)
                {
                    behaviours.Remove(b);
                    Coroutine.Stop(k => k.owner == b);
                }
                if (o is GameObject)
                {
                    c.gameObject.destroyed = true;
                    objects.Remove(c.gameObject);
                }
                else
                {
                    c.gameObject.components.Remove(c);
                }
            }
            (o as GameObject)?.transform.parentField?.children.Remove(((GameObject)o).transform);
            o.destroyed = true;
        }
    }
}

// Stands in for the Unity engine: the player loop, driven by the host (frames, scene, prefabs, input, contacts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every Step advances exactly this much unscaled time, so the clock ignores real elapsed
        /// time, whereas Unity measures each frame's actual duration.
        /// </summary>
        public const float FrameLength = 1f / 60f;

        // Once per frame after the scripts' Update and the coroutines: (Time.deltaTime, Time.unscaledDeltaTime).
        public static event Action<float, float> Frame;

        public static bool QuitRequested;
        public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();
        public static string DataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string PersistentDataPath = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_PATH"))
            ? DataPath + "/PersistentData" : Environment.GetEnvironmentVariable("GAME_DATA_PATH");

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static int buildingAsset;
        internal static bool loading;
        static readonly List<MonoBehaviour> loaded = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(Object obj, double due)> delayed = new List<(Object, double)>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static double scaledTime, unscaledTime, fixedTime;
        static bool started;
        static Vector3? tap;
        static readonly List<KeyCode> keys = new List<KeyCode>();

        // Every scene object, each root followed by its children.
        public static IEnumerable<GameObject> SceneObjects
        {
            get { return roots.ToList().SelectMany(r => r.transform.Subtree()).Select(t => t.gameObject); }
        }

        // Replaces the scene (objects kept by DontDestroyOnLoad stay); what build makes gets Awake and OnEnable after it returns.
        public static void LoadScene(Action build)
        {
            foreach (GameObject g in roots.ToList())
            {
                if (!g.keepOnLoad)
                {
                    // The old scene goes and the new one is built before this returns, whereas
                    // Unity's SceneManager.LoadScene finishes the switch in a later frame.
                    DestroyNow(g);
                }
            }
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            List<MonoBehaviour> list = loaded.ToList();
            loaded.Clear();
            foreach (MonoBehaviour b in list)
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Wake(b);
                }
            }
        }

        // What build makes is an asset: outside the scene, no messages; Resources.Load(path) returns it.
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            buildingAsset++;
            try
            {
                prefabs[path] = build();
            }
            finally
            {
                buildingAsset--;
            }
        }

        internal static GameObject Prefab(string path)
        {
            return prefabs.TryGetValue(path, out GameObject go) ? go : null;
        }

        // Once: OnApplicationPause(false) to the woken behaviours, as Unity sends it after Awake while
        // it starts, then every [RuntimeInitializeOnLoadMethod] static method.
        public static void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            Pause(false);
            foreach (Type type in typeof(EngineHost).Assembly.GetTypes())
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null)
                    {
                        try
                        {
                            // Each such method is invoked here whatever RuntimeInitializeLoadType
                            // its attribute names, and only for types in this assembly; Unity runs
                            // each at its own load stage.
                            m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
            }
        }

        // One frame: Start, FixedUpdate (per 0.02 s of scaled time), Update, coroutines, Frame, LateUpdate, OnGUI, destroys.
        public static void Step()
        {
            double scaled = (double)FrameLength * Time.timeScale;
            scaledTime += scaled;
            unscaledTime += FrameLength;
            Time.deltaTime = (float)scaled;
            Time.unscaledDeltaTime = FrameLength;
            Time.time = (float)scaledTime;
            Time.unscaledTime = (float)unscaledTime;
            if (tap.HasValue)
            {
                Input.mousePosition = tap.Value;
                Input.buttonDown = true;
                tap = null;
            }
            Input.keysDown.AddRange(keys);
            keys.Clear();

            foreach (MonoBehaviour b in live.ToList())
            {
                if (Running(b) && !b.started)
                {
                    b.started = true;
                    Messages.Send(b, "Start");
                }
            }
            fixedTime += scaled;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
            }
            Time.deltaTime = (float)scaled;
            SendAll("Update");
            RunCoroutines();
            if (Frame != null)
            {
                foreach (Action<float, float> handler in Frame.GetInvocationList())
                {
                    try
                    {
                        handler(Time.deltaTime, Time.unscaledDeltaTime);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            SendAll("LateUpdate");
            // OnGUI is sent once per frame with no GUI event, whereas Unity may call OnGUI several
            // times a frame, once per event.
            SendAll("OnGUI");

            toDestroy.AddRange(delayed.Where(d => d.due <= scaledTime + 1e-6).Select(d => d.obj));
            delayed.RemoveAll(d => d.due <= scaledTime + 1e-6);
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            Input.buttonDown = false;
            Input.keysDown.Clear();
        }

        // Steps frames until that much unscaled time has passed.
        public static void Wait(float seconds)
        {
            double end = unscaledTime + seconds - 1e-6;
            while (unscaledTime < end)
            {
                Step();
            }
        }

        // Mouse at that point with button 0 down during the next frame.
        public static void Tap(Vector3 screenPosition)
        {
            tap = screenPosition;
        }

        // GetKeyDown(key) during the next frame.
        public static void Key(KeyCode key)
        {
            keys.Add(key);
        }

        /// <summary>
        /// There is no physics check and only the enter message is sent; Unity needs colliders and
        /// a Rigidbody2D and also sends OnCollisionStay2D and OnCollisionExit2D.
        /// </summary>
        public static void Contact(GameObject a, GameObject b)
        {
            var toA = new Collision2D(b);
            var toB = new Collision2D(a);
            Deliver(a, "OnCollisionEnter2D", toA);
            Deliver(b, "OnCollisionEnter2D", toB);
        }

        /// <summary>
        /// Only enter or exit is sent, never OnTriggerStay2D, and nothing checks for the colliders
        /// or Rigidbody2D that Unity's physics requires.
        /// </summary>
        public static void Trigger(GameObject a, GameObject b, bool enter)
        {
            string message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
            Collider2D ca = a.GetComponent<Collider2D>();
            Collider2D cb = b.GetComponent<Collider2D>();
            Deliver(a, message, cb);
            Deliver(b, message, ca);
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in live.ToList())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Messages.Send(b, "OnApplicationPause", paused);
                }
            }
        }

        static void Deliver(GameObject go, string message, object arg)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken && !b.destroyed)
                {
                    Messages.Send(b, message, arg);
                }
            }
        }

        static bool Running(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.onEnabled;
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in live.ToList())
            {
                if (Running(b) && b.started)
                {
                    Messages.Send(b, message);
                }
            }
        }

        // A behaviour was added to a scene object.
        internal static void Added(MonoBehaviour b)
        {
            if (b.gameObject.isAsset)
            {
                return;
            }
            if (loading)
            {
                loaded.Add(b);
            }
            else if (b.gameObject.activeInHierarchy)
            {
                Wake(b);
            }
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                live.Add(b);
                Messages.Send(b, "Awake");
            }
            if (!b.destroyed && b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy)
            {
                b.onEnabled = true;
                Messages.Send(b, "OnEnable");
            }
        }

        // The object became active in the hierarchy.
        internal static void Activate(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree())
            {
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (loading)
                    {
                        loaded.Add(b);
                    }
                    else if (t.gameObject.activeInHierarchy)
                    {
                        Wake(b);
                    }
                }
            }
        }

        // The object became inactive in the hierarchy: OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree())
            {
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Disable(b);
                }
            }
        }

        static void Disable(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)b)
                {
                    c.done = true;
                }
            }
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Messages.Send(b, "OnDisable");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Advance(c);
            if (!c.done)
            {
                coroutines.Add(c);
            }
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                c.done = !c.routine.MoveNext();
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
            }
        }

        // A coroutine waiting on a web request resumes in the next frame with the answer.
        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                // Only WWW and AsyncOperation are waited on; any other yielded value, such as a
                // nested IEnumerator that Unity would run to its end first, resumes the routine in
                // the next frame.
                if (c.routine.Current is WWW www)
                {
                    www.Wait();
                }
                else if (c.routine.Current is AsyncOperation operation)
                {
                    operation.Wait();
                }
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj == null)
            {
                return;
            }
            if (t <= 0)
            {
                toDestroy.Add(obj);
            }
            else
            {
                delayed.Add((obj, scaledTime + t));
            }
        }

        // OnDisable then OnDestroy on the object and all below it, then they are gone.
        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject g)
            {
                List<GameObject> all = g.transform.Subtree().Select(t => t.gameObject).ToList();
                List<MonoBehaviour> behaviours = all.SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour b in behaviours)
                {
                    Disable(b);
                }
                foreach (MonoBehaviour b in behaviours)
                {
                    if (b.awoken)
                    {
                        Messages.Send(b, "OnDestroy");
                    }
                }
                if (g.transform.parentTransform != null)
                {
                    g.transform.parentTransform.children.Remove(g.transform);
                }
                else
                {
                    roots.Remove(g);
                }
                foreach (GameObject x in all)
                {
                    x.destroyed = true;
                    x.components.ForEach(c => c.destroyed = true);
                }
                live.RemoveAll(b => b.destroyed);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    if (b.awoken)
                    {
                        Messages.Send(b, "OnDestroy");
                    }
                    live.Remove(b);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                o.destroyed = true;
            }
        }
    }
}

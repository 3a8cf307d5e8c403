// Stand-in for the Unity engine's own side: the static classes the scripts call (Time, Input, Debug, Physics, SceneManager)
// and Engine, the small host loop that the example and the tests drive: scenes, frames, messages, Invoke, delayed Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<(float time, Action action)> timers = new List<(float, Action)>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static string sceneToLoad;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Destroys all but the DontDestroyOnLoad objects, builds the scene and sends Awake.
        public static void LoadScene(string name)
        {
            GameObject.all.Where(g => !g.keep).ToList().ForEach(g => Object.Destroy(g));
            Scenes[name]();
            Advance(Behaviours(), 1, "Awake");
        }

        // One frame.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            MonoBehaviour[] behaviours = Behaviours();
            Advance(behaviours, 1, "Awake");
            Advance(behaviours, 2, "Start");
            foreach (MonoBehaviour b in behaviours.Where(Live))
            {
                Send(b, "Update");
            }
            // Unlike Unity, which runs its physics and trigger or collision messages before
            // Update, collisions here are found after every Update of the frame.
            Collide();
            var due = timers.FindAll(t => t.time <= Time.time);
            timers.RemoveAll(t => t.time <= Time.time);
            due.ForEach(t => t.action());
            keys.Clear();
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                LoadScene(scene);
            }
        }

        // The key is down for the next frame.
        public static void Press(KeyCode key) => keys.Add(key);

        public static void Quit() => Behaviours().ToList().ForEach(b => Send(b, "OnApplicationQuit"));

        // For the tests: everything destroyed, time 0, PlayerPrefs read again.
        public static void Reset()
        {
            GameObject.all.ToList().ForEach(g => Object.Destroy(g));
            Time.time = Time.deltaTime = 0f;
            timers.Clear();
            keys.Clear();
            touching.Clear();
            sceneToLoad = null;
            PlayerPrefs.data = null;
        }

        internal static Collider[] Colliders() => GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<Collider>()).ToArray();
        static MonoBehaviour[] Behaviours() => GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        static bool Live(Component c) => c != null && c.gameObject.activeSelf;

        static void Advance(MonoBehaviour[] behaviours, int phase, string message)
        {
            foreach (MonoBehaviour b in behaviours.Where(b => b.phase < phase && Live(b)))
            {
                b.phase = phase;
                Send(b, message);
            }
        }

        // Due after the frame's Updates and collisions; nothing happens when the object is destroyed by then.
        internal static void After(float time, Object target, Action action) => timers.Add((Time.time + time, () =>
        {
            if (target != null)
            {
                action();
            }
        }));

        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && c != null)
            {
                method.Invoke(c, args);
            }
        }

        static void Touch(Collider self, Collider other, bool trigger)
        {
            // A Collision here carries only the other gameObject, unlike Unity's, which also holds
            // contact points and relative velocity.
            object arg = trigger ? other : new Collision { gameObject = other.gameObject };
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", arg);
            }
        }

        // Each pair of colliders whose boxes begin to overlap gets OnTriggerEnter when either is a trigger, else OnCollisionEnter.
        static void Collide()
        {
            // Unlike Unity, neither collider needs a Rigidbody, and no Stay or Exit messages are
            // ever sent.
            Collider[] colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a == null || b == null || !Overlap(a.bounds, b.bounds))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Touch(a, b, a.isTrigger || b.isTrigger);
                        Touch(b, a, a.isTrigger || b.isTrigger);
                    }
                }
            }
            touching = now;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest collider box along the ray (slab test), leaving out those the ray starts inside.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            foreach (Collider c in Engine.Colliders())
            {
                float near = 0f, far = float.PositiveInfinity;
                bool inside = true;
                foreach (var (o, d, lo, hi) in new[] { (origin.x, direction.x, c.bounds.min.x, c.bounds.max.x),
                    (origin.y, direction.y, c.bounds.min.y, c.bounds.max.y), (origin.z, direction.z, c.bounds.min.z, c.bounds.max.z) })
                {
                    inside &= o > lo && o < hi;
                    float t1 = (lo - o) * length / d, t2 = (hi - o) * length / d;
                    near = d != 0f ? Math.Max(near, Math.Min(t1, t2)) : o > lo && o < hi ? near : float.PositiveInfinity;
                    far = d != 0f ? Math.Min(far, Math.Max(t1, t2)) : far;
                }
                if (!inside && near <= far && (hitInfo.collider == null || near < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { distance = near, collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loaded at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}

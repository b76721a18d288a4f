// Stand-in for the Unity engine's player loop, physics, input, screen, application and player
// preferences: a plain step loop driven by the example, with the input and screen it sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(double due, MonoBehaviour owner, string name, Action action)> schedule = new List<(double, MonoBehaviour, string, Action)>();
        private static int frame;

        private static double now
        {
            get { return frame * (double)Time.deltaTime; }
        }

        // Empties the world and the input, for a new scene.
        public static void Reset()
        {
            objects.Clear();
            schedule.Clear();
            frame = 0;
            Input.keys.Clear();
            Input.mouseButton = false;
            Input.touches.Clear();
            Input.mousePosition = Vector3.zero;
            Input.acceleration = Vector3.zero;
        }

        // One step: Awake and Start where not yet called, FixedUpdate, the rigidbodies' moves,
        // Update, then the Invokes and coroutines that are due.
        public static void Step()
        {
            List<MonoBehaviour> live = Active().SelectMany(o => o.behaviours).ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Call("Awake", null);
            }
            foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start", null);
            }
            // FixedUpdate runs exactly once per step here, while Unity runs it at its own fixed
            // rate, zero or more times per frame.
            Active().ForEach(o => o.SendMessage("FixedUpdate", null));
            foreach (GameObject o in Active())
            {
                Rigidbody body = o.GetComponent<Rigidbody>();
                if (body != null)
                {
                    o.transform.position = o.transform.position + body.velocity * Time.deltaTime;
                }
            }
            Active().ForEach(o => o.SendMessage("Update", null));
            frame++;
            foreach (var entry in schedule.Where(e => e.due <= now + Time.deltaTime / 2).ToList())
            {
                if (schedule.Remove(entry))
                {
                    entry.action();
                }
            }
        }

        private static List<GameObject> Active()
        {
            return objects.Where(o => o.activeInHierarchy).ToList();
        }

        internal static void Schedule(MonoBehaviour owner, string name, float delay, Action action)
        {
            schedule.Add((now + delay, owner, name, action));
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            schedule.RemoveAll(e => e.owner == owner && e.name == name);
        }
    }

    public static class Physics
    {
        // Each enabled collider is taken as the plane facing the camera through its position.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject o in EngineLoop.objects.Where(o => o.activeInHierarchy))
            {
                Collider collider = o.GetComponent<Collider>();
                float distance = (o.transform.position.z - ray.origin.z) / ray.direction.z;
                if (collider != null && collider.enabled && distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.point = ray.origin + ray.direction * distance;
                    found = true;
                }
            }
            return found;
        }

        // The physics finding the two colliders touching: OnTriggerEnter where either is a
        // trigger, else OnCollisionEnter, to both objects, only while both colliders are enabled.
        public static void Contact(Collider a, Collider b)
        {
            if (a.enabled && b.enabled)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                a.gameObject.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision { gameObject = b.gameObject });
                b.gameObject.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision { gameObject = a.gameObject });
            }
        }
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static bool mouseButton;
        public static Vector3 mousePosition;
        public static Vector3 acceleration;

        public static bool anyKey
        {
            get { return keys.Count > 0 || mouseButton || touches.Count > 0; }
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable fields here, whereas Unity's Screen.width and height are read-only and report
        /// the device's screen.
        /// </summary>
        public static int width;
        public static int height;
        public static ScreenOrientation orientation;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// This only raises quitting, and the process goes on unless a handler ends it; a Unity
        /// player build also shuts down.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    // Kept as key=value lines in the file that PLAYERPREFS_FILE names, or in the temporary folder.
    public static class PlayerPrefs
    {
        private static string file
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Path.GetTempPath(), "playerprefs.txt"); }
        }

        private static Dictionary<string, int> Load()
        {
            Dictionary<string, int> prefs = new Dictionary<string, int>();
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                string[] pair = line.Split('=');
                prefs[pair[0]] = int.Parse(pair[1]);
            }
            return prefs;
        }

        public static int GetInt(string key)
        {
            int value;
            return Load().TryGetValue(key, out value) ? value : 0;
        }

        /// <summary>
        /// This writes the file at once, while Unity keeps the change in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }
}

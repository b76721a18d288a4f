// Stand-in for the Unity engine's objects and components: game objects with a parent, active
// flags, components found by type or type name, messages sent by name, Invoke and coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies the object's name, layer and tag to a new object at the given place.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unity's clone also carries the original's components and children; this one is a
            // bare object with only the name, layer, tag and place.
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.layer = original.layer;
            clone.tag = original.tag;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public string tag = "Untagged";
        public readonly Transform transform;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // This only sets the flag, while Unity also calls OnEnable or OnDisable on the
            // object's behaviours.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(string type)
        {
            return components.Find(c => c.GetType().Name == type);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            // This searches inactive objects too, while Unity's overload without includeInactive
            // returns only components on active objects.
            T found = GetComponent<T>();
            foreach (GameObject child in EngineLoop.objects)
            {
                if (found == null && child.transform.parent == transform)
                {
                    found = child.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        // Calls the message on each of the object's behaviours that has a method of that name.
        internal void SendMessage(string message, object argument)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                behaviour.Call(message, argument);
            }
        }

        internal IEnumerable<MonoBehaviour> behaviours
        {
            get { return components.OfType<MonoBehaviour>(); }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public Component GetComponent(string type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        /// <summary>
        /// A plain reference here: moving a parent leaves its children where they are, while Unity
        /// derives a child's world position through its parents.
        /// </summary>
        public Transform parent;
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            EngineLoop.Schedule(this, methodName, time, () => Call(methodName, null));
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.Cancel(this, methodName);
        }

        // Runs the routine up to its first yield now, and on from each yield when it is due.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                EngineLoop.Schedule(this, null, wait == null ? 0 : wait.seconds, () => StartCoroutine(routine));
            }
        }

        internal void Call(string message, object argument)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
        }
    }

    // Mass 1 and no gravity: a force changes the velocity by force x deltaTime.
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * Time.deltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    // An orthographic camera facing +z, one unit a screen pixel.
    public class Camera : Behaviour
    {
        public static Camera[] allCameras
        {
            get { return EngineLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).Where(c => c != null).ToArray(); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0), Vector3.forward);
        }
    }

    // Plays nothing; it notes whether it was started and not stopped.
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

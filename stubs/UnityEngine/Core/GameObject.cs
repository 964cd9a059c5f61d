// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation, tags and finds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An object in the world: a Transform first, then its other components.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            EngineHost.objects.Add(this);
            AddRaw(new Transform());
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy { get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>Activates or deactivates the object; behaviours below get Awake, OnEnable or OnDisable.</summary>
        public void SetActive(bool value)
        {
            if (value != active)
            {
                active = value;
                EngineHost.Refresh(this);
            }
        }

        internal void SetActiveRaw(bool value) { active = value; }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds a component (and those its [RequireComponent] names), filled as the engine's loader does.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(r.type.IsInstanceOfType))
                {
                    AddComponent(r.type);
                }
            }
            if (type == typeof(RectTransform))
            {
                return transform as RectTransform ?? transform.BecomeRect();
            }
            Component c = (Component)Serializer.Create(type);
            AddRaw(c);
            Serializer.Fill(c);
            if (c is Behaviour b)
            {
                EngineHost.Refresh(b);
            }
            return c;
        }

        internal void AddRaw(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b)
            {
                b.enabledField = true;
                EngineHost.behaviours.Add(b);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        /// <summary>Calls the named method on every behaviour of this (active) object.</summary>
        public void SendMessage(string methodName, object value = null) { SendMessage(methodName, value, true); }

        internal void SendMessage(string methodName, object value, bool requireReceiver)
        {
            bool found = false;
            if (activeInHierarchy)
            {
                foreach (Behaviour b in components.OfType<Behaviour>().ToList())
                {
                    found |= EngineHost.Send(b, methodName, out _, value, true);
                }
            }
            if (!found && requireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name)
        {
            // Only each object's own name is compared here, so a name containing slashes is not
            // resolved as a hierarchy path the way Unity's Find does.
            return EngineHost.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return EngineHost.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }
}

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

        public GameObject() : this("New Game Object")
        {
        }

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
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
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

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.Tree().Select(t => t.gameObject).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        /// <summary>Calls the named method on every behaviour of this (active) object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            if (activeInHierarchy)
            {
                foreach (Behaviour b in components.OfType<Behaviour>().ToList())
                {
                    found |= EngineHost.Send(b, methodName, value, true);
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Finds an active object by name, or by a "parent/child" path.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject g in EngineHost.objects)
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                Transform t = g.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && parts[i] == t.name)
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0 || (i == 0 && parts[0] == "" && t == null))
                {
                    return g;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    /// <summary>Whether SendMessage complains when nothing receives the message.</summary>
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}

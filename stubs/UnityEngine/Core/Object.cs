// Stand-in for the Unity engine (UnityEngine): the base Object, destroyed-equals-null, Instantiate, Destroy and finds.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;

        /// <summary>The object's name (a component shares its GameObject's name).</summary>
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }

        public override int GetHashCode() { return id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Copies the object's hierarchy under the parent (keeping its local pose), or at its place when the parent is null; references inside it point to the copies.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent) { return Cloner.Clone(original, parent); }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                EngineHost.pendingDestroys.Add(obj);
            }
        }

        /// <summary>Keeps the object's root when a scene is loaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null)
            {
                g.transform.root.gameObject.keepOnLoad = true;
            }
        }

        /// <summary>First component of type T on an active object.</summary>
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        /// <summary>Every component of type T on active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.GameObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }
}

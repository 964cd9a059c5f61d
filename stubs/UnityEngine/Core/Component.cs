// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject; lookups go through its object.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        /// <summary>The first T on this object or an active one below it.</summary>
        public T GetComponentInChildren<T>()
        {
            return transform.Tree().Select(t => t.gameObject).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }

        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    /// <summary>
    /// A component that can be enabled; the engine sends it its messages (Awake, Start, Update...).
    /// </summary>
    public class Behaviour : Component
    {
        internal bool enabledField = true, awoken, live, started, startQueued;

        /// <summary>Enabling or disabling sends OnEnable or OnDisable when the object is active.</summary>
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value != enabledField)
                {
                    enabledField = value;
                    EngineHost.Refresh(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return enabledField && gameObject.activeInHierarchy; } }
    }

    /// <summary>
    /// Base of the scripts; runs coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now, then each frame as its yields allow.</summary>
        public void StartCoroutine(IEnumerator routine) { Coroutine.Start(this, routine); }

        public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(c => c.owner == this && c.routine == routine); }

        public void StopAllCoroutines() { Coroutine.Stop(c => c.owner == this); }
    }
}

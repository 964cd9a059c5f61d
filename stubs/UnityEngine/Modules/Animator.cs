// Stand-in for the Unity engine (UnityEngine): Animator, AnimationClip and AnimationEvent; clips play as time and events only.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Plays one of its clips by name; the clip's events are sent by function name to the object as its time passes them.</summary>
    public class Animator : Behaviour
    {
        /// <summary>The controller's clips, filled by the host.</summary>
        public List<AnimationClip> clips = new List<AnimationClip>();
        AnimationClip current;
        float time;
        bool fresh;

        /// <summary>Starts the clip named stateName at normalizedTime (any layer).</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            AnimationClip clip = clips.Find(c => c != null && c.name == stateName);
            if (clip == null)
            {
                Debug.Log("Animator.GotoState: State could not be found");
                return;
            }
            current = clip;
            time = normalizedTime * clip.length;
            fresh = true;
        }

        /// <summary>Starts the clip named like the trigger, if there is one.</summary>
        public void SetTrigger(string name)
        {
            if (clips.Exists(c => c != null && c.name == name))
            {
                Play(name);
            }
        }

        void Update()
        {
            if (current == null)
            {
                return;
            }
            AnimationClip clip = current;
            float from = time, to = System.Math.Min(time + Time.deltaTime, clip.length);
            bool first = fresh;
            fresh = false;
            time = to;
            if (to >= clip.length)
            {
                current = null;
            }
            foreach (AnimationEvent e in clip.events.ToArray())
            {
                if (fresh)
                {
                    break;
                }
                if ((first ? e.time >= from : e.time > from) && e.time <= to)
                {
                    gameObject.SendMessage(e.functionName);
                }
            }
        }
    }

    /// <summary>A blank clip: a name, a length in seconds and its events.</summary>
    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        internal float length { get; }

        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    /// <summary>A call of functionName at time seconds into the clip.</summary>
    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }
}

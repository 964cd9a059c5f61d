// Stand-in for the Unity engine (UnityEngine): coroutines and the instructions they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Waits the given time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine; each yield resumes no sooner than the next frame. Nested IEnumerators run on its stack.
    /// </summary>
    sealed class Coroutine
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int frame;
        double until;
        bool done;

        internal static void Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            all.Add(c);
            c.Advance();
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in all)
            {
                c.done |= match(c);
            }
        }

        /// <summary>Resumes, in start order, the coroutines whose wait is over.</summary>
        internal static void ResumeAll()
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (!c.done && Time.frameCount > c.frame && EngineHost.clock >= c.until)
                {
                    c.Advance();
                }
            }
            all.RemoveAll(c => c.done);
        }

        void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator inner)
                {
                    stack.Push(inner);
                    continue;
                }
                frame = Time.frameCount;
                // Any yielded value other than WaitForSeconds or an IEnumerator, such as
                // WaitForEndOfFrame, waits only until the next frame here, unlike Unity, where
                // WaitForEndOfFrame resumes at the end of the same frame.
                until = EngineHost.clock + ((top.Current as WaitForSeconds)?.seconds ?? 0f) - 1e-6;
                return;
            }
        }
    }
}

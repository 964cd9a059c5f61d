// Stand-in for the Unity engine (UnityEngine): coroutines and the instructions they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Something a coroutine can yield; it resumes (no sooner than the next frame) once keepWaiting is false.
    /// </summary>
    public class YieldInstruction
    {
        internal virtual bool keepWaiting { get { return false; } }
    }

    /// <summary>Waits the given scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine; yielding it waits until it ends. Nested IEnumerators run on its stack.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        Func<bool> ready;
        bool done;

        internal override bool keepWaiting { get { return !done; } }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            all.Add(c);
            c.Advance();
            return c;
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in all)
            {
                c.done |= match(c);
            }
        }

        /// <summary>Resumes, in start order, the coroutines whose wait is over; one that waited for another ending now resumes in the same frame.</summary>
        internal static void ResumeAll()
        {
            HashSet<Coroutine> resumed = new HashSet<Coroutine>();
            for (bool again = true; again;)
            {
                again = false;
                foreach (Coroutine c in all.ToArray())
                {
                    if (!c.done && !resumed.Contains(c) && c.ready())
                    {
                        resumed.Add(c);
                        c.Advance();
                        again = true;
                    }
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
                int frame = Time.frameCount;
                double until = EngineHost.clock + ((top.Current as WaitForSeconds)?.seconds ?? 0f) - 1e-6;
                YieldInstruction y = top.Current as YieldInstruction;
                ready = () => Time.frameCount > frame && EngineHost.clock >= until && (y == null || !y.keepWaiting);
                return;
            }
        }
    }
}

using System;
using System.Collections;

namespace Assets.ALNOMEX.Systems
{
    /// <summary>
    /// A coroutine run on ALNOMEXJobManager.instance that can be killed. jobComplete is raised once,
    /// with true when Kill stopped it and false when the coroutine ended by itself.
    /// </summary>
    public class Job
    {
        public event Action<bool> jobComplete;

        private IEnumerator _coroutine;
        private bool _running = true;

        private Job(IEnumerator coroutine)
        {
            _coroutine = coroutine;
        }

        /// <summary>
        /// Starts the coroutine at once and returns its job.
        /// </summary>
        public static Job Make(IEnumerator coroutine)
        {
            Job job = new Job(coroutine);
            ALNOMEXJobManager.instance.StartCoroutine(job.Run());
            return job;
        }

        /// <summary>
        /// Stops the coroutine before its next step; does nothing once the job has completed.
        /// </summary>
        public void Kill()
        {
            if (_running)
            {
                Complete(true);
            }
        }

        private IEnumerator Run()
        {
            while (_running && _coroutine.MoveNext())
            {
                yield return _coroutine.Current;
            }

            if (_running)
            {
                Complete(false);
            }
        }

        private void Complete(bool killed)
        {
            _running = false;
            if (jobComplete != null)
            {
                jobComplete(killed);
            }
        }
    }
}

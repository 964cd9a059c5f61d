using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CALLAVEL
{
    public class LookingForSurfaceLayerScript : IntroLayerScript
    {
        public AppearingElement[] hints;

        /// <summary>
        /// Cycles hints forever: each waits 0.5 s, then shows for 4 s, the first for 12 s.
        /// </summary>
        private int _currentHint;
        private float TIME_BETWEEN_HINTS = .5f;
        private float TIME_SHOWING_HINT = 4f;

        public LookingForSurfaceLayerScript() : base(AppLifecycleState.POSITIONING)
        {
        }

        /// <summary>
        /// Each time the layer is shown, the cycle starts again from the first hint.
        /// </summary>
        void OnEnable()
        {
            _currentHint = 0;
            StartCoroutine(ShowHint());
        }

        /// <summary>
        /// Hiding the layer stops the cycle, so a hint that is showing goes at once and none is left
        /// from this time.
        /// </summary>
        void OnDisable()
        {
            foreach (AppearingElement hint in hints)
            {
                if (hint.gameObject.activeSelf)
                {
                    hint.Disappear(false);
                }
            }
        }

        private IEnumerator ShowHint()
        {
            yield return new WaitForSeconds(TIME_BETWEEN_HINTS);

            hints[_currentHint].Appear(true);
            StartCoroutine(HideHint());
        }

        private IEnumerator HideHint()
        {
            float timeShowingHint = _currentHint == 0 ? 3f * TIME_SHOWING_HINT : TIME_SHOWING_HINT;
            yield return new WaitForSeconds(timeShowingHint);

            hints[_currentHint].Disappear(true);
            // Wraps back to the first hint after the last; an empty hints array would throw on
            // indexing.
            _currentHint = _currentHint < hints.Length - 1 ? _currentHint + 1 : 0;

            StartCoroutine(ShowHint());
        }
    }
}

/*
 * Starts and stops four spline movers together, and can also reset or resume only the jeep.
 * Starting is gated on the HAS_ANIMATIONS flag of the scene object named "LaunchManager". Stopping
 * and resetting skip that check, so they run whatever the flag says.
 */
using SWS;
using UnityEngine;

namespace CALLAVEL
{
    public class SplinesAnimationManager : MonoBehaviour
    {

        public splineMove JeepAnimation;
        public splineMove LionessAnimation;
        public splineMove Person1Animation;
        public splineMove TigerAnimation;

        public void PlayAnimations()
        {
            if (!GameObject.Find("LaunchManager").GetComponent<LaunchManagerScript>().HAS_ANIMATIONS)
            {
                return;
            }
            JeepAnimation.StartMove();
            LionessAnimation.StartMove();
            Person1Animation.StartMove();
            TigerAnimation.StartMove();
        }

        public void StopAnimations()
        {
            JeepAnimation.Stop();
            LionessAnimation.Stop();
            Person1Animation.Stop();
            TigerAnimation.Stop();
        }

        public void ResetJeepAnimation()
        {
            JeepAnimation.ResetToStart();
        }

        /// <summary>
        /// Uses the same HAS_ANIMATIONS check as PlayAnimations, so with animations off the jeep is
        /// not restarted.
        /// </summary>
        public void ResumeJeepAnimation()
        {
            if (!GameObject.Find("LaunchManager").GetComponent<LaunchManagerScript>().HAS_ANIMATIONS)
            {
                return;
            }
            JeepAnimation.StartMove();
        }
    }
}

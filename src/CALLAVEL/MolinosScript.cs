/*
 * Plays named states on this object's Animator and forwards their completion to a one-shot
 * IMolinosAnimationDelegate. Each launch method fetches the Animator on first use, stores the
 * caller's delegate and restarts its state from time zero. Animation events then call the matching
 * completed method, which notifies the delegate and clears it. ResetAll plays the reset state only
 * while the StoryLayer object's current step is Step1 through Step4.
 */
using UnityEngine;

namespace CALLAVEL
{
    public class MolinosScript : MonoBehaviour
    {
        Animator animator;
        public IMolinosAnimationDelegate molinosAnimationDelegate;

        public void ResetAll()
        {
            LaunchMolinosResetStepAnimation();
        }

        public void LaunchMolinoAnimation(IMolinosAnimationDelegate _molinosAnimationDelegate = null)
        {
            if (animator == null)
            {
                animator = gameObject.GetComponent<Animator>();
            }

            // Launching another animation replaces the stored delegate, so an earlier caller is no
            // longer notified; passing null plays without a callback.
            molinosAnimationDelegate = _molinosAnimationDelegate;
            animator.Play("Molinos", -1, 0f);
        }

        public void LaunchPlacasSolaresAnimation(IMolinosAnimationDelegate _molinosAnimationDelegate = null)
        {
            if (animator == null)
            {
                animator = gameObject.GetComponent<Animator>();
            }

            molinosAnimationDelegate = _molinosAnimationDelegate;
            animator.Play("PlacasSolares", -1, 0f);
        }

        // Called by animation
        public void MolinoAnimationCompleted()
        {
            if (molinosAnimationDelegate != null)
            {
                molinosAnimationDelegate.MolinoAnimationCompleted();
            }

            // The delegate is cleared after firing, so a later event without a fresh launch
            // reaches no one.
            molinosAnimationDelegate = null;
        }

        // Called by animation
        public void PlacasSolaresAnimationCompleted()
        {
            if (molinosAnimationDelegate != null)
            {
                molinosAnimationDelegate.PlacasSolaresAnimationCompleted();
            }

            molinosAnimationDelegate = null;
        }

        public void LaunchMolinosResetStepAnimation()
        {
            if (animator == null)
            {
                animator = gameObject.GetComponent<Animator>();
            }

            var currentStoryStep = GameObject.Find("StoryLayer").GetComponent<StoryLayerScript>().CurrentStoryStepEnum;

            switch (currentStoryStep)
            {
                case StoryStep.Step1:
                case StoryStep.Step2:
                case StoryStep.Step3:
                case StoryStep.Step4:
                    animator.Play("MolinosReset", -1, 0f);
                    break;

                // Any other story step leaves the animator untouched.
                default:
                    break;
            }
        }
    }
}

using UnityEngine;

namespace CALLAVEL
{
    /// <summary>
    /// Plays the river's clips (rain, flood, explosion, right dam, river game, reset) on this
    /// object's Animator and tells the launching delegate when a clip reaches its events.
    /// </summary>
    public class WaterScript : MonoBehaviour
    {
        Animator animator;
        public GameObject rain;
        public GameObject clouds;

        IRainAnimationDelegate rainAnimationDelegate;
        IFloodAnimationDelegate floodAnimationDelegate;
        IExplosionAnimationDelegate explosionAnimationDelegate;
        IRightDamAnimationDelegate rightDamAnimationDelegate;

        public void ResetAll()
        {
            Play("WaterReset");
        }

        /// <summary>
        /// The rain and clouds show until StopAndRemoveRainAndClouds hides them.
        /// </summary>
        public void LaunchRainAnimation(IRainAnimationDelegate _rainAnimationDelegate = null)
        {
            rainAnimationDelegate = _rainAnimationDelegate;
            rain.SetActive(true);
            clouds.SetActive(true);
            Play("Rain");
        }

        public void StopAndRemoveRainAndClouds()
        {
            rain.SetActive(false);
            clouds.SetActive(false);
        }

        public void LaunchFloodAnimation(IFloodAnimationDelegate _floodAnimationDelegate = null)
        {
            floodAnimationDelegate = _floodAnimationDelegate;
            Play("Flood");
        }

        public void LaunchExplosionAnimation(IExplosionAnimationDelegate _explosionAnimationDelegate = null)
        {
            explosionAnimationDelegate = _explosionAnimationDelegate;
            Play("Explosion");
        }

        public void LaunchRightDamAnimation(IRightDamAnimationDelegate _rightDamAnimationDelegate = null)
        {
            rightDamAnimationDelegate = _rightDamAnimationDelegate;
            Play("RightDam");
        }

        public void LaunchRiverGameStartAnimation()
        {
            Play("RiverGameStart");
        }

        public void LaunchRiverGameFinishAnimation()
        {
            Play("RiverGameFinish");
        }

        void Play(string clip)
        {
            if (animator == null)
            {
                animator = gameObject.GetComponent<Animator>();
            }

            // Time 0 restarts the clip even if it is already playing.
            animator.Play(clip, -1, 0f);
        }

        // Called by animation
        public void ShowButtonToProceed()
        {
            // The delegate is kept, since RainCompleted follows in the same clip.
            if (rainAnimationDelegate != null)
            {
                rainAnimationDelegate.ShowButtonToProceed();
            }
        }

        // Called by animation
        public void RainCompleted()
        {
            if (rainAnimationDelegate != null)
            {
                rainAnimationDelegate.RainCompleted();
            }

            rainAnimationDelegate = null;
        }

        // Called by animation
        public void FloodCompleted()
        {
            if (floodAnimationDelegate != null)
            {
                floodAnimationDelegate.FloodCompleted();
            }

            floodAnimationDelegate = null;
        }

        // Called by animation
        public void ExplosionCompleted()
        {
            if (explosionAnimationDelegate != null)
            {
                explosionAnimationDelegate.ExplosionCompleted();
            }

            explosionAnimationDelegate = null;
        }

        // Called by animation
        public void RightDamAnimationCompleted()
        {
            if (rightDamAnimationDelegate != null)
            {
                rightDamAnimationDelegate.RightDamAnimationCompleted();
            }

            rightDamAnimationDelegate = null;
        }
    }
}

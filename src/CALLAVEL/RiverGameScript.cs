using Assets.Scripts;
using UnityEngine;

namespace CALLAVEL
{
    /// <summary>
    /// Component attached to river GameObject.
    /// This component coordinates the activation of the canoe and river animations
    /// for the river game. 
    /// </summary>
    public class RiverGameScript : MonoBehaviour
    {
        public CanoeController canoeController;

        public WaterScript waterScript;

        public bool[] flagPickedArray;

        private ICanoeAnimationDelegate canoeAnimationDelegate;

        /// <summary>
        /// Launch the canoe animation.
        /// </summary>
        /// <param name="_canoeAnimationDelegate">Object to receive the events
        /// when the game begins, the game ends and each time the flags balance changes
        /// </param>
        public void LaunchCanoeAnimation(ICanoeAnimationDelegate _canoeAnimationDelegate = null)
        {
            canoeAnimationDelegate = _canoeAnimationDelegate;

            // Show must come first: it rebuilds flagPickedArray so picks from a previous run are
            // cleared.
            Show();
           
           waterScript.LaunchRiverGameStartAnimation();         
           canoeController.LaunchCanoeAnimation();
        }

        /// <summary>
        /// Indicates that the game has finished
        /// </summary>
        public void CanoeAnimationFinished()
        {
            if (canoeAnimationDelegate != null)
            {
                canoeAnimationDelegate.CanoeCompleted();
            }
            // Clearing the delegate means CanoeCompleted is delivered once per launch, and later
            // flag picks are no longer reported.
            canoeAnimationDelegate = null;

            waterScript.LaunchRiverGameFinishAnimation();
        }

        /// <summary>
        /// Called by FlagBehavior when the canoe has passed through it. 
        /// </summary>
        /// <param name="position">flag position</param>
        public void FlagHasBeenPicked(int position)
        {
            // position must be 0 to 9, and Show must already have run; otherwise this throws.
            flagPickedArray[position] = true;

            if (canoeAnimationDelegate != null)
            {
                // The array itself is passed, so the receiver sees later picks in the same array.
                canoeAnimationDelegate.CanoeScoreChanged(flagPickedArray);
            }
        }

        /// <summary>
        /// Show this GameObject and set flagPickedArray to its initial state
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);

            flagPickedArray = new bool[10];
            for (int i = 0; i < 10; i++)
            {
                flagPickedArray[i] = false;
            }
        }

        /// <summary>
        /// Hides this GameObject
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
        }

    }

}

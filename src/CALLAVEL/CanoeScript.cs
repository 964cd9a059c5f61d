using SWS;
using UnityEngine;

namespace CALLAVEL
{
    /// <summary>
    /// Component attached to the canoe GameObject.
    /// This component controls the canoe animation to pick flags
    /// and avanment the river game.
    /// </summary>
    public class CanoeScript : MonoBehaviour
    {
        public GameObject Target;

        private bool HasToMoveAutomatically;

        private splineMove splineMoveScript;

        private bool isMoving;
        private bool hasStarted;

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

            // Rewind to the first waypoint before allowing movement.
            splineMoveScript.GoToWaypoint(0);
            HasToMoveAutomatically = true;
        }

        /// <summary>
        /// Stops the canoe animation
        /// </summary>
        public void StopCanoeAnimation()
        {
            // Stopping rewinds the canoe, notifies the delegate once and then drops it.
            HasToMoveAutomatically = false;
            splineMoveScript.GoToWaypoint(0);

            if (canoeAnimationDelegate != null)
            {
                canoeAnimationDelegate.CanoeCompleted();
            }

            canoeAnimationDelegate = null;
        }

        // Use this for initialization
        void Start()
        {
            // Must run before LaunchCanoeAnimation, which uses splineMoveScript.
            splineMoveScript = GetComponent<splineMove>();

            isMoving = false;
            hasStarted = false;
        }

        // Update is called once per frame
        void Update()
        {
            //canoe moves while game it is in progress
            if (Target.activeSelf || HasToMoveAutomatically)
            {
                // StartMove runs only the first time. After that, Resume continues from where the
                // canoe was paused.
                if (hasStarted)
                {
                    if (isMoving)
                    {
                        //do nothing
                    }
                    else
                    {
                        splineMoveScript.Resume();
                        isMoving = true;
                    }
                }
                else
                {
                    splineMoveScript.StartMove();
                    isMoving = true;
                    hasStarted = true;
                }
            }
            else //don't move
            {
                // isMoving keeps Pause from being called again on every frame.
                if (isMoving)
                {                 
                    splineMoveScript.Pause(0f);
                    isMoving = false;
                }
            }
        }

    }
}

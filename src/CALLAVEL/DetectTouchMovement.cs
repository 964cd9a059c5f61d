using UnityEngine;

namespace CALLAVEL
{
    /// <summary>
    /// Reads this frame's twist and pinch from the first two touches.
    /// </summary>
    public static class DetectTouchMovement
    {
        // Smaller movements count as none, so a still pair of fingers neither turns nor scales.
        const float minTurnAngle = 0.5f;
        const float minPinchDistance = 2f;

        /// <summary>
        /// Degrees the line between the touches turned this frame, counterclockwise positive.
        /// </summary>
        public static float turnAngleDelta;

        /// <summary>
        /// Change of the distance between the touches this frame, in pixels; positive when they
        /// spread.
        /// </summary>
        public static float pinchDistanceDelta;

        /// <summary>
        /// Needs two touches.
        /// </summary>
        public static void Calculate()
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 previous = (touchZero.position - touchZero.deltaPosition) - (touchOne.position - touchOne.deltaPosition);
            Vector2 current = touchZero.position - touchOne.position;

            turnAngleDelta = Vector2.SignedAngle(previous, current);
            if (Mathf.Abs(turnAngleDelta) < minTurnAngle)
            {
                turnAngleDelta = 0f;
            }

            pinchDistanceDelta = current.magnitude - previous.magnitude;
            if (Mathf.Abs(pinchDistanceDelta) < minPinchDistance)
            {
                pinchDistanceDelta = 0f;
            }
        }
    }
}

/*
 * Animates a selection marker that spins around its vertical axis and bobs between local heights
 * 1.1 and 1.4, starting at the top. Both motions are scaled by Time.deltaTime, so their speed per
 * second does not depend on frame rate.
 */
using UnityEngine;

namespace CALLAVEL
{
    public class SelectedMarkerScript : MonoBehaviour
    {

        public float yRotationSpeed;
        public float yTranslationSpeed; 
        bool isMovingToBottom = true;

        float yLimitTop = 1.4f;
        float yLimitBottom = 1.1f;

        // Start is called before the first frame update
        void Start()
        {
            transform.localPosition = new Vector3(0.0f, yLimitTop, 0.0f);
        }

        // Update is called once per frame
        void Update()
        {
            transform.Rotate(0f, yRotationSpeed * Time.deltaTime, 0f);

            if(isMovingToBottom)
            {
                // The direction flips only after the height passes a limit, so the marker can
                // overshoot by up to one frame's movement; at speed 0.6 and 30 frames per second,
                // that is 0.02 units.
                if (transform.localPosition.y > yLimitBottom)
                {
                    transform.Translate(0f, -yTranslationSpeed * Time.deltaTime, 0f);
                }
                else
                {
                    isMovingToBottom = false;
                }
            }
            else
            {
                if (transform.localPosition.y < yLimitTop)
                {
                    transform.Translate(0f, yTranslationSpeed * Time.deltaTime, 0f);
                }
                else
                {
                    isMovingToBottom = true;
                }
            }
        }
    }
}

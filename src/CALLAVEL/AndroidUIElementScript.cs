/*
 * Enlarges a UI element once at start when it runs on Android, or in the macOS or Windows editor
 * with the Android-testing flag set. It multiplies the RectTransform's scale, and also its
 * anchored position if ScalePosition is set, by the factor from GetScale. Every other platform
 * leaves the element untouched.
 */
using UnityEngine;

namespace CALLAVEL
{
    public class AndroidUIElementScript : MonoBehaviour
    {

        public bool ScalePosition;

        float Scale = 1.2f;

        public float CustomScale = 1.4f;

        /// <summary>
        /// Returns CustomScale, plus 0.5 on screens taller than 1200 pixels; with the default 1.4,
        /// a 1920-pixel-tall screen gives 1.9 and a 1080-pixel one stays at 1.4.
        /// </summary>
        public float GetScale()
        {
            var scale = CustomScale;
            if (Screen.height > 1200)
            {
                scale += 0.5f;
            }
            return scale;
        }

        // Use this for initialization
        void Start()
        {
            Scale = GetScale();
            if (Application.platform == RuntimePlatform.Android
                || (Application.platform == RuntimePlatform.OSXEditor && GlobalVariables.WE_ARE_TESTING_ANDROID)
                || (Application.platform == RuntimePlatform.WindowsEditor && GlobalVariables.WE_ARE_TESTING_ANDROID))
            {
                var localScale = GetComponent<RectTransform>().localScale;
                GetComponent<RectTransform>().localScale = new Vector3(
                    localScale.x * Scale,
                    localScale.y * Scale,
                    localScale.z * Scale
                );

                // Scaling the anchored position as well keeps the element's offset from its
                // anchors in proportion, so x = 100 becomes 190 with a factor of 1.9.
                if (ScalePosition)
                {
                    var anchoredPosition3D = GetComponent<RectTransform>().anchoredPosition3D;
                    GetComponent<RectTransform>().anchoredPosition3D = new Vector3(
                        anchoredPosition3D.x * Scale,
                        anchoredPosition3D.y * Scale,
                        anchoredPosition3D.z * Scale
                    );
                }
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}

/*
 * Slides and/or fades a UI element between a visible and a hidden anchored position. Awake records
 * the current anchored position as visible, scaled on Android when an AndroidUIElementScript asks
 * for it, and derives the hidden position from it. It then optionally snaps the element hidden and
 * starts an appear. Appear and Disappear tween a 0..1 ratio through iTween into PositionUpdateX/Y
 * and an alpha into AlphaUpdate, or apply the end values at once when not animated. Appeared snaps
 * to the exact visible position, and Disappeared deactivates the GameObject, so a hidden element
 * stays inactive until Appear reactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CALLAVEL
{
    public class AppearingElement : MonoBehaviour
    {
        public float Distance;
        /// <summary>
        /// Default tween delay in seconds, used whenever the delay argument is 0.
        /// </summary>
        public float Delay;
        public AppearingAnimation Animation = AppearingAnimation.TranslateAndFade;
        public AppearingDirection Direction = AppearingDirection.FromRight;
        public bool HiddenByDefault = true;
        public bool AppearOnStart = true;
        /// <summary>
        /// Alpha reached at full appearance; Disappear fades from this value, not from the current
        /// alpha.
        /// </summary>
        public float Opacity = 1f;
        /// <summary>
        /// Vector3.back is the marker for "derive the hidden position from Direction and the
        /// element size"; any other value is used directly as the hidden anchored position, so (0,
        /// 0, -1) itself cannot be chosen.
        /// </summary>
        public Vector3 HiddenPosition = Vector3.back;
        private Vector3 _visiblePosition;
        private Vector3 _hiddenPosition;
        /// <summary>
        /// Default tween time in seconds, used whenever the animationDuration argument is 0.
        /// </summary>
        private float AnimationDuration = 0.5f;

        /// <summary>
        /// Activation comes first so the element can be seen and animated. A zero argument falls
        /// back to the field, so a call cannot force zero delay or zero time while Delay or
        /// AnimationDuration is nonzero.
        /// </summary>
        public void Appear(bool animated = true, float delay = 0f, float animationDuration = 0f)
        {
            gameObject.SetActive(true);

            if (animated)
            {
                if (Animation == AppearingAnimation.Translate || Animation == AppearingAnimation.TranslateAndFade)
                {
                    // The X and Y tweens run in step over the same ratio, and each one's
                    // completion calls Appeared, which snaps to the exact visible position.
                    iTween.ValueTo(gameObject, iTween.Hash("name", "PositionUpdateX", "from", 0, "to", 1, "oncomplete", "Appeared", "onupdate", "PositionUpdateX", "easetype", iTween.EaseType.easeOutExpo,
                        "time", animationDuration != 0 ? animationDuration : AnimationDuration, "delay", delay != 0 ? delay : Delay));
                    iTween.ValueTo(gameObject, iTween.Hash("name", "PositionUpdateY", "from", 0, "to", 1, "oncomplete", "Appeared", "onupdate", "PositionUpdateY", "easetype", iTween.EaseType.easeOutExpo,
                        "time", animationDuration != 0 ? animationDuration : AnimationDuration, "delay", delay != 0 ? delay : Delay));
                }

                if (Animation == AppearingAnimation.Fade || Animation == AppearingAnimation.TranslateAndFade)
                {
                    // The animated fade ends at Opacity, as does the instant path below.
                    iTween.ValueTo(gameObject, iTween.Hash("name", "AlphaUpdate", "from", 0, "to", Opacity, "oncomplete", "Appeared", "onupdate", "AlphaUpdate", "easetype", iTween.EaseType.easeOutExpo,
                        "time", animationDuration != 0 ? animationDuration : AnimationDuration, "delay", delay != 0 ? delay : Delay));
                }
            }
            else
            {
                if (Animation == AppearingAnimation.Translate || Animation == AppearingAnimation.TranslateAndFade)
                {
                    // Ratio 1 places the element exactly at the visible position.
                    PositionUpdateX(1);
                    PositionUpdateY(1);
                }

                if (Animation == AppearingAnimation.Fade || Animation == AppearingAnimation.TranslateAndFade)
                {
                    AlphaUpdate(Opacity);
                }
                // Also runs for Fade-only elements, resetting the anchored position to the stored
                // visible one.
                Appeared();
            }
        }

        /// <summary>
        /// Unlike Appear, this leaves the object active until Disappeared runs, so an animated
        /// disappear stays on screen while it plays.
        /// </summary>
        public void Disappear(bool animated = true, float delay = 0f, float animationDuration = 0f)
        {
            if (animated)
            {
                if (Animation == AppearingAnimation.Translate || Animation == AppearingAnimation.TranslateAndFade)
                {
                    // Tweening the ratio from 1 back to 0 moves the element toward the hidden
                    // position; completion deactivates it.
                    iTween.ValueTo(gameObject, iTween.Hash("name", "PositionUpdateX", "from", 1, "to", 0, "oncomplete", "Disappeared", "onupdate", "PositionUpdateX", "easetype", iTween.EaseType.easeOutExpo,
                        "time", animationDuration != 0 ? animationDuration : AnimationDuration, "delay", delay != 0 ? delay : Delay));
                    iTween.ValueTo(gameObject, iTween.Hash("name", "PositionUpdateY", "from", 1, "to", 0, "oncomplete", "Disappeared", "onupdate", "PositionUpdateY", "easetype", iTween.EaseType.easeOutExpo,
                        "time", animationDuration != 0 ? animationDuration : AnimationDuration, "delay", delay != 0 ? delay : Delay));
                }

                if (Animation == AppearingAnimation.Fade || Animation == AppearingAnimation.TranslateAndFade)
                {
                    iTween.ValueTo(gameObject, iTween.Hash("name", "AlphaUpdate", "from", Opacity, "to", 0, "oncomplete", "Disappeared", "onupdate", "AlphaUpdate", "easetype", iTween.EaseType.easeOutExpo,
                        "time", animationDuration != 0 ? animationDuration : AnimationDuration, "delay", delay != 0 ? delay : Delay));
                }
            }
            else
            {
                if (Animation == AppearingAnimation.Translate || Animation == AppearingAnimation.TranslateAndFade)
                {
                    PositionUpdateX(0);
                    PositionUpdateY(0);
                }

                if (Animation == AppearingAnimation.Fade || Animation == AppearingAnimation.TranslateAndFade)
                {
                    AlphaUpdate(0);
                }
                // Called directly here, so the element is already inactive when this method
                // returns.
                Disappeared();
            }
        }

        /// <summary>
        /// Linear interpolation from hidden (ratio 0) to visible (ratio 1). Example: hidden x 300,
        /// visible x 100 and ratio 0.5 give 300 - 0.5 * 200 = 200. easeOutExpo shapes how the ratio
        /// moves over time, not this formula. Only x is written; y and z keep their current values.
        /// </summary>
        private void PositionUpdateX(float ratio)
        {
            var newX = _hiddenPosition.x - (ratio * (_hiddenPosition.x - _visiblePosition.x));
            var anchoredPosition = gameObject.GetComponent<RectTransform>().anchoredPosition3D;

            anchoredPosition.x = newX;
            gameObject.GetComponent<RectTransform>().anchoredPosition3D = anchoredPosition;
        }

        /// <summary>
        /// Same interpolation on y, kept separate so each tween writes only its own axis.
        /// </summary>
        private void PositionUpdateY(float ratio)
        {
            var newY = _hiddenPosition.y - (ratio * (_hiddenPosition.y - _visiblePosition.y));
            var anchoredPosition = gameObject.GetComponent<RectTransform>().anchoredPosition3D;

            anchoredPosition.y = newY;
            gameObject.GetComponent<RectTransform>().anchoredPosition3D = anchoredPosition;
        }

        private void Appeared()
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition3D = _visiblePosition;
        }

        private void Disappeared()
        {
            // The activeSelf check skips a repeated SetActive when several tweens each call this
            // on completion.
            if (gameObject != null && gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Applies the alpha to a CanvasGroup, a Graphic, or both if both are present; with
        /// neither, the fade has no visible effect.
        /// </summary>
        private void AlphaUpdate(float newAlpha)
        {
            if(gameObject.GetComponent<CanvasGroup>() != null)
            {
                gameObject.GetComponent<CanvasGroup>().alpha = newAlpha;
            }

            if(gameObject.GetComponent<Graphic>() != null)
            {
                gameObject.GetComponent<Graphic>().SetTransparency(newAlpha);
            }
            
        }

        /// <summary>
        /// Visible must be read before hidden because GetHiddenPosition offsets from it.
        /// Disappear(false) snaps to hidden and deactivates, then Appear reactivates and animates
        /// in with the default delay and duration.
        /// </summary>
        private void Awake()
        {
            _visiblePosition = GetVisiblePosition();
            _hiddenPosition = GetHiddenPosition();
            if (HiddenByDefault)
            {
                Disappear(false);
            }

            if (AppearOnStart)
            {
                Appear();
            }
        }

        private Vector3 GetVisiblePosition()
        {
            var visiblePosition = gameObject.GetComponent<RectTransform>().anchoredPosition3D;

            // Multiplies all three coordinates by the factor from GetScale, on Android or when
            // GlobalVariables.WE_ARE_TESTING_ANDROID is set. Example: (100, 40, 0) with scale 1.5
            // becomes (150, 60, 0).
            if (gameObject.GetComponent<AndroidUIElementScript>() != null && gameObject.GetComponent<AndroidUIElementScript>().ScalePosition && (Application.platform == RuntimePlatform.Android || GlobalVariables.WE_ARE_TESTING_ANDROID))
            {
                float scale = gameObject.GetComponent<AndroidUIElementScript>().GetScale();
                visiblePosition = new Vector3(visiblePosition.x * scale, visiblePosition.y * scale, visiblePosition.z * scale);
            }

            return visiblePosition;
        }

        private Vector3 GetHiddenPosition()
        {
            // Compared against the Vector3.back marker described on the HiddenPosition field.
            if (HiddenPosition != Vector3.back)
            {
                return HiddenPosition;
            }

            var hiddenPosition = _visiblePosition;

            // Offsets by one full rect width or height so the element sits just outside its
            // visible spot. Example: visible (100, 50, 0), width 200 and FromRight give hidden
            // (300, 50, 0). Any other Direction value leaves hidden equal to visible.
            switch (Direction)
            {
                case AppearingDirection.FromTop:
                    hiddenPosition.y += gameObject.GetComponent<RectTransform>().rect.height;
                    break;
                case AppearingDirection.FromBottom:
                    hiddenPosition.y -= gameObject.GetComponent<RectTransform>().rect.height;
                    break;
                case AppearingDirection.FromLeft:
                    hiddenPosition.x -= gameObject.GetComponent<RectTransform>().rect.width;
                    break;
                case AppearingDirection.FromRight:
                    hiddenPosition.x += gameObject.GetComponent<RectTransform>().rect.width;
                    break;
            }

            return hiddenPosition;
        }
    } 
}

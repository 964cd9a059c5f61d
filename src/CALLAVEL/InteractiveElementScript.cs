namespace CALLAVEL
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Class that represent an interactive element of the experience
    /// </summary>
    /// <seealso cref="UnityEngine.MonoBehaviour" />
    public class InteractiveElementScript : MonoBehaviour
    {
        /// <summary>
        /// Marker hidden on collection and given focus state while uncollected; may be left empty.
        /// </summary>
        public CollectionMarkerScript SelectedCollectionMarker;
        public CollectionStep collectionStep;

        /// <summary>
        /// Focus needs the camera closer than this distance, in world units.
        /// </summary>
        public float minimumDistance = 1;
        private bool _isFocused;
        private bool _isCollected;

        /// <summary>
        /// Returns the literal text "null" when there is no LocalizedElement.
        /// </summary>
        public string TextToShow
        {
            get
            {
                LocalizedElement localizedElement = this.GetComponent<LocalizedElement>();
                if (localizedElement == null)
                    return "null";

                return localizedElement.GetLocalizedText();
            }
        }

        public event EventHandler ElementVisibilityChanged;
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is focused.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is focused; otherwise, <c>false</c>.
        /// </value>
        public bool IsFocused
        {
            get
            {
                return _isFocused;
            }

            // Fires focus handling on every set, even if the value does not change; CheckIfVisible
            // only sets it on a change.
            set
            {
                _isFocused = value;
                this.OnElementFocusChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is collected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is collected; otherwise, <c>false</c>.
        /// </value>
        public bool IsCollected
        {
            get
            {
                return _isCollected;
            }

            // Setting true logs an analytics event and hides the marker, if any, each time.
            set
            {
                _isCollected = value;

                if (_isCollected)
                {
                    AnalyticsScript.LogEvent("Collection_Item_Collected", "collectionStep", collectionStep.ToString());
                    if (SelectedCollectionMarker != null)
                        SelectedCollectionMarker.Hide();
                }
            }
        }

        /// <summary>
        /// Called when [element focus changed].
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnElementFocusChanged(EventArgs e)
        {
            EventHandler handler = ElementVisibilityChanged;
            if (handler != null)
                handler(this, e);

            // GameObject.Find returns null if "Cursor" is missing or inactive, so GetComponent
            // would throw before the null check.
            var cursor = GameObject.Find("Cursor").GetComponent<CursorScript>();
            if (cursor != null)
            {
                cursor.ElementHasBeenFocused(this);

                // The cursor hears about every change, but is only reset on losing focus.
                if (!IsFocused)
                {
                    cursor.ResetCursor();
                }
            }

            // Only elements with a collection step are reported to the story layer.
            if (collectionStep != CollectionStep.NONE)
            {
                var storyLayer = GameObject.Find("StoryLayer").GetComponent<StoryLayerScript>();
                if (storyLayer != null)
                {
                    storyLayer.CollectionElementFromSceneHasBeenFocused(this);
                }
            }
            
            // Once collected, the marker focus state is left as it was.
            if (SelectedCollectionMarker != null && !IsCollected)
                SelectedCollectionMarker.HasFocus = IsFocused;
        }

        /// <summary>
        /// Checks if it's visible.
        /// </summary>
        protected void CheckIfVisible()
        {
            // check if it's near enought (according to the minimumDistance var)
            var isNearEnough = Vector3.Distance(Camera.main.transform.position, this.gameObject.transform.position) < minimumDistance;

            // Distance is computed first, so this check runs only after the transform has been
            // read.
            if (gameObject == null)
                return;

            bool objectCollided = false;
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit))
            {
                if (hit.collider != null)
                {
                    // Matching is by name, so another object with the same name also counts as a
                    // hit.
                    if (hit.collider.name == this.gameObject.name)
                    {
                        objectCollided = true;
                    }
                }
            }

            // Focus needs both: close enough and the first object hit by the camera forward ray.
            var shouldBeVisible = isNearEnough && objectCollided;

            if (shouldBeVisible != IsFocused)
                IsFocused = shouldBeVisible;
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void LateUpdate()
        {
            if (gameObject.activeInHierarchy && gameObject.activeSelf)
            {
                this.CheckIfVisible();
            }

            // Touches are only checked while focused, so an element must be looked at before a tap
            // counts.
            if (IsFocused)
            {
                this.CheckIfTouched();
            }
        }

        private void CheckIfTouched()
        {
            if (Input.GetMouseButton(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider != null)
                    {
                        // An element without a collection step has no entry to collect.
                        if (hit.collider.name == this.gameObject.name && collectionStep != CollectionStep.NONE)
                        {
                            // The steps list is zero-based and the steps start at one, e.g. step 3
                            // uses index 2.
                            GameObject.Find("StoryLayer").GetComponent<StoryLayerScript>().menuCollectionSteps[(int)collectionStep - 1].CollectionStepCollected();
                        }
                    }
                }
            }
        }
    }
}

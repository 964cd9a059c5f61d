/*
 * Marks a collectible spot in the scene. It is hidden at Start and becomes visible either
 * permanently through VisibleAlways or while focused through HasFocus, spinning about its Y axis
 * while its renderer is on. While it is visible, holding the left mouse button casts a ray from
 * the main camera. A hit on a collider named like this object reports the interactive element's
 * collection step to the StoryLayer object's menu steps. Show and Hide toggle the renderer and
 * collider together, so a hidden marker can neither be seen nor hit.
 */
using UnityEngine;

namespace CALLAVEL
{
    public class CollectionMarkerScript : MonoBehaviour
    {
        public InteractiveElementScript interactiveElement;
        public MenuCollectionStepScript menuCollectionStep;
        public Sprite unfocusSprite;
        public Sprite focusSprite;

        private bool _visibleAlways = false;
        /// <summary>
        /// Setting this shows or hides the marker at once, and setting it false hides even a marker
        /// that currently has focus.
        /// </summary>
        public bool VisibleAlways
        {
            get
            {
                return _visibleAlways;
            }
            set
            {
                _visibleAlways = value;
                if (_visibleAlways)
                {
                    Show();
                }
                else
                {
                    Hide();
                }
            }
        }

        private bool _hasFocus = false;
        public bool HasFocus
        {
            get
            {
                return _hasFocus;
            }
            set
            {
                _hasFocus = value;
                if (HasFocus)
                {
                    // When has focus always is visible
                    Show();

                    // Changes sprite to focus mode
                    if (focusSprite != null)
                    {
                        GetComponent<SpriteRenderer>().sprite = focusSprite;
                    }
                }
                else
                {
                    // Losing focus hides only markers not flagged VisibleAlways, so permanent
                    // markers stay up after focus moves away.
                    if (!VisibleAlways)
                    {
                        Hide();
                    }

                    // Changes sprite to unfocus mode
                    if (focusSprite != null)
                    {
                        GetComponent<SpriteRenderer>().sprite = unfocusSprite;
                    }
                }
            }
        }

        public void Show()
        {
            GetComponent<Renderer>().enabled = true;
            GetComponent<Collider>().enabled = true;
        }

        public void Hide()
        {
            GetComponent<Renderer>().enabled = false;
            GetComponent<Collider>().enabled = false;
        }

        private void Start()
        {
            Hide();
        }

        void Update()
        {
            if (!GetComponent<Renderer>().enabled)
            {
                return;
            }

            // This turns 100 degrees per second, scaled by frame time.
            transform.Rotate(new Vector3(0, Time.deltaTime * 100, 0));

            if (Input.GetMouseButton(0))
            {
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider != null)
                    {
                        // The match is by name, so any collider carrying the same object name
                        // counts as this marker.
                        if (hit.collider.name == gameObject.name)
                        {
                            // Steps start at one while the array starts at zero: a collectionStep
                            // whose int value is 1 collects menuCollectionSteps[0].
                            GameObject.Find("StoryLayer").GetComponent<StoryLayerScript>().menuCollectionSteps[(int)interactiveElement.collectionStep - 1].CollectionStepCollected();
                        }
                    }
                }
            }
        }
    }
}

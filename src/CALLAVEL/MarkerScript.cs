/*
 * A story marker that stays hidden from Awake until Show hands it an IMarkerDelegate. While shown,
 * it spins, enables its children, carries an off-screen indicator and reports to the delegate.
 * Each frame it checks two rays from the main camera: one through the mouse while the left button
 * is held, which reports a touch, and one along the camera's forward axis, whose hit decides
 * focus. Focus changes swap the sprite and call the delegate's focused or unfocused method. Hide
 * clears focus and removes the indicator.
 */
using UnityEngine;

namespace CALLAVEL
{
    public class MarkerScript : MonoBehaviour {
        public MarkerId markerId;
        public Sprite unfocusSprite;
        public Sprite focusSprite;

        IMarkerDelegate markerDelegate;
    	public float minimumDistance = 2;

        bool _isIndicatorVisible = false;
        Greyman.OffScreenIndicator _offScreenIndicator;
        /// <summary>
        /// Looked up from the object named OffscreenManager on first use and cached afterwards.
        /// </summary>
        Greyman.OffScreenIndicator OffScreenIndicator
        {
            get
            {
                if (_offScreenIndicator == null)
                {
                    _offScreenIndicator = GameObject.Find("OffscreenManager").GetComponent<Greyman.OffScreenIndicator>();
                }

                return _offScreenIndicator;
            }
        }

        bool _hasFocus = false;
        public bool HasFocus
        {
            get
            {
                return _hasFocus;
            }
            set
            {
                _hasFocus = value;

                // Without a delegate only the flag is stored, and the sprite and delegate calls
                // are skipped; the Hide call made in Awake takes this path.
                if (markerDelegate == null)
                {
                    return;
                }

                if (HasFocus)
                {
                    // Changes sprite to focus mode
                    if (focusSprite != null)
                    {
                        GetComponent<SpriteRenderer>().sprite = focusSprite;
                    }

                    // Alerts delegate
                    markerDelegate.MarkerFocused(markerId);
                }
                else
                {
                    // Changes sprite to unfocus mode
                    if (focusSprite != null)
                    {
                        GetComponent<SpriteRenderer>().sprite = unfocusSprite;
                    }

                    // Alerts delegate
                    markerDelegate.MarkerUnFocused(markerId);
                }
            }
        }

        private void Awake()
        {
            Hide();
        }

        public void Show(IMarkerDelegate _markerDelegate)
        {
            markerDelegate = _markerDelegate;
            GetComponent<Renderer>().enabled = true;
            GetComponent<Collider>().enabled = true;
            ShowOrHideChilds();

            OffScreenIndicator.AddIndicator(gameObject.transform, 0);
            _isIndicatorVisible = true;
        }

        public void Hide()
        {
            // Removes offscreen indicator
            if (_isIndicatorVisible)
            {
                OffScreenIndicator.RemoveIndicator(gameObject.transform);
                _isIndicatorVisible = false;
            }

            GetComponent<Renderer>().enabled = false;
            GetComponent<Collider>().enabled = false;
            HasFocus = false;
            // This must follow the renderer toggle, because the children copy the renderer's
            // enabled state.
            ShowOrHideChilds();
        }

        void ShowOrHideChilds()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(GetComponent<Renderer>().enabled);
            }
        }
        
    	void Update () 
    	{
            if (!GetComponent<Renderer>().enabled)
            {
                return;
            }

    		transform.Rotate(new Vector3(0, Time.deltaTime * 100, 0));

    		if (Input.GetMouseButton(0))
    		{
    			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    			RaycastHit hit;

    			if (Physics.Raycast(ray, out hit))
    			{
                    if (hit.collider != null)
                    {
                        // The match is by collider name, so any object with the same name counts
                        // as a touch on this marker.
                        if (hit.collider.name == gameObject.name)
                        {
                            if (markerDelegate != null)
                            {
                                markerDelegate.MarkerTouched(markerId);
                            }
                        }
                    }
    			}
    		}

            // Camera looking at gameobject
            var looking = false;
            RaycastHit forwardHit;

            // The ray runs from the centre of the camera's view, so focus means the marker is the
            // first collider straight ahead.
            if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out forwardHit))
            {
                if (forwardHit.collider != null)
                {
                    if (forwardHit.collider.name == gameObject.name)
                    {
                        looking = true;
                    }
                }
            }

            // Assigning only on change keeps the delegate from receiving the same focus event
            // every frame.
            if (looking != HasFocus)
            {
                HasFocus = looking;
            }
    	}
    }
}

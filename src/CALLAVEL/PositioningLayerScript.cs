/*
 * Lets the user place and adjust the AR model on a detected plane before play starts. Until the
 * model shows, each frame casts a ray from the screen centre onto plane geometry, and the first
 * hit shows the model, its OK button and its bubble. Editor and test runs skip the ray and confirm
 * by themselves after five seconds. After that, two fingers rotate and scale through the AR
 * controller, and a drag that starts on the model moves it. Timed hints teach touch, then pinch.
 * OK turns off the colliders and enters the in-game state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

using UnityARInterface;

namespace CALLAVEL
{
    public class PositioningLayerScript : ARBase
    {
        public UIGlobalLayerScript globalUILayerScript;
        public AppearingElement TouchToMove;
        public AppearingElement PinchToResize;

        // The object that will be manipulated by this script.
        [SerializeField]
        GameObject m_LevelGeometry;

        // The controller that controls the surface points.
        public ARController m_ARController = null;

        /// <summary>
        /// Set once in Start from the screen size using integer division; for example, 1125 by 2436
        /// pixels gives (562, 1218, 0).
        /// </summary>
        private Vector3 screenCentre;
        /// <summary>
        /// Zero means the current press did not start on the model, which blocks dragging until the
        /// press ends.
        /// </summary>
        private Vector3 offset = Vector3.zero;

        /// <summary>
        /// True from the first frame of a press until a frame with no button held, so the start
        /// point is taken once per press.
        /// </summary>
        private bool isMoving;
        /// <summary>
        /// Becomes true only in MakeMainObjectVisible and is never reset here, which ends the
        /// placement raycasts for good.
        /// </summary>
        private bool isMainObjectVisible;
        /// <summary>
        /// Lets Update turn the colliders back on if a press starts after they were turned off.
        /// </summary>
        private bool areCollidersEnabled;
        private bool _touchToMoveVisible;
        private bool _hasTouched;
        /// <summary>
        /// Only a change of value has an effect: the first set to true hides the touch hint, and
        /// hiding it also schedules the pinch hint check.
        /// </summary>
        private bool HasTouched
        {
            get
            {
                return _hasTouched;
            }
            set
            {
                if (_hasTouched != value)
                {
                    _hasTouched = value;
                    HideTouchToMove();
                }
            }
        }
        private bool _pinchToResizeVisible;
        private bool _hasPinched;
        /// <summary>
        /// Only a change of value has an effect: the first set to true hides the pinch hint.
        /// </summary>
        private bool HasPinched
        {
            get
            {
                return _hasPinched;
            }
            set
            {
                if (_hasPinched != value)
                {
                    _hasPinched = value;
                    HidePinchToResize();
                }
            }
        }

        /// <summary>
        /// Hides the model, the OK button and the bubble at once, so nothing shows before a plane
        /// is found. Also turns off the point cloud display when an AR Root object has that
        /// component.
        /// </summary>
        void Start()
        {
            m_LevelGeometry.GetComponent<MainObjectScript>().Hide();

            transform.Find("ButtonOk").gameObject.GetComponent<AppearingElement>().Disappear(false);
            transform.Find("Bubble").gameObject.GetComponent<AppearingElement>().Disappear(false);

            GameObject arRoot = GameObject.Find("AR Root");
            if (arRoot != null)
            {
                ARPointCloudVisualizer pointCloudVisualizer = arRoot.GetComponent<ARPointCloudVisualizer>();
                if (pointCloudVisualizer != null)
                {
                    pointCloudVisualizer.enabled = false;
                }
            }

            screenCentre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            isMoving = false;

            EnableColliders();
            // The touch hint appears two seconds later unless a drag has already started.
            StartCoroutine(ShowTouchToMoveIfNeeded());
        }

        /// <summary>
        /// The hints run in a chain. The touch hint appears after 2 s and goes 4 s later. The pinch
        /// hint follows 4 s after that and shows for 4 s. Each hint is skipped once its gesture has
        /// happened.
        /// </summary>
        private IEnumerator ShowTouchToMoveIfNeeded()
        {
            yield return new WaitForSeconds(2f);
            if (!HasTouched)
            {
                ShowTouchToMove();
            }
        }
        private IEnumerator HideTouchToMoveIfNeeded()
        {
            yield return new WaitForSeconds(4f);
            HideTouchToMove();
        }

        private void ShowTouchToMove()
        {
            _touchToMoveVisible = true;
            TouchToMove.Appear(true);
            StartCoroutine(HideTouchToMoveIfNeeded());
        }

        /// <summary>
        /// Runs from the timer and from the first drag. Every call schedules another pinch check,
        /// and each check skips the hint once a pinch has been seen.
        /// </summary>
        private void HideTouchToMove()
        {
            _touchToMoveVisible = false;
            TouchToMove.Disappear(true);
            StartCoroutine(ShowPinchToResizeIfNeeded());
        }

        private IEnumerator ShowPinchToResizeIfNeeded()
        {
            yield return new WaitForSeconds(4f);
            if (!HasPinched)
            {
                ShowPinchToResize();
            }
        }
        private IEnumerator HidePinchToResizeIfNeeded()
        {
            yield return new WaitForSeconds(4f);
            HidePinchToResize();
        }

        private void ShowPinchToResize()
        {
            _pinchToResizeVisible = true;
            PinchToResize.Appear(true);
            StartCoroutine(HidePinchToResizeIfNeeded());
        }

        private void HidePinchToResize()
        {
            _pinchToResizeVisible = false;
            PinchToResize.Disappear(true);
        }

        /// <summary>
        /// StartCoroutine runs up to the first yield at once, so the model shows in the same frame
        /// and Update starts this only once. Five seconds later it confirms as if OK had been
        /// pressed.
        /// </summary>
        private IEnumerator GoToNextState()
        {
            MakeMainObjectVisible();

            yield return new WaitForSeconds(5f);
            ObjectPositionedOk(null);
        }

        // Update is called once per frame
        void Update()
        {
            // Nothing happens until a controller is assigned and enabled.
            if (m_ARController==null || !m_ARController.enabled)
                return;

            // Placement phase; the return stops gestures from acting before the model shows.
            if (!isMainObjectVisible)
            {
                if (Application.platform == RuntimePlatform.OSXEditor || GlobalVariables.WE_ARE_TESTING_ANDROID)
                {
                    StartCoroutine(GoToNextState());
                }
                else
                {
                    CheckRaycast(GetCamera().ScreenPointToRay(screenCentre));
                }
                return;
            }

            // Two touches take priority over a drag, so a pinch never also moves the model.
            if (Input.touchCount == 2)
            {
                HasPinched = true;
                RotateAndScale();
            }
            else if (Input.GetMouseButton(0))
            {
                Ray ray = GetCamera().ScreenPointToRay(Input.mousePosition);
                if (!areCollidersEnabled)
                {
                    EnableColliders();
                }

                // The model hit point is taken only on the first frame of a press and is reused
                // while the press is held.
                if (!isMoving)
                {
                    offset = GetMainObjectOffset(ray);
                    isMoving = true;
                }

                if (offset != Vector3.zero)
                {
                    CheckRaycastWithOffset(ray);
                }
            }
            else
            {
                // Releasing ends the press, so the next press picks a fresh start point.
                offset = Vector3.zero;
                isMoving = false;
            }
        }

        void CheckRaycast(Ray ray)
        {
            // The mask keeps only the plane layer; for example, layer 9 gives 1 << 9 = 512.
            int layerIndex = m_ARController.GetComponent<CustomARPlaneVisualizer>().planeLayer;
            int layerMask = 1 << layerIndex;

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.MaxValue, layerMask))
            {
                // Callers only get here before the model shows, so the first hit shows it and ends
                // the placement raycasts after this frame.
                if (!isMainObjectVisible)
                {
                    MakeMainObjectVisible();
                }
                
                // Asks the controller to bring the model's current position to the plane hit
                // point.
                m_ARController.pointOfInterest = this.m_LevelGeometry.transform.position;
                m_ARController.AlignWithPointOfInterest(hit.point);
            }
        }

        void CheckRaycastWithOffset(Ray ray)
        {
            // Any drag that gets this far counts as a touch and hides the touch hint.
            HasTouched = true;
            int layerIndex = m_ARController.GetComponent<CustomARPlaneVisualizer>().planeLayer;
            int layerMask = 1 << layerIndex;

            RaycastHit hit;
            Vector3 hitPoint;
            if (Physics.Raycast(ray, out hit, float.MaxValue, layerMask))
            {
                hitPoint = hit.point;
            }
            else
            {
                // Falls back to the plane collider when the ray misses detected planes; a miss of
                // both leaves the model where it is.
                hitPoint = GetPlaneColliderHitPoint(ray);
                if (hitPoint == Vector3.zero)
                {
                    return;
                }
            }

            // The press start point is added to the model position, and that sum is aligned with
            // the new hit.
            m_ARController.pointOfInterest = this.m_LevelGeometry.transform.position + offset;
            m_ARController.AlignWithPointOfInterest(hitPoint);
        }

        /// <summary>
        /// Returns the plane-collider hit with y forced to 0. It returns Vector3.zero on a miss, so
        /// a hit at x = 0 and z = 0 also reads as a miss to the caller.
        /// </summary>
        private Vector3 GetPlaneColliderHitPoint(Ray ray)
        {
            RaycastHit hit;

            int layerMask = LayerMask.GetMask("PlaneCollider");
            if (Physics.Raycast(ray, out hit, float.MaxValue, layerMask))
            {
                // The name check stops other colliders on that layer from counting.
                if (hit.collider != null && hit.collider.name == "PlaneCollider")
                {
                    Vector3 hitPoint = hit.point;
                    hitPoint.y = 0;
                    return hitPoint;
                }
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Uses the same scheme on the model collider: the hit point with y set to 0, or
        /// Vector3.zero when the press missed the model, which turns off dragging for that press.
        /// </summary>
        private Vector3 GetMainObjectOffset(Ray ray)
        {
            RaycastHit hit;

            int layerMask = LayerMask.GetMask("MainObjectCollider");
            if (Physics.Raycast(ray, out hit, float.MaxValue, layerMask))
            {
                if (hit.collider != null && hit.collider.name == "MainObjectCollider")
                {
                    Vector3 hitPoint = hit.point;
                    hitPoint.y = 0;
                    return hitPoint;
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Reads this frame's pinch and turn deltas from DetectTouchMovement and applies both to
        /// the controller.
        /// </summary>
        void RotateAndScale()
        {
            float pinchDelta = 0.0f;
            Quaternion rotation = m_ARController.rotation;
            DetectTouchMovement.Calculate();

            // Respond to scale
            if (Mathf.Abs(DetectTouchMovement.pinchDistanceDelta) > 0f)
            {
                pinchDelta = DetectTouchMovement.pinchDistanceDelta;
            }

            if (Mathf.Abs(DetectTouchMovement.turnAngleDelta) > 0f)
            {
                // rotate
                Vector3 rotationDeg = Vector3.zero;
                // The turn delta is negated and applied as a yaw about the vertical axis, on top
                // of the current rotation.
                rotationDeg.y = -DetectTouchMovement.turnAngleDelta;

                rotation *= Quaternion.Euler(rotationDeg);
            }

            // Assign rotation to AR controller
            m_ARController.rotation = rotation;

            // Assign clamped scale to AR controller
            float clampedScale = System.Math.Min(System.Math.Max(m_ARController.scale - (pinchDelta * 0.5f), 100f), 200f);
            // From a scale of 150, a pinch delta of 20 gives 150 - 10 = 140, and a delta of -120
            // gives 210, which is clamped to 200. The result always stays within 100 to 200.
            m_ARController.scale = clampedScale;
        }

        void Rotate()
        {
            Touch touchZero = Input.GetTouch(0);
            float previousX = (touchZero.position.x - touchZero.deltaPosition.x);
            if (touchZero.phase == TouchPhase.Moved)
            {
                float rotation = m_ARController.rotation.y - (previousX * 0.5f);
                m_ARController.rotation = Quaternion.AngleAxis(rotation, Vector3.up);
            }
        }


        void Pinch() 
        {
            //Multi-Touch Pinch Code
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            float scale = System.Math.Min(System.Math.Max(m_ARController.scale+(deltaMagnitudeDiff * 0.5f), 100f), 200f);

            m_ARController.scale = scale;
        }

        /// <summary>
        /// The flag set here switches Update from placement to gestures.
        /// </summary>
        void MakeMainObjectVisible()
        {
            isMainObjectVisible = true;

            transform.Find("ButtonOk").GetComponent<AppearingElement>().Appear(true);
            transform.Find("Bubble").GetComponent<AppearingElement>().Appear(true);
            m_LevelGeometry.GetComponent<MainObjectScript>().Show();
        }

        // Called when the ok button is pressed
        public void ObjectPositionedOk(BaseEventData eventData)
        {
            // The colliders go off before the state changes; eventData is not used, so the test
            // timer passes null.
            DisableColliders();
            globalUILayerScript.ChangeAppLifecycleState(AppLifecycleState.IN_GAME);
        }

        /// <summary>
        /// Finds both colliders by object name and skips any that are missing; the flag is set
        /// either way.
        /// </summary>
        private void EnableColliders()
        {
            GameObject mainObject = GameObject.Find("MainObjectCollider");
            if (mainObject != null)
            {
                mainObject.GetComponent<MeshCollider>().enabled = true;
            }

            GameObject floor = GameObject.Find("PlaneCollider");
            if (floor != null)
            {
                floor.GetComponent<MeshCollider>().enabled = true;
            }

            areCollidersEnabled = true;
        }

        private void DisableColliders()
        {
            areCollidersEnabled = false;

            GameObject mainObject = GameObject.Find("MainObjectCollider");
            if (mainObject != null)
            {
                mainObject.GetComponent<MeshCollider>().enabled = false;
            }

            GameObject floor = GameObject.Find("PlaneCollider");
            if (floor != null)
            {
                floor.GetComponent<MeshCollider>().enabled = false;
            }
        }
    }
}

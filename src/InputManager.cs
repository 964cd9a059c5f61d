/*
 * Start fetches three managers from the Toolbox and subscribes to the static LeanTouch events, and
 * OnDestroy undoes both. A one-finger drag works in two steps. OnFingerDown records how far the
 * finger's hit on a horizontal plane lies from the main object. OnFingerSet then moves the object
 * so that this offset is kept, clamped to a box around startPosition, which is refreshed whenever
 * objectRegistryManager raises registeredObject. Each gesture frame applies twist and pinch to the
 * same object. Taps raycast into the scene and call OnClick or OnDoubleClick on the
 * ARInteractiveObject they hit.
 */
using System.Collections.Generic;
using Lean.Touch;
using UnityEngine;

/// <summary>
/// Routes Lean Touch events to dragging, turning and scaling the registered main object, and to
/// taps on interactive objects. Moving, turning and scaling run only in the Customizing state once a
/// plane is detected.
/// </summary>
public class InputManager : ToolboxRegistrable
{
    public Camera inputCamera;
    public LayerMask tapLayerMask;
    private AppManager appManager;
    private ObjectRegistryManager objectRegistryManager;
    private ARSwitchManager arSwitchManager;
    /// <summary>
    /// Centre of the clamp box for dragging; reset by SetStartPosition each time registeredObject
    /// fires.
    /// </summary>
    public Vector3 startPosition;
    /// <summary>
    /// Static and set in Start with integer division, so a 1081-pixel-wide screen gives x 540;
    /// nothing in this class updates it afterwards.
    /// </summary>
    public static Vector2 screenCenter;
    public float proximitySensitivity;
    private Vector3 unclampedPosition;
    /// <summary>
    /// Built once and never cleared in this class, so the drag plane stays at the height the main
    /// object had when the first drag started.
    /// </summary>
    private Plane mainPlane;
    bool planeIsCreated;
    /// <summary>
    /// Grab offset between the finger's plane hit and the object position, kept for the whole drag
    /// so the object does not jump under the finger.
    /// </summary>
    Vector3 offset;

    [SerializeField] private ARInteractiveObject hitInteractableHighlight;
    [SerializeField] private ARInteractiveObject currentHighlightedInteractable;
    [SerializeField] private ARInteractiveObject lastHighlightedInteractable;
    [SerializeField] private ARInteractiveObject lastTappedInteractable;
    [SerializeField] public bool canInteract;
    [SerializeField] public bool isHittingSomething;
    /// <summary>
    /// Half-width of the clamp box on each axis, in world units around startPosition.
    /// </summary>
    public float maxPositioningDistance = 5;
    /// <summary>
    /// Limits applied per axis in Scale; each localScale component is clamped on its own.
    /// </summary>
    [SerializeField] private float maximumScale = 1.5f;
    [SerializeField] private float minimumScale = 0.8f;
    /// <summary>
    /// Multiplied in on every gesture frame, so a value other than 1 changes the scale each frame
    /// even when the pinch scale is 1.
    /// </summary>
    [SerializeField] private float scaleSensibility = 1;
    /// <summary>
    /// Length of the ray used by both tap raycasts.
    /// </summary>
    [SerializeField] private int maxInteractiondistance = 1000;
    [SerializeField] private bool ignoreIfOverGUI = true;
    [SerializeField] private bool ignoreIfStartedOverGUI = true;
    
    /// <summary>
    /// The Toolbox lookups find the managers only if they were registered in their OnEnable before
    /// this Start runs; otherwise the fields stay null.
    /// </summary>
    void Start()
    {
        GetRegistrable(ref appManager);
        GetRegistrable(ref objectRegistryManager);
        GetRegistrable(ref arSwitchManager);
        screenCenter = new Vector2(Screen.width / 2, Screen.height / 2);
        objectRegistryManager.registeredObject.AddListener(SetStartPosition);
        LeanTouch.OnFingerDown += OnFingerDown;
        LeanTouch.OnFingerSet += OnFingerSet;
        LeanTouch.OnFingerUp += OnFingerUp;
        LeanTouch.OnFingerTap += OnFingerTap;
        LeanTouch.OnFingerSwipe += OnFingerSwipe;
        LeanTouch.OnGesture += OnGesture;
    }

    void OnDestroy()
    {
        // Mirrors Start so a destroyed instance no longer receives LeanTouch callbacks.
        objectRegistryManager.registeredObject.RemoveListener(SetStartPosition);
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerSet -= OnFingerSet;
        LeanTouch.OnFingerUp -= OnFingerUp;
        LeanTouch.OnFingerTap -= OnFingerTap;
        LeanTouch.OnFingerSwipe -= OnFingerSwipe;
        LeanTouch.OnGesture -= OnGesture;
    }

    void Update()
    {
    }

    public void OnFingerDown(LeanFinger finger)
    {
        if(ignoreIfOverGUI && finger.IsOverGui){return;}
        if(ignoreIfStartedOverGUI && finger.StartedOverGui){return;}
        
        if (isDebug) { Debug.Log("Finger " + finger.Index + " began touching the screen"); }

        // Only a lone first finger starts a drag, so adding a second finger for twist or pinch
        // does not reset the offset.
        if (LeanTouch.Fingers.Count == 1 && finger.Index == 0)
        {
            if (appManager.currentStateIndex == (int)GameStates.Customizing && arSwitchManager.hasDetectedPlane)
            {
                HandlePositioningStart(finger);
            }
        }
    }

    public void OnFingerSet(LeanFinger finger)
    {
        // Only StartedOverGui is checked, so a drag that began over the scene keeps moving the
        // object when the finger passes over GUI.
        if (ignoreIfStartedOverGUI && finger.StartedOverGui) { return; }

        if (isDebug) { Debug.Log("Finger " + finger.Index + " is still touching the screen"); }

        if (LeanTouch.Fingers.Count == 1 && finger.Index == 0)
        {
            if (appManager.currentStateIndex == (int)GameStates.Customizing && arSwitchManager.hasDetectedPlane)
            {
                HandlePositioning(finger);
            }
        }
    }

    public void OnFingerUp(LeanFinger finger)
    {
        if (isDebug) { Debug.Log("Finger " + finger.Index + " finished touching the screen"); }
    }

    public void OnFingerTap(LeanFinger finger)
    {
        if (isDebug) { Debug.Log("Finger " + finger.Index + " tapped the screen"); }

        if(ignoreIfOverGUI && finger.IsOverGui){return;}
        if(ignoreIfStartedOverGUI && finger.StartedOverGui){return;}
        
        // A double tap first arrives as a tap with TapCount 1, so OnClick runs before
        // OnDoubleClick; three or more taps do nothing.
        if (finger.TapCount == 1)
        {
            TapInteractable(finger);
        }
        if (finger.TapCount == 2)
        {
            DoubleTapInteractable(finger);
        }
    }

    public void OnFingerSwipe(LeanFinger finger)
    {
        if (isDebug) { Debug.Log("Finger " + finger.Index + " swiped the screen"); }
    }

    public void OnGesture(List<LeanFinger> fingers)
    {
        if (isDebug)
        {
            Debug.Log("Gesture with " + fingers.Count + " finger(s)");
            Debug.Log("    pinch scale: " + LeanGesture.GetPinchScale(fingers));
            Debug.Log("    twist degrees: " + LeanGesture.GetTwistDegrees(fingers));
            Debug.Log("    twist radians: " + LeanGesture.GetTwistRadians(fingers));
            Debug.Log("    screen delta: " + LeanGesture.GetScreenDelta(fingers));
        }
        // No GUI checks here, so twist and pinch are applied even over GUI, and both run on every
        // gesture frame.
        if (appManager.currentStateIndex == (int)GameStates.Customizing && arSwitchManager.hasDetectedPlane)
        {
            HandleRotation(fingers);
            HandleScale(fingers);
        }
    }

    private void TapInteractable(LeanFinger finger)
    {
        Ray ray = finger.GetRay();

        // Single taps hit any layer, while double taps are limited to tapLayerMask.
        if (Physics.Raycast(ray, out RaycastHit hit, maxInteractiondistance))
        {
            if (hit.collider.gameObject.GetComponent<ARInteractiveObject>() != null)
            {
                // A hit without an ARInteractiveObject only logs, and lastTappedInteractable keeps
                // its earlier value.
                lastTappedInteractable = hit.collider.GetComponent<ARInteractiveObject>();
                if (lastTappedInteractable != null)
                {
                    lastTappedInteractable.OnClick();
                    Debug.Log("Tapped on Interactable");
                }
            } else
            {
                Debug.Log("Tapped on Non-Interactable");
            }
        }
    }

    private void DoubleTapInteractable(LeanFinger finger)
    {
        Ray ray = finger.GetRay();
        if (Physics.Raycast(ray, out RaycastHit hit, maxInteractiondistance, tapLayerMask))
        {
            if (hit.collider.gameObject.GetComponent<ARInteractiveObject>() != null)
            {
                lastTappedInteractable = hit.collider.GetComponent<ARInteractiveObject>();
                if (lastTappedInteractable != null)
                {
                    lastTappedInteractable.OnDoubleClick();
                    Debug.Log("Double Tapped on Interactable");
                }
            } else
            {
                Debug.Log("Double Tapped on Non-Interactable");
            }
        }
    }

    /// <summary>
    /// Runs as the registeredObject listener, recentring the clamp box on the object's position at
    /// that moment.
    /// </summary>
    public void SetStartPosition()
    {
        startPosition = objectRegistryManager.arMainObject.transform.position;
    }

    /// <summary>
    /// The offset is where the finger ray meets the plane minus the object position. Example: an
    /// object at (1, 0, 1) and a hit at (1.5, 0, 1) give an offset of (0.5, 0, 0). A ray parallel
    /// to the plane misses, and the old offset is kept.
    /// </summary>
    public void HandlePositioningStart(LeanFinger finger)
    {
        if (objectRegistryManager.arMainObject != null)
        {
            if (!planeIsCreated)
            {
                // A horizontal plane through the object's current position.
                mainPlane = new Plane(Vector3.up, objectRegistryManager.arMainObject.transform.position);
                planeIsCreated = true;
            }
            if (planeIsCreated)
            {
                if (mainPlane.Raycast(finger.GetRay(), out float dist))
                {
                    offset = finger.GetRay().GetPoint(dist) - objectRegistryManager.arMainObject.transform.position;
                }
            }
        }
    }

    public void HandlePositioning(LeanFinger finger)
    {
        // When the plane does not exist yet, this call only creates it and moves nothing that
        // frame.
        if (objectRegistryManager.arMainObject != null && !planeIsCreated)
        {
            mainPlane = new Plane(Vector3.up, objectRegistryManager.arMainObject.transform.position);
            planeIsCreated = true;
        } else
        {
            if (mainPlane.Raycast(finger.GetRay(), out float dist))
            {
                // Subtracting offset keeps the grab point under the finger: with offset (0.5, 0,
                // 0), a later hit at (3, 0, 1) puts the object at (2.5, 0, 1).
                unclampedPosition = finger.GetRay().GetPoint(dist) - offset;
                // Each axis is clamped to startPosition ± maxPositioningDistance; with a start of
                // (0, 0, 0) and a distance of 5, an unclamped (7, 0, -2) becomes (5, 0, -2).
                objectRegistryManager.arMainObject.transform.position = new Vector3(Mathf.Clamp(unclampedPosition.x, startPosition.x - maxPositioningDistance, startPosition.x + maxPositioningDistance),
                    Mathf.Clamp(unclampedPosition.y, startPosition.y - maxPositioningDistance, startPosition.y + maxPositioningDistance),
                    Mathf.Clamp(unclampedPosition.z, startPosition.z - maxPositioningDistance, startPosition.z + maxPositioningDistance));
            }
        }
    }

    public void HandleRotation(List<LeanFinger> fingers)
    {
        if (objectRegistryManager.arMainObject)
        {
            // Subtracts this frame's twist around world up from the current Euler angles, so the
            // object turns with the twist's sign reversed.
            objectRegistryManager.arMainObject.transform.rotation =
                Quaternion.Euler(objectRegistryManager.arMainObject.transform.rotation.eulerAngles -
                Vector3.up * LeanGesture.GetTwistDegrees(fingers));
        }
    }

    public void HandleScale(List<LeanFinger> fingers)
    {
        if (objectRegistryManager.arMainObject)
        {
            // Multiplies the current scale by this frame's pinch factor, so successive frames
            // compound.
            Scale(objectRegistryManager.arMainObject.transform.localScale * LeanGesture.GetPinchScale(fingers) * scaleSensibility);
        }
    }

    protected virtual void Scale(Vector3 scale)
    {
        // Example with the default limits: 1.2 times a pinch of 1.5 is 1.8, clamped to 1.5; 0.9
        // times 0.8 is 0.72, clamped to 0.8.
        scale.x = Mathf.Clamp(scale.x, minimumScale, maximumScale);
        scale.y = Mathf.Clamp(scale.y, minimumScale, maximumScale);
        scale.z = Mathf.Clamp(scale.z, minimumScale, maximumScale);

        objectRegistryManager.arMainObject.transform.localScale = scale;
    }
}

/*
 * Gives a scene object interaction callbacks and two per-frame watchers. The interaction methods
 * (over, click, double click, out) each log and raise their UnityEvent, and OnClick also branches
 * on the proximity state. They are public virtual, so subclasses can extend them. Each frame,
 * Update runs the proximity check and then the on-screen check, and each raises its in or out
 * event only when its stored flag flips. Start grows the object from zero scale and takes the
 * camera that both checks use from the toolbox's InputManager.
 */
using UnityEngine;
using UnityEngine.Events;

public class ARInteractiveObject : MonoBehaviour
{
    private enum HighLightType { TAP, DOUBLETAP, TAPHOLD, ROTATE, GETCLOSER };
    [SerializeField]
    private Vector3 spawnOffset = Vector3.zero;

    [SerializeField]
    public bool enableProximity;
    [SerializeField]
    private float proximityDistanceIn = 0.4f;
    [SerializeField]
    private float proximityDistanceOut = 0.5f;

    [SerializeField]
    public bool enableInScreen;
    [SerializeField]
    private float inScreenMargin = 50f;

    [SerializeField]
    public bool ignoreHighlights;

    [SerializeField]
    private GameObject tapMePrefab;
    [SerializeField]
    private GameObject doubleTapMePrefab;
    [SerializeField]
    private GameObject tapHoldMePrefab;
    [SerializeField]
    private GameObject rotateMePrefab;
    [SerializeField]
    private GameObject getCloserPrefab;

    [SerializeField]
    private GameObject tapMeGameObject;
    [SerializeField]
    private GameObject doubleTapMeGameObject;
    [SerializeField]
    private GameObject tapHoldMeGameObject;
    [SerializeField]
    private GameObject rotateMeGameObject;
    [SerializeField]
    private GameObject getCloserGameObject;

    [SerializeField]
    public bool playOverSound;
    [SerializeField]
    public bool playTapSound;
    [SerializeField]
    public bool playOutSound;

    [SerializeField]
    public bool vibrateOnOver;
    [SerializeField]
    public bool vibrateOnTap;
    [SerializeField]
    public bool VibrateOnOut;

    [SerializeField]
    public UnityEvent onOver;
    [SerializeField]
    public UnityEvent onClick;
    [SerializeField]
    public UnityEvent onOut;
    [SerializeField]
    public UnityEvent onDoubleClick;
    [SerializeField]
    public UnityEvent onInProximity;
    [SerializeField]
    public UnityEvent onOutProximity;
    [SerializeField]
    public UnityEvent onClickInProximity;
    [SerializeField]
    public UnityEvent onClickOutProximity;
    [SerializeField]
    public UnityEvent onInScreen;
    [SerializeField]
    public UnityEvent onOutScreen;

    [SerializeField]
    public bool isHighlighted = false;
    [SerializeField]
    public bool isInProximity = false;
    [SerializeField]
    public bool isInScreen = false;

    private Camera cameraToUse;

    void Awake()
    {
        // The object is moved onto layer 11 in Awake, before Start or any frame runs, and nothing
        // here restores its previous layer.
        if(ignoreHighlights)
        {
            gameObject.layer = 11;
        }
    }

    // Use this for initialization
    void Start ()
    {
        // The camera is fetched once, and HandleProximity and HandleInScreen read it every frame,
        // so it must be non-null by the first Update.
        cameraToUse = Toolbox.Instance.GetToolboxComponent<InputManager>().inputCamera;

        // Zeroing the scale before the tween makes the object grow from nothing to full size over
        // 2 seconds.
        transform.localScale = Vector3.zero;

        LeanTween.scale(gameObject, Vector3.one, 2f);
    }

    void Update()
    {
        HandleProximity();

        HandleInScreen();
    }

    #region VIRTUAL_INTERACTION_METHODS
    public virtual void OnOver()
    {
        Debug.Log("ON OVER");

        isHighlighted = true;

        if(onOver != null)
        {
            onOver.Invoke();
        }
    }

    public virtual void OnClick()
    {
        Debug.Log("ON CLICKED");

        // onClick always fires first. The proximity-specific events follow only when proximity
        // tracking is enabled, and they use isInProximity from the latest HandleProximity pass, so
        // a distance inside the threshold band counts by the earlier state.
        onClick.Invoke();

        if(enableProximity)
        {
            if(isInProximity)
            {
                Debug.Log("ON CLICK IN PROXIMITY");

                onClickInProximity.Invoke();
            }
            else
            {
                Debug.Log("ON CLICK OUT OF PROXIMITY");

                onClickOutProximity.Invoke();
            }
        }
    }

    public virtual void OnDoubleClick()
    {
        Debug.Log("ON DOUBLE CLICKED");

        onDoubleClick.Invoke();
    }

    public virtual void OnOut()
    {
        Debug.Log("ON OUT");

        isHighlighted = false;

        if(onOut != null)
        {
            onOut.Invoke();
        }
    }

    public virtual void OnInProximity()
    {
        Debug.Log("ON IN PROXIMITY");

        onInProximity.Invoke();
    }

    public virtual void OnOutProximity()
    {
        Debug.Log("ON OUT PROXIMITY");

        onOutProximity.Invoke();
    }

    public virtual void OnInScreen()
    {
        Debug.Log("ON IN SCREEN");

        onInScreen.Invoke();
    }

    public virtual void OnOutScreen()
    {
        Debug.Log("ON OUT SCREEN");

        onOutScreen.Invoke();
    }
    #endregion

    private void HandleProximity()
    {
        if(enableProximity)
        {
            // Distance is in world units to the camera position; e.g. 0.3 with the defaults enters
            // proximity, and OnInProximity fires only on the frame the flag changes.
            if(Vector3.Distance(transform.position, cameraToUse.transform.position) < proximityDistanceIn)
            {
                if(!isInProximity)
                {
                    isInProximity = true;
                    OnInProximity();
                }
            }
            else if (Vector3.Distance(transform.position, cameraToUse.transform.position) > proximityDistanceOut)
            {
                if (isInProximity)
                {
                    isInProximity = false;
                    OnOutProximity();
                }
            }
        }
    }

    /// <summary>
    /// As with proximity, events fire only on a change of state. The object is in screen when it is
    /// in front of the camera and within the screen on both axes; the margin widens the accepted
    /// area by inScreenMargin pixels.
    /// </summary>
    private void HandleInScreen()
    {
        if (enableInScreen)
        {
            // A positive WorldToScreenPoint z means the point lies in front of the camera, which
            // excludes objects behind it. Each axis test builds a point that differs from
            // InputManager.screenCenter on one axis only, so the distance equals the offset on
            // that axis. For example, with a 1080-pixel-wide screen and a margin of 50, the x test
            // passes when the offset is under 540 + 50 = 590. Screen.width / 2 is integer
            // division.
            if (cameraToUse.WorldToScreenPoint(transform.position).z > 0 &&
                Vector2.Distance(new Vector2(cameraToUse.WorldToScreenPoint(transform.position).x, InputManager.screenCenter.y), InputManager.screenCenter) < ((Screen.width / 2) + inScreenMargin) &&
                Vector2.Distance(new Vector2(InputManager.screenCenter.x, cameraToUse.WorldToScreenPoint(transform.position).y), InputManager.screenCenter) < ((Screen.height / 2) + inScreenMargin))
            {
                if (!isInScreen)
                {
                    isInScreen = true;
                    OnInScreen();
                }
            }
            else if (isInScreen)
            {
                isInScreen = false;
                OnOutScreen();
            }
        }
    }
}

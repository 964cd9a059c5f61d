/*
 * Places the main object's image anchor on a matching ARKit image anchor and keeps it following
 * that anchor. Start fetches ARSwitchManager, subscribes to ARKit's image added, updated and
 * removed events, and takes the anchor object from the manager. OnDestroy unsubscribes all three.
 * The add handler sets the manager's hasDetectedImage, which both enables the update handler and
 * blocks plane placement in ARSwitchManager.
 */
using UnityEngine;
using UnityEngine.XR.iOS;

public class GenerateImageAnchorFreeRivers : ToolboxRegistrable
{
    #region REGISTRABLES_HANDLING
    private ARSwitchManager arSwitchManager;
    #endregion
    [SerializeField]
    private ARReferenceImage referenceImage;
    [SerializeField]
    private GameObject imageAnchorGO;

    void Start()
    {
        this.GetRegistrable(ref arSwitchManager);

        UnityARSessionNativeInterface.ARImageAnchorAddedEvent += AddImageAnchor;
        UnityARSessionNativeInterface.ARImageAnchorUpdatedEvent += UpdateImageAnchor;
        UnityARSessionNativeInterface.ARImageAnchorRemovedEvent += RemoveImageAnchor;

        // This overwrites any imageAnchorGO assigned in the inspector, so the manager's
        // arMainObjectImageAnchor is the object that actually moves.
        imageAnchorGO = arSwitchManager.arMainObjectImageAnchor;
    }

    void AddImageAnchor(ARImageAnchor arImageAnchor)
    {
        Debug.Log("image anchor added");

        // Nothing happens once a plane or an image has already been used, and images with other
        // reference names are ignored, so only the first matching image places the anchor.
        if (!arSwitchManager.hasDetectedImage && !arSwitchManager.hasDetectedPlane)
        {
            if(arImageAnchor.referenceImageName == referenceImage.imageName)
            {
                arSwitchManager.hasDetectedImage = true;

                Vector3 imagePosition = UnityARMatrixOps.GetPosition(arImageAnchor.transform);
                Quaternion imageRotation = UnityARMatrixOps.GetRotation(arImageAnchor.transform);

                imageAnchorGO.transform.position = imagePosition;
                imageAnchorGO.transform.rotation = imageRotation;
                imageAnchorGO.SetActive(true);

                // The reposition UI is hidden once the image has fixed the anchor's pose.
                Toolbox.Instance.GetToolboxComponent<UIManager>().HideReposition();
            }
        }
    }

    void UpdateImageAnchor(ARImageAnchor arImageAnchor)
    {
        // Updates move the anchor to the image's latest position and rotation only after a match
        // has been accepted. Removal only logs, so the anchor stays at its last pose.
        if(arSwitchManager.hasDetectedImage)
        {
            Debug.Log("image anchor updated");

            if (arImageAnchor.referenceImageName == referenceImage.imageName)
            {
                imageAnchorGO.transform.position = UnityARMatrixOps.GetPosition(arImageAnchor.transform);
                imageAnchorGO.transform.rotation = UnityARMatrixOps.GetRotation(arImageAnchor.transform);
            }
        }
    }

    void RemoveImageAnchor(ARImageAnchor arImageAnchor)
    {
        Debug.Log("image anchor removed");
    }

    void OnDestroy()
    {
        UnityARSessionNativeInterface.ARImageAnchorAddedEvent -= AddImageAnchor;
        UnityARSessionNativeInterface.ARImageAnchorUpdatedEvent -= UpdateImageAnchor;
        UnityARSessionNativeInterface.ARImageAnchorRemovedEvent -= RemoveImageAnchor;
    }

    void Update()
    {

    }
}

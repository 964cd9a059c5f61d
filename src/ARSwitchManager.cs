/*
 * Watches ARKit for the first horizontal plane and places the main object's anchor there. Start
 * activates the ARCore container, looks up the object registry and subscribes to ARKit's
 * anchor-added event, which OnDestroy removes. hasDetectedPlane and hasDetectedImage are shared
 * with the image-anchor code, and once either is set, no further plane or image placement happens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR.iOS;

public class ARSwitchManager : ToolboxRegistrable
{
    #region REGISTRABLES_HANDLING
    [SerializeField]
    public GameObject arMainObjectAnchor;
    [SerializeField]
    public GameObject arMainObjectImageAnchor;
    private ObjectRegistryManager objectRegistryManager;
    #endregion
    [SerializeField]
    public GameObject ARKitContainer;
    [SerializeField]
    public GameObject ARCoreContainer;
    [SerializeField]
    public GameObject AREditorContainer;
    [SerializeField]
    public bool hasDetectedPlane;
    [SerializeField]
    public bool hasDetectedImage;

    private void Awake()
    {
    }

    IEnumerator WaitForARCoroutine()
    {
        yield return new WaitForSeconds(2f);

        ARCoreContainer.SetActive(true);
    }

    // Use this for initialization
    void Start ()
    {
        ARCoreContainer.SetActive(true);

        this.GetRegistrable(ref objectRegistryManager);
        UnityARSessionNativeInterface.ARAnchorAddedEvent += ARAnchorAdded;
    }

    void OnDestroy()
    {
        UnityARSessionNativeInterface.ARAnchorAddedEvent -= ARAnchorAdded;
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    #region IOS

    public void ARAnchorAdded(ARPlaneAnchor addedAnchor)
    {
        // Both flags gate placement, so only the first qualifying anchor of either kind wins; e.g.
        // a horizontal plane that arrives after an image match is ignored. Anchors that are not
        // horizontal leave the flags unset, and the code keeps waiting.
        if (!hasDetectedPlane && !hasDetectedImage)
        {
            if (addedAnchor.alignment == ARPlaneAnchorAlignment.ARPlaneAnchorAlignmentHorizontal)
            {
                hasDetectedPlane = true;

                arMainObjectAnchor.transform.position = UnityARMatrixOps.GetPosition(addedAnchor.transform);

                arMainObjectAnchor.SetActive(true);
            }
        }
    }
    #endregion
}

using System.Collections.Generic;
using UnityARInterface;
using UnityEngine;

namespace CALLAVEL
{
    /// <summary>
    /// Keeps a flat collider on planeLayer for each surface the AR device finds, for positioning to
    /// raycast onto. While enabled, the first surface found ends surface detection.
    /// </summary>
    public class CustomARPlaneVisualizer : MonoBehaviour
    {
        public int planeLayer;

        private List<GameObject> planes = new List<GameObject>();
        private bool isEnabled;
        private bool isDetectingSurface;

        private void OnEnable()
        {
            ARInterface.planeAdded += PlaneAdded;
        }

        private void OnDisable()
        {
            ARInterface.planeAdded -= PlaneAdded;
        }

        public void Enable()
        {
            isEnabled = true;
            isDetectingSurface = true;
            ShowPlanes();
        }

        public void Disable()
        {
            isEnabled = false;
            isDetectingSurface = false;
            ShowPlanes();
        }

        private void ShowPlanes()
        {
            foreach (GameObject plane in planes)
            {
                plane.SetActive(isEnabled);
            }
        }

        private void PlaneAdded(BoundedPlane boundedPlane)
        {
            // A child of the AR root, so it moves with the session when the ARController aligns it.
            GameObject plane = new GameObject("ARPlane " + boundedPlane.id);
            plane.layer = planeLayer;
            plane.transform.SetParent(transform, false);
            plane.transform.localPosition = boundedPlane.center;
            // Extents are half the surface's width and depth.
            plane.AddComponent<BoxCollider>().size = new Vector3(boundedPlane.extents.x * 2f, 0f, boundedPlane.extents.y * 2f);
            plane.SetActive(isEnabled);
            planes.Add(plane);

            // On a device nothing else moves the app on from DETECTING_SURFACE.
            if (isDetectingSurface)
            {
                isDetectingSurface = false;
                GameObject.Find("LaunchManager").GetComponent<LaunchManagerScript>().GlobalLayerScript.ChangeAppLifecycleState(AppLifecycleState.POSITIONING);
            }
        }
    }
}

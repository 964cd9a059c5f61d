// Stand-in for Unity's experimental AR interface (UnityARInterface) and the AR device behind it, written from its callers in src/.
using System;
using UnityEngine;

namespace UnityARInterface
{
    /// <summary>
    /// The AR root (holding the AR camera and the found planes). Aligning moves the root by pointOfInterest - position, so the
    /// world point seen at position comes to pointOfInterest; rotation and scale are the root's, a larger scale making the content look smaller.
    /// </summary>
    public class ARController : MonoBehaviour
    {
        public Vector3 pointOfInterest;

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public float scale
        {
            get { return transform.localScale.x; }
            set { transform.localScale = Vector3.one * value; }
        }

        public void AlignWithPointOfInterest(Vector3 position)
        {
            transform.position += pointOfInterest - position;
        }
    }

    /// <summary>
    /// Base of AR-aware behaviours.
    /// </summary>
    public class ARBase : MonoBehaviour
    {
        /// <summary>The AR camera, which is Camera.main whenever the AR root is active.</summary>
        protected Camera GetCamera()
        {
            return Camera.main;
        }
    }

    /// <summary>
    /// Draws the device's feature points; here it draws nothing.
    /// </summary>
    public class ARPointCloudVisualizer : MonoBehaviour
    {
    }

    /// <summary>
    /// A surface found by the device: its id, centre and half-size.
    /// </summary>
    public struct BoundedPlane
    {
        public string id;
        public Vector3 center;
        public Vector2 extents;
    }

    /// <summary>
    /// The device's side: the host calls AddPlane when a surface is found, which raises planeAdded.
    /// </summary>
    public static class ARInterface
    {
        public static event Action<BoundedPlane> planeAdded;

        static ARInterface()
        {
            EngineHost.Resetting += () => planeAdded = null;
        }

        public static void AddPlane(BoundedPlane plane)
        {
            planeAdded?.Invoke(plane);
        }
    }
}

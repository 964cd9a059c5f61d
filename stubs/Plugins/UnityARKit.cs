// Stand-in for the ARKit plug-in (UnityEngine.XR.iOS): anchor events that the host raises, written from their callers in src/.
using System;

namespace UnityEngine.XR.iOS
{
    /// <summary>
    /// The ARKit session's anchor events; the host raises them for the device.
    /// </summary>
    public static class UnityARSessionNativeInterface
    {
        public static event Action<ARPlaneAnchor> ARAnchorAddedEvent;
        public static event Action<ARImageAnchor> ARImageAnchorAddedEvent, ARImageAnchorUpdatedEvent, ARImageAnchorRemovedEvent;

        static UnityARSessionNativeInterface()
        {
            EngineHost.Resetting += () =>
            {
                ARAnchorAddedEvent = null;
                ARImageAnchorAddedEvent = ARImageAnchorUpdatedEvent = ARImageAnchorRemovedEvent = null;
            };
        }

        public static void RaiseAnchorAdded(ARPlaneAnchor anchor) { ARAnchorAddedEvent?.Invoke(anchor); }

        public static void RaiseImageAnchorAdded(ARImageAnchor anchor) { ARImageAnchorAddedEvent?.Invoke(anchor); }

        public static void RaiseImageAnchorUpdated(ARImageAnchor anchor) { ARImageAnchorUpdatedEvent?.Invoke(anchor); }
    }

    public enum ARPlaneAnchorAlignment { ARPlaneAnchorAlignmentHorizontal, ARPlaneAnchorAlignmentVertical }

    /// <summary>
    /// A plane found by ARKit: its pose (world matrix) and alignment.
    /// </summary>
    public struct ARPlaneAnchor
    {
        public string identifier;
        public Matrix4x4 transform;
        public ARPlaneAnchorAlignment alignment;
    }

    /// <summary>
    /// A reference image found by ARKit: its pose (world matrix) and the image's name.
    /// </summary>
    public struct ARImageAnchor
    {
        public string identifier;
        public Matrix4x4 transform;
        public string referenceImageName;
    }

    /// <summary>
    /// An image ARKit looks for, by name.
    /// </summary>
    public class ARReferenceImage
    {
        public string imageName;
    }

    /// <summary>
    /// Reads a pose out of an anchor's world matrix.
    /// </summary>
    public static class UnityARMatrixOps
    {
        /// <summary>The translation column.</summary>
        public static Vector3 GetPosition(Matrix4x4 matrix)
        {
            return new Vector3(matrix.m03, matrix.m13, matrix.m23);
        }

        /// <summary>The rotation that turns forward and up into the matrix's third and second columns.</summary>
        public static Quaternion GetRotation(Matrix4x4 matrix)
        {
            return Quaternion.LookRotation(new Vector3(matrix.m02, matrix.m12, matrix.m22), new Vector3(matrix.m01, matrix.m11, matrix.m21));
        }
    }
}

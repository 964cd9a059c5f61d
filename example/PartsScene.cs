using Assets.ALNOMEX.Systems;
using Assets.ALNOMEX.Systems.VisualEffects;
using UnityEngine;

/// <summary>
/// Builds the scene "Parts" in code, for the parts that no scene of the app holds: the object
/// shaker, set up as the inspector would (run by "send Shaker StartShake"), and the object that
/// receives the iOS camera permission's answer (asked by "permission").
/// </summary>
public static class PartsScene
{
    /// <summary>Prints the camera authorization status that the plug-in answers with.</summary>
    public class CameraPermission : MonoBehaviour
    {
        void OnCameraPermission(string status)
        {
            Debug.Log("Camera permission: " + status);
        }
    }

    public static void Build()
    {
        new GameObject("CameraPermission").AddComponent<CameraPermission>();
        var shaker = new GameObject("Shaker").AddComponent<ALNOMEXObjectShakerBehavior>();
        shaker.mode = ShackeMode.Both;
        var curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        shaker.Position = new PositionProperties { magnitude = new Vector3Interval { type = IntervalType.Fixed, min = new Vector3(2, 2, 2) }, duration = new FloatInterval(1f, 1f, IntervalType.Fixed), curve = curve };
        shaker.Rotation = new RotationProperties { magnitude = new Vector3Interval { type = IntervalType.Fixed, min = new Vector3(0, 0, 10) }, duration = new FloatInterval(1f, 1f, IntervalType.Fixed), curve = curve };
        shaker.ShakePositionBegin += (s, e) => Debug.Log("Shaker: position shake begins");
        shaker.ShakePositionFinished += (s, e) => Debug.Log("Shaker: position shake finished");
        shaker.ShakeRotationBegin += (s, e) => Debug.Log("Shaker: rotation shake begins");
        shaker.ShakeRotationFinished += (s, e) => Debug.Log("Shaker: rotation shake finished");
    }
}

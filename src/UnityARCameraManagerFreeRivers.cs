using UnityEngine;

/// <summary>
/// The ARKit camera manager that ScanningState keeps a field of; nothing calls a member of it.
/// </summary>
public class UnityARCameraManagerFreeRivers : MonoBehaviour
{
}

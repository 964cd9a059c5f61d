/*
 * Spins the object around its local up axis while the mouse drags it horizontally.
 */
using UnityEngine;

public class RotateObjScript : MonoBehaviour
{
    float rotSpeed = 20.0f;

    void OnMouseDrag()
    {
        // Rotate takes degrees, so one unit of Mouse X turns about 0.35 degrees.
        float rotX = Input.GetAxis("Mouse X") * rotSpeed * Mathf.Deg2Rad;
        transform.Rotate(Vector3.up, -rotX);
    }
}

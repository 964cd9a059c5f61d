// Stand-in for the Unity engine (UnityEngine): the perspective Camera and Camera.main.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A perspective camera looking down its transform's forward; nothing is drawn.</summary>
    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main => EngineHost.GameObjects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>The tangent of half the 60° vertical field of view.</summary>
        float TanHalf => (float)Math.Tan(60f * 0.5f * Mathf.Deg2Rad);

        float Aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

        /// <summary>Screen pixels (origin bottom left); z is the depth along the camera's forward.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = p.z * TanHalf;
            return new Vector3((p.x / (h * Aspect) + 1f) * 0.5f * Screen.width, (p.y / h + 1f) * 0.5f * Screen.height, p.z);
        }

        /// <summary>The ray from the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = position.x / Screen.width * 2f - 1f, y = position.y / Screen.height * 2f - 1f;
            Vector3 dir = transform.rotation * new Vector3(x * TanHalf * Aspect, y * TanHalf, 1f);
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }
    }
}

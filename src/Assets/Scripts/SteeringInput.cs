using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts
{
    /// <summary>
    /// The canoe screen's steering pad: while a finger is down, how far it is from the screen's
    /// vertical centre line, from -1 (left) to 1 (right); 0 when it lifts.
    /// </summary>
    public class SteeringInput : MonoBehaviour
    {
        public UnityEvent<float> changed = new UnityEvent<float>();
        float value;

        void Update()
        {
            float now = Input.GetMouseButton(0) ? Mathf.Clamp(Input.mousePosition.x / Screen.width * 2f - 1f, -1f, 1f) : 0f;
            if (now != value)
            {
                changed.Invoke(value = now);
            }
        }
    }
}

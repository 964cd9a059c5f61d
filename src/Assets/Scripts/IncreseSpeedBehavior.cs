/*
 * When an object tagged Player that has a CanoeController enters this trigger, passes the
 * configured speed to that controller's IncreseSpeed.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class IncreseSpeedBehavior : MonoBehaviour
    {
        public float speed;

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                var canoeController = other.gameObject.GetComponent<CanoeController>();
                if (canoeController != null)
                {
                    canoeController.IncreseSpeed(speed);
                }
            }
        }
    }
}

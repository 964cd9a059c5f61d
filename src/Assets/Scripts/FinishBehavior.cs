/*
 * Ends the game when an object tagged Player enters this trigger, by calling GameOver on the
 * scene's GameController, which is looked up once in Awake.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class FinishBehavior : MonoBehaviour
    {
        GameController _gameController;

        void Awake()
        {
            _gameController = GameObject.FindObjectOfType<GameController>();
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("Player")
                && _gameController != null)
            {
                _gameController.GameOver();
            }
        }
    }
}

/*
 * A pickup trigger that reports its position to the scene's GameController when the Player touches
 * it; Show and Hide toggle its active state.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class FlagBehavior : MonoBehaviour
    {
        public int increment;
        public int position;
        
        GameController _gameController;

        void Awake()
        {
            _gameController = GameObject.FindObjectOfType<GameController>();
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                _gameController.FlagHasBeenPicked(position);
            }
            
            // This runs for any collider that enters, so objects not tagged Player also hide the
            // flag.
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}

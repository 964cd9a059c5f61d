using UnityEngine;

namespace CALLAVEL
{
    /// <summary>
    /// The in-game layer with the score.
    /// </summary>
    public class InGameLayerScript : MonoBehaviour
    {
        public ScoreScript scoreScript;

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Called when step 1 begins, also from the story menu; the score starts over only where
        /// the story does.
        /// </summary>
        public void StartGame()
        {
            Show();
        }
    }
}

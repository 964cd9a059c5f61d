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
        /// Called when step 1 begins: the game proper starts from a zero score.
        /// </summary>
        public void StartGame()
        {
            Show();
            scoreScript.ResetScore();
        }
    }
}

/*
 * Keeps a running score, passes flag pickups on to the river game script, and on GameOver raises
 * GameFinished with the score.
 */
namespace Assets.Scripts
{
    using CALLAVEL;
    using UnityEngine;
    using UnityEngine.Events;

    [System.Serializable]
    public class ScoreChangeEvent : UnityEvent<int>
    {
    }

    public class GameController : MonoBehaviour
    {
        public ScoreChangeEvent GameFinished;
        public RiverGameScript riverGameScript;
        private int _score;

        void Start()
        {
            _score = 0;
        }

        public void IncreseScore(int value)
        {
            _score += value;
        }

        public void FlagHasBeenPicked(int position)
        {
            riverGameScript.FlagHasBeenPicked(position);
        }

        public void GameOver()
        {
            // Listeners on GameFinished receive the total added through IncreseScore since Start
            // set it to zero.
            GameFinished.Invoke(_score);
        }
    }
}

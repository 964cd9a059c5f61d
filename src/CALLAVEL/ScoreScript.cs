/*
 * Works out the completion percentage: fixed points for each finished story step plus 2.5 per
 * collected item, truncated. The result is shown as text and as the progress bar's horizontal
 * scale. The story-step flags live in a dictionary created lazily with every StoryStep value set
 * to false. ResetScore rebuilds that dictionary and sets the collection count to zero. An exact
 * 100 shows the completed layer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class ScoreScript : MonoBehaviour {

        public Text percentageText;
        public RectTransform progressBar;
        public CompletedLayerScript completedLayerScript;

        private int _collectionStepsCompleted;
        public int CollectionStepsCompleted
        {
            get
            {
                return _collectionStepsCompleted;
            }
            set
            {
                _collectionStepsCompleted = value;
            }
        }

        private Dictionary<StoryStep, bool> _storyStepsDictionary;
        public Dictionary<StoryStep, bool> StoryStepsDictionary
        {
            get
            {
                if (_storyStepsDictionary == null)
                {
                    InitStoryStepsDictionary();
                }
                return _storyStepsDictionary;
            }
            set
            {
                _storyStepsDictionary = value;
            }
        }

        public void ResetScore()
        {
            InitStoryStepsDictionary();
            CollectionStepsCompleted = 0;
            UpdateScore();
        }

        public void UpdateScore()
        {
            // Steps 1 to 4 give 15 each and step 5 gives 20, so all five make 80; other step
            // values add nothing.
            int newScore = 0;
            if (StoryStepsDictionary != null)
            {
                if (StoryStepsDictionary[StoryStep.Step1])
                {
                    newScore += 15;
                }
                if (StoryStepsDictionary[StoryStep.Step2])
                {
                    newScore += 15;
                }
                if (StoryStepsDictionary[StoryStep.Step3])
                {
                    newScore += 15;
                }
                if (StoryStepsDictionary[StoryStep.Step4])
                {
                    newScore += 15;
                }
                if (StoryStepsDictionary[StoryStep.Step5])
                {
                    newScore += 20;
                }
            }
            // The product is truncated: 3 items give 7.5, counted as 7. Steps 1 to 3 with 5 items
            // give 45 + 12 = 57.
            newScore += (int)(CollectionStepsCompleted * 2.5);

            percentageText.text = newScore + "%";
            RefreshLoadingBar(newScore);

            // Only an exact 100 opens the completed layer; a total above 100 does not, though the
            // bar still fills.
            if (newScore == 100)
            {
                completedLayerScript.Show();
            }
        }

        private void RefreshLoadingBar(int newScore)
        {
            // Clamped to 0 to 1 for the bar's x scale; for example, 57 becomes 0.57.
            float progress = (float)newScore / 100;
            if (progress > 1)
            {
                progress = 1;
            }
            if (progress < 0)
            {
                progress = 0;
            }
            progressBar.localScale = new Vector3(progress, 1, 1);
        }

        void Start()
        {
            ResetScore();
        }

        private void InitStoryStepsDictionary()
        {
            _storyStepsDictionary = new Dictionary<StoryStep, bool>();
            foreach (StoryStep step in System.Enum.GetValues(typeof(StoryStep)))
            {
                _storyStepsDictionary.Add(step, false);
            }
        }
    }
}

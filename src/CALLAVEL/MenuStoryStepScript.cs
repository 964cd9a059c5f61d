/*
 * Menu entry for one story step. Setting the enabled flag or the done flag redraws the entry, so
 * the main image shows only while the step is running and the blue dot shows once it is done.
 * Finishing a step records it in the score dictionary and recomputes the score. Clicking a
 * finished entry jumps back to that step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class MenuStoryStepScript : MonoBehaviour
    {
        public StoryStep storyStep;
        public Image mainImage;
        public Image blueDotImage;

        private bool isEnabled;
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                RefreshUI();
            }
        }
        private bool isDone;
        public bool IsDone
        {
            get
            {
                return isDone;
            }
            set
            {
                isDone = value;
                RefreshUI();
            }
        }
        
        /// <summary>
        /// Entries that are not done ignore clicks, so only completed steps can be revisited.
        /// </summary>
        public void ButtonMenuClicked(BaseEventData baseEventData)
        {
            if (IsDone)
            {
                AnalyticsScript.LogEvent("Story_Menu_Option_Tuuched", "storyMenuOption", this.storyStep.ToString());
                GameObject.Find("StoryLayer").GetComponent<StoryLayerScript>().GoToStep(this.storyStep);
            }
        }

        public void StartStep()
        {
            IsEnabled = true;
        }
        public void FinishStep()
        {
            IsDone = true;
            ScoreScript scoreScript = GameObject.Find("StoryLayer").GetComponent<StoryLayerScript>().inGameLayerScript.scoreScript;
            // The flag is set by key, so finishing the same step twice leaves the score unchanged.
            scoreScript.StoryStepsDictionary[storyStep] = true;
            scoreScript.UpdateScore();
        }
        public void NextStep()
        {
            GameObject.Find("StoryLayer").GetComponent<StoryLayerScript>().NextStep();
        }
        public void ResetMenuStoryStep()
        {
            IsEnabled = false;
            IsDone = false;
        }

        private void RefreshUI()
        {
            // For example, an entry that is enabled and done gets 0 here and 1 for the dot.
            mainImage.SetTransparency(IsEnabled && !IsDone ? 1f : 0f);
            blueDotImage.SetTransparency(IsDone ? 1f : 0f);
        }

        private void Start()
        {
            RefreshUI();
        }
    }
}

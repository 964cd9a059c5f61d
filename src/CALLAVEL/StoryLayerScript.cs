/*
 * Runs the story. It owns the step scripts and their menu entries, both indexed by StoryStep
 * value, and moves between them. StartStory clears everything and opens the tutorial or step 1.
 * GoToStep stops the current step, applies the demo and tutorial rules, updates the title and
 * starts the new step with its menu entry. NextStep moves to the next enum value. It also links
 * the collection menu to scene elements, so only one entry is highlighted and the steps panel
 * hides while one is.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CALLAVEL
{
    public class StoryLayerScript : MonoBehaviour
    {
        public UIGlobalLayerScript globalUILayerScript;
        public InGameLayerScript inGameLayerScript;
        public StoryStepScript[] storySteps;
        public MenuStoryStepScript[] menuStorySteps;
        public MenuCollectionStepScript[] menuCollectionSteps;
        public GameObject StepsGO;
        public Text StoryStepTitle;
        public MainObjectScript mainObjectScript;

        public StoryStep CurrentStoryStepEnum = StoryStep.None;
        /// <summary>
        /// Indexes storySteps by the enum's integer value, so the array must be in StoryStep order;
        /// None maps to null.
        /// </summary>
        private StoryStepScript CurrentStoryStep
        {
            get
            {
                if (CurrentStoryStepEnum == StoryStep.None)
                {
                    return null;
                }
                return storySteps[(int)CurrentStoryStepEnum];
            }
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public void StartStory()
        {
            ResetAll();

            // Demo builds always skip the tutorial; other builds skip it only when the stored
            // tutorial flag equals 1.
            if (GlobalVariables.IS_DEMO)
            {
                GoToStep(StoryStep.Step1);
            }
            else if (PlayerPrefs.HasKey("has_completed_tutorial") && PlayerPrefs.GetInt("has_completed_tutorial") == 1)
            {
                GoToStep(StoryStep.Step1);
            }
            else
            {
                GoToStep(StoryStep.Tutorial);
            }
        }

        /// <summary>
        /// Clears every step, menu entry, collection hover and overlay, the score and the collection
        /// count, so a restart begins blank.
        /// </summary>
        private void ResetAll()
        {
            foreach (StoryStepScript stepScript in storySteps)
            {
                stepScript.ResetStoryStep();
            }

            foreach (MenuStoryStepScript menuStepScript in menuStorySteps)
            {
                menuStepScript.ResetMenuStoryStep();
            }

            foreach (MenuCollectionStepScript menuCollectionStepScript in menuCollectionSteps)
            {
                menuCollectionStepScript.ResetMenuCollectionStep();
                menuCollectionStepScript.IsHover = false;
            }

            OverlayScript[] overlays = FindObjectsOfType<OverlayScript>();
            foreach (OverlayScript overlayScript in overlays)
            {
                overlayScript.Hide();
            }

            inGameLayerScript.scoreScript.ResetScore();
            GameObject.Find("YourCollection").GetComponent<YourCollectionScript>().Refresh();
        }

        public void GoToStep(StoryStep newStoryStep)
        {
            // Null while the current step is None, as before the first call.
            if (CurrentStoryStep != null)
            {
                CurrentStoryStep.HideAndStopEverything();
            }

            AnalyticsScript.LogEvent("Navigated_to_StoryStep", "storyStep", newStoryStep.ToString());
            // Demo builds end after step 4: step 5 is turned into Finished, after the log has
            // already recorded Step5.
            if (GlobalVariables.IS_DEMO && newStoryStep == StoryStep.Step5)
            {
                newStoryStep = StoryStep.Finished;
            }
            CurrentStoryStepEnum = newStoryStep;
            // Set on every move, so leaving the tutorial clears the global flag.
            GlobalVariables.IS_ON_TUTORIAL = CurrentStoryStepEnum == StoryStep.Tutorial;

            ChangeStoryStepTitle();
            // Step 1 starts the game each time it is entered, including a jump back to it from the
            // menu.
            if (CurrentStoryStepEnum == StoryStep.Step1)
            {
                inGameLayerScript.StartGame();
            }
            if (CurrentStoryStepEnum == StoryStep.Finished)
            {
                ShowCollectionItemsNotCollectedMarkers();
            }

            // The menu entry at the same index is handed over, so menuStorySteps must also be in
            // enum order.
            CurrentStoryStep.StartStep(menuStorySteps[(int)CurrentStoryStepEnum]);
        }

        public void ChangeStoryStepTitle()
        {
            // Only steps 1 to 5 have a localized title; any other value, such as the tutorial,
            // clears it.
            switch(CurrentStoryStepEnum)
            {
                case StoryStep.Step1:
                    StoryStepTitle.text = LocalizationManager.instance.GetLocalizedValue("story_progress_step1");
                    break;
                case StoryStep.Step2:
                    StoryStepTitle.text = LocalizationManager.instance.GetLocalizedValue("story_progress_step2");
                    break;
                case StoryStep.Step3:
                    StoryStepTitle.text = LocalizationManager.instance.GetLocalizedValue("story_progress_step3");
                    break;
                case StoryStep.Step4:
                    StoryStepTitle.text = LocalizationManager.instance.GetLocalizedValue("story_progress_step4");
                    break;
                case StoryStep.Step5:
                    StoryStepTitle.text = LocalizationManager.instance.GetLocalizedValue("story_progress_step5");
                    break;
                default:
                    StoryStepTitle.text = string.Empty;
                    break;
            }
        }

        public void NextStep()
        {
            // Moves to the enum value one above the current one, so the order of the enum values
            // matters; the demo rule in GoToStep still turns Step5 into Finished.
            GoToStep((StoryStep)((int)CurrentStoryStepEnum + 1));
        }

        public void CollectionElementFromSceneHasBeenFocused(InteractiveElementScript interactiveElementScript)
        {
            // Collection values start at 1, so value 1 uses menu index 0; items already collected
            // ignore focus changes.
            if (menuCollectionSteps[(int)interactiveElementScript.collectionStep - 1].IsCollected)
            {
                return;
            }

            if (interactiveElementScript.IsFocused)
            {
                // Every entry is cleared first, so the newly focused element is the only one
                // highlighted.
                UnselectAllCollectionElements();
            }

            menuCollectionSteps[(int)interactiveElementScript.collectionStep - 1].HasBeenHovered(interactiveElementScript.IsFocused);

            // The steps panel hides while an element is focused and comes back when focus is lost.
            if (interactiveElementScript.IsFocused)
            {
                StepsGO.SetActive(false);
            }
            else
            {
                StepsGO.SetActive(true);
            }
        }

        /// <summary>
        /// A selection made from the menu clears the highlights set from the scene and hides the
        /// steps panel.
        /// </summary>
        public void CollectionElementFromUIHasBeenSelected()
        {
            UnselectAllCollectionElements();
            StepsGO.SetActive(false);
        }

        public void CollectionElementFromUIHasBeenUnselected()
        {
            UnselectAllCollectionElements();
            StepsGO.SetActive(true);
        }

        private void UnselectAllCollectionElements()
        {
            for (int i = 0; i < menuCollectionSteps.Length; i++)
            {
                menuCollectionSteps[i].ForceHide();
            }
        }

        private void ShowCollectionItemsNotCollectedMarkers()
        {
            for (int i = 0; i < menuCollectionSteps.Length; i++)
            {
                // Only uncollected items that have a marker get that marker pinned visible for the
                // finished state.
                if (!menuCollectionSteps[i].interactiveElementScript.IsCollected && menuCollectionSteps[i].interactiveElementScript.SelectedCollectionMarker != null)
                {
                    menuCollectionSteps[i].interactiveElementScript.SelectedCollectionMarker.VisibleAlways = true;
                }
            }
        }
    }
}

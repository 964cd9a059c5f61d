/*
 * Runs the canoe part of the story. StartStep plays the wagon-train music and opens the welcome
 * screen with its markers. Activating on that screen, by a marker touch or the activate button,
 * moves to the start screen and hides every score dot. Ride hides the in-game layer and story menu
 * and launches the river game with this object as its delegate. The game then reports back through
 * CanoeScoreChanged and CanoeCompleted. On completion the layers are restored, and the step either
 * finishes at once or shows the result screen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CALLAVEL
{
    public class StoryStep5Script : StoryStepScript, ICanoeAnimationDelegate
    {
        public RiverGameScript riverGameScript;
        public InGameLayerScript inGameLayerScript;
        public GameObject storyLayerMenu;
        public MusicManagerScript musicManagerScript;
        public Text scoreText;
        /// <summary>
        /// Indexed by position in the flag array passed to CanoeScoreChanged, so it needs at least
        /// as many entries as that array has.
        /// </summary>
        public Image[] dots;

        public override void DoActionToActivate()
        {
            base.DoActionToActivate();

            HideAllMarkers();
            storyStepsManager.HideActivateButton();

            // Only the welcome screen advances; on any other screen, activating just hides the
            // markers and the activate button.
            switch (storyStepsManager.CurrentScreen)
            {
                case StoryStepsScreen.Step5_CanoeWelcomeScreen:
                    ShowCanoeStartScreen();
                    break;
            }
        }

        public void ButtonRideClicked(BaseEventData baseEventData)
        {
            ShowCanoeScreen();
        }

        public void ButtonSkipClicked(BaseEventData baseEventData)
        {
            FinishCanoeGame();
        }

        public void ButtonShareClicked(BaseEventData baseEventData)
        {
            GameObject.Find("ShareManager").GetComponent<ShareManagerScript>().Share();
        }

        public override void StartStep(MenuStoryStepScript _menuStoryStepScript)
        {
            base.StartStep(_menuStoryStepScript);

            musicManagerScript.PlayWagonTrain();
            ShowCanoeWelcomeScreen();
        }

        //
        // Canoe
        private void ShowCanoeWelcomeScreen()
        {
            ChangeToScreen(StoryStepsScreen.Step5_CanoeWelcomeScreen);
            ShowMarkersOfStepAndScreen("Step5", "CanoeWelcomeScreen");
        }

        private void ShowCanoeStartScreen()
        {
            ChangeToScreen(StoryStepsScreen.Step5_CanoeStartScreen);
            HideAllDots();
        }

        private void ShowCanoeScreen()
        {
            ChangeToScreen(StoryStepsScreen.Step5_CanoeScreen);
            scoreText.text = string.Empty;
            riverGameScript.Show();
            // Passing this registers the step as the ICanoeAnimationDelegate, so score updates and
            // completion come back to the two interface methods below.
            riverGameScript.LaunchCanoeAnimation(this);

            inGameLayerScript.Hide();
            storyLayerMenu.SetActive(false);
        }

        private void ShowCanoeResultScreen()
        {
            // Eight is the collection total also shown as "/8" by YourCollectionScript; with all
            // eight the result screen is skipped and the step ends straight away.
            bool hasCollectedAllItems = GameObject.Find("YourCollection").GetComponent<YourCollectionScript>().CollectionCount == 8;

            if (hasCollectedAllItems)
            {
                FinishCanoeGame();
            }
            else
            {
                ChangeToScreen(StoryStepsScreen.Step5_CanoeResultScreen);
            }
        }

        private void FinishCanoeGame()
        {
            // With this flag set, the next time the collection count is assigned 8,
            // YourCollectionScript's setter sends the story to the Finished step.
            GlobalVariables.HAS_FINISHED_CANOE = true;
            musicManagerScript.PlayGreatPlainsPart2();
            FinishStep();
        }

        ///
        /// Interface functions
        ///
        public override void MarkerFocused(MarkerId markerId)
        {
            storyStepsManager.ShowActivateButton();
        }

        public override void MarkerUnFocused(MarkerId markerId)
        {
            storyStepsManager.HideActivateButton();
        }

        private void HideAllDots()
        {
            foreach (Image dot in dots)
            {
                dot.gameObject.SetActive(false);
            }
        }

        void ICanoeAnimationDelegate.CanoeCompleted()
        {
            riverGameScript.Hide();
            storyLayerMenu.SetActive(true);
            inGameLayerScript.Show();
            ShowCanoeResultScreen();
        }

        void ICanoeAnimationDelegate.CanoeScoreChanged(bool[] flagsPickedArray)
        {
            // For flags {true, false, true} the text becomes "2/3", dots 0 and 2 are shown and dot
            // 1 is hidden.
            scoreText.text = flagsPickedArray.Count(f => f) + "/" + flagsPickedArray.Length;

            for (int i = 0; i < flagsPickedArray.Length; i++)
            {
                dots[i].gameObject.SetActive(flagsPickedArray[i]);
            }
        }
    }
}

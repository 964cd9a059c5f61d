/*
 * Tutorial step that moves through six screens, one screen per activation or get-it press. The
 * switch in DoActionToFinish chooses the next screen from the current one, and the sixth finishes
 * the step. Finishing saves completion in PlayerPrefs. Starting dims the hamburger and collection
 * layers to 0.35 alpha; the fifth screen restores the collection and marks a collection entry
 * collected. While the first screen is shown, Update swaps between two hints depending on whether
 * the first off-screen arrow indicator is on screen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Greyman;

namespace CALLAVEL
{
    public class TutorialStep : StoryStepScript
    {
        public AppearingElement hintWhenVisible;
        public AppearingElement hintWhenNotVisible;
        public OverlayScript freeRiverOverlay;

        private float TIME_BETWEEN_HINTS = 5f;
        private float TIME_SHOWING_HINT = 5f;

        public override void DoActionToActivate()
        {
            base.DoActionToActivate();

            HideAllMarkers();
            storyStepsManager.HideActivateButton();

            // Activation feeds the same advance path as the get-it button, so a marker touch and a
            // button press each move exactly one screen forward.
            DoActionToFinish();
        }

        public override void DoActionToFinish()
        {
            base.DoActionToFinish();

            switch (storyStepsManager.CurrentScreen)
            {
                case StoryStepsScreen.Tutorial_FirstScreen:
                    ShowSecondScreen();
                    break;
                case StoryStepsScreen.Tutorial_SecondScreen:
                    ShowThirdScreen();
                    break;
                case StoryStepsScreen.Tutorial_ThirdScreen:
                    ShowFourthScreen();
                    break;
                case StoryStepsScreen.Tutorial_FourthScreen:
                    ShowFifthScreen();
                    break;
                case StoryStepsScreen.Tutorial_FifthScreen:
                    ShowSixthScreen();
                    break;
                case StoryStepsScreen.Tutorial_SixthScreen:
                    FinishStep();
                    break;
            }
        }

        public override void FinishStep()
        {
            // Stores has_completed_tutorial as 1; UIGlobalLayerScript.Restart deletes all prefs,
            // which clears this key too.
            PlayerPrefs.SetInt("has_completed_tutorial", 1);
            PlayerPrefs.Save();
            // Stops any coroutines this component started before the base hides everything and
            // hands over to the next step.
            StopAllCoroutines();
            base.FinishStep();
        }

        public override void StartStep(MenuStoryStepScript _menuStoryStepScript)
        {
            base.StartStep(_menuStoryStepScript);
            ShowFirstScreen();

            // Dims these layers for the tutorial; only the collection is restored, on the fifth
            // screen.
            GameObject.Find("HamburguerLayer").GetComponent<HamburguerLayerScript>().SetAlpha(0.35f);
            GameObject.Find("YourCollection").GetComponent<YourCollectionScript>().SetAlpha(0.35f);
        }

        //
        // Tutorial
        private void ShowFirstScreen()
        {
            ChangeToScreen(StoryStepsScreen.Tutorial_FirstScreen);
            ShowMarkersOfStepAndScreen("Tutorial", "FirstScreen");
            GameObject.Find("VoiceOverManager").GetComponent<VoiceOverManagerScript>().PlayVoiceOver(VoiceOverType.Welcome);
            // Both hints start inactive, so Update's activeInHierarchy checks make one of them
            // appear on the first frame.
            hintWhenVisible.gameObject.SetActive(false);
            hintWhenNotVisible.gameObject.SetActive(false);
        }

        private void Update()
        {
            // Hints are driven only on the first screen; later screens switch them off explicitly.
            if (storyStepsManager.CurrentScreen != StoryStepsScreen.Tutorial_FirstScreen)
            {
                return;
            }

            OffScreenIndicator offscreenManager = GameObject.Find("OffscreenManager").GetComponent<OffScreenIndicator>();
            if (offscreenManager == null)
            {
                return;
            }

            // Only the first arrow indicator decides which hint is shown.
            ArrowIndicator arrowIndicator = offscreenManager.Manager.arrowIndicators.First();
            if (arrowIndicator.onScreen == true)
            {
                // The active check makes Appear run once per switch rather than every frame.
                if (hintWhenVisible.gameObject.activeInHierarchy == false)
                {
                    hintWhenVisible.Appear(false, 0f, 0f);
                    hintWhenNotVisible.Disappear(false, 0f, 0f);
                }
            }
            else
            {
                if (hintWhenNotVisible.gameObject.activeInHierarchy == false)
                {
                    hintWhenNotVisible.Appear(false, 0f, 0f);
                    hintWhenVisible.Disappear(false, 0f, 0f);
                }
            }
        }

        private void ShowSecondScreen()
        {
            // Update stops managing the hints after the first screen, so they are switched off
            // here.
            hintWhenVisible.gameObject.SetActive(false);
            hintWhenNotVisible.gameObject.SetActive(false);

            ChangeToScreen(StoryStepsScreen.Tutorial_SecondScreen);
            storyStepsManager.ShowGetItButton();
        }

        private void ShowThirdScreen()
        {
            ChangeToScreen(StoryStepsScreen.Tutorial_ThirdScreen);
            freeRiverOverlay.Show();
            storyStepsManager.ShowGetItButton();
        }

        private void ShowFourthScreen()
        {
            ChangeToScreen(StoryStepsScreen.Tutorial_FourthScreen);
            freeRiverOverlay.Hide();

            // This screen has no get-it button; it advances only through its marker.
            ShowMarkersOfStepAndScreen("Tutorial", "FourthScreen");
        }

        private void ShowFifthScreen()
        {
            ChangeToScreen(StoryStepsScreen.Tutorial_FifthScreen);
            GameObject.Find("YourCollection").GetComponent<YourCollectionScript>().SetAlpha(1f);
            // Marks menuCollectionSteps[1] as collected while the collection is back to full
            // opacity.
            GameObject.Find("StoryLayer").GetComponent<StoryLayerScript>().menuCollectionSteps[1].CollectionStepCollected();
        }

        private void ShowSixthScreen()
        {
            ChangeToScreen(StoryStepsScreen.Tutorial_SixthScreen);
            // On the Tutorial screens the special button resolves to buttonSpecialStep1.
            storyStepsManager.ShowGetItButton(isSpecialButton: true);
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
    }
}

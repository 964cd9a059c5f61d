/*
 * Runs story step 1 as a series of screens. The first screen shows markers, and activating one
 * starts the rain on the water journey screen. Finishing that screen ends the step in demo builds;
 * otherwise it moves to the sediments screen. Activation there brings a voice-over, bubble,
 * overlay and get-it button. The manager's current screen decides what activate and finish do.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class StoryStep1Script : StoryStepScript, IRainAnimationDelegate
    {
        public MusicManagerScript musicManagerScript;
        public OverlayScript sedimentsOverlay;
        public OverlayScript naturalFlowsOverlay;

        public override void DoActionToActivate()
        {
            base.DoActionToActivate();
            // Markers and the activate button are hidden first, whatever the screen.
            HideAllMarkers();
            storyStepsManager.HideActivateButton();

            switch (storyStepsManager.CurrentScreen)
            {
                case StoryStepsScreen.Step1_FirstScreen:
                    ShowWaterJourneyScreen();
                    break;
                // Nothing more happens here, because the rain started when this screen was
                // entered.
                case StoryStepsScreen.Step1_WaterJourneyScreen:
                    break;
                case StoryStepsScreen.Step1_SedimentsScreen:
                    GameObject.Find("VoiceOverManager").GetComponent<VoiceOverManagerScript>().PlayVoiceOver(VoiceOverType.Sediments);
                    ShowUIElementForScreen("SedimentsScreen", "Bubble");
                    sedimentsOverlay.Show();
                    storyStepsManager.ShowGetItButton(true);
                    break;
            }
        }

        public override void DoActionToFinish()
        {
            base.DoActionToFinish();

            switch (storyStepsManager.CurrentScreen)
            {
                case StoryStepsScreen.Step1_FirstScreen:
                    break;
                case StoryStepsScreen.Step1_WaterJourneyScreen:
                    // The rain and clouds are removed before either path, so neither the finished
                    // step nor the sediments screen keeps them.
                    waterScript.StopAndRemoveRainAndClouds();
                    if (GlobalVariables.IS_DEMO)
                    {
                        FinishStep();
                    }
                    else
                    {
                        ShowSedimentsScreen();
                    }
                    break;
                case StoryStepsScreen.Step1_SedimentsScreen:
                    sedimentsOverlay.Hide();
                    FinishStep();
                    break;
            }
        }

        public override void StartStep(MenuStoryStepScript _menuStoryStepScript)
        {
            base.StartStep(_menuStoryStepScript);
            musicManagerScript.PlayGreatPlainsPart2();
            // Makes the hamburger layer fully opaque when the step begins.
            GameObject.Find("HamburguerLayer").GetComponent<HamburguerLayerScript>().SetAlpha(1f);

            ShowFirstScreen();
        }

        private void ShowFirstScreen()
        {
            ChangeToScreen(StoryStepsScreen.Step1_FirstScreen);
            ShowMarkersOfStepAndScreen("Step1", "FirstScreen");
            // Starts with the activate button hidden until a marker is focused.
            MarkerUnFocused(MarkerId.Step1_FirstScreen);
        }

        private void ShowWaterJourneyScreen()
        {
            ChangeToScreen(StoryStepsScreen.Step1_WaterJourneyScreen);
            GameObject.Find("VoiceOverManager").GetComponent<VoiceOverManagerScript>().PlayVoiceOver(VoiceOverType.Ocean);
            // This script is passed as the rain delegate.
            waterScript.LaunchRainAnimation(this);
        }

        private void ShowSedimentsScreen()
        {
            ChangeToScreen(StoryStepsScreen.Step1_SedimentsScreen);
            // The bubble stays hidden until a sediments marker is activated.
            HideUIElementForScreen("SedimentsScreen", "Bubble");
            ShowMarkersOfStepAndScreen("Step1", "SedimentsScreen");
        }
        
        public void RainCompleted()
        {
        }

        public void ShowButtonToProceed()
        {
            // Passes the demo flag as the button argument.
            storyStepsManager.ShowGetItButton(GlobalVariables.IS_DEMO);
        }

        /// <summary>
        /// Every marker of this step behaves the same: focus shows the activate button, and losing
        /// focus hides it.
        /// </summary>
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

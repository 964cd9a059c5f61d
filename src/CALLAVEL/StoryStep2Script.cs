/*
 * Runs story step 2 over two screens. On the energy demand screen, activation starts the flood
 * animation, music, bubble and voice-over, and finishing moves to the fragmented river screen. On
 * that screen, activation shows the bubble, voice-over, overlay and get-it button, and finishing
 * hides the overlay and ends the step. The manager's current screen decides what activate and
 * finish do.
 */
using UnityEngine;

namespace CALLAVEL
{
    public class StoryStep2Script : StoryStepScript, IFloodAnimationDelegate, IStoryStepScript
    {
        public OverlayScript fragmentedOverlay;
        public MusicManagerScript musicManagerScript;

        public override void DoActionToActivate()
        {
            base.DoActionToActivate();
            // Activation always hides this step's markers and the activate button first.
            HideAllMarkers();
            storyStepsManager.HideActivateButton();

            switch (storyStepsManager.CurrentScreen)
            {
                case StoryStepsScreen.Step2_EnergyDemandScreen:
                    // This script is passed as the flood delegate.
                    waterScript.LaunchFloodAnimation(this);
                    musicManagerScript.PlayEdmundHillary();

                    storyStepsManager.HideActivateButton();
                    ShowUIElementForScreen("EnergyDemandScreen", "Bubble");
                    GameObject.Find("VoiceOverManager").GetComponent<VoiceOverManagerScript>().PlayVoiceOver(VoiceOverType.People);
                    break;
                case StoryStepsScreen.Step2_FragmentedRiverScreen:
                    ShowUIElementForScreen("FragmentedRiverScreen", "Bubble");
                    GameObject.Find("VoiceOverManager").GetComponent<VoiceOverManagerScript>().PlayVoiceOver(VoiceOverType.Dams);

                    fragmentedOverlay.Show();
                    // Here the get-it button is shown with true, while the flood and road
                    // callbacks pass false.
                    storyStepsManager.ShowGetItButton(true);
                    break;
            }
        }

        public override void DoActionToFinish()
        {
            base.DoActionToFinish();

            switch (storyStepsManager.CurrentScreen)
            {
                case StoryStepsScreen.Step2_EnergyDemandScreen:
                    ShowFragmentedRiverScreen();
                    break;
                case StoryStepsScreen.Step2_FragmentedRiverScreen:
                    // The overlay is hidden before the step finishes.
                    fragmentedOverlay.Hide();
                    FinishStep();
                    break;
            }
        }

        public override void StartStep(MenuStoryStepScript _menuStoryStepScript)
        {
            base.StartStep(_menuStoryStepScript);

            ShowEnergyDemandScreen();
        }

        private void ShowEnergyDemandScreen()
        {
            ChangeToScreen(StoryStepsScreen.Step2_EnergyDemandScreen);
            // Each screen starts with its bubble hidden and its markers shown; the bubble appears
            // only on activation.
            HideUIElementForScreen("EnergyDemandScreen", "Bubble");
            ShowMarkersOfStepAndScreen("Step2", "EnergyDemandScreen");
        }

        private void ShowFragmentedRiverScreen()
        {
            ChangeToScreen(StoryStepsScreen.Step2_FragmentedRiverScreen);
            HideUIElementForScreen("FragmentedRiverScreen", "Bubble");
            ShowMarkersOfStepAndScreen("Step2", "FragmentedRiverScreen");
        }
        
        /// <summary>
        /// Flood completion and road completion both show the get-it button with the same false
        /// argument.
        /// </summary>
        public void FloodCompleted()
        {
            storyStepsManager.ShowGetItButton(false);
        }

        public void RoadCompleted()
        {
            storyStepsManager.ShowGetItButton(false);
        }

        /// <summary>
        /// All markers behave the same: focus shows the activate button, and losing focus hides it.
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

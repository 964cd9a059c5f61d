/*
 * Runs the third story step as two screens in a row: StartStep opens the free-river screen,
 * DoActionToActivate reacts to whichever screen the manager reports as current, and
 * DoActionToFinish either moves on to the reconnected screen or ends the step. Both switches read
 * storyStepsManager.CurrentScreen, so each Show… helper calls ChangeToScreen before it shows that
 * screen's markers. Demo builds skip the reconnected screen entirely.
 */
using UnityEngine;

namespace CALLAVEL
{
	public class StoryStep3Script : StoryStepScript, IExplosionAnimationDelegate
	{
		public OverlayScript reconnectedOverlay;
		public MusicManagerScript musicManagerScript;

		/// <summary>
		/// Hides every marker and the activate button first, so nothing is left to activate while
		/// the chosen screen's bubble, voice-over and any animation run.
		/// </summary>
		public override void DoActionToActivate ()
		{
			base.DoActionToActivate ();

			HideAllMarkers ();
			storyStepsManager.HideActivateButton ();

			switch (storyStepsManager.CurrentScreen) {
			case StoryStepsScreen.Step3_FreeRiverScreen:
				// Passing this as the delegate means ExplosionCompleted is called when the
				// animation ends, and that callback, not this branch, brings up the get-it button.
				waterScript.LaunchExplosionAnimation (this);
				musicManagerScript.PlayGreatPlainsPart2 ();
				ShowUIElementForScreen ("FreeRiverScreen", "Bubble");
				GameObject.Find ("VoiceOverManager").GetComponent<VoiceOverManagerScript> ().PlayVoiceOver (VoiceOverType.Places);
				storyStepsManager.HideActivateButton ();
				break;
			case StoryStepsScreen.Step3_ReconnectedScreen:
				ShowUIElementForScreen ("ReconnectedScreen", "Bubble");
				GameObject.Find ("VoiceOverManager").GetComponent<VoiceOverManagerScript> ().PlayVoiceOver (VoiceOverType.Heal);
				reconnectedOverlay.Show ();
				// Unlike the free-river screen, this screen shows the get-it button at once, with
				// true, because no animation precedes it.
				storyStepsManager.ShowGetItButton (true);
				break;
			}
		}

		public override void DoActionToFinish ()
		{
			base.DoActionToFinish ();

			switch (storyStepsManager.CurrentScreen) {
			case StoryStepsScreen.Step3_FreeRiverScreen:
				// In demo builds the step ends straight after the free-river screen, so the
				// reconnected overlay is never shown.
				if (GlobalVariables.IS_DEMO) {
					FinishStep ();
				} else {
					ShowReconnectedScreen ();
				}
				break;
			case StoryStepsScreen.Step3_ReconnectedScreen:
				reconnectedOverlay.Hide ();
				FinishStep ();
				break;
			}
		}

		public override void StartStep (MenuStoryStepScript _menuStoryStepScript)
		{
			base.StartStep (_menuStoryStepScript);
			ShowFreeRiverScreen ();
		}

		void ShowFreeRiverScreen ()
		{
			// The bubble stays hidden until DoActionToActivate shows it for this screen.
			ChangeToScreen (StoryStepsScreen.Step3_FreeRiverScreen);
			HideUIElementForScreen ("FreeRiverScreen", "Bubble");
			ShowMarkersOfStepAndScreen ("Step3", "FreeRiverScreen");
		}

		void ShowReconnectedScreen ()
		{
			ChangeToScreen (StoryStepsScreen.Step3_ReconnectedScreen);
			HideUIElementForScreen ("ReconnectedScreen", "Bubble");
			ShowMarkersOfStepAndScreen ("Step3", "ReconnectedScreen");
		}

		#region Overriden Virtual Methods

		public override void MarkerFocused (MarkerId markerId)
		{
			// markerId is ignored, so focusing any marker shown for the current screen enables
			// activation.
			storyStepsManager.ShowActivateButton ();
		}

		public override void MarkerUnFocused (MarkerId markerId)
		{
			storyStepsManager.HideActivateButton ();
		}

		#endregion

		#region IExplosionAnimationDelegate implementation

		public void ExplosionCompleted ()
		{
			// Passes the demo flag through, so the argument differs between demo and full builds.
			storyStepsManager.ShowGetItButton (GlobalVariables.IS_DEMO);
		}

		#endregion
	}
}

/*
 * Runs the fourth story step as a chain of three screens (sustainable, right dam, still free),
 * after which the step finishes. Demo builds start at the right-dam screen and skip the
 * sustainable one. Each screen's bubble stays hidden until activation. Activating the first two
 * screens starts an animation with this class as its delegate, and the completion callbacks show
 * the get-it button with false. The still-free screen instead shows the button immediately with
 * the inverse of the demo flag.
 */
using UnityEngine;

namespace CALLAVEL
{
	public class StoryStep4Script : StoryStepScript, IRightDamAnimationDelegate, IMolinosAnimationDelegate
	{
		public OverlayScript stillFreeOverlay;

		/// <summary>
		/// Every branch starts from a state with no markers and no activate button, set just above.
		/// </summary>
		public override void DoActionToActivate ()
		{
			base.DoActionToActivate ();

			HideAllMarkers ();
			storyStepsManager.HideActivateButton ();

			switch (storyStepsManager.CurrentScreen) {
			case StoryStepsScreen.Step4_SustainableScreen:
				ShowUIElementForScreen ("SustainableScreen", "Bubble");
				GameObject.Find ("VoiceOverManager").GetComponent<VoiceOverManagerScript> ().PlayVoiceOver (VoiceOverType.Strategy);
				// MolinoAnimationCompleted fires when this animation ends and shows the get-it
				// button.
				molinosScript.LaunchMolinoAnimation (this);
				break;
			case StoryStepsScreen.Step4_RightDamScreen:
				// RightDamAnimationCompleted is the matching callback for this animation.
				waterScript.LaunchRightDamAnimation (this);
				GameObject.Find ("VoiceOverManager").GetComponent<VoiceOverManagerScript> ().PlayVoiceOver (VoiceOverType.Planning);
				ShowUIElementForScreen ("RightDamScreen", "Bubble");
				break;
			case StoryStepsScreen.Step4_StillFreeScreen:
				ShowUIElementForScreen ("StillFreeScreen", "Bubble");
				stillFreeOverlay.Show ();
				GameObject.Find ("VoiceOverManager").GetComponent<VoiceOverManagerScript> ().PlayVoiceOver (VoiceOverType.Diverse);
				// With IS_DEMO true this passes false, which is the same value the two animation
				// callbacks pass.
				storyStepsManager.ShowGetItButton (!GlobalVariables.IS_DEMO);
				break;
			}
		}

		public override void DoActionToFinish ()
		{
			base.DoActionToFinish ();

			// Each finish advances to the next screen in order; only the still-free screen hides
			// its overlay and ends the step.
			switch (storyStepsManager.CurrentScreen) {
			case StoryStepsScreen.Step4_SustainableScreen:
				ShowRightDamScreen ();
				break;
			case StoryStepsScreen.Step4_RightDamScreen:
				ShowStillFreeScreen ();
				break;
			case StoryStepsScreen.Step4_StillFreeScreen:
				stillFreeOverlay.Hide ();
				FinishStep ();
				break;
			}
		}

		public override void StartStep (MenuStoryStepScript _menuStoryStepScript)
		{
			base.StartStep (_menuStoryStepScript);
				// Entering at the right-dam screen means the sustainable screen and its molinos
				// animation never run in demo builds.
				if (GlobalVariables.IS_DEMO) {
					ShowRightDamScreen ();
				} else {
					ShowSustainableScreen ();
				}
		}

		void ShowSustainableScreen ()
		{
			ChangeToScreen (StoryStepsScreen.Step4_SustainableScreen);
			HideUIElementForScreen ("SustainableScreen", "Bubble");
			ShowMarkersOfStepAndScreen ("Step4", "SustainableScreen");
		}

		void ShowRightDamScreen ()
		{
			ChangeToScreen (StoryStepsScreen.Step4_RightDamScreen);
			HideUIElementForScreen ("RightDamScreen", "Bubble");
			ShowMarkersOfStepAndScreen ("Step4", "RightDamScreen");
		}

		void ShowStillFreeScreen ()
		{
			ChangeToScreen (StoryStepsScreen.Step4_StillFreeScreen);
			HideUIElementForScreen ("StillFreeScreen", "Bubble");
			ShowMarkersOfStepAndScreen ("Step4", "StillFreeScreen");
		}

		#region Overriden Virtual Methods

		/// <summary>
		/// markerId is unused; focus alone toggles the activate button.
		/// </summary>
		public override void MarkerFocused (MarkerId markerId)
		{
			storyStepsManager.ShowActivateButton ();
		}

		public override void MarkerUnFocused (MarkerId markerId)
		{
			storyStepsManager.HideActivateButton ();
		}

		#endregion

		#region IRightDamAnimationDelegate implementation

		public void RightDamAnimationCompleted ()
		{
			storyStepsManager.ShowGetItButton (false);
		}

		#endregion

		#region IMolinosAnimationDelegate implementation
		
		public void MolinoAnimationCompleted ()
		{
			storyStepsManager.ShowGetItButton (false);
		}
		
		#endregion
		
		#region IMolinosAnimationDelegate implementation
		
		/// <summary>
		/// Sits under the molinos region and shows the get-it button with false, like the other two
		/// callbacks.
		/// </summary>
		public void PlacasSolaresAnimationCompleted ()
		{
			storyStepsManager.ShowGetItButton (false);
		}
		
		#endregion
	}
}

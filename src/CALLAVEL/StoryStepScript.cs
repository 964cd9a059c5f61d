/*
 * Base class for story steps, each a GameObject whose children are screens named after the part of
 * a StoryStepsScreen value that follows the underscore. ChangeToScreen hides every screen, marker
 * and shared button, logs the navigation, activates the matching child and records the screen in
 * the manager. The manager then uses that screen to route button presses back to the step.
 * StartStep keeps the menu entry and resets the optional water and molinos scripts. FinishStep
 * hides everything and tells the menu entry to finish and move to the next step. Marker touches
 * reach DoActionToActivate, which subclasses override.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class StoryStepScript : MonoBehaviour, IMarkerDelegate
    {
        /// <summary>
        /// Assigned only in StartStep and used by FinishStep, so StartStep must run first.
        /// </summary>
        private MenuStoryStepScript menuStoryStepScript;

        public WaterScript waterScript;
        public MolinosScript molinosScript;

        public GameObject[] screens;
        public StoryStepsManager storyStepsManager;

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void ResetStoryStep()
        {
        }

        protected void HideAllScreens()
        {
            foreach (GameObject screen in screens)
            {
                screen.SetActive(false);
            }
        }

        public virtual void StartStep(MenuStoryStepScript _menuStoryStepScript)
        {
            menuStoryStepScript = _menuStoryStepScript;

            if (waterScript != null)
            {
                waterScript.ResetAll();
            }

            if (molinosScript != null)
            {
                molinosScript.ResetAll();
            }

            menuStoryStepScript.StartStep();
        }

        public virtual void FinishStep()
        {
            HideAndStopEverything();
            menuStoryStepScript.FinishStep();
            menuStoryStepScript.NextStep();
        }

        public virtual void HideAndStopEverything()
        {
            HideAllScreens();
            HideAllMarkers();

            if (storyStepsManager != null)
            {
                storyStepsManager.HideActivateButton();
                storyStepsManager.HideGetItButton();
            }
        }

        public void ShowMarkersOfStepAndScreen(string step, string screen)
        {
            // Looks up Markers/step/screen by name and shows that marker, with this step as its
            // delegate.
            GameObject.Find("Markers").transform.Find(step).Find(screen).GetComponent<MarkerScript>().Show(this);
        }

        public void HideAllMarkers()
        {
            // Only active objects tagged "Marker" are returned, so markers already inactive are
            // left as they are.
            GameObject[] markers = GameObject.FindGameObjectsWithTag("Marker");
            foreach (GameObject marker in markers)
            {
                marker.GetComponent<MarkerScript>().Hide();
            }
        }

        public void HideUIElementForScreen(string screen, string uiElement)
        {
            transform.Find(screen).Find(uiElement).GetComponent<AppearingElement>().Disappear(false, 0f, 0f);
        }

        public void ShowUIElementForScreen(string screen, string uiElement)
        {
            transform.Find(screen).Find(uiElement).GetComponent<AppearingElement>().Appear(true, 0f, 0f);
        }

        protected void ChangeToScreen(StoryStepsScreen newScreen)
        {
            HideAndStopEverything();
            AnalyticsScript.LogEvent("Navigated_To_Screen", "screen", newScreen.ToString());

            // For example, Step5_CanoeScreen splits into "Step5" and "CanoeScreen", and the child
            // named "CanoeScreen" is activated; this depends on the enum names containing exactly
            // one underscore.
            string[] stepAndScreen = newScreen.ToString().Split('_');
            gameObject.transform.Find(stepAndScreen[1]).gameObject.SetActive(true);

            storyStepsManager.HideActivateButton();
            storyStepsManager.HideGetItButton();

            // StoryStepsManager reads this to decide which step receives activate and get-it
            // clicks.
            storyStepsManager.CurrentScreen = newScreen;
        }

        public virtual void ButtonActivateClicked(BaseEventData baseEventData)
        {
            DoActionToActivate();
        }

        public virtual void DoActionToActivate()
        {
        }

        public virtual void DoActionToFinish()
        {
        }

        ///
        /// Interface functions
        ///
        public virtual void MarkerFocused(MarkerId markerId)
        {
        }

        public virtual void MarkerUnFocused(MarkerId markerId)
        {
        }

        /// <summary>
        /// A touch counts as an activation, the same as pressing the activate button.
        /// </summary>
        public virtual void MarkerTouched(MarkerId markerId)
        {
            AnalyticsScript.LogEvent("Marker_Touched", "marker", markerId.ToString());
            DoActionToActivate();
        }
    }
}

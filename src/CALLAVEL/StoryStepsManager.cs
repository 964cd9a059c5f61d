/*
 * Holds the current story screen and the shared activate, get-it and five per-step special
 * buttons. Activate and get-it clicks are forwarded to the step named by the part of CurrentScreen
 * before the underscore, found as a child of the "Steps" object. Steps call the show and hide
 * methods as their screens change.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CALLAVEL
{
    public class StoryStepsManager : MonoBehaviour
    {
        /// <summary>
        /// Written by StoryStepScript.ChangeToScreen on every screen change.
        /// </summary>
        public StoryStepsScreen CurrentScreen = StoryStepsScreen.Step1_FirstScreen;

        public AppearingElement buttonActivate;

        public AppearingElement buttonGetIt;
        public AppearingElement buttonSpecialStep1;
        public AppearingElement buttonSpecialStep2;
        public AppearingElement buttonSpecialStep3;
        public AppearingElement buttonSpecialStep4;
        public AppearingElement buttonSpecialStep5;
        public VoiceOverManagerScript voiceOverManagerScript;

        public void ButtonActivateClicked(BaseEventData baseEventData)
        {
            string[] stepAndScreen = CurrentScreen.ToString().Split('_');
            // For Step5_CanoeWelcomeScreen this resolves Steps/Step5 and calls its
            // DoActionToActivate.
            GameObject.Find("Steps").transform.Find(stepAndScreen[0]).GetComponent<StoryStepScript>().DoActionToActivate();
        }

        public void ButtonGetItClicked(BaseEventData baseEventData)
        {
            string[] stepAndScreen = CurrentScreen.ToString().Split('_');
            // Same routing as the activate button, but ends in DoActionToFinish.
            GameObject.Find("Steps").transform.Find(stepAndScreen[0]).GetComponent<StoryStepScript>().DoActionToFinish();
        }

        public void ShowActivateButton()
        {
            buttonActivate.Appear(true, 0f, 0f);
        }

        public void HideActivateButton()
        {
            buttonActivate.Disappear(false, 0f, 0f);
        }

        public void ShowGetItButton(bool isSpecialButton = false)
        {
            if (isSpecialButton)
            {
                ShowSpecialButton();
            }
            else
            {
                buttonGetIt.Appear(true, 0f, 0f);
            }
        }

        public void HideGetItButton()
        {
            buttonGetIt.Disappear(false, 0f, 0f);
            // Hiding get-it also hides every special button, so either kind is cleared by this one
            // call.
            HideSpecialButtons();
        }

        /// <summary>
        /// The mapping is offset by one: Tutorial shows buttonSpecialStep1, Step1 shows
        /// buttonSpecialStep2, through Step4 showing buttonSpecialStep5; any other prefix shows
        /// none.
        /// </summary>
        public void ShowSpecialButton()
        {
            string[] stepAndScreen = CurrentScreen.ToString().Split('_');

            switch (stepAndScreen[0])
            {
                case "Tutorial":
                    buttonSpecialStep1.Appear(true, 0f, 0f);
                    break;
                case "Step1":
                    buttonSpecialStep2.Appear(true, 0f, 0f);
                    break;
                case "Step2":
                    buttonSpecialStep3.Appear(true, 0f, 0f);
                    break;
                case "Step3":
                    buttonSpecialStep4.Appear(true, 0f, 0f);
                    break;
                case "Step4":
                    buttonSpecialStep5.Appear(true, 0f, 0f);
                    break;
            }
        }

        public void HideSpecialButtons()
        {
            buttonSpecialStep1.Disappear(false, 0f, 0f);
            buttonSpecialStep2.Disappear(false, 0f, 0f);
            buttonSpecialStep3.Disappear(false, 0f, 0f);
            buttonSpecialStep4.Disappear(false, 0f, 0f);
            buttonSpecialStep5.Disappear(false, 0f, 0f);
        }
    }
}

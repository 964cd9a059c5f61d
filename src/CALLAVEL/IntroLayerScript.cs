/*
 * Base for the onboarding layers. Each subclass passes a lifecycle state to the constructor, and a
 * click or a timer forwards that state to the global UI layer held by the launch manager. Show
 * activates the object. In the macOS editor, or when the Android testing flag is set, Show also
 * makes the same request after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CALLAVEL
{
    public class IntroLayerScript : MonoBehaviour
    {
        protected AppLifecycleState StateToGo;

        public IntroLayerScript(AppLifecycleState stateToGo = AppLifecycleState.NONE)
        {
            StateToGo = stateToGo;
        }

        public virtual void Show()
        {
            this.gameObject.SetActive(true);

            // A layer built with NONE never advances by itself, even in these test runs.
            if (Application.platform == RuntimePlatform.OSXEditor || GlobalVariables.WE_ARE_TESTING_ANDROID)
            {
                if (StateToGo != AppLifecycleState.NONE)
                {
                    StartCoroutine(GoToNextState());
                }
            }
        }

        private IEnumerator GoToNextState()
        {
            yield return new WaitForSeconds(2f);

            GetGlobalLayerScript().ChangeAppLifecycleState(StateToGo);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public UIGlobalLayerScript GetGlobalLayerScript()
        {
            return GameObject.Find("LaunchManager").GetComponent<LaunchManagerScript>().GlobalLayerScript;
        }

        public void ChangeAppLifecycleState()
        {
            GetGlobalLayerScript().ChangeAppLifecycleState(StateToGo);
        }
    }
}

/*
 * Loading screen. Once shown, it checks each frame until localization is ready, waits half a
 * second and plays the intro voice-over. Twenty-eight seconds later it asks the global layer to
 * start surface detection. The get-it button makes that request at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class LoadingScript : MonoBehaviour
    {
        void Start()
        {
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
            StartCoroutine(LoadLocalization());
        }

        private IEnumerator LoadLocalization()
        {
            while (!LocalizationManager.instance.IsReady)
            {
                yield return null;
            }

            StartCoroutine(PlayVoiceOver());
        }

        private IEnumerator PlayVoiceOver()
        {
            yield return new WaitForSeconds(.5f);

            GameObject.Find("VoiceOverManager").GetComponent<VoiceOverManagerScript>().PlayVoiceOver(VoiceOverType.Intro);
            yield return new WaitForSeconds(28f);

            GoToNextScreen();
        }

        private void GoToNextScreen()
        {
            GameObject.Find("LaunchManager").GetComponent<LaunchManagerScript>().GlobalLayerScript.StartDetectingSurface();
        }

        public void ButtonGetItClicked(BaseEventData baseEventData)
        {
            GoToNextScreen();
        }

        /// <summary>
        /// Deactivating the object stops its running coroutines, so hiding it before the 28 seconds
        /// end drops the timed request.
        /// </summary>
        public void Hide()
        {
            this.gameObject.SetActive(false);
        }
    }
}

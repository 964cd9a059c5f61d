/*
 * Final story step. It opens on the data map screen. Confirming the wall loads MainPosterScene in
 * place of the current scene. Discarding goes to the all-completed screen when all eight items are
 * collected, or to the finished screen otherwise. Skip always goes to the finished screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace CALLAVEL
{
    public class StoryStep6Script : StoryStepScript
    {
        public override void StartStep(MenuStoryStepScript _menuStoryStepScript)
        {
            base.StartStep(_menuStoryStepScript);

            ShowDataMapScreen();
        }

        public void ButtonWallConfirmClicked(BaseEventData baseEventData)
        {
            StartCoroutine(LoadYourAsyncScene(sceneToLoad: "MainPosterScene"));
        }

        public void ButtonWallDiscardClicked(BaseEventData baseEventData)
        {
            bool hasCollectedAllItems = GameObject.Find("YourCollection").GetComponent<YourCollectionScript>().CollectionCount == 8;
            if (hasCollectedAllItems)
            {
                ShowAllCompletedScreen();
            }
            else
            {
                ShowFinishedScreen();
            }
        }

        public void ButtonSkipClicked(BaseEventData baseEventData)
        {
            ShowFinishedScreen();
        }

        public void ButtonShareClicked(BaseEventData baseEventData)
        {
            GameObject.Find("ShareManager").GetComponent<ShareManagerScript>().Share();
        }

        private void ShowFinishedScreen()
        {
            ChangeToScreen(StoryStepsScreen.Step6_FinishedScreen);
        }

        private void ShowDataMapScreen()
        {
            ChangeToScreen(StoryStepsScreen.Step6_DataMapScreen);
        }

        private void ShowAllCompletedScreen()
        {
            ChangeToScreen(StoryStepsScreen.Step6_AllCompletedScreen);
        }

        /// <summary>
        /// Loads in two phases. While activation is held back, Unity stops progress at 0.9, so the
        /// first loop waits until loading is done. The second waits for activation to complete.
        /// Single mode unloads the current scene once the new one activates.
        /// </summary>
        IEnumerator LoadYourAsyncScene(string sceneToLoad)
        {
            // The Application loads the Scene in the background as the current Scene runs.

            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneToLoad, LoadSceneMode.Single);

            // Wait until the asynchronous scene fully loads
            asyncLoad.allowSceneActivation = false;

            while (asyncLoad.progress < 0.9f)
            {
                yield return null;
            }

            // Activation must be re-enabled here, or isDone never becomes true and the coroutine
            // never ends.
            asyncLoad.allowSceneActivation = true;

            while (!asyncLoad.isDone)
            {
                yield return null;
            }
        }
    }
}

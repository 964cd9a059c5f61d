/*
 * Tracks how many of the eight collection steps are collected. It shows the count as "n/8" and
 * opens or closes the panel of steps. Refresh recounts the steps. Whenever the count is assigned 8
 * after the canoe game has finished, the story jumps to the Finished step.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CALLAVEL
{
    public class YourCollectionScript : MonoBehaviour
    {
        public Text CounterText;
        public MenuCollectionStepScript[] steps;
        public Canvas stepsAppearingElement;

        /// <summary>
        /// Writing this field directly skips the setter, so the counter text is not updated and no
        /// jump to Finished happens.
        /// </summary>
        public int _collectionCount = 0;
        public int CollectionCount
        {
            get
            {
                return _collectionCount;
            }
            set
            {
                _collectionCount = value;
                this.CounterText.text = _collectionCount.ToString() + "/8";
                // For example, Refresh with all eight steps collected and HAS_FINISHED_CANOE true
                // calls GoToStep(Finished); this repeats on every later assignment of 8.
                if (CollectionCount == 8 && GlobalVariables.HAS_FINISHED_CANOE)
                {
                    GameObject.Find("StoryLayer").GetComponent<StoryLayerScript>().GoToStep(StoryStep.Finished);
                }
            }
        }

        private bool isOpen;

        public void Open()
        {
            isOpen = true;
            stepsAppearingElement.gameObject.SetActive(true);
        }

        public void Refresh()
        {
            // Recounts from the steps' IsCollected flags, so calling it repeatedly is harmless
            // apart from the Finished check in the setter.
            CollectionCount = steps.Count(s => s.IsCollected);
        }

        public void Close()
        {
            isOpen = false;
            stepsAppearingElement.gameObject.SetActive(false);
        }

        public void Toggle()
        {
            if (isOpen == true)
            {
                Close();
            }
            else
            {
                Open();
            }
        }

        public void OpenYourCollectionTapped(BaseEventData eventData)
        {
            if (GlobalVariables.IS_ON_TUTORIAL)
            {
                return;  // Opening the collection is not allowed while in the tutorial
            }

            Toggle();
        }

        public void SetAlpha(float newAlpha)
        {
            gameObject.GetComponent<CanvasGroup>().alpha = newAlpha;
        }

        private void Start()
        {
            // The panel starts closed, which keeps isOpen and the panel's visibility in step for
            // Toggle.
            Close();
        }
    }
}

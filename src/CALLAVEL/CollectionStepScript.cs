/*
 * Drives one collection-step panel. Show records the calling menu step, activates the panel and
 * opens the scene's "YourCollection" view. It then reveals the Collect button, or, if the step is
 * already collected, the bubble plus a Close button unless shown on hover. Hide hides those
 * elements, closes the collection view and tells the recorded menu step it has finished.
 * Collecting is passed back to that menu step, so Show must run before ButtonCollectClicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class CollectionStepScript : MonoBehaviour
    {
        public bool IsVisible { get; set; }
        public CollectionStepType stepType;
        MenuCollectionStepScript menuCollectionStepScript;

        public void Show(MenuCollectionStepScript _menuCollectionStepScript, bool isHover)
        {
            menuCollectionStepScript = _menuCollectionStepScript;
            IsVisible = true;
            gameObject.SetActive(true);

            GameObject.Find("YourCollection").GetComponent<YourCollectionScript>().Open();

            // All three elements are hidden first, so each Show starts from the same state
            // whatever the previous call left visible.
            HideUIElement("ButtonCollect");
            HideUIElement("Bubble");
            HideUIElement("ButtonClose");

            if (menuCollectionStepScript.IsCollected)
            {
                ShowUIElement("Bubble");

                // On hover the collected bubble appears without the Close button.
                if (!isHover)
                {
                    ShowUIElement("ButtonClose");           
                }                
            }
            else
            {
                ShowUIElement("ButtonCollect");           
            }
        }

        public void Hide()
        {
            HideUIElement("Bubble");
            HideUIElement("ButtonCollect");
            HideUIElement("ButtonClose");

            IsVisible = false;

            GameObject.Find("YourCollection").GetComponent<YourCollectionScript>().Close();

            // The menu step is still null if Hide runs before any Show.
            if (menuCollectionStepScript != null)
            {
                menuCollectionStepScript.FinishStep();
            }

            // During the tutorial, closing the farmer's step also advances the story steps as if
            // their "Get it" button had been clicked.
            if (menuCollectionStepScript != null && menuCollectionStepScript.interactiveElementScript.collectionStep == CollectionStep.Farmer && GlobalVariables.IS_ON_TUTORIAL)
            {
                GameObject.Find("Steps").GetComponent<StoryStepsManager>().ButtonGetItClicked(null);
            }
        }

        public void ButtonCloseClicked(BaseEventData baseEventData)
        {
            Hide();
        }

        public void ButtonCollectClicked(BaseEventData baseEventData)
        {
            menuCollectionStepScript.CollectionStepCollected();
        }

        void Awake()
        {

        }

        /// <summary>
        /// Children are looked up by name and must carry an AppearingElement component.
        /// </summary>
        public void HideUIElement(string uiElement)
        {
            transform.Find(uiElement).GetComponent<AppearingElement>().Disappear(false, 0 ,0);
        }

        public void ShowUIElement(string uiElement)
        {
            transform.Find(uiElement).GetComponent<AppearingElement>().Appear(true, 0, 0);
        }
    }
}

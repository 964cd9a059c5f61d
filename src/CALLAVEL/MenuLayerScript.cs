using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    /// <summary>
    /// The hamburger menu: restart, change position and about. Each button closes the menu.
    /// </summary>
    public class MenuLayerScript : MonoBehaviour
    {
        public UIGlobalLayerScript globalUILayerScript;

        public void Toggle()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }

        public void ButtonRestartClicked(BaseEventData baseEventData)
        {
            Close();
            globalUILayerScript.Restart();
        }

        public void ButtonChangePositionClicked(BaseEventData baseEventData)
        {
            Close();
            globalUILayerScript.GoToChangePosition();
        }

        /// <summary>
        /// About leads through the info screens and surface detection back into the game, where
        /// the story carries on, as after a change of position.
        /// </summary>
        public void ButtonAboutClicked(BaseEventData baseEventData)
        {
            Close();
            globalUILayerScript.HasToRestart = false;
            globalUILayerScript.ChangeAppLifecycleState(AppLifecycleState.ABOUT);
        }

        private void Close()
        {
            gameObject.SetActive(false);
        }
    }
}

/*
 * Shows or hides a layer by activating its object; the "Get it" button just hides it, and the
 * Share button hands off to the scene object named "ShareManager".
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class CompletedLayerScript : MonoBehaviour
    {

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void ButtonGetItClicked(BaseEventData baseEventData)
        {
            Hide();
        }

        public void ButtonShareClicked(BaseEventData baseEventData)
        {
            GameObject.Find("ShareManager").GetComponent<ShareManagerScript>().Share();
        }
    }
}

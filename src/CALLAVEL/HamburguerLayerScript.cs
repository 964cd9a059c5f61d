using UnityEngine;

namespace CALLAVEL
{
    /// <summary>
    /// The layer holding the menu button, shown in game and dimmed during the tutorial.
    /// </summary>
    public class HamburguerLayerScript : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetAlpha(float newAlpha)
        {
            gameObject.GetComponent<CanvasGroup>().alpha = newAlpha;
        }
    }
}

/*
 * OverlayScript toggles an overlay by activating its object. OverlayLabelScript turns a label
 * toward the main camera each frame while its parent overlay is active.
 */
using UnityEngine;

namespace CALLAVEL
{
    public class OverlayLabelScript : MonoBehaviour
    {

        public OverlayScript parentOverlay;

        // Update is called once per frame
        void Update()
        {
            if (parentOverlay != null && parentOverlay.gameObject.activeSelf)
            {
                // Using the label's own height as the target turns it only around the vertical
                // axis, so it stays upright.
                Vector3 lookTarget = new Vector3(Camera.main.transform.position.x, this.transform.position.y, Camera.main.transform.position.z);
                this.transform.LookAt(lookTarget);
            }
        }
    }

    public class OverlayScript : MonoBehaviour
    {

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}

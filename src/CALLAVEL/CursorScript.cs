using System;
using UnityEngine;
using UnityEngine.UI;

namespace CALLAVEL
{
    /// <summary>
    /// Component attached to Visual Pointer.
    /// This component manage Circle Cursor animations and behaviors when it is Visually reactive
    /// </summary>
    public class CursorScript : MonoBehaviour
    {
        public InGameLayerScript inGameLayerScript;

        /// <summary>
        /// Message Text box representing the name and the instructions about the
        /// element selected by AR pointer
        /// </summary>
        public Text titleText;

        /// <summary>
        /// Rect Transform object representing the size of Visual Pointer canvas
        /// </summary>
        public RectTransform cursorCanvas;

        /// <summary>
        /// Element that must be highlighted by Visual Pointer. Null if not selected.
        /// </summary>
        private InteractiveElementScript selectedElement;

        /// <summary>
        /// Default Visual Pointer size
        /// </summary>
        private Vector2 defaultSize = new Vector2(100, 100);

        /// <summary>
        /// Default Visual Pointer position
        /// </summary>
        private Vector3 defaultPosition = Vector3.zero;

        /// <summary>
        /// Margin around selected element, based on AR pointer
        /// </summary>
        private float margin = 5f;
        
        
        // Use this for initialization
        void Start()
        {
            //put message box text as empty
            titleText.text = String.Empty;
        }
        
        // Update is called once per frame
        void Update()
        {
            //If there is a selected element, animate Visual pointer size
            if(selectedElement != null)
            {
                // Recomputed every frame while something is selected, so the pointer follows the
                // element as the camera moves.
                CursorSizeUpdate(GetBoundingBox());
                CursorPositionUpdate(GetPosition());
            }
        }
        
        /// <summary>
        /// Method to be called by InteractiveElementScript when the object is selected by AR pointer.
        /// </summary>
        /// <param name="senderScript">InteractiveElementScript that sent the event </param>
		public void ElementHasBeenFocused(InteractiveElementScript senderScript)
		{
			// The same call arrives on focus and on unfocus; IsFocused tells them apart.
			if (senderScript.IsFocused)
			{
				selectedElement = senderScript;
				titleText.text = senderScript.TextToShow;
			}
			else
			{
				UnselectElement();
			}
		}

        /// <summary>
        /// Called by other instances to set Visual Pointer on its initial default size and position
        /// </summary>
        public void ResetCursor()
        {
            UnselectElement();
        }

        #region Private functions

        /// <summary>
        /// Remove selected element as well as remove message box text.
        /// When running, animates Visual pointer to default size and position.
        /// </summary>
        private void UnselectElement()
        {
            // Clear the selection before tweening. Otherwise Update would keep overwriting the
            // tweened size and position.
            selectedElement = null;
            titleText.text = String.Empty;

            //Animating visual pointer to default size
            iTween.ValueTo(this.gameObject, iTween.Hash("from", cursorCanvas.sizeDelta, "to", defaultSize, "onupdate", "CursorSizeUpdate",
                "oncomplete", "CursorSizeCompleted", "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));

            //Animating visual pointer to default position
            iTween.ValueTo(this.gameObject, iTween.Hash("from", this.gameObject.transform.localPosition, "to", defaultPosition, "onupdate", "CursorPositionUpdate",
                "oncomplete", "CursorPositionCompleted", "easetype", iTween.EaseType.easeOutExpo, "time", 0.2f));

        }

        /// <summary>
        /// Update visual pointer size based on AR pointer selection size.
        /// Called by iTween tweening algorithm and by Update method.
        /// </summary>
        /// <param name="newSize">New size</param>
        private void CursorSizeUpdate(Vector2 newSize)
        {
            // iTween calls this through the "onupdate" name string, so renaming it silently breaks
            // the shrink animation.
            cursorCanvas.sizeDelta = newSize;
        }

        /// <summary>
        /// Method to be called after finish animating visual pointer size
        /// </summary>
        private void CursorSizeCompleted()
        {

        }


        /// <summary>
        /// Update visual pointer position based on AR pointer position.
        /// Called by iTween tweening algorithm and by Update method.
        /// </summary>
        /// <param name="newPosition">New position</param>
        private void CursorPositionUpdate(Vector3 newPosition)
        {
            // iTween calls this through the "onupdate" name string, so renaming it silently breaks
            // the return animation.
            gameObject.transform.localPosition = newPosition;
        }


        /// <summary>
        /// Method to be called after finish animating visual pointer position
        /// </summary>
        private void CursorPositionCompleted()
        {

        }

        /// <summary>
        /// Get which must be the visual pointer position based on AR pointer position
        /// </summary>
        /// <returns></returns>
        private Vector3 GetPosition()
        {
            if (selectedElement == null)
            {
                return defaultPosition;
            }

            //Computing new position
            Bounds bounds = selectedElement.gameObject.GetComponent<Collider>().bounds;
            // Needs a Collider on the element and a camera tagged MainCamera.
            Vector3 screenPoint = Camera.main.WorldToScreenPoint(bounds.center);

            // Screen coordinates start at the bottom-left, and this turns them into an offset from
            // the screen centre. On a 1920x1080 screen, point (1200, 700) becomes (240, 160).
            // Depth is dropped.
            return new Vector3(screenPoint.x - (Screen.width / 2), screenPoint.y - (Screen.height / 2), 0);
        }

        /// <summary>
        /// Get which must be the visual pointer size based on AR pointer selection size
        /// </summary>
        /// <returns></returns>
        private Vector2 GetBoundingBox()
        {
            if (selectedElement == null)
            {
                return defaultSize;
            }

            // The size while selected is fixed and does not depend on the element's bounds.
            return new Vector2(250, 250);
        }
        #endregion
    }
}

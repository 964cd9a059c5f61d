using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    /// <summary>
    /// Panel entry for one collection item: joins the item in the scene to its card, and collects
    /// it once.
    /// </summary>
    public class MenuCollectionStepScript : MonoBehaviour
    {
        public InteractiveElementScript interactiveElementScript;
        public CollectionStepScript collectionStepScript;

        public bool IsCollected { get; private set; }
        public bool IsHover { get; set; }

        /// <summary>
        /// A focused item shows its card as a preview; losing focus hides it.
        /// </summary>
        public void HasBeenHovered(bool isHover)
        {
            IsHover = isHover;
            if (IsHover)
            {
                collectionStepScript.Show(this, true);
            }
            else
            {
                ForceHide();
            }
        }

        public void ForceHide()
        {
            // Only a shown card is hidden, since hiding it runs FinishStep.
            if (collectionStepScript.IsVisible)
            {
                collectionStepScript.Hide();
            }
        }

        /// <summary>
        /// Held taps call this every frame, so only the first call collects; a later call shows
        /// the card of the collected item when it is not shown.
        /// </summary>
        public void CollectionStepCollected()
        {
            if (IsCollected)
            {
                if (!collectionStepScript.IsVisible)
                {
                    collectionStepScript.Show(this, false);
                }
                return;
            }

            IsCollected = true;
            interactiveElementScript.IsCollected = true;

            YourCollectionScript yourCollectionScript = GameObject.Find("YourCollection").GetComponent<YourCollectionScript>();
            yourCollectionScript.Refresh();

            ScoreScript scoreScript = GameObject.Find("StoryLayer").GetComponent<StoryLayerScript>().inGameLayerScript.scoreScript;
            scoreScript.CollectionStepsCompleted = yourCollectionScript.CollectionCount;
            scoreScript.UpdateScore();

            collectionStepScript.Show(this, false);
        }

        /// <summary>
        /// Runs when the card closes: the story's step UI comes back.
        /// </summary>
        public void FinishStep()
        {
            IsHover = false;
            GameObject.Find("StoryLayer").GetComponent<StoryLayerScript>().CollectionElementFromUIHasBeenUnselected();
        }

        /// <summary>
        /// A tap on a collected entry in the panel shows its card.
        /// </summary>
        public void ButtonMenuClicked(BaseEventData baseEventData)
        {
            if (IsCollected)
            {
                GameObject.Find("StoryLayer").GetComponent<StoryLayerScript>().CollectionElementFromUIHasBeenSelected();
                collectionStepScript.Show(this, false);
            }
        }

        public void ResetMenuCollectionStep()
        {
            IsCollected = false;
            interactiveElementScript.IsCollected = false;
        }
    }
}

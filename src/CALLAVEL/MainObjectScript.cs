/*
 * Tracks the placement state of the main game structure and drives its spline animations from that
 * state. InitAsFlat sets the flat shape and enters Positioning. StopPositioning marks the
 * structure Positioned, which IsMainObjectPositioned reports, and starts the animations. Hide
 * deactivates the object and stops the animations, but Show only reactivates it, so animations
 * resume only through another StopPositioning.
 */
using UnityEngine;

namespace CALLAVEL
{
    public class MainObjectScript : MonoBehaviour
    {
        public GameObject gameStructure;
        public MainObjectShape Shape;    

        public SplinesAnimationManager splinesAnimationManager;

        MainObjectState State;

        public bool IsMainObjectPositioned {
            get {
                return State == MainObjectState.Positioned;
            }
        }

        // Use this for initialization
        void Start()
        {
            
        }

        public void InitAsFlat()
        {
            Shape = MainObjectShape.Flat;
            // The flat conversion returns the position unchanged, so the structure keeps its
            // current local position. The table conversion would instead force y to 0.75 while
            // keeping x and z.
            gameStructure.transform.localPosition = ConvertToFlatPosition(gameStructure.transform.localPosition);
            StartPositioning();
        }

        Vector3 ConvertToTablePosition(Vector3 localPosition)
        {
            return new Vector3(localPosition.x, 0.75f, localPosition.z);
        }

        Vector3 ConvertToFlatPosition(Vector3 localPosition)
        {
            return localPosition;
        }

        public void StartPositioning()
        {
            State = MainObjectState.Positioning;
        }

        public void StopPositioning()
        {
            State = MainObjectState.Positioned;
            splinesAnimationManager.PlayAnimations();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            splinesAnimationManager.StopAnimations();
        }

        // Update is called once per frame
        void Update()
        {
            switch (State) {
                case MainObjectState.Invisible:
                    break;

                case MainObjectState.Positioning:
                    break;

                case MainObjectState.Positioned:
                    break;
            }
        }
    }
}

/*
 * Intro layer whose ready button, or the timed advance in test runs, requests the moving-info
 * state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class DistanceLayerScript : IntroLayerScript
    {
        public DistanceLayerScript() : base(AppLifecycleState.MOVING_INFO)
        {
        }

        public void ButtonReadyClicked(BaseEventData baseEventData)
        {
            ChangeAppLifecycleState();
        }
    }
}

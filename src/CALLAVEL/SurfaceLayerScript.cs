/*
 * Intro layer whose ready button, or the timed advance in test runs, requests the distance-info
 * state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class SurfaceLayerScript : IntroLayerScript
    {
        public SurfaceLayerScript() : base(AppLifecycleState.DISTANCE_INFO)
        {
        }

        public void ButtonReadyClicked(BaseEventData baseEventData)
        {
            ChangeAppLifecycleState();
        }
    }
}

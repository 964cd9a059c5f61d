/*
 * Intro layer whose ready button, or the timed advance in test runs, requests the surface-info
 * state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class CameraLayerScript : IntroLayerScript
    {
        public CameraLayerScript() : base(AppLifecycleState.SURFACE_INFO)
        {
        }

        public void ButtonReadyClicked(BaseEventData baseEventData)
        {
            ChangeAppLifecycleState();
        }
    }
}

/*
 * Intro layer that does not advance by itself; its ready button sends the app straight to the
 * camera-info state through the global layer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class AboutLayerScript : IntroLayerScript
    {
        public AboutLayerScript() : base(AppLifecycleState.NONE)
        {
        }
        private void Start()
        {
        }

        public void ButtonReadyClicked(BaseEventData baseEventData)
        {
            GetGlobalLayerScript().ChangeAppLifecycleState(AppLifecycleState.CAMERA_INFO);
        }
    }
}

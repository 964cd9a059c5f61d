using UnityEngine;
using UnityEngine.EventSystems;

namespace CALLAVEL
{
    public class MovingLayerScript : IntroLayerScript
    {
        public MovingLayerScript() : base(AppLifecycleState.DETECTING_SURFACE)
        {
        }

        public void ButtonReadyClicked(BaseEventData baseEventData)
        {
            ChangeAppLifecycleState();
        }
    }
}

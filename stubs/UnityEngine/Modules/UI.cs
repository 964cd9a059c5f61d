// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems): UI components as state; nothing is drawn.
namespace UnityEngine
{
    /// <summary>Fades and blocks a UI branch.</summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    /// <summary>The root of a UI.</summary>
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Data of a UI event, passed to the handlers.</summary>
    public class BaseEventData
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    /// <summary>A coloured UI element.</summary>
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color { a = 1f };
    }

    /// <summary>UI text.</summary>
    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMaxSize { get; set; } = 40;
    }

    /// <summary>A UI image.</summary>
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    /// <summary>A button; the host presses it with onClick.Invoke().</summary>
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>The event a click raises.</summary>
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    /// <summary>An on/off switch; onValueChanged fires when isOn changes.</summary>
    public class Toggle : MonoBehaviour
    {
        bool on = true;
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>The event a change raises, with the new value.</summary>
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public bool isOn
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>A scroll view; only its position.</summary>
    public class ScrollRect : MonoBehaviour
    {
        public Vector2 normalizedPosition { get; set; }
    }
}

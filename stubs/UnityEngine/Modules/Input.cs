// Stand-in for the Unity engine (UnityEngine): Input, Touch, TouchPhase and KeyCode, as the host sets them.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Mouse, touches and key presses as the host set them for this frame.</summary>
    public static class Input
    {
        internal static Vector3 mouse, lastMouse, mouseDelta;
        internal static bool held, wasHeld;
        internal static Touch[] touchList = new Touch[0];
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static Vector3 mousePosition => mouse;

        public static int touchCount => touchList.Length;

        public static Touch GetTouch(int index) { return touchList[index]; }

        /// <summary>Only the left button (0) is known: held while the host says so.</summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }

        /// <summary>True for the one frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>"Mouse X" and "Mouse Y": the mouse's movement this frame, in pixels.</summary>
        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse X" ? mouseDelta.x : axisName == "Mouse Y" ? mouseDelta.y : 0f;
        }

        /// <summary>Frame start: key edges and mouse movement since the last frame.</summary>
        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
            mouseDelta = mouse - lastMouse;
            lastMouse = mouse;
        }

        internal static void Clear()
        {
            mouse = lastMouse = mouseDelta = Vector3.zero;
            held = wasHeld = false;
            touchList = new Touch[0];
            pressed.Clear();
            down.Clear();
        }
    }

    /// <summary>One finger on the screen.</summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>The stage of a touch.</summary>
    public enum TouchPhase { Began, Moved, Ended, Canceled }

    /// <summary>The keys the scripts read.</summary>
    public enum KeyCode { F = 102, Keypad0 = 256, Keypad1 = 257, Keypad2 = 258 }
}

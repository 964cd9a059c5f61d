// Stand-in for the Unity engine (UnityEngine): the host's input, layer and scene controls, and the per-frame work of input, OnMouseDrag and triggers.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static GameObject dragged;

        /// <summary>Hooks the modules' reset before the first frame.</summary>
        static EngineHost()
        {
            Resetting += () =>
            {
                Input.Clear();
                Physics.Clear();
                SceneManager.Clear();
                dragged = null;
            };
        }

        /// <summary>Sets the mouse position (pixels, origin bottom left) and whether the left button is held.</summary>
        public static void SetMouse(Vector2 position, bool held)
        {
            Input.mouse = position;
            Input.held = held;
        }

        /// <summary>Sets the touches for the coming frames, as given; none when empty.</summary>
        public static void SetTouches(params Touch[] touches) { Input.touchList = (Touch[])touches.Clone(); }

        /// <summary>The key reads as down during the next frame only.</summary>
        public static void PressKey(KeyCode key) { Input.pressed.Add(key); }

        /// <summary>Names a user layer for LayerMask.GetMask (kept across Reset).</summary>
        public static void SetUserLayer(int index, string name) { LayerMask.userLayers[index] = name; }

        /// <summary>Registers the builder of a scene name (kept across Reset).</summary>
        public static void RegisterScene(string name, Action build) { SceneManager.builders[name] = build; }

        /// <summary>SceneManager.LoadScene(name) in Single mode, done at once.</summary>
        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            SceneManager.Switch();
        }

        /// <summary>Frame start, after time advances: async loads, input edges, OnMouseDrag, then triggers.</summary>
        static void FrameStarting()
        {
            SceneManager.FrameStarting();
            Input.BeginFrame();
            MouseDrag();
            Physics.DetectTriggers();
        }

        /// <summary>OnMouseDrag each held frame to the object whose collider was under the mouse when the button went down.</summary>
        static void MouseDrag()
        {
            if (Input.held && !Input.wasHeld)
            {
                Camera cam = Camera.main;
                dragged = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mouse), out RaycastHit hit) ? hit.collider.gameObject : null;
            }
            else if (Input.held && dragged != null && dragged.activeInHierarchy)
            {
                dragged.SendMessage("OnMouseDrag", null, false);
            }
            Input.wasHeld = Input.held;
        }
    }
}

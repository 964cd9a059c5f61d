// Replacement for the Lean Touch plug-in (not available from a registry), written from its callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    /// <summary>
    /// Turns the engine's touches (or the held mouse, as finger 0) into fingers each frame and raises the finger and gesture events.
    /// A release within TapThreshold seconds of the press is a tap if it moved under SwipeThreshold pixels, else a swipe;
    /// taps within TapInterval seconds and SwipeThreshold pixels of the previous tap count up.
    /// </summary>
    public class LeanTouch : MonoBehaviour
    {
        const float TapThreshold = 0.25f, TapInterval = 0.5f, SwipeThreshold = 50f;

        public static List<LeanFinger> Fingers = new List<LeanFinger>();
        public static event Action<LeanFinger> OnFingerDown, OnFingerSet, OnFingerUp, OnFingerTap, OnFingerSwipe;
        public static event Action<List<LeanFinger>> OnGesture;

        float lastTapTime = float.NegativeInfinity;
        Vector2 lastTapPosition;
        int lastTapCount;

        static LeanTouch()
        {
            EngineHost.Resetting += () =>
            {
                Fingers.Clear();
                OnFingerDown = OnFingerSet = OnFingerUp = OnFingerTap = OnFingerSwipe = null;
                OnGesture = null;
            };
        }

        void Update()
        {
            Dictionary<int, Vector2> touching = new Dictionary<int, Vector2>();
            for (int i = 0; i < Input.touchCount; i++)
            {
                UnityEngine.Touch touch = Input.GetTouch(i);
                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                {
                    touching[touch.fingerId] = touch.position;
                }
            }
            if (Input.touchCount == 0 && Input.GetMouseButton(0))
            {
                touching[0] = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            List<LeanFinger> lifted = Fingers.FindAll(f => !touching.ContainsKey(f.Index));
            Fingers.RemoveAll(f => !touching.ContainsKey(f.Index));
            List<LeanFinger> added = new List<LeanFinger>();
            foreach (KeyValuePair<int, Vector2> pair in touching)
            {
                LeanFinger finger = Fingers.Find(f => f.Index == pair.Key);
                if (finger == null)
                {
                    finger = new LeanFinger { Index = pair.Key, StartScreenPosition = pair.Value, ScreenPosition = pair.Value, StartTime = Time.time };
                    added.Add(finger);
                }
                finger.LastScreenPosition = finger.ScreenPosition;
                finger.ScreenPosition = pair.Value;
            }
            Fingers.AddRange(added);
            added.ForEach(f => OnFingerDown?.Invoke(f));
            Fingers.ForEach(f => OnFingerSet?.Invoke(f));
            foreach (LeanFinger finger in lifted)
            {
                finger.LastScreenPosition = finger.ScreenPosition;
                OnFingerUp?.Invoke(finger);
                if (Time.time - finger.StartTime > TapThreshold)
                {
                    continue;
                }
                if ((finger.ScreenPosition - finger.StartScreenPosition).magnitude >= SwipeThreshold)
                {
                    OnFingerSwipe?.Invoke(finger);
                    continue;
                }
                bool again = Time.time - lastTapTime <= TapInterval && (finger.ScreenPosition - lastTapPosition).magnitude < SwipeThreshold;
                finger.TapCount = lastTapCount = again ? lastTapCount + 1 : 1;
                lastTapTime = Time.time;
                lastTapPosition = finger.ScreenPosition;
                OnFingerTap?.Invoke(finger);
            }
            if (Fingers.Count > 0)
            {
                OnGesture?.Invoke(new List<LeanFinger>(Fingers));
            }
        }
    }

    /// <summary>
    /// One finger on the screen, in screen pixels. The stand-in engine has no UI raycasting, so no finger is over the GUI.
    /// </summary>
    public class LeanFinger
    {
        public int Index;
        public int TapCount;
        internal Vector2 StartScreenPosition, LastScreenPosition, ScreenPosition;
        internal float StartTime;

        public bool IsOverGui { get { return false; } }

        public bool StartedOverGui { get { return false; } }

        /// <summary>The ray from Camera.main through the finger's current position.</summary>
        public Ray GetRay()
        {
            return Camera.main.ScreenPointToRay(new Vector3(ScreenPosition.x, ScreenPosition.y, 0));
        }
    }

    /// <summary>
    /// Frame gestures of a set of fingers, from their last and current screen positions.
    /// </summary>
    public static class LeanGesture
    {
        /// <summary>Movement of the fingers' centre since last frame.</summary>
        public static Vector2 GetScreenDelta(List<LeanFinger> fingers)
        {
            return fingers.Count == 0 ? Vector2.zero : Center(fingers, false) - Center(fingers, true);
        }

        /// <summary>Ratio of the fingers' mean distance from their centre now to last frame (1 with fewer than two).</summary>
        public static float GetPinchScale(List<LeanFinger> fingers)
        {
            float last = Spread(fingers, true), now = Spread(fingers, false);
            return fingers.Count < 2 || last == 0 ? 1 : now / last;
        }

        /// <summary>Mean turn of the fingers around their centre since last frame, counter-clockwise positive.</summary>
        public static float GetTwistRadians(List<LeanFinger> fingers)
        {
            if (fingers.Count < 2)
            {
                return 0;
            }
            Vector2 lastCenter = Center(fingers, true), center = Center(fingers, false);
            float sum = 0;
            foreach (LeanFinger finger in fingers)
            {
                Vector2 a = finger.LastScreenPosition - lastCenter, b = finger.ScreenPosition - center;
                sum += (float)Math.Atan2(a.x * b.y - a.y * b.x, a.x * b.x + a.y * b.y);
            }
            return sum / fingers.Count;
        }

        public static float GetTwistDegrees(List<LeanFinger> fingers)
        {
            return GetTwistRadians(fingers) * Mathf.Rad2Deg;
        }

        static Vector2 Center(List<LeanFinger> fingers, bool last)
        {
            Vector2 sum = Vector2.zero;
            foreach (LeanFinger finger in fingers)
            {
                sum += last ? finger.LastScreenPosition : finger.ScreenPosition;
            }
            return sum / fingers.Count;
        }

        static float Spread(List<LeanFinger> fingers, bool last)
        {
            if (fingers.Count == 0)
            {
                return 0;
            }
            Vector2 center = Center(fingers, last);
            float sum = 0;
            foreach (LeanFinger finger in fingers)
            {
                sum += ((last ? finger.LastScreenPosition : finger.ScreenPosition) - center).magnitude;
            }
            return sum / fingers.Count;
        }
    }
}

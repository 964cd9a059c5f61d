// Stand-in for the Unity engine (UnityEngine): the Rect struct.
using System;

namespace UnityEngine
{
    /// <summary>A 2D rectangle; only its width and height.</summary>
    [Serializable]
    public struct Rect
    {
        public float width;
        public float height;
    }
}

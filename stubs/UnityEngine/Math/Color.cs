// Stand-in for the Unity engine (UnityEngine): the Color struct.
using System;

namespace UnityEngine
{
    /// <summary>A colour; only its alpha, in [0, 1], is read.</summary>
    [Serializable]
    public struct Color
    {
        public float a;
    }
}

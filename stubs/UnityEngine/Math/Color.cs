// Stand-in for the Unity engine (UnityEngine): the Color struct.
using System;

namespace UnityEngine
{
    /// <summary>An RGBA colour with components in [0, 1].</summary>
    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
    }
}

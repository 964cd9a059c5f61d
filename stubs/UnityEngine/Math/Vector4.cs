// Stand-in for the Unity engine (UnityEngine): the Vector4 struct (matrix columns).
using System;

namespace UnityEngine
{
    /// <summary>A four-component vector, as returned by Matrix4x4.GetColumn.</summary>
    [Serializable]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static implicit operator Vector3(Vector4 v) => new Vector3(v.x, v.y, v.z);
    }
}

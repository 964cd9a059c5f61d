// Stand-in for the Unity engine (UnityEngine): the Matrix4x4 struct.
using System;

namespace UnityEngine
{
    /// <summary>A 4x4 matrix, only the entries its callers read; mRC is row R, column C; translation is column 3.</summary>
    [Serializable]
    public struct Matrix4x4
    {
        public float m01, m02, m03;
        public float m11, m12, m13;
        public float m21, m22, m23;

        /// <summary>Translation, rotation and scale: a point p maps to pos + q * Scale(s, p).</summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 u = q * Vector3.up * s.y, f = q * Vector3.forward * s.z;
            return new Matrix4x4
            {
                m01 = u.x, m02 = f.x, m03 = pos.x,
                m11 = u.y, m12 = f.y, m13 = pos.y,
                m21 = u.z, m22 = f.z, m23 = pos.z,
            };
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): AnimationCurve and Keyframe.
using System;

namespace UnityEngine
{
    /// <summary>A key of an AnimationCurve: a value at a time, with flat slopes.</summary>
    [Serializable]
    public struct Keyframe
    {
        internal float time;
        internal float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>A curve through keys, Hermite with flat slopes between them, held flat before the first and after the last.</summary>
    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        public AnimationCurve()
        {
            m_Keys = new Keyframe[0];
        }

        /// <summary>A curve through a copy of the keys, sorted by time.</summary>
        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = (Keyframe[])keys.Clone();
            Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
        }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0)
            {
                return 0f;
            }
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            int i = 1;
            while (i < m_Keys.Length && m_Keys[i].time < time)
            {
                i++;
            }
            if (i == m_Keys.Length)
            {
                return m_Keys[i - 1].value;
            }
            Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k1.value;
            }
            float t = (time - k0.time) / dt, t2 = t * t;
            return (2f * t2 * t - 3f * t2 + 1f) * k0.value + (-2f * t2 * t + 3f * t2) * k1.value;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): the Random class.
namespace UnityEngine
{
    /// <summary>Random numbers as in Unity: int Range excludes max, float Range includes it.</summary>
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>A number in [0, 1], both ends included.</summary>
        static float value => generator.Next(0, 1 << 24) / (float)((1 << 24) - 1);

        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>From min up to but not including max (or down to max + 1 when max is below min).</summary>
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return min + (int)generator.NextInt64((long)max - min);
            }
            return min > max ? min - (int)generator.NextInt64((long)min - max) : min;
        }

        /// <summary>A point inside the sphere of radius 1.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }
    }
}

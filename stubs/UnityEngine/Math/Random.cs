// Stand-in for UnityEngine.Random (engine stand-in; see README).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static float Range(float min, float max)
        {
            return min + (float)s_Rng.NextDouble() * (max - min);
        }

        // Max is exclusive; when max <= min the range runs the other way, as in Unity.
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            return min < max ? s_Rng.Next(min, max) : max + 1 + s_Rng.Next(0, min - max);
        }
    }
}

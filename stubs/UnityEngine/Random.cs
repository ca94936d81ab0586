// Stand-in for the Unity engine: Random (seeded from the clock unless Random.seed is set).
namespace UnityEngine
{
    public sealed class Random
    {
        static int m_seed = System.Environment.TickCount;
        static System.Random rng = new System.Random(m_seed);

        public static int seed
        {
            get { return m_seed; }
            set
            {
                m_seed = value;
                rng = new System.Random(value);
            }
        }

        /// <summary>
        /// NextDouble stays below 1, so this never returns 1, whereas Unity's value can.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }

        // min and max inclusive
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)rng.NextDouble();
        }

        // max exclusive
        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                while (v.sqrMagnitude > 1f);
                return v;
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 v;
                do
                    v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                while (v.x * v.x + v.y * v.y > 1f);
                return v;
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do
                    v = insideUnitSphere;
                while (v.sqrMagnitude < 1e-6f);
                return v.normalized;
            }
        }
    }
}

// Stand-in for Unity's Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>Makes later draws repeatable; the tests seed it.</summary>
		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
		}

		/// <summary>A value from min up to, but not including, max (min when max is not above it).</summary>
		public static int Range(int min, int max)
		{
			return max > min ? rng.Next(min, max) : min;
		}

		/// <summary>A value from min to max, both included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (rng.Next(0x1000001) / (float)0x1000000);
		}
	}
}

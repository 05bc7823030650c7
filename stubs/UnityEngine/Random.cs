// Stand-in for UnityEngine.Random (the Unity engine can't be had here): seeded, so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		internal static void Reset() { InitState(0); }

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static float value { get { return (float)rng.NextDouble(); } }
		// int range: max exclusive; float range: both ends inclusive
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * (float)rng.NextDouble(); }
	}
}

// Stand-in of Unity's Random: backed by System.Random.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random _random = new System.Random();

		public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * (float)_random.NextDouble(); }
	}
}

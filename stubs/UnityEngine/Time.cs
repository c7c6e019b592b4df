// Stand-in of Unity's Time: the game clock that Engine.Step advances (scaled by timeScale; fixed step 0.02 s).
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, fixedNow, real;
		internal static float delta;
		internal static bool inFixed;
		public static float time { get { return (float)(inFixed ? fixedNow : now); } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
		public static float fixedTime { get { return (float)fixedNow; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// It reads a stored counter rather than the wall clock that Unity's realtimeSinceStartup
		/// follows.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			now = fixedNow = real = 0;
			delta = 0f;
			inFixed = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}

// Stand-in of Unity's Input: accelerometer, gyro and mouse position as state that the host sets; no key is ever down.
using System.Collections.Generic;
namespace UnityEngine
{
	public enum KeyCode { LeftShift = 304 }

	public sealed class Gyroscope
	{
		public Vector3 rotationRateUnbiased { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		public static Vector3 acceleration { get; set; }
		public static Gyroscope gyro { get; private set; } = new Gyroscope();
		public static Vector3 mousePosition { get; set; }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
		internal static void EndFrame()
		{
			before.Clear();
			before.UnionWith(held);
		}
		internal static void Reset()
		{
			held.Clear();
			before.Clear();
			acceleration = Vector3.zero;
			gyro = new Gyroscope();
			mousePosition = Vector3.zero;
		}
	}
}

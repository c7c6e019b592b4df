// Stand-in of Unity's Input: accelerometer, gyro and mouse position as state that the host sets; no key is ever down.
namespace UnityEngine
{
	public enum KeyCode { LeftShift = 304 }

	public sealed class Gyroscope
	{
		public Vector3 rotationRateUnbiased { get; set; }
	}

	public static class Input
	{
		public static Vector3 acceleration { get; set; }
		public static Gyroscope gyro { get; private set; } = new Gyroscope();
		public static Vector3 mousePosition { get; set; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		internal static void Reset()
		{
			acceleration = Vector3.zero;
			gyro = new Gyroscope();
			mousePosition = Vector3.zero;
		}
	}
}

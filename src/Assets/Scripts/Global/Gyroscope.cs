using UnityEngine;

namespace Assets.Scripts.Global
{
	/// <summary>
	/// On Android the angles come from a Java plugin and are doubled; elsewhere rotation rates are
	/// summed locally.
	/// </summary>
	public class Gyroscope : MonoBehaviour {
		private AndroidJavaObject _jo;

		private bool _androidPlatform;

		private float _pitch;
		private float _roll;
		private Vector3 _attitude;

		internal void Awake() {
			_androidPlatform = Application.platform == RuntimePlatform.Android;
			if (_androidPlatform) {
				_jo = new AndroidJavaObject("com.elnemex.soccerinho.Gyroscope");
			}
		}

		internal void FixedUpdate() {
			if (!_androidPlatform) {
				// Added once per physics step without deltaTime, so the sum depends on the fixed
				// timestep.
				_roll += Input.gyro.rotationRateUnbiased.x;
				_pitch += Input.gyro.rotationRateUnbiased.y;
			}
		}

		/// <summary>
		/// Clears both the plugin state and the local sums.
		/// </summary>
		public void Reset() {
			if (_androidPlatform) {
				_jo.Call("reset");
			}
			_roll = 0f;
			_pitch = 0f;
		}

		/// <summary>
		/// Gets the roll value of gyroscope.
		/// </summary>
		public float Roll {
			get {
				return _androidPlatform ? _jo.Call<float>("getRoll")*2f : -_roll;
			}
		}

		/// <summary>
		/// Gets the normalized roll value.
		/// </summary>
		public float RollNormalized {
			get {
				// There is no clamp: roll 75 gives 0.5, roll 300 gives 2.
				return Roll/150f;
			}
		}

		/// <summary>
		/// Gets the pitch value of gyroscope.
		/// </summary>
		public float Pitch {
			get {
				return _androidPlatform ? _jo.Call<float>("getPitch")*2f : _pitch;
			}
		}

		/// <summary>
		/// Gets the normalized pitch value.
		/// </summary>
		public float PitchNormalized {
			get {
				return Pitch/100f;
			}
		}

		/// <summary>
		/// Gets the attitude.
		/// </summary>
		public Vector3 Attitude {
			get {
				if (_androidPlatform) {
					float attitudeX = _jo.Call<float>("getX");
					float attitudeY = _jo.Call<float>("getY");
					float attitudeZ = _jo.Call<float>("getZ");
					return new Vector3(attitudeX, attitudeY, attitudeZ);
				}
				return _attitude;
			}
		}

		public float RotationRateY {
			get {
				if (_androidPlatform) {
					return _jo.Call<float>("getRotationRateY")*2f;
				}
				return Input.gyro.rotationRateUnbiased.y;
			}
		}
	}
}

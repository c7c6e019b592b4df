// Stand-in of Unity's Animator: parameters and a current state kept (back to the defaults when its object goes inactive); the host sets the state reached.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal AnimatorStateInfo(int nameHash) { this.nameHash = nameHash; }

		public int nameHash { get; }
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
		private int _stateHash;

		public float speed { get; set; } = 1f;
		public IEnumerable<KeyValuePair<string, object>> Parameters { get { return _parameters; } }
		public Vector3 lookAtPosition { get; private set; }
		public float lookAtWeight { get; private set; }

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		internal void Rewind() { _parameters.Clear(); _stateHash = 0; }
		public void SetState(string name) { _stateHash = StringToHash(name.Contains(".") ? name : "Base Layer." + name); }
		/// <summary>
		/// Jumps to the state at once and ignores transitionDuration, unlike Unity, which blends
		/// over that time and keeps reporting the old state from GetCurrentAnimatorStateInfo until
		/// the transition ends.
		/// </summary>
		public void CrossFade(int stateNameHash, float transitionDuration) { _stateHash = stateNameHash; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(_stateHash); }

		private T Get<T>(string name) { return _parameters.TryGetValue(name, out var v) && v is T t ? t : default(T); }

		public void SetBool(string name, bool value) { _parameters[name] = value; }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetFloat(string name, float value) { _parameters[name] = value; }
		public void SetInteger(string name, int value) { _parameters[name] = value; }
		public int GetInteger(string name) { return Get<int>(name); }

		public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
		public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { lookAtWeight = weight; }
	}
}

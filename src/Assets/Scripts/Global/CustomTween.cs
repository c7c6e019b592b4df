/*
 * Eases an object's rotation toward a target angle each time it is called, smoothing every axis
 * with SmoothDampAngle so angles wrap across 360 degrees.
 */
using UnityEngine;

namespace Assets.Scripts.Global
{
	public static class CustomTween {

		/// <summary>
		/// Slot 0 holds the current angles, slot 1 the target, slot 2 the damping velocity kept
		/// between calls and slot 3 the result; the array is static, so every caller shares the
		/// velocity.
		/// </summary>
		private static readonly Vector3[] _rotateUpdateVector3s = new Vector3[4];

		public static void RotateUpdate(GameObject target, Vector3 rotation, float time, bool isLocal) {
			if (isLocal) {
				_rotateUpdateVector3s[0] = target.transform.localEulerAngles;
			} else {
				_rotateUpdateVector3s[0] = target.transform.eulerAngles;
			}
			_rotateUpdateVector3s[1] = rotation;
			// The velocity is passed by ref, so each call continues the damping from the previous
			// frame.
			_rotateUpdateVector3s[3].x = Mathf.SmoothDampAngle(_rotateUpdateVector3s[0].x, _rotateUpdateVector3s[1].x, ref _rotateUpdateVector3s[2].x, time);
			_rotateUpdateVector3s[3].y = Mathf.SmoothDampAngle(_rotateUpdateVector3s[0].y, _rotateUpdateVector3s[1].y, ref _rotateUpdateVector3s[2].y, time);
			_rotateUpdateVector3s[3].z = Mathf.SmoothDampAngle(_rotateUpdateVector3s[0].z, _rotateUpdateVector3s[1].z, ref _rotateUpdateVector3s[2].z, time);
			if (isLocal) {
				target.transform.localEulerAngles = _rotateUpdateVector3s[3];
			} else {
				target.transform.eulerAngles = _rotateUpdateVector3s[3];
			}
		}
	}
}

/*
 * Turns device tilt into a movement vector that is raised on each physics step. Sideways
 * acceleration, measured against the offset captured by ResetGyro, drives x, and the Gyroscope
 * component's normalised roll drives y. Each magnitude goes through accelerometerCurve with its
 * sign kept, and the results are weighted by -1.5 and 0.75.
 */
using System;
using Assets.Scripts.Control;
using Assets.Scripts.Global;
using UnityEngine;
using Gyroscope = Assets.Scripts.Global.Gyroscope;

[RequireComponent(typeof (Gyroscope))]
public class GyroMove : MonoBehaviour, IMove
{
		public Joystick movePad;
		private int currentControlType;
		/// <summary>
		/// The default curve rises from 0 at input 0 to 2 at input 1.
		/// </summary>
		public AnimationCurve accelerometerCurve = new AnimationCurve(
				new Keyframe(0, 0), new Keyframe(1, 1 * 2));

		private float lastSpeedX;
		private float lastSpeedY;
		private float lastYAxis;
		private RaycastHit lastHit;
		private bool duringShot;
		private UICamera.MouseOrTouch touch;
		private Gyroscope _gyroscope;

		public void Enable()
		{
				enabled = true;
		}

		public void Disable()
		{
				enabled = false;
				// FixedUpdate stops once disabled, so one zero vector is sent here to stop
				// listeners.
				if (MovementAmountChanged != null)
				{
						MovementAmountChanged(Vector2.zero);
				}
		}

		public bool IsEnabled()
		{
				return enabled;
		}

		public event Action<Vector2> MovementAmountChanged;

		private void Awake()
		{
				AccelerometerOffset = new Vector3();
				_gyroscope = GetComponent<Gyroscope>();
		}

		private Vector3 AccelerometerOffset { get; set; }

		internal void FixedUpdate()
		{
				if (MovementAmountChanged == null)
				{
						return;
				}

				// accelerometer turn
				float axis = -(Input.acceleration.x - AccelerometerOffset.x);
				// Signs are split off because the curve is evaluated on magnitudes only; e.g. an
				// axis of -0.3 becomes -1 times the curve at 0.3.
				var rollNormalized = _gyroscope.RollNormalized;
				
				var axisSign = Mathf.Sign(axis);
				var rollSign = Mathf.Sign(rollNormalized);
				MovementAmountChanged(new Vector2(
						-1.5f * axisSign * accelerometerCurve.Evaluate(Mathf.Abs(axis)), 0.75f * rollSign * accelerometerCurve.Evaluate(Mathf.Abs(rollNormalized))));
		}

		public void ResetGyro()
		{
				// The current tilt becomes neutral, so holding the device as it is now gives zero
				// x.
				AccelerometerOffset = Input.acceleration;
				if (_gyroscope != null)
				{
						_gyroscope.Reset();
				}
		}
}

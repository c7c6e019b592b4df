/*
 * Drives the character's CharacterMotor from 2D control input raised by
 * GUISwitcher.Instance.ControlAmountDragged, which it subscribes to only while enabled.
 * MoveCharacter turns each input into a direction whose length is squared for finer slow control,
 * rotates it by the camera proxy's rotation and hands it to the motor. Close to the ball, positive
 * y input is dropped unless a goal trigger for the look object exists. While enabled, a coroutine
 * reapplies the floor height every 0.1 s when no enabled NavMeshAgent is present. Separate public
 * methods move the character directly relative to the camera.
 */
using System.Collections;
using Assets.Scripts.Global;
using UnitySharedLibrary.Global;
using UnityEngine;

[AddComponentMenu("Character/Player FPS Input Controller")]
[RequireComponent(typeof (CharacterMotor))]
internal class PlayerFPSInputController : MonoBehaviour
{
		public Joystick movePad;

		private CharacterMotor motor;
		private BallControl ballControl;

		private NavMeshAgent _navMeshAgent;

		private int moveButtonTouchId             = -1;

		private Vector3 directionVector;

		private Quaternion bodyRotation;

		private Transform _cameraProxymator;

		public int MoveButtonTouchId
		{
			get { return moveButtonTouchId; }
			set { moveButtonTouchId = value; }
		}

		public Quaternion BodyRotation
		{
			get { return bodyRotation; }
			set { bodyRotation = value; }
		}

		private void OnEnable()
		{
				// The loop ends once the component is disabled, and each enable starts a new one.
				StartCoroutine(ConsistentHeightCoroutine());
				GUISwitcher.Instance.ControlAmountDragged += MoveCharacter;
		}

		private void OnDisable()
		{
			// Zeroing the motor input stops any movement left from the last drag.
			motor.inputMoveDirection = Vector3.zero;

			if(GUISwitcher.Instance != null)
			{
				GUISwitcher.Instance.ControlAmountDragged -= MoveCharacter;
			}
		}

		private void Awake()
		{
			Physics.IgnoreLayerCollision(8, 9);
			Physics.IgnoreLayerCollision(8, 10);

			motor = GetComponent <CharacterMotor>();
			ballControl = GetComponent <BallControl>();
			directionVector = Vector3.zero;

			_navMeshAgent = GetComponent<NavMeshAgent>();
		}

		internal void Start()
		{
				// MoveCharacter applies no new direction to the motor until this proxy has been
				// found.
				_cameraProxymator = PlaceSwitcher.Instance.PlayerCamera.GetComponent<PlayerLook>().cameraProxymator;
		}

		private IEnumerator ConsistentHeightCoroutine()
		{
				while (enabled)
				{
						yield return new WaitForSeconds(0.1f);

						if( _navMeshAgent == null || !_navMeshAgent.enabled )
						{
								Globals.SetPlayerHeightAboveFloor(transform);
						}
				}
		}

		private void MoveCharacter(Vector2 delta)
		{
				if(PlaceSwitcher.Instance.GetActualGoalTriggerForLookObject() == null)
				{
						// ensure that position along x isn't exceeded
						var playerPos = PlaceSwitcher.Instance.PlayerCamera.transform.position;
						var ballPos = PlaceSwitcher.Instance.BallRespawning.ActualBallController.Position;

						// Ground-plane distance from camera to ball; under 0.5 units positive y is
						// dropped, e.g. delta (0.3, 0.8) becomes (0.3, 0, 0).
						var xzDistance = Vector2.Distance(new Vector2(playerPos.x, playerPos.z), new Vector2(ballPos.x, ballPos.z));
						directionVector = (xzDistance < 0.5) ? new Vector3(delta.x, 0, Mathf.Min(0f, delta.y)) : new Vector3(delta.x, 0, delta.y);
				}
				else
				{
						directionVector = new Vector3(delta.x, 0, delta.y);
				}

				if (directionVector != Vector3.zero)
				{
						var directionLength = directionVector.magnitude;
						// Length is capped at 1 and squared while the direction is kept; e.g.
						// (0.3, 0, 0.4) has length 0.5, which becomes 0.25, giving (0.15, 0, 0.2).
						directionVector = directionVector / directionLength;

						directionLength = Mathf.Min(1, directionLength);

						// Make the input vector more sensitive towards the extremes and less sensitive in the middle
						// This makes it easier to control slow speeds when using analog sticks
						directionLength = directionLength * directionLength;

						directionVector = directionVector * directionLength;
				}

				motor.sliding.enabled = false;
				if (_cameraProxymator != null)
				{
						// With no proxy, inputMoveDirection keeps its previous value.
						motor.inputMoveDirection = _cameraProxymator.rotation * directionVector;
				}
				motor.movement.velocity = new Vector3(0.0f, 0.0f, 0.0f);    // stable rolling
		}

		public Vector3 DirectionVector
		{
			get { return directionVector; }
			// The setter stores a quarter of the value, so reading right after setting v returns
			// v/4.
			set { directionVector = value/4; }
		}

		public void ChangeDirectionVector( Vector3 vector )
		{
			// The sum lasts only until the next MoveCharacter call overwrites directionVector.
			directionVector += vector;
		}

		/// <summary>
		/// Deltas are scaled by 1/100 and added to the player's camera-space position, clamped to
		/// ±3 on x and z, and the world-space difference is applied as a force. E.g. camera-local x
		/// 2.5 with deltaX 100 clamps to 3, so the push covers 0.5 units.
		/// </summary>
		public void MovePersonRigidbody(float deltaX, float deltaY)
		{
			float x = deltaX / 100f;
			float z = deltaY / 100f;

			// should be updated. The scale stuff has no sense (and is clumsy!)
			var cameraScale = PlaceSwitcher.Instance.CameraPos;
			var camera = Camera.main.transform;

			var relativePlayerPos = camera.InverseTransformPoint(transform.position);

			const float limit = 3;

			var newXRelative = Mathf.Clamp(x + relativePlayerPos.x, -limit, limit);
			var newZRelative = Mathf.Clamp(z + relativePlayerPos.z, -limit, limit);

			var absoluteMoveVector = camera.TransformPoint(newXRelative, relativePlayerPos.y, newZRelative);

			rigidbody.AddForce(absoluteMoveVector.x - transform.position.x, 0, absoluteMoveVector.z - transform.position.z);
		}

		public void MovePersonRelative(float deltaX, float deltaY)
		{
			// should be updated. The scale stuff has no sense (and is clumsy!)
			var cameraScale = PlaceSwitcher.Instance.CameraPos;
			var camera = Camera.main.transform;

			var relativePlayerPos = camera.InverseTransformPoint(transform.position);

			const float limit = 3;

			var newXRelative = Mathf.Clamp(deltaX/100f + relativePlayerPos.x, -limit, limit);
			var newZRelative = Mathf.Clamp(deltaY/100f + relativePlayerPos.z, -limit, limit);

			var absoluteMoveVector = camera.TransformPoint(newXRelative, relativePlayerPos.y, newZRelative);

			// Same clamping as MovePersonRigidbody, but the position is set directly and the
			// height is taken from CameraPos.
			transform.position = new Vector3(absoluteMoveVector.x, cameraScale.position.y, absoluteMoveVector.z);
		}

		public void MovePersonAbsolute(float x, float y)
		{
				// should be updated. The scale stuff has no sense (and is clumsy!)
				var cameraScale = PlaceSwitcher.Instance.CameraPos;

				var relativePlayerPos = new Vector3();

				const float limit = 3;

				var newXRelative = Mathf.Clamp(x + relativePlayerPos.x, -limit, limit);
				var newZRelative = Mathf.Clamp(y + relativePlayerPos.z, -limit, limit);

				// x and y are offsets in CameraPos's local space, clamped to ±3 at local height 0;
				// e.g. (5, -1) lands at local (3, 0, -1).
				transform.position = cameraScale.TransformPoint(newXRelative, relativePlayerPos.y, newZRelative);
		}
}

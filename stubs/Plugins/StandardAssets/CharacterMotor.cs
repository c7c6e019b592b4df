// Stand-in of Standard Assets' CharacterMotor: no character controller; Update moves the transform on the ground plane by the input direction at the max speed.
using System;
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
	[Serializable]
	public class CharacterMotorMovement
	{
		public float maxForwardSpeed = 10f;
		public Vector3 velocity;
	}

	[Serializable]
	public class CharacterMotorSliding
	{
		public bool enabled = true;
	}

	public Vector3 inputMoveDirection = Vector3.zero;
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public CharacterMotorSliding sliding = new CharacterMotorSliding();

	internal void Update()
	{
		var ground = new Vector3(inputMoveDirection.x, 0f, inputMoveDirection.z);
		movement.velocity = ground.normalized * inputMoveDirection.magnitude * movement.maxForwardSpeed;
		transform.position += movement.velocity * Time.deltaTime;
	}
}

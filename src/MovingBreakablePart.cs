/*
 * One movable piece of a broken variant. It records its starting pose, and Hit makes it
 * non-kinematic and pushes it with a force and torque that grow with the square of the impact
 * speed. Reset restores the pose, clears the velocities and leaves it kinematic.
 */
using UnityEngine;
using UnitySharedLibrary.Utils;

public class MovingBreakablePart : MonoBehaviour
{
    public int partIndex;


	private PlaceInScene startupPlaceInWorld;

	private PlaceInScene localPlaceInParent;


	void Awake()
	{
		startupPlaceInWorld = new PlaceInScene(rigidbody.position, rigidbody.rotation);
		localPlaceInParent = new PlaceInScene(transform.localPosition, transform.localRotation);
	}


	public void Reset()
	{
		StopMovingAndReturnToBasePosition();
	}


	private void StopMovingAndReturnToBasePosition()
	{
		rigidbody.position = startupPlaceInWorld.position;
		rigidbody.rotation = startupPlaceInWorld.rotation;
		transform.localPosition = localPlaceInParent.position;
		transform.localRotation = localPlaceInParent.rotation;

		rigidbody.isKinematic = false;
		rigidbody.velocity = new Vector3(0, 0, 0);
		rigidbody.angularVelocity = new Vector3(0, 0, 0);
		rigidbody.isKinematic = true;
	}


    public void Hit(float force)
    {
        rigidbody.isKinematic = false;
        // Squaring removes the sign. A speed of 10 gives mult 4, a local force of (-200, -40, 0)
        // and a torque of 8 about x.
        float mult = Mathf.Pow(-force / 5f, 2);
        rigidbody.AddRelativeForce(new Vector3( -mult * 50, -mult * 10, 0));
        rigidbody.AddRelativeTorque(new Vector3(mult * 2, 0, 0));
    }

    public bool IsPointInside(int partIndex)
    {
        return partIndex == this.partIndex;
    }
}

/*
 * Predicts where the shot ball will cross the goalkeeper's plane and moves this object there, also
 * storing the flight time for the goalkeeper logic to read. UpdateTarget reads the ball position,
 * shot velocity and side spin from PlaceSwitcher's singletons and works in the pitch's local frame
 * to find the horizontal distance to the plane. From that it derives flight time, height and a
 * spin-bent landing point. Reset clears the initialized flag until the next prediction. A
 * GameObject named "BallWatcher" must exist for Start.
 */
using UnityEngine;
using Assets.Scripts.Ball;
using UnitySharedLibrary.Utils;

//TargetBall is positioned according to the shotBall's rigidbody-trajectory 
public class BallTarget : MonoBehaviour
{

	public GoalKeeper goalKeeper;
	public Transform planeTransform;

	BallController _ballController;
	
	bool targetInitialized = false;
	float timeToImpact = 0;
	Transform shootingObject = null;

	void Awake()
	{

	}

	void Start()
	{
		shootingObject = GameObject.Find("BallWatcher").transform;
	}

	public void UpdateTarget()
	{
		
		_ballController = UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.BallController;

		Vector3 shootingPoint = _ballController.Position;
		Vector3 shootVelocity = UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.playerCharacter.GetComponent<BallControl>().CurrentShotVelocity;

		//WITH BALL SHOT MOVEMENT
        var pitchTransform = UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.BallRespawning.transform;
        
        // Working in the pitch frame makes Z the distance toward the goal line, whatever the
        // pitch's world rotation.
        var localShootingPoint = pitchTransform.InverseTransformPoint(shootingPoint);
        var localShootVelocity = pitchTransform.InverseTransformDirection(shootVelocity);

        var goalKeeperSideLine = pitchTransform.InverseTransformPoint(planeTransform.position).z - localShootingPoint.z;

        //distance to plane trajectory crossing
        var gkLocalShootX = localShootVelocity.x;
		var gkLocalShootZ = localShootVelocity.z;

        var planeShootX = goalKeeperSideLine * gkLocalShootX / gkLocalShootZ;
        var planeTargetDistance = Mathf.Sqrt(goalKeeperSideLine * goalKeeperSideLine + planeShootX * planeShootX);

        //distance to shortest distance to blockingLine
		var totalXZShotVelocity = Mathf.Sqrt(shootVelocity.z * shootVelocity.z + shootVelocity.x * shootVelocity.x);
        var ballisticHeight = Geometry.BallisticHeight(new Vector2(totalXZShotVelocity, shootVelocity.y), planeTargetDistance);

        // The height is clamped to at least 0.01, so the target never sits below the ball's
        // starting height.
        var height = Mathf.Max(.01f, ballisticHeight);

        var spinAmount = UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.playerCharacter.GetComponent<BallControl>().CalculateSideSpin();

        var spinVector = shootingObject.TransformDirection(new Vector3(-spinAmount, 0f, 0f));

        // This is the flight time to the line: distance over horizontal speed.
        var flightTime = planeTargetDistance/totalXZShotVelocity;
        // Counts physics steps in the flight. For example, 0.5 s at a 0.02 s fixed step gives 25
        // steps, which scales the per-step spin drift.
        var shortestPointSearchFrames = flightTime*(1/Time.fixedDeltaTime);

        // Subtracts the accumulated spin drift from the straight-line velocity before scaling by
        // flight time to get the horizontal offset from the shot point.
        var targetX = (shootVelocity.x - spinVector.x * shortestPointSearchFrames) * flightTime;
        var targetZ = (shootVelocity.z - spinVector.z * shortestPointSearchFrames) * flightTime;        

		transform.position = new Vector3(shootingPoint.x + targetX, shootingPoint.y + height, shootingPoint.z + targetZ);


        timeToImpact = flightTime;
		targetInitialized = true;
	}

	public bool TargetInitialized
	{
		get { return targetInitialized; }
	}
	
	public float TimeToImpact
	{
		get { return timeToImpact; }
	}

	public void Reset()
	{
		targetInitialized = false;
	}
}

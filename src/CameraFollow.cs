/*
 * Moves the player character along one branch of waypoints placed under this object, at a speed
 * driven by how far ahead of the player the ball is. Awake groups the child TweenPathWaypoint
 * components by branch key, sorts each group and records cumulative distances along it. Enabling
 * turns off the character's own movement components and builds the path with StartMovement. It
 * then first slides the player along a straight approach line to the first path point, after which
 * Update advances it along the path with iTween. NewBranchEntered switches branch and rebuilds the
 * path, and disabling gives movement back to the character.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

public class CameraFollow : MonoBehaviour
{
		public float followSpeed = 10.0f;

		/// <summary>
		/// Maps each branch key to that branch's waypoints in sorted order; a waypoint that lists
		/// several branch keys appears in each of those lists.
		/// </summary>
		private Dictionary<string, List<TweenPathWaypoint>> branchWaypoints =
				new Dictionary<string, List<TweenPathWaypoint>>();
		
		/// <summary>
		/// Waypoints of the active branch as last assembled by StartMovement;
		/// SetPathForwardDirectionFromClosestPoint searches this list.
		/// </summary>
		private List<TweenPathWaypoint> positions;

		// the actual waypoint positions
		private Vector3[] actualWaypointsPositions;

		// the positions of the phase before path follow, i.e. the line from player to the before path waypoints
		private Vector3[] beforePathWaypointsPositions;

		/// <summary>
		/// True walks from the nearest waypoint toward the branch's last waypoint, false walks
		/// toward its waypoint 0.
		/// </summary>
		private bool pathForwardDirection = true;

		// valid only these branches will be executed
		private string actualBranch = string.Empty;

		/// <summary>
		/// World length of the assembled path; Update divides by half of it to turn speed into path
		/// fraction per second.
		/// </summary>
		private float actualDistance;
		/// <summary>
		/// World length of the approach line from the player to the first path point, used the same
		/// way while not on the path.
		/// </summary>
		private float beforeDistance;

		// tells if camera follow has been executed
		private bool started;

		// actual percentage position on path
		private float currentPercentage;

		// actual percentage if the player is before the path (and should get on it)
		private float beforePathPercentage;

		private bool following;

		/// <summary>
		/// False while the player travels the approach line, true once its end is reached.
		/// </summary>
		private bool onPath;

		/// <summary>
		/// Lets PlayerLook.EnforceUpdate run only on the first path frame after each enable.
		/// </summary>
		private bool cameraCorrected;

		/// <summary>
		/// Rate of change of the path fraction per second; forced to 0 when disabled and whenever
		/// currentPercentage is at 0.
		/// </summary>
		public float CurrentFollowSpeed { get; private set; }

		void Awake()
		{
				// add all waypoints
				var waypointsInChildren = transform.GetComponentsInChildren<TweenPathWaypoint>();

				// add all path waypoints per particular branch
				foreach (var waypointScript in waypointsInChildren)
				{
						// Each key of BranchIndexes is a branch the waypoint belongs to.
						foreach (var keyValuePair in waypointScript.BranchIndexes)
						{
								var branchKey = keyValuePair.Key;

								// A branch list is created on its first waypoint, so every list
								// holds at least one entry.
								if (!branchWaypoints.ContainsKey(branchKey))
								{
										var pathWaypointList = new List<TweenPathWaypoint>();
										branchWaypoints.Add(branchKey, pathWaypointList);
								}

								branchWaypoints[branchKey].Add(waypointScript);
						}
				}

				// order all path waypoints per particular branch
				foreach (var keyValuePair in branchWaypoints)
				{
						// The comparer receives the branch key, so one waypoint can sit at
						// different positions in different branches.
						keyValuePair.Value.Sort(new TweenPathComparer(keyValuePair.Key));
				}

				foreach (var keyValuePair in branchWaypoints)
				{
						string branch = keyValuePair.Key;
						List<TweenPathWaypoint> waypoints = keyValuePair.Value;
						// The first waypoint of a branch is at distance 0 and each next adds the
						// straight-line gap from its predecessor; e.g. points (0,0,0), (3,0,4),
						// (3,0,10) get 0, 5 and 11.
						waypoints[0].SetCumulativeDistance(branch, 0);

						for (int i = 1; i < waypoints.Count; ++i)
						{
								TweenPathWaypoint lastWayPoint = waypoints[i - 1];
								TweenPathWaypoint actualWayPoint = waypoints[i];

								var displacement = Vector3.Distance(lastWayPoint.transform.position,
								                                    actualWayPoint.transform.position);

								waypoints[i].SetCumulativeDistance(branch,
								                                   lastWayPoint.GetCumulativeDistance(branch) + displacement);
						}
				}
		}

		private void OnEnable()
		{
				// The character's own movement is switched off so that only this script positions
				// it while following.
				PlaceSwitcher.Instance.playerCharacter.GetComponent<PlayerFPSInputController>().enabled = false;
				PlaceSwitcher.Instance.playerCharacter.GetComponent<CharacterController>().enabled = false;
				PlaceSwitcher.Instance.playerCharacter.GetComponent<CharacterMotor>().enabled = false;

				onPath = false;
				cameraCorrected = false;

				// Must run before the approach line is built, because that line ends at the first
				// point of the assembled path.
				StartMovement();

				beforePathWaypointsPositions = new[]
				                               	{
				                               			PlaceSwitcher.Instance.playerCharacter.transform.position,
				                               			actualWaypointsPositions[0]
				                               	};
				// Length of the approach line, e.g. 10 units from the player to the first path
				// point.
				beforeDistance = Vector3.Distance(beforePathWaypointsPositions[0], beforePathWaypointsPositions[1]);

				GUISwitcher.Instance.CameraFollowChecbox.SwitchState(true);
		}

		private void PlayerOnPath()
		{
				onPath = true;
				MyLogger.Info("Set on path");
		}

		private void OnDisable()
		{
				PlaceSwitcher.Instance.playerCharacter.GetComponent<PlayerFPSInputController>().enabled = true;
				PlaceSwitcher.Instance.playerCharacter.GetComponent<CharacterController>().enabled = true;
				PlaceSwitcher.Instance.playerCharacter.GetComponent<CharacterMotor>().enabled = true;

				onPath = false;

				CurrentFollowSpeed = 0.0f;

				GUISwitcher.Instance.CameraFollowChecbox.SwitchState(false);
		}

		private void Update()
		{
				if (onPath)
				{
						if (PlaceSwitcher.Instance.BallController == null)
						{
								return;
						}

						if (actualWaypointsPositions == null || actualWaypointsPositions.Length < 2)
						{
								return;
						}

						// Ball position in the player's local space, so z is how far the ball is
						// in front of the player.
						Vector3 newPosition = PlaceSwitcher.Instance.playerCharacter.transform.InverseTransformPoint(
								PlaceSwitcher.Instance.BallController.Position);
						float z = newPosition.z;
						// Keeps the player about 2 units behind the ball: speed is 0 when z is 2,
						// and negative when the ball is nearer or behind.
						z -= 2.0f;

						// Clamped to [-5, 5], then divided by half the path length; e.g. the ball
						// 6 units ahead on a 20-unit path gives z = 4 and 4/10 = 0.4 fraction per
						// second.
						CurrentFollowSpeed = Mathf.Max(-5,
						                               Mathf.Min(5, z)
								) / (actualDistance / 2.0f);

						currentPercentage += CurrentFollowSpeed * Time.deltaTime;
						// Clamping holds the player at either end of the path instead of running
						// past it.
						currentPercentage = Mathf.Clamp01(currentPercentage);

						iTween.PutOnPath(
								PlaceSwitcher.Instance.playerCharacter.gameObject, actualWaypointsPositions, currentPercentage);

						// Looks at the point 5% further along the path so the character faces
						// along it.
						PlaceSwitcher.Instance.playerCharacter.transform.LookAt(
								iTween.PointOnPath(actualWaypointsPositions, currentPercentage + 0.05f));

						if (!cameraCorrected)
						{
								Camera.main.GetComponent<PlayerLook>().EnforceUpdate();
								cameraCorrected = true;
						}
				}
				else
				{
						if (PlaceSwitcher.Instance.BallController == null)
						{
								return;
						}

						if (beforePathWaypointsPositions == null || beforePathWaypointsPositions.Length < 2)
						{
								return;
						}

						Vector3 newPosition = PlaceSwitcher.Instance.playerCharacter.transform.InverseTransformPoint(
								PlaceSwitcher.Instance.BallController.Position);
						float z = newPosition.z;
						z -= 2.0f;

						CurrentFollowSpeed = Mathf.Max(-5,
						                               Mathf.Min(5, z)
								) / (beforeDistance / 2.0f);

						// On the approach line speed is made non-negative, so the player never
						// moves back toward where it started.
						CurrentFollowSpeed = Mathf.Abs(CurrentFollowSpeed);

						beforePathPercentage += CurrentFollowSpeed * Time.deltaTime;
						beforePathPercentage = Mathf.Clamp01(beforePathPercentage);

						iTween.PutOnPath(
								PlaceSwitcher.Instance.playerCharacter.gameObject, beforePathWaypointsPositions,
								beforePathPercentage);

						// The path fraction is still 0 from StartMovement, so path mode starts at
						// the first path point where the approach ended.
						if (beforePathPercentage >= 1.0f)
						{
								PlayerOnPath();
						}
				}

				// Runs in both modes; during the approach currentPercentage stays 0, so
				// CurrentFollowSpeed reads as 0 to other code until the player is on the path.
				if (currentPercentage <= 0.0f)
				{
						CurrentFollowSpeed = 0.0f;
				}
		}

		/// <summary>
		/// Builds the path for actualBranch, starting from the waypoint nearest the player and
		/// running in the direction chosen by SetPathForwardDirection, then resets both fractions.
		/// actualBranch must be a key of branchWaypoints, or the dictionary lookup throws
		/// KeyNotFoundException.
		/// </summary>
		private void StartMovement()
		{
				var cameraTransform = Camera.main.transform;
				var currentPlayerPos = PlaceSwitcher.Instance.playerCharacter.transform.position;

				positions = new List<TweenPathWaypoint>();

				MyLogger.Info(string.Format("Assembling waypoints for camera follow, actual branch '{0}'", actualBranch));

				// work on final positions
				foreach (TweenPathWaypoint waypointScript in branchWaypoints[actualBranch])
				{
						Vector3 waypointRelativeFinalPos = cameraTransform.InverseTransformPoint(
								waypointScript.transform.position);
						positions.Add(waypointScript);
				}

				var closestWayPointIndex = ClosestWaypointIndex(currentPlayerPos, positions);
				SetPathForwardDirection(closestWayPointIndex);
				MyLogger.Info("Following path forward: " + pathForwardDirection);

				// if a waypoint was found as close, use it as origin for path assembling
				if (closestWayPointIndex > -1)
				{
						MyLogger.Info(
								string.Format("Camera Following Waypoints: closest index '{0}'", closestWayPointIndex));

						if (pathForwardDirection)
						{
								// Forward copies from the nearest waypoint through the last one;
								// e.g. with 6 waypoints and nearest index 2 the path has 4 points,
								// indexes 2 to 5.
								actualWaypointsPositions =
										new Vector3[branchWaypoints[actualBranch].Count - closestWayPointIndex];

								// make path
								for (int indexInActual = 0, indexInBranch = closestWayPointIndex;
								     indexInActual < actualWaypointsPositions.Length;
								     ++indexInActual, ++indexInBranch)
								{
										var waypointTransform = branchWaypoints[actualBranch][indexInBranch].transform;
										actualWaypointsPositions[indexInActual] = waypointTransform.position;

										MyLogger.Info(waypointTransform.name);
								}
						}
						else
						{
								// Backward: copies the nearest waypoint and every waypoint before
								// it, walking down to waypoint 0.
								actualWaypointsPositions = new Vector3[closestWayPointIndex + 1];

								// make path
								for (int indexInActual = 0, indexInBranch = closestWayPointIndex;
								     indexInActual < actualWaypointsPositions.Length;
								     ++indexInActual, --indexInBranch)
								{
										var waypointTransform = branchWaypoints[actualBranch][indexInBranch].transform;
										actualWaypointsPositions[indexInActual] = waypointTransform.position;

										MyLogger.Info(waypointTransform.name);
								}
						}

						MyLogger.Info("Assembling completed");
				}
				else
				{
						// With no nearest waypoint, a two-point path runs from the zero vector to
						// the player position.
						actualWaypointsPositions = new Vector3[2];
						actualWaypointsPositions[1] = currentPlayerPos;
				}

				MyLogger.Info(
						"Subtracting cumulative distances: " + branchWaypoints[actualBranch][
								branchWaypoints[actualBranch].Count - 1] + " - " + branchWaypoints[actualBranch][closestWayPointIndex].name
						);

				// The path length is taken from the nearest waypoint to the last one, or to waypoint 0
				// when going backward. Update uses it as the speed divisor.
				actualDistance = Mathf.Abs(branchWaypoints[actualBranch][pathForwardDirection ? branchWaypoints[actualBranch].Count - 1 : 0].GetCumulativeDistance(actualBranch)
				                 - branchWaypoints[actualBranch][closestWayPointIndex].GetCumulativeDistance(actualBranch));

				MyLogger.Info(string.Format("Current path distance is '{0}'", actualDistance));

				// Both fractions restart, so a branch change places the player at the start of the
				// new path on the next path-mode frame.
				currentPercentage = 0.0f;
				beforePathPercentage = 0.0f;
		}

		/// <summary>
		/// Index 0 or below forces forward and the last index forces backward. Otherwise the ball's
		/// shot velocity is compared on the ground plane with the directions to the next and
		/// previous waypoints, and the smaller angle wins; e.g. a velocity along +x with the next
		/// waypoint on +x and the previous one on -x gives 0° against 180°, so forward.
		/// </summary>
		private void SetPathForwardDirection(int closestWaypointIndex)
		{
				if (closestWaypointIndex <= 0)
				{
						pathForwardDirection = true;
						return;
				}

				var actualPositions = branchWaypoints[actualBranch];
				if (closestWaypointIndex >= actualPositions.Count - 1)
				{
						pathForwardDirection = false;
						return;
				}

				var vectorForward = actualPositions[closestWaypointIndex + 1].transform.position -
				                    actualPositions[closestWaypointIndex].transform.position;
				// Height is dropped so slopes in the path do not affect the angle comparison.
				var vectorForward2 = new Vector2(vectorForward.x, vectorForward.z);

				var vectorBackward = actualPositions[closestWaypointIndex - 1].transform.position -
				                     actualPositions[closestWaypointIndex].transform.position;
				var vectorBackward2 = new Vector2(vectorBackward.x, vectorBackward.z);

				var ballVelocity = PlaceSwitcher.Instance.playerCharacter.GetComponent<BallControl>().CurrentShotVelocity;
				var ballVelocity2 = new Vector2(ballVelocity.x, ballVelocity.z);

				var angleForward = Vector2.Angle(vectorForward2, ballVelocity2);
				var angleBackward = Vector2.Angle(vectorBackward2, ballVelocity2);

				pathForwardDirection = angleForward < angleBackward;
		}

		/// <summary>
		/// Re-decides the direction from the player's current position without rebuilding the path.
		/// </summary>
		public void SetPathForwardDirectionFromClosestPoint()
		{
				Vector3 currentPlayerPos = PlaceSwitcher.Instance.playerCharacter.transform.position;
				int closestWayPointIndex = ClosestWaypointIndex(currentPlayerPos, positions);
				SetPathForwardDirection(closestWayPointIndex);
		}

		private void CameraFollowCompleted()
		{
				MyLogger.Info("Camera follow completed");
		}

		/// <summary>
		/// A linear search keeps the smallest distance, and actualIndex &lt; 0 makes the first
		/// waypoint the initial best, so a tie keeps the earlier one. The result is the waypoint's
		/// IndexForBranch for actualBranch, or -1 for an empty list.
		/// </summary>
		private int ClosestWaypointIndex(Vector3 actualPos, List<TweenPathWaypoint> waypoints)
		{
				var actualClosest = -1.0f;
				var actualIndex = -1;

				foreach (var waypoint in waypoints)
				{
						var distance = Vector3.Distance(waypoint.transform.position, actualPos);

						if (distance < actualClosest || actualIndex < 0)
						{
								actualIndex = waypoint.IndexForBranch(actualBranch);
								actualClosest = distance;
						}
				}

				// correction relative to the getting the '2nd last vertex' --this isn't most precise approach, but works!
				if (actualIndex == waypoints.Count - 1)
				{
						// e.g. with 5 waypoints a result of 4 becomes 3, so a forward path built
						// from it holds waypoints 3 and 4.
						--actualIndex;
				}

				return actualIndex;
		}

		/// <summary>
		/// Switches branch and rebuilds the path at once; onPath and the approach line are left
		/// unchanged.
		/// </summary>
		public void NewBranchEntered(string branch)
		{
				MyLogger.Info("New branch entered: " + branch);
				actualBranch = branch;
				StartMovement();
		}
}

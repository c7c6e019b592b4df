// The golf place: a hole with its flag, and in each level the golf zones of one branch, a bonus and a par; the camera follows the branch's waypoints.
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		internal static Place Golf()
		{
			var place = Place<GolfPlace, GolfTrigger>("Golf", 2);
			place.maxKicksCount = -1;
			var hole = place.transform.Find("GoalTrigger").GetComponent<GolfTrigger>();
			hole.name = "GolfHole";
			hole.transform.localPosition = new Vector3(0f, 0f, 30f);
			// The hole's collider shrinks to a 0.3-unit cube centred on the hole at z = 30.
			var box = hole.GetComponent<BoxCollider>();
			box.size = new Vector3(0.3f, 0.3f, 0.3f);
			box.center = Vector3.zero;
			hole.Obstacle = Obj("GolfFlag", place.gameObject);
			hole.Obstacle.transform.localPosition = new Vector3(0f, 1f, 30f);
			hole.Obstacle.AddComponent<Renderer>().sharedMaterial = new Material((Shader) null) {name = "Flag"};

			var follow = Add<CameraFollow>("GolfCameraFollow", place.gameObject);
			follow.enabled = false;
			var tee = Add<TweenPathWaypoint>("GolfWaypointTee", follow.gameObject);
			tee.transform.localPosition = new Vector3(0f, 0.75f, 0f);
			// The tee is index 0 on the empty-key branch and, through the loop below, on each
			// level's branch, so every path starts there.
			tee.BranchIndexes[string.Empty] = 0;
			var branches = new[] {"a", "b"};
			// One row of three zone positions per level; branches and fairways are both indexed by
			// l, so the place can hold at most two levels.
			var fairways = new[]
			{
				new[] {new Vector3(0f, 0f, 6f), new Vector3(0f, 0f, 16f), new Vector3(0f, 0f, 26f)},
				new[] {new Vector3(0f, 0f, 6f), new Vector3(6f, 0f, 14f), new Vector3(2f, 0f, 26f)}
			};
			var levels = place.GetComponentsInChildren<Level>(true);
			for (var l = 0; l < levels.Length; l++)
			{
				var level = levels[l];
				var branch = branches[l];
				level.goalTrigger = hole;
				level.attemptsForCompletition = 1;
				var zones = level.transform.Find("zones").GetComponent<Zones>();
				// Par is 3 in the first level and 4 in the second.
				zones.Par = 3 + l;
				zones.CameraFollow = follow;
				tee.BranchIndexes[branch] = 0;
				for (var i = 0; i < 3; i++)
				{
					var zone = Add<GolfZone>("golfZone" + (i + 1) + "_" + branch, zones.gameObject);
					zone.transform.localPosition = fairways[l][i];
					zone.gameObject.AddComponent<BoxCollider>().size = new Vector3(8f, 2f, 10f);
					var waypoint = Add<TweenPathWaypoint>("GolfWaypoint" + (i + 1) + "_" + branch, follow.gameObject);
					// Each waypoint sits 0.75 up and 4 beyond its zone, e.g. zone (6, 0, 14) gives
					// (6, 0.75, 18).
					waypoint.transform.localPosition = fairways[l][i] + new Vector3(0f, 0.75f, 4f);
					// Indexes 1 to 3 follow the tee's 0 on this branch.
					waypoint.BranchIndexes[branch] = i + 1;
					// Only the first level's first waypoint also joins the empty-key branch, as
					// index 1 after the tee.
					if (l == 0 && i == 0) waypoint.BranchIndexes[string.Empty] = 1;
				}
				var bonus = Add<GolfBonusTrigger>("GolfBonus" + (l + 1), level.transform.Find("bonuses").gameObject);
				// The bonus is at z = 14 in the first level and 16 in the second.
				bonus.transform.localPosition = new Vector3(2f, 0.5f, 14f + 2f * l);
				bonus.gameObject.AddComponent<SphereCollider>().radius = 0.5f;
			}

			var buttons = Obj("GolfCameraButtons", place.gameObject);
			Button<NGUICameraFocus>("CameraFocusButton", buttons);
			var followButton = Button<NGUICameraFollow>("CameraFollowButton", buttons);
			followButton.cameraFollow = follow;
			followButton.gameObject.AddComponent<NGUICameraFollowCheckbox>().CameraFollowMovement = follow;
			return place;
		}
	}
}

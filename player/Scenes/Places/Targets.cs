// The targets place: the goal and, in each level's obstacles, targets that raise the goal's points.
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		internal static Place Targets()
		{
			var place = Place<TargetsPlace, TargetsTrigger>("TargetsPlace", 2);
			place.transform.Find("GoalTrigger").name = "TargetsGoal";
			var target = 0;
			foreach (var level in place.GetComponentsInChildren<Level>(true))
			{
				var obstacles = level.transform.Find("obstacles").gameObject;
				for (var i = 0; i < 2; i++)
				{
					var go = Obj("Target" + ++target, obstacles);
					go.transform.localPosition = new Vector3(4f * i - 2f, 1.5f, 12f);
					go.AddComponent<BoxCollider>();
					go.AddComponent<TargetsTrigger>().extraTriggerCoeficient = 0.5f * target;
				}
			}
			return place;
		}
	}
}

// The cans place: each level's cans stand in its obstacles; the place's CansTrigger counts them down.
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		internal static Place Cans()
		{
			var place = Place<CansPlace, CansTrigger>("CansPlace", 3);
			place.maxKicksCount = -1;
			var trigger = place.transform.Find("GoalTrigger").GetComponent<CansTrigger>();
			trigger.name = "CansTrigger";
			trigger.MarkMaterial = new Material((Shader)null);
			trigger.enabled = false;
			var can = 0;
			var levels = place.GetComponentsInChildren<Level>(true);
			for (var l = 0; l < levels.Length; l++)
			{
				var level = levels[l];
				level.goalTrigger = trigger;
				level.attemptsForCompletition = 1;
				var zones = level.transform.Find("zones").GetComponent<Zones>();
				zones.Par = 3;
				zones.CameraFollow = zones.gameObject.AddComponent<CameraFollow>();
				zones.CameraFollow.enabled = false;
				var obstacles = level.transform.Find("obstacles").gameObject;
				for (var i = 0; i < l + 3; i++)
				{
					var go = Obj("Can" + ++can, obstacles);
					go.transform.localPosition = new Vector3(0.3f * i - 0.3f, 1f, 8f);
					go.AddComponent<Rigidbody>();
					go.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.15f, 0.1f);
					go.AddComponent<Renderer>().sharedMaterial = new Material((Shader)null);
					go.AddComponent<Can>();
				}
			}
			return place;
		}
	}
}

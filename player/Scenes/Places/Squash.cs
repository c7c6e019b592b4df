// The squash place: the wall is the goal trigger, the floor the ball bounces on, and barriers round the court.
using Assets.Scripts.Places;
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		internal static Place Squash()
		{
			var place = Place<SquashPlace, SquashTrigger>("SquashPlace", 2);
			place.transform.Find("GoalTrigger").name = "SquashWall";
			var floor = Obj("SquashFloor", place.gameObject);
			floor.tag = "Floor";
			// Centred at y = -0.05 with a thickness of 0.1, the floor's top lies at 0, and it
			// spans z = -1 to 21 of the place.
			floor.AddComponent<BoxCollider>().size = new Vector3(8f, 0.1f, 22f);
			floor.transform.localPosition = new Vector3(0f, -0.05f, 10f);

			var barriers = Add<Barriers>("Barriers", place.gameObject);
			barriers.transform.localPosition = new Vector3(0f, 0f, 10f);
			for (var i = 0; i < 4; i++)
			{
				var side = Obj("Barrier" + (i + 1), barriers.gameObject);
				side.transform.localRotation = Quaternion.Euler(0f, 90f * i, 0f);
				// Rotating the offset turns the sides: i = 0 gives (0, 0, 11), i = 1 gives (4, 0,
				// 0), i = 2 gives (0, 0, -11) and i = 3 gives (-4, 0, 0), all around the barriers'
				// centre at z = 10.
				side.transform.localPosition = side.transform.localRotation * new Vector3(0f, 0f, i % 2 == 0 ? 11f : 4f);
				// Even sides are the 8-wide ends and odd sides the 22-long walls, matching the
				// floor's 8 by 22.
				side.transform.localScale = new Vector3(i % 2 == 0 ? 8f : 22f, 1f, 1f);
				side.AddComponent<BoxCollider>();
				side.AddComponent<Renderer>();
			}
			return place;
		}
	}
}

// The whipper place: a goal behind barrels, a hay bale that damps the ball, a wall marking the ball, and a breakable crate.
using Assets.Scripts.Goals.Special.BonusTrigger;
using Assets.Scripts.Misc;
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		internal static Place Whipper()
		{
			var place = Place<WhipperPlace, GoalTrigger>("WhipperPlace", 2);
			place.transform.Find("GoalTrigger").name = "WhipperGoal";
			var n = 0;
			foreach (var level in place.GetComponentsInChildren<Level>(true))
			{
				// n is 1 for the first level found, 2 for the next, and so on.
				n++;
				var obstacles = level.transform.Find("obstacles").gameObject;
				for (var i = 0; i < 2; i++)
				{
					// Barrel numbers run 2n - 1 + i, so Barrel1 and 2 are in level 1 and Barrel3
					// and 4 in level 2, at z = 13 and then 16.
					var barrel = Obj("Barrel" + (2 * n - 1 + i), obstacles);
					barrel.transform.localPosition = new Vector3(3f * i - 1.5f, 0.5f, 10f + 3f * n);
					barrel.AddComponent<BoxCollider>();
					barrel.AddComponent<Rigidbody>();
					barrel.AddComponent<Barrel>();
				}
				var bale = Obj("HayBale" + n, obstacles);
				bale.transform.localPosition = new Vector3(-3f, 0.5f, 8f);
				bale.AddComponent<BoxCollider>();
				bale.AddComponent<BounceSupresser>();
				var wall = Obj("WhipperWall" + n, level.transform.Find("bonuses").gameObject);
				wall.transform.localPosition = new Vector3(4f, 1f, 12f);
				wall.AddComponent<BoxCollider>().size = new Vector3(0.2f, 2f, 6f);
				wall.AddComponent<WallTrigger>();
				BreakableIn(place, obstacles, "Crate" + n, new Vector3(0f, 0.5f, 6f));
			}
			return place;
		}

		/// <summary>
		/// Every breakable of one place shares one broken prefab under the place's
		/// "&lt;name&gt;Prefabs" child; that child must exist, or .gameObject throws.
		/// </summary>
		private static Breakable BreakableIn(Place place, GameObject obstacles, string name, Vector3 at)
		{
			var prefabs = place.transform.Find(place.name + "Prefabs").gameObject;
			// The broken prefab is null on the first call for a place and found on later ones, so
			// it is built only once per place.
			var broken = prefabs.transform.Find(place.name + "Broken")?.gameObject;
			if (broken == null)
			{
				broken = Obj(place.name + "Broken", prefabs);
				for (var i = 1; i <= 2; i++)
				{
					var part = Obj("Piece" + i, broken);
					// The two pieces stack at heights 0.25 and 0.5, with part indexes 1 and 2.
					part.transform.localPosition = new Vector3(0f, 0.25f * i, 0f);
					part.AddComponent<BoxCollider>().size = new Vector3(1f, 0.25f, 1f);
					part.AddComponent<Rigidbody>().isKinematic = true;
					part.AddComponent<MovingBreakablePart>().partIndex = i;
				}
			}
			var node = Obj(name, obstacles);
			node.layer = 14;
			node.transform.localPosition = at;
			var whole = Obj(name + "Whole", node);
			whole.AddComponent<Renderer>();
			whole.AddComponent<BoxCollider>();
			whole.AddComponent<BreakableTrigger>().partIndex = 1;
			var breakable = node.AddComponent<Breakable>();
			breakable.brokenObjects = new[] {broken};
			breakable.connectionType = Breakable.ConnectionTypes.HigherIndex;
			return breakable;
		}
	}
}

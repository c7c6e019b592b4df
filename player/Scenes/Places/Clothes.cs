// The clothes place: ropes in each level's obstacles, each cloth a ClothsTrigger moving between the rope's two waypoints.
using Assets.Scripts.Extensions;
using Assets.Scripts.Goals;
using Assets.Scripts.Minigames.Clothes;
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		internal static Place Clothes()
		{
			// Two levels are built here, and the code below indexes levels[0] and levels[1]
			// directly, so this count must stay at least two.
			var place = Place<ClothesPlace, ClothsMainTrigger>("ClothesPlace", 2);
			place.transform.Find("GoalTrigger").name = "ClothesGoal";
			var levels = place.GetComponentsInChildren<Level>(true);
			var obstacles = levels[0].transform.Find("obstacles").gameObject;
			var cloth = 0;
			// The counter goes by ref, so cloth numbers run on across ropes: rope 1 makes
			// ClothTrigger1 and 2, rope 2 makes 3 and 4, and rope 3 makes 5.
			Rope(obstacles, 1, true, false, ref cloth, 20, 50);
			obstacles = levels[1].transform.Find("obstacles").gameObject;
			Rope(obstacles, 2, false, false, ref cloth, 10, 40);
			Rope(obstacles, 3, true, true, ref cloth, 60);
			return place;
		}

		/// <summary>
		/// Builds one rope with a two-point path and one cloth trigger for each entry of clothesAt,
		/// all sharing that path; an empty clothesAt leaves a rope with no cloths.
		/// </summary>
		private static void Rope(GameObject obstacles, int n, bool withFirstShot, bool reverse, ref int cloth, params int[] clothesAt)
		{
			var rope = Add<ClothesRope>("Rope" + n, obstacles);
			// Each rope sits one unit higher and further than the last, e.g. n = 3 gives (0, 4,
			// 13).
			rope.transform.localPosition = new Vector3(0f, 1f + n, 10f + n);
			rope.Speed = 1f;
			rope.StartMovementWithFirstShot = withFirstShot;
			rope.ReverseMovementWithFirstShot = reverse;
			var path = Add<IndexedWrapper>("Rope" + n + "Path", rope.gameObject);
			path.Prefix = "Point";
			Obj("Point1", path.gameObject).transform.localPosition = new Vector3(-5f, 0f, 0f);
			Obj("Point2", path.gameObject).transform.localPosition = new Vector3(5f, 0f, 0f);
			foreach (var at in clothesAt)
			{
				// The pre-increment starts numbering at 1 and leaves the caller's counter on the
				// last number used, which the model's name below reuses.
				var trigger = Add<ClothsTrigger>("ClothTrigger" + ++cloth, rope.gameObject);
				trigger.Waypoints = path;
				trigger.StartPercentageOnRope = at;
				trigger.DisappearDelay = 0.5f;
				trigger.NormalTexture = new Texture2D();
				trigger.DirtyTexture = new Texture2D();
				var model = Obj("Cloth" + cloth, trigger.gameObject);
				model.transform.localPosition = new Vector3(0f, -0.5f, 0f);
				model.AddComponent<BoxCollider>();
				model.AddComponent<Renderer>().sharedMaterial = new Material((Shader)null);
				model.AddComponent<InteractiveCloth>();
				model.AddComponent<ClothModel>();
			}
		}
	}
}

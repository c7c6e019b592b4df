// The cats place: cats walking on a roof in each level's obstacles, each its own CatsTrigger (near it) and body (hit).
using System.Linq;
using System.Reflection;
using Assets.Scripts.Extensions;
using Assets.Scripts.Goals;
using Assets.Scripts.Minigames.Cats;
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		internal static Place Cats()
		{
			// CatsPlace is internal to the game's assembly: the kit is called by reflection, as Unity's scene refers to it.
			var kit = typeof(Scenes).GetMethods(BindingFlags.NonPublic | BindingFlags.Static).First(m => m.Name == "Place" && m.IsGenericMethodDefinition);
			var type = typeof(Place).Assembly.GetType("Assets.Scripts.Places.Place.CatsPlace");
			var place = (Place)kit.MakeGenericMethod(type, typeof(ClothsMainTrigger)).Invoke(null, new object[] {"CatsPlace", 2});
			((Assets.Scripts.Places.Place.BasketballPlace)place).Characters = new AnimatedCharacter[0];
			place.transform.Find("GoalTrigger").name = "CatsGoal";
			var cat = 0;
			var levels = place.GetComponentsInChildren<Level>(true);
			for (var l = 0; l < levels.Length; l++)
			{
				var obstacles = levels[l].transform.Find("obstacles").gameObject;
				var tile = Obj("Tile" + (l + 1), obstacles);
				tile.transform.localPosition = new Vector3(0f, 3f, 10f);
				tile.AddComponent<Rigidbody>();
				tile.AddComponent<FixedJoint>();
				tile.AddComponent<Tile>();
				for (var i = 0; i < 2; i++)
				{
					var go = Obj("Cat" + ++cat, obstacles);
					go.transform.localPosition = new Vector3(3f * i - 1.5f, 3.2f, 10f);
					go.AddComponent<SphereCollider>().radius = 1f;
					go.AddComponent<Renderer>();
					go.AddComponent<MecanimExtension>();
					var c = go.AddComponent<Cat>();
					c.Speed = 1f + l;
					go.AddComponent<CatsTrigger>().cat = c;
				}
			}
			return place;
		}
	}
}

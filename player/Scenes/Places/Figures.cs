// The figures place: a TargetsPlace whose FigureTrigger counts the figures standing on the carts of each level.
using Assets.Scripts.Goals;
using Assets.Scripts.Minigames.Figures;
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		internal static Place Figures()
		{
			var place = Place<TargetsPlace, FigureTrigger>("FiguresPlace", 2);
			place.maxKicksCount = 3;
			var trigger = place.transform.Find("GoalTrigger").GetComponent<FigureTrigger>();
			trigger.name = "FigureTrigger";
			trigger.enabled = false;
			var figure = 0;
			var levels = place.GetComponentsInChildren<Level>(true);
			for (var l = 0; l < levels.Length; l++)
			{
				levels[l].attemptsForCompletition = 1;
				var obstacles = levels[l].transform.Find("obstacles").gameObject;
				// Level l gets l + 2 carts, so two in the first level and three in the second;
				// figure numbers run on across levels, so the second level holds Cart3 to Cart5.
				for (var i = 0; i < l + 2; i++)
				{
					var cart = Add<MovableCart>("Cart" + ++figure, obstacles);
					// x = 2i - 2 puts the carts at -2, 0 and 2; carts with even i move left, and
					// the speed is 1 in the first level and 2 in the second.
					cart.transform.localPosition = new Vector3(2f * i - 2f, 0.2f, 10f);
					cart.gameObject.AddComponent<Rigidbody>().isKinematic = true;
					cart.Left = i % 2 == 0;
					cart.Speed = l + 1;
					var go = Obj("Figure" + figure, cart.gameObject);
					go.transform.localPosition = new Vector3(0f, 0.5f, 0f);
					go.AddComponent<Rigidbody>();
					go.AddComponent<BoxCollider>().size = new Vector3(0.3f, 1f, 0.3f);
					cart.Figure = go.AddComponent<Figure>();
					// The figure is tied to its cart's rigidbody, which was made kinematic above.
					cart.Figure.ConnectedBody = cart.rigidbody;
				}
			}
			return place;
		}
	}
}

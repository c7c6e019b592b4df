// The basketball place: in each level's obstacles a basket the ball must stay in (its cover closes on a score); level 2 adds a backboard held by a joint.
using Assets.Scripts.Goals;
using Assets.Scripts.Misc;
using Assets.Scripts.Places.Place;
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		internal static Place Basketball()
		{
			var place = Place<BasketballPlace, StayTriggerWithCover>("BasketballPlace", 2);
			place.Characters = new AnimatedCharacter[0];
			var levels = place.GetComponentsInChildren<Level>(true);
			BasketIn(levels[0], place.transform.Find("GoalTrigger").gameObject, 1);
			levels[1].goalTrigger = BasketIn(levels[1], Obj("Basket2"), 2);

			var pole = Obj("BasketPole2", levels[1].transform.Find("obstacles").gameObject);
			pole.transform.localPosition = new Vector3(2f, 1.5f, 9f);
			pole.AddComponent<Rigidbody>().isKinematic = true;
			var board = Obj("Backboard2", levels[1].transform.Find("obstacles").gameObject);
			board.transform.localPosition = new Vector3(2f, 3.5f, 9f);
			board.AddComponent<BoxCollider>().size = new Vector3(1.8f, 1.05f, 0.1f);
			board.AddComponent<Rigidbody>();
			board.AddComponent<JointTrigger>().ConnectedObject = pole.GetComponent<Rigidbody>();
			return place;
		}

		private static StayTriggerWithCover BasketIn(Level level, GameObject basket, int n)
		{
			basket.name = "Basket" + n;
			basket.transform.parent = level.transform.Find("obstacles");
			basket.transform.localPosition = new Vector3(-1f, 3f, 8f);
			basket.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			(basket.GetComponent<BoxCollider>() ?? basket.AddComponent<BoxCollider>()).size = new Vector3(0.45f, 0.3f, 0.45f);
			var trigger = basket.GetComponent<StayTriggerWithCover>() ?? basket.AddComponent<StayTriggerWithCover>();
			var cover = Add<BasketCover>("BasketCover" + n, basket);
			cover.transform.localPosition = new Vector3(0f, 0.2f, 0f);
			trigger.BasketCover = cover;
			return trigger;
		}
	}
}

// The granny place: flower pots on joints to knock off the sill, granny asleep by her window, and a breakable vase in each level.
using Assets.Scripts.Goals;
using Assets.Scripts.Places.Place;
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		internal static Place Granny()
		{
			var place = Place<GrannyPlace, JointTrigger>("GrannyPlace", 2);
			var sill = Obj("WindowSill", place.gameObject);
			sill.transform.localPosition = new Vector3(0f, 2.5f, 12f);
			// The sill's kinematic body is what every pot's JointTrigger connects to below.
			sill.AddComponent<Rigidbody>().isKinematic = true;

			var frame = Obj("GrannyWindowFrame", place.gameObject);
			frame.transform.localPosition = new Vector3(0f, 3.5f, 12.5f);
			frame.AddComponent<Renderer>().material = new Material((Shader)null);
			frame.renderer.material.SetTexture("_MainTex", new Texture2D {name = "window"});
			var window = Obj("GrannyWindow", frame);
			window.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 0.1f);
			window.AddComponent<BreakableWindow>().textureBroken = new Texture2D {name = "window_broken"};

			var granny = Obj("Granny", place.gameObject);
			granny.transform.localPosition = new Vector3(2.5f, 0.9f, 12f);
			granny.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.8f, 0.6f);
			granny.AddComponent<Animator>();
			place.Characters = new AnimatedCharacter[] {granny.AddComponent<GrannyBehaviour>()};

			var pot = 0;
			foreach (var level in place.GetComponentsInChildren<Level>(true))
			{
				var obstacles = level.transform.Find("obstacles").gameObject;
				for (var i = 0; i < 2; i++)
				{
					// The first pot reuses the place's GoalTrigger object, and later pots are new
					// objects; numbers run across levels, so FlowerPot1 and 2 are in the first
					// level and 3 and 4 in the second.
					var go = ++pot == 1 ? place.transform.Find("GoalTrigger").gameObject : Obj(null);
					go.name = "FlowerPot" + pot;
					go.transform.parent = obstacles.transform;
					go.transform.localPosition = new Vector3(2f * i - 1f, 2.8f, 12f);
					go.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
					(go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>()).size = new Vector3(0.3f, 0.4f, 0.3f);
					go.AddComponent<Rigidbody>();
					// The reused GoalTrigger object may already carry a JointTrigger, so one is
					// added only when none is found.
					var trigger = go.GetComponent<JointTrigger>() ?? go.AddComponent<JointTrigger>();
					trigger.ConnectedObject = sill.GetComponent<Rigidbody>();
					// The left pot of each level is its goal; in the first level that is the
					// reused GoalTrigger.
					if (i == 0) level.goalTrigger = trigger;
				}
				// Substring(5) drops the first five characters, so a level named "Level2" gives
				// "Vase2"; a name shorter than five characters throws.
				BreakableIn(place, obstacles, "Vase" + level.name.Substring(5), new Vector3(-3f, 0.5f, 9f));
			}
			return place;
		}
	}
}

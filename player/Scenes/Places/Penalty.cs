// The penalty place: a goal with its nine sectors "Zone0".."Zone8", posts and crossbar, a keeper and, in level 2, a defender; level 3's goal, woken with its obstacles, changes size.
using Assets.Scripts.Effects;
using Assets.Scripts.Extensions;
using Assets.Scripts.Goals;
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		internal static Place Penalty()
		{
			// The boys' scripts are made before the place's, so their Start records their pose before PenaltyPlace's Start disables them.
			var keeper = Boy("GoalKeeper", BoyBehaviour.BoyType.GoalKeeper);
			var defender = Boy("Defender", BoyBehaviour.BoyType.Blocking);
			// Three levels are built; Level2 and Level3 are looked up by name further down.
			var place = Place<PenaltyPlace, GoalTrigger>("Penalty", 3);
			place.dribbling = true;
			var trigger = place.transform.Find("GoalTrigger");
			trigger.localPosition = new Vector3(0f, 1.2f, 20f);
			trigger.GetComponent<BoxCollider>().center = Vector3.zero;
			foreach (var level in place.GetComponentsInChildren<Level>(true))
				level.transform.Find("RespawnBallPlaceholder").localPosition = new Vector3(0f, 0.141f, 2.85f);
			var floor = Obj("PenaltyFloor", place.gameObject);
			floor.tag = "Floor";
			floor.AddComponent<BoxCollider>().size = new Vector3(20f, 0.1f, 30f);

			var goal = Obj("PenaltyGoal", place.gameObject);
			goal.transform.localPosition = new Vector3(0f, 0f, 20f);
			var container = Add<GoalZonesContainer>("GoalZones", goal);
			for (var i = 0; i < 9; i++)
			{
				var zone = Add<GoalZone>("Zone" + i, container.gameObject);
				// i % 3 picks the column and i / 3 the row: Zone0 is at (2.43, 2, 0), Zone4 at (0,
				// 1.2, 0) and Zone8 at (-2.43, 0.4, 0), each 2.43 by 0.8, together tiling the 7.3
				// by 2.4 mouth from y = 0 to 2.4.
				zone.transform.localPosition = new Vector3(7.3f / 3f * (1 - i % 3), 2f - 0.8f * (i / 3), 0f);
				zone.transform.localScale = new Vector3(7.3f / 3f, 0.8f, 1f);
				zone.gameObject.AddComponent<Renderer>().sharedMaterial = new Material((Shader) null) {name = "Zone", color = new Color(1f, 1f, 1f, 0.3f)};
			}
			var frame = Obj("GoalFrame", goal);
			frame.AddComponent<Rigidbody>().isKinematic = true;
			frame.AddComponent<CollisionShaker>();
			// The posts stand at x = ±3.7 and are 2.4 tall; the crossbar's centre sits at 2.44,
			// across their tops, and it is 7.5 long.
			Bar<BarTrigger>("LeftPost", frame, new Vector3(3.7f, 1.2f, 0f), new Vector3(0.12f, 2.4f, 0.12f));
			Bar<BarTrigger>("RightPost", frame, new Vector3(-3.7f, 1.2f, 0f), new Vector3(0.12f, 2.4f, 0.12f));
			Bar<CrossBarTrigger>("CrossBar", frame, new Vector3(0f, 2.44f, 0f), new Vector3(7.5f, 0.12f, 0.12f));
			// CleanHit is a thin slab 1.5 in front of the goal line, covering the whole mouth.
			Bar<CleanHitTrigger>("CleanHit", goal, new Vector3(0f, 1.2f, -1.5f), new Vector3(7.3f, 2.4f, 0.5f));

			// The keeper is parented to the goal itself, half a unit in front of it.
			Put(keeper, goal, goal.transform, new Vector3(0f, 0f, -0.5f));
			// The defender's position is local to Level2's obstacles, not to the goal, which is
			// only passed in as the boy's goal.
			Put(defender, place.transform.Find("Level2/obstacles").gameObject, goal.transform, new Vector3(0f, 0f, 11f));

			var level3 = place.transform.Find("Level3");
			var variable = Obj("VariableGoalTrigger", level3.Find("obstacles").gameObject);
			// The level 3 trigger takes the world pose of the main trigger and a mouth-sized
			// collider.
			variable.transform.position = trigger.position;
			variable.transform.rotation = trigger.rotation;
			variable.AddComponent<BoxCollider>().size = new Vector3(7.3f, 2.4f, 1f);
			level3.GetComponent<Level>().goalTrigger = variable.AddComponent<GoalTrigger>();
			// VariableGoal is looked up by name in the game's assembly, and its material is set by
			// name through Set.
			Set(variable.AddComponent(typeof(Place).Assembly.GetType("Assets.Scripts.Misc.VariableGoal")), "GoalHighlighterMaterial", new Material((Shader) null) {name = "GoalHighlighter"});
			// Everything is added before the obstacles are deactivated, so level 3's goal trigger
			// stays on an inactive object until the level is woken.
			level3.Find("obstacles").gameObject.SetActive(false);
			return place;
		}

		/// <summary>
		/// Adds a T named name under parent, at the given local position, with a box collider of
		/// the given size.
		/// </summary>
		private static void Bar<T>(string name, GameObject parent, Vector3 position, Vector3 size) where T : BonusTrigger
		{
			var bar = Add<T>(name, parent);
			bar.transform.localPosition = position;
			bar.gameObject.AddComponent<BoxCollider>().size = size;
		}

		/// <summary>
		/// The boy is built with no parent; Put later places it and its ball target.
		/// </summary>
		private static BoyBehaviour Boy(string name, BoyBehaviour.BoyType type)
		{
			var go = Obj(name);
			go.AddComponent<Animator>();
			var boy = go.AddComponent<BoyBehaviour>();
			go.AddComponent(typeof(Place).Assembly.GetType("MecanimHeadLookController"));
			go.AddComponent<MecanimExtension>();
			boy.boyType = type;
			boy.model = Obj(name + "Model", go).transform;
			boy.ikLimbLeft = Add<IkLimbC>(name + "LeftHand", go);
			boy.ikLimbRight = Add<IkLimbC>(name + "RightHand", go);
			// The ball target is made at the root with the boy as its plane, and Put re-parents
			// it.
			var target = Add<BallTarget>(name + "BallTarget");
			target.planeTransform = go.transform;
			boy.ballTarget = target.transform;
			return boy;
		}

		private static void Put(BoyBehaviour boy, GameObject parent, Transform goal, Vector3 position)
		{
			boy.goal = goal;
			boy.transform.parent = parent.transform;
			boy.transform.localPosition = position;
			boy.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			// The target goes to the parent's parent: for the keeper that is the place, for the
			// defender it is Level2.
			boy.ballTarget.parent = parent.transform.parent;
		}
	}
}

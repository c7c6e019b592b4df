// The player's commands: typed input turned into the messages that NGUI, the physics and the animation system send.
using System;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Ball;
using UnityEngine;

namespace Player
{
	public static class Commands
	{
		private static UICamera.MouseOrTouch _touch = new UICamera.MouseOrTouch();

		public static void Run(string line)
		{
			var a = line.Split(new[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) return;
			try
			{
				Execute(a);
			}
			catch (Exception e)
			{
				Engine.Print("Error: " + e.Message);
			}
		}

		private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		private static GameObject Named(string name, bool activeOnly = true)
		{
			var go = Engine.Objects.FirstOrDefault(o => o.name == name && (!activeOnly || o.activeInHierarchy));
			if (go == null) throw new ArgumentException("no " + (activeOnly ? "active " : "") + "object named " + name);
			return go;
		}

		private static GameObject Ball()
		{
			var ball = Engine.Objects.Select(o => o.GetComponent<BallController>()).FirstOrDefault(b => b != null && b.gameObject.activeInHierarchy);
			if (ball == null) throw new ArgumentException("no ball in play");
			return ball.gameObject;
		}

		private static void Execute(string[] a)
		{
			switch (a[0])
			{
				case "click":
					_touch = new UICamera.MouseOrTouch {pos = new Vector2(Screen.width / 2f, Screen.height / 2f)};
					Touch(Named(a[1]));
					_touch.current.SendMessage("OnClick");
					break;
				case "press":
					_touch = new UICamera.MouseOrTouch {pos = new Vector2(Screen.width / 2f, Screen.height / 2f)};
					Touch(Named(a[1]));
					_touch.pressed = _touch.current;
					_touch.current.SendMessage("OnPress", true);
					break;
				case "release":
					Touch(Named(a[1]));
					(_touch.pressed ?? _touch.current).SendMessage("OnPress", false);
					break;
				case "drag":
					var delta = new Vector2(F(a[2]), F(a[3]));
					Touch(Named(a[1]));
					_touch.delta = delta;
					_touch.pos += delta;
					_touch.totalDelta += delta;
					(_touch.pressed ?? _touch.current).SendMessage("OnDrag", delta);
					break;
				case "tilt":
					Input.acceleration = new Vector3(F(a[1]), F(a[2]), F(a[3]));
					break;
				case "enter":
				case "stay":
				case "exit":
					Engine.Trigger("OnTrigger" + char.ToUpper(a[0][0]) + a[0].Substring(1), Named(a[1]), Ball());
					break;
				case "hit":
					var ball = Ball();
					var target = Named(a[1]);
					var speed = a.Length > 2 ? F(a[2]) : 5f;
					if (target.GetComponent<Collider>() != null && !target.GetComponent<Collider>().enabled) throw new ArgumentException(a[1] + " has its collider off");
					Engine.Collide("OnCollisionEnter", ball, target, (target.transform.position - ball.transform.position).normalized * speed);
					break;
				case "turn":
					Named(a[1]).transform.eulerAngles = new Vector3(F(a[2]), F(a[3]), F(a[4]));
					break;
				case "break":
					var joint = Named(a[1]).GetComponent<Joint>();
					Named(a[1]).SendMessage("OnJointBreak", joint != null ? joint.breakForce : float.PositiveInfinity);
					if (joint != null) UnityEngine.Object.Destroy(joint);
					break;
				case "state":
					Named(a[1]).GetComponent<Animator>().SetState(string.Join(" ", a, 2, a.Length - 2));
					break;
				case "wait":
					Engine.Run(F(a[1]));
					return;
				case "show":
					Show();
					return;
				case "quit":
					Application.Quit();
					return;
				default:
					throw new ArgumentException("unknown command " + a[0]);
			}
			Engine.Step();
		}

		private static void Touch(GameObject go)
		{
			_touch.current = go;
			UICamera.currentTouch = _touch;
			UICamera.lastTouchPosition = _touch.pos;
		}

		public static void Show()
		{
			Engine.Print("== " + Application.loadedLevelName + " ==");
			foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy))
			{
				var label = go.GetComponent<UILabel>();
				if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
					Engine.Print("label  " + go.name + ": " + label.text);
				else if (go.GetComponent<Collider>() != null && go.GetComponent<Collider>().enabled && go.GetComponents<MonoBehaviour>().Any(IsButton))
					Engine.Print("button " + go.name);
			}
		}

		private static bool IsButton(MonoBehaviour b)
		{
			return b.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null;
		}
	}
}

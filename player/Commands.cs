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
			var words = line.Split(new[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			try
			{
				Execute(words);
			}
			catch (Exception e)
			{
				Engine.Print("Error: " + e.Message);
			}
		}

		private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		private static GameObject Named(string name)
		{
			var go = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
			if (go == null) throw new ArgumentException("no active object named " + name);
			return go;
		}

		private static GameObject Ball()
		{
			var ball = Engine.Objects.Select(o => o.GetComponent<BallController>()).FirstOrDefault(b => b != null && b.gameObject.activeInHierarchy);
			if (ball == null) throw new ArgumentException("no ball in play");
			return ball.gameObject;
		}

		private static GameObject Hit(string name)
		{
			var go = Named(name);
			if (go.GetComponent<Collider>() != null && !go.GetComponent<Collider>().enabled) throw new ArgumentException(name + " has its collider off");
			return go;
		}

		// The ball arrives at NAME, plus the offset in NAME's local axes that the command's last three numbers give.
		private static GameObject Arrive(string[] words, GameObject target)
		{
			var ball = Ball();
			ball.transform.position = target.transform.TransformPoint(words.Length > 4 ? new Vector3(F(words[2]), F(words[3]), F(words[4])) : Vector3.zero);
			return ball;
		}

		// The ball touches NAME's collider on the side it comes from: its centre is its radius off NAME's bounds.
		private static Vector3 Against(GameObject ball, GameObject target)
		{
			var p = ball.transform.position;
			var b = target.GetComponent<Collider>().bounds;
			var q = Vector3.Min(Vector3.Max(p, b.center - b.size * 0.5f), b.center + b.size * 0.5f);
			return q + (p - q).normalized * (ball.GetComponent<Collider>().bounds.size.x * 0.5f);
		}

		private static void Execute(string[] words)
		{
			if (words[0] == "wait") Engine.Run(F(words[1]));
			else if (words[0] == "show" && words.Length > 1) Show(Named(words[1]));
			else if (words[0] == "show") Show();
			else if (words[0] == "quit") Application.Quit();
			else
			{
				Engine.Deliver(() => Deliver(words));
				Engine.Step();
			}
		}

		private static void Deliver(string[] words)
		{
			switch (words[0])
			{
				case "click":
					_touch = new UICamera.MouseOrTouch {pos = new Vector2(Screen.width / 2f, Screen.height / 2f)};
					Touch(Hit(words[1]));
					_touch.current.SendMessage("OnClick");
					break;
				case "press":
					_touch = new UICamera.MouseOrTouch {pos = new Vector2(Screen.width / 2f, Screen.height / 2f)};
					Touch(Hit(words[1]));
					_touch.pressed = _touch.current;
					_touch.current.SendMessage("OnPress", true);
					break;
				case "release":
					Touch(Named(words[1]));
					(_touch.pressed ?? _touch.current).SendMessage("OnPress", false);
					break;
				case "drag":
					var delta = new Vector2(F(words[2]), F(words[3]));
					Touch(Named(words[1]));
					_touch.delta = delta;
					_touch.pos += delta;
					_touch.totalDelta += delta;
					(_touch.pressed ?? _touch.current).SendMessage("OnDrag", delta);
					break;
				case "tilt":
					Input.acceleration = new Vector3(F(words[1]), F(words[2]), F(words[3]));
					break;
				case "enter":
				case "stay":
					var trigger = Named(words[1]);
					Engine.Trigger("OnTrigger" + char.ToUpper(words[0][0]) + words[0].Substring(1), trigger, Arrive(words, trigger));
					break;
				case "exit":
					Engine.Trigger("OnTriggerExit", Named(words[1]), Ball());
					break;
				case "hit":
					var target = Hit(words[1]);
					var ball = Ball();
					var direction = (target.transform.position - ball.transform.position).normalized;
					ball.transform.position = Against(ball, target);
					Engine.Collide("OnCollisionEnter", ball, target, direction * (words.Length > 2 ? F(words[2]) : 5f));
					break;
				case "turn":
					Named(words[1]).transform.eulerAngles = new Vector3(F(words[2]), F(words[3]), F(words[4]));
					break;
				case "break":
					var joint = Named(words[1]).GetComponent<Joint>();
					Named(words[1]).SendMessage("OnJointBreak", joint != null ? joint.breakForce : float.PositiveInfinity);
					if (joint != null) UnityEngine.Object.Destroy(joint);
					break;
				case "state":
					Named(words[1]).GetComponent<Animator>().SetState(string.Join(" ", words, 2, words.Length - 2));
					break;
				case "pause":
				case "resume":
					Engine.Pause(words[0] == "pause");
					break;
				default:
					throw new ArgumentException("unknown command " + words[0]);
			}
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
				var sprite = go.GetComponent<UISprite>();
				if (sprite != null && sprite.enabled && sprite.color.a > 0f)
					Engine.Print("sprite " + Path(go) + (string.IsNullOrEmpty(sprite.spriteName) ? "" : ": " + sprite.spriteName) + " depth " + sprite.depth);
			}
		}

		private static string Path(GameObject go)
		{
			var path = go.name;
			var t = go.transform.parent;
			for (var n = 0; t != null && n < 2; t = t.parent, n++) path = t.name + "/" + path;
			return path;
		}

		public static void Show(GameObject go)
		{
			Engine.Print(go.name + " at " + go.transform.position + " scale " + go.transform.localScale.ToString("0.0#"));
			var animator = go.GetComponent<Animator>();
			if (animator != null)
				foreach (var parameter in animator.Parameters)
					Engine.Print("  " + parameter.Key + " = " + parameter.Value);
		}

		private static bool IsButton(MonoBehaviour b)
		{
			return b.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null;
		}
	}
}

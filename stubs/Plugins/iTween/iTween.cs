// Stand-in of the iTween plug-in: a component on the target tweens its transform over time and calls its callbacks through SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only two ease types exist here, where iTween has many more; Launch passes any other easetype
	/// name to Enum.Parse, which throws.
	/// </summary>
	public enum EaseType { linear, easeOutExpo }

	private string _type;
	private Hashtable _args;
	private Func<Action<float>> _setup;
	private Action<float> _apply;
	private bool _raw, _started, _stopped;
	private float _time, _delay, _elapsed;
	private EaseType _ease;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }

	public static void MoveTo(GameObject target, Hashtable args)
	{
		var t = target.transform;
		bool local = Bool(args, "islocal");
		Launch(target, args, "move", it =>
		{
			Vector3 from = local ? t.localPosition : t.position;
			if (args["path"] is Array nodes)
			{
				var path = new Vector3[nodes.Length + 1];
				path[0] = from;
				for (int i = 0; i < nodes.Length; i++)
				{
					object n = nodes.GetValue(i);
					path[i + 1] = n is Transform nt ? (local ? nt.localPosition : nt.position) : (Vector3)n;
				}
				it.SetSpeedTime(PathLength(path));
				bool orient = Bool(args, "orienttopath");
				return p =>
				{
					Vector3 at = PointOnPath(path, p);
					if (local) t.localPosition = at; else t.position = at;
					Vector3 ahead = PointOnPath(path, p + 0.05f);
					if (orient && !local && ahead != at) t.LookAt(ahead);
				};
			}
			Vector3 to = Vec(args, "position", from);
			it.SetSpeedTime(Vector3.Distance(from, to));
			return p => { if (local) t.localPosition = Vector3.Lerp(from, to, p); else t.position = Vector3.Lerp(from, to, p); };
		});
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		var t = target.transform;
		Launch(target, args, "move", it =>
		{
			Vector3 amount = Vec(args, "amount", Vector3.zero);
			it.SetSpeedTime(amount.magnitude);
			float done = 0f;
			return p => { t.position += t.rotation * (amount * (p - done)); done = p; };
		});
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		var t = target.transform;
		bool local = Bool(args, "islocal");
		Launch(target, args, "rotate", it =>
		{
			Vector3 from = local ? t.localEulerAngles : t.eulerAngles;
			Vector3 to = Vec(args, "rotation", from);
			return p => SetEuler(t, local, new Vector3(Mathf.LerpAngle(from.x, to.x, p), Mathf.LerpAngle(from.y, to.y, p), Mathf.LerpAngle(from.z, to.z, p)));
		});
	}

	public static void RotateBy(GameObject target, Hashtable args)
	{
		var t = target.transform;
		Launch(target, args, "rotate", it =>
		{
			Vector3 amount = Vec(args, "amount", Vector3.zero) * 360f;
			float done = 0f;
			return p => { t.localRotation = t.localRotation * Quaternion.Euler(amount * (p - done)); done = p; };
		});
	}

	public static void LookTo(GameObject target, Hashtable args)
	{
		var t = target.transform;
		Launch(target, args, "rotate", it =>
		{
			Vector3 from = t.eulerAngles;
			Quaternion keep = t.rotation;
			object look = args["looktarget"];
			t.LookAt(look is Transform lt ? lt.position : (Vector3)look);
			Vector3 to = t.eulerAngles;
			t.rotation = keep;
			return p => SetEuler(t, false, new Vector3(Mathf.LerpAngle(from.x, to.x, p), Mathf.LerpAngle(from.y, to.y, p), Mathf.LerpAngle(from.z, to.z, p)));
		});
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		var t = target.transform;
		Launch(target, args, "scale", it =>
		{
			Vector3 from = t.localScale, to = Vec(args, "scale", from);
			return p => t.localScale = Vector3.Lerp(from, to, p);
		});
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		var t = target.transform;
		Vector3 original = t.localScale;
		t.localScale = Vec(args, "scale", original);
		args["scale"] = original;
		args.Remove("x"); args.Remove("y"); args.Remove("z");
		ScaleTo(target, args);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		var t = target.transform;
		Launch(target, Hash("time", time), "shakeposition", it =>
		{
			Vector3 origin = t.position;
			return p => t.position = p >= 1f ? origin : origin + Shake(amount, p);
		}, true);
	}

	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		var t = target.transform;
		Launch(target, Hash("time", time), "shakerotation", it =>
		{
			Quaternion origin = t.localRotation;
			return p => t.localRotation = p >= 1f ? origin : origin * Quaternion.Euler(Shake(amount, p));
		}, true);
	}

	public static void Stop(GameObject target)
	{
		foreach (var it in target.GetComponents<iTween>()) it.Kill();
	}

	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}

	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int n = path.Length;
		if (n == 1) return path[0];
		var pts = new Vector3[n + 2];
		Array.Copy(path, 0, pts, 1, n);
		pts[0] = path[0] + (path[0] - path[1]);
		pts[n + 1] = path[n - 1] + (path[n - 1] - path[n - 2]);
		int sections = n - 1;
		int i = Math.Max(0, Math.Min((int)Math.Floor(percent * sections), sections - 1));
		float u = percent * sections - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	private static void Launch(GameObject target, Hashtable args, string type, Func<iTween, Action<float>> setup, bool raw = false)
	{
		var it = target.AddComponent<iTween>();
		it._type = type;
		it._args = args;
		it._time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		it._delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		object ease = args["easetype"];
		it._ease = ease == null ? EaseType.easeOutExpo : ease is EaseType e ? e : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
		it._setup = () => setup(it);
		it._raw = raw;
	}

	private void SetSpeedTime(float distance)
	{
		if (_args.Contains("speed")) _time = distance / Convert.ToSingle(_args["speed"]);
	}

	private void Update()
	{
		if (_stopped) return;
		if (!_started)
		{
			if (_delay > 0f) { _delay -= Time.deltaTime; return; }
			_started = true;
			foreach (var other in GetComponents<iTween>())
				if (other != this && other._started && !other._stopped && other._type == _type) other.Kill();
			_apply = _setup();
			Callback("onstart");
		}
		_elapsed += Time.deltaTime;
		float p = _time > 0f ? Mathf.Clamp01(_elapsed / _time) : 1f;
		_apply(p >= 1f || _raw ? p : Ease(_ease, p));
		Callback("onupdate");
		if (p >= 1f)
		{
			Kill();
			Callback("oncomplete");
		}
	}

	private void Kill()
	{
		_stopped = true;
		enabled = false;
		Destroy(this);
	}

	private void Callback(string key)
	{
		if (!(_args[key] is string method)) return;
		var target = _args[key + "target"] as GameObject ?? gameObject;
		if (target != null) target.SendMessage(method, _args[key + "params"], SendMessageOptions.DontRequireReceiver);
	}

	private static float Ease(EaseType ease, float p)
	{
		return ease == EaseType.linear ? p : 1f - Mathf.Pow(2f, -10f * p);
	}

	private static Vector3 Shake(Vector3 amount, float p)
	{
		float left = 1f - p;
		return new Vector3(UnityEngine.Random.Range(-amount.x, amount.x) * left, UnityEngine.Random.Range(-amount.y, amount.y) * left, UnityEngine.Random.Range(-amount.z, amount.z) * left);
	}

	private static void SetEuler(Transform t, bool local, Vector3 euler)
	{
		if (local) t.localRotation = Quaternion.Euler(euler); else t.rotation = Quaternion.Euler(euler);
	}

	private static bool Bool(Hashtable args, string key)
	{
		return args.Contains(key) && Convert.ToBoolean(args[key]);
	}

	private static Vector3 Vec(Hashtable args, string key, Vector3 value)
	{
		if (args[key] is Vector3 v) value = v;
		if (args.Contains("x")) value.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) value.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) value.z = Convert.ToSingle(args["z"]);
		return value;
	}

	private static float PathLength(Vector3[] path)
	{
		float length = 0f;
		for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i - 1], path[i]);
		return length;
	}
}

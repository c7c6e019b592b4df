// Stand-in of the HOTween plug-in: tweens and sequences that change members by reflection, advanced by a hidden object's Update.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Only two ease types exist in this stub; HOTween itself offers many more, such as EaseInQuad
	/// and the elastic and bounce families.
	/// </summary>
	public enum EaseType { Linear, EaseOutQuad }

	public enum PathType { Curved }

	public interface IHOTweenComponent { }

	public class TweenEvent
	{
		public readonly object[] parms;
		internal TweenEvent(object[] parms) { this.parms = parms; }
	}

	public static class HOTween
	{
		private static readonly List<ABSTweenComponent> Running = new List<ABSTweenComponent>();
		private static HOTweenDriver _driver;
		private static bool _hadDriver;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			var tweener = new Tweener(target, duration, parms);
			Add(tweener);
			return tweener;
		}

		internal static void Add(ABSTweenComponent tween)
		{
			if (_driver == null)
			{
				if (_hadDriver) Running.Clear();
				var go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_driver = go.AddComponent<HOTweenDriver>();
				_hadDriver = true;
			}
			if (!Running.Contains(tween)) Running.Add(tween);
		}

		internal static void Remove(ABSTweenComponent tween) { Running.Remove(tween); }

		internal static void Update(float deltaTime)
		{
			foreach (var tween in Running.ToArray())
				if (!tween.paused && Running.Contains(tween)) tween.Advance(deltaTime);
		}
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endValue) { props.Add(new KeyValuePair<string, object>(propName, endValue)); return this; }
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return this; }
	}

	public class SequenceParms
	{
		internal int loops = 1;
		internal TweenDelegate.TweenCallbackWParms onComplete;
		internal object[] onCompleteParms;

		/// <summary>
		/// Every loop here restarts from the beginning; HOTween's Loops also accepts a LoopType,
		/// such as Yoyo, which this stub does not support.
		/// </summary>
		public SequenceParms Loops(int loops) { this.loops = loops; return this; }
		public SequenceParms OnComplete(TweenDelegate.TweenCallbackWParms function, params object[] funcParms) { onComplete = function; onCompleteParms = funcParms; return this; }
	}

	public class Tweener : ABSTweenComponent
	{
		private readonly object _target;
		private readonly EaseType _ease;
		private readonly List<Member> _members = new List<Member>();

		private class Member
		{
			public PropertyInfo property;
			public FieldInfo field;
			public object start, end;
			public object Get(object target) { return property != null ? property.GetValue(target) : field.GetValue(target); }
			public void Set(object target, object value) { if (property != null) property.SetValue(target, value); else field.SetValue(target, value); }
		}

		internal Tweener(object target, float duration, TweenParms parms)
		{
			_target = target;
			_duration = duration;
			_ease = parms.ease;
			var callback = parms.onComplete;
			if (callback != null) onComplete = e => callback();
			var type = target.GetType();
			foreach (var prop in parms.props)
			{
				var member = new Member { end = prop.Value, property = type.GetProperty(prop.Key, BindingFlags.Public | BindingFlags.Instance) };
				if (member.property == null) member.field = type.GetField(prop.Key, BindingFlags.Public | BindingFlags.Instance);
				if (member.property == null && member.field == null) throw new ArgumentException("HOTween: " + type.Name + " has no member " + prop.Key);
				_members.Add(member);
			}
		}

		internal override bool Render(float from, float to, int generation)
		{
			if (_target is UnityEngine.Object unityObject && unityObject == null)
			{
				HOTween.Remove(this);
				return true;
			}
			if (!started)
				foreach (var m in _members) m.start = m.end is ABSTweenPlugin plug ? plug.Startup(m.Get(_target)) : m.Get(_target);
			float p = _duration > 0f ? to / _duration : 1f;
			float e = p >= 1f ? 1f : _ease == EaseType.Linear ? p : p * (2f - p);
			foreach (var m in _members) m.Set(_target, Lerp(m.start, m.end, e));
			return true;
		}

		private static object Lerp(object start, object end, float t)
		{
			switch (end)
			{
				case ABSTweenPlugin plug: return plug.Evaluate(t);
				case Color c: var a = (Color)start; return new Color(a.r + (c.r - a.r) * t, a.g + (c.g - a.g) * t, a.b + (c.b - a.b) * t, a.a + (c.a - a.a) * t);
				case Vector3 v: var s = (Vector3)start; return s + (v - s) * t;
				case float f: var fs = Convert.ToSingle(start); return fs + (f - fs) * t;
				// Only plugins, Color, Vector3 and float can be tweened here and any other type
				// throws; HOTween itself also tweens types such as Vector2, Quaternion and int.
				default: throw new NotSupportedException("HOTween: cannot tween " + end.GetType().Name);
			}
		}
	}

	public class Sequence : ABSTweenComponent
	{
		private class Item
		{
			public float start;
			public ABSTweenComponent tween;
			public TweenDelegate.TweenCallback callback;
		}

		private readonly List<Item> _items = new List<Item>();

		public Sequence(SequenceParms parms)
		{
			loops = parms.loops;
			var callback = parms.onComplete;
			var callbackParms = parms.onCompleteParms;
			if (callback != null) onComplete = e => callback(new TweenEvent(callbackParms));
			paused = true;
			HOTween.Add(this);
		}

		public void Append(IHOTweenComponent twMember) { Insert(_duration, twMember); }

		public void AppendInterval(float duration) { _duration += duration; }

		public void AppendCallback(TweenDelegate.TweenCallback callback) { Add(new Item { start = _duration, callback = callback }); }

		public void Insert(float time, IHOTweenComponent twMember)
		{
			var tween = (ABSTweenComponent)twMember;
			HOTween.Remove(tween);
			Add(new Item { start = time, tween = tween });
			_duration = Math.Max(_duration, time + tween.duration);
		}

		private void Add(Item item)
		{
			int i = _items.Count;
			while (i > 0 && _items[i - 1].start > item.start) i--;
			_items.Insert(i, item);
		}

		internal override bool Render(float from, float to, int generation)
		{
			bool forward = to >= from;
			for (int k = 0; k < _items.Count; k++)
			{
				var item = _items[forward ? k : _items.Count - 1 - k];
				if (item.callback != null)
				{
					if (forward && item.start <= to && (from < item.start || from == 0f && item.start == 0f && !started)) item.callback();
				}
				else if (forward ? item.start <= to : item.tween.started)
				{
					float local = Mathf.Clamp(to - item.start, 0f, item.tween.duration);
					if (!item.tween.started || local != item.tween.position) item.tween.SetPosition(local);
				}
				if (generation != this.generation) return false;
			}
			return true;
		}
	}
}

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}

	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		internal float _duration;
		internal float position;
		internal int loops = 1, completedLoops, generation;
		internal bool paused, started, complete;
		internal Action<ABSTweenComponent> onComplete;

		public float duration { get { return _duration; } }
		public float timeScale { get; set; } = 1f;

		public void Play() { paused = false; HOTween.Add(this); }
		public void Pause() { paused = true; }
		public void Rewind() { paused = true; completedLoops = 0; SetPosition(0f); }
		public void GoTo(float time) { SetPosition(time); }

		internal abstract bool Render(float from, float to, int generation);

		internal void Advance(float deltaTime) { SetPosition(position + deltaTime * timeScale); }

		internal void SetPosition(float time)
		{
			time = Mathf.Clamp(time, 0f, _duration);
			if (started && time == position) return;
			int g = ++generation;
			float from = position;
			position = time;
			bool done = Render(from, time, g);
			started = true;
			if (!done || g != generation) return;
			if (time < _duration) { complete = false; return; }
			if (complete) return;
			if (loops < 0 || ++completedLoops < loops) { SetPosition(0f); return; }
			complete = true;
			HOTween.Remove(this);
			if (onComplete != null) onComplete(this);
		}
	}

	internal class HOTweenDriver : MonoBehaviour
	{
		/// <summary>
		/// Always advances tweens in Update by Time.deltaTime; HOTween can also run them in
		/// LateUpdate, FixedUpdate or independently of the time scale.
		/// </summary>
		private void Update() { HOTween.Update(Time.deltaTime); }
	}
}

namespace Holoville.HOTween.Plugins.Core
{
	public abstract class ABSTweenPlugin
	{
		internal abstract object Startup(object start);
		internal abstract object Evaluate(float t);
	}
}

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3Path : ABSTweenPlugin
	{
		private readonly Vector3[] _path;
		private Vector3[] _points;

		/// <summary>
		/// pathType is ignored and the path is always a Catmull-Rom curve through the start and the
		/// given points; HOTween also offers PathType.Linear for straight segments.
		/// </summary>
		public PlugVector3Path(Vector3[] path, PathType pathType) { _path = path; }

		internal override object Startup(object start)
		{
			_points = new Vector3[_path.Length + 3];
			_points[1] = (Vector3)start;
			Array.Copy(_path, 0, _points, 2, _path.Length);
			int n = _points.Length;
			_points[0] = _points[1] + (_points[1] - _points[2]);
			_points[n - 1] = _points[n - 2] + (_points[n - 2] - _points[n - 3]);
			return start;
		}

		internal override object Evaluate(float t)
		{
			int sections = _points.Length - 3;
			int i = Math.Min((int)(t * sections), sections - 1);
			float u = t * sections - i;
			Vector3 a = _points[i], b = _points[i + 1], c = _points[i + 2], d = _points[i + 3];
			return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
		}
	}
}

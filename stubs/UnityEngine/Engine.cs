// Stand-in of the Unity player loop: the host's handle (scenes, frames, physics messages, log, prefs file).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class Invocation { internal MonoBehaviour owner; internal string method; internal double at; internal float repeat; }
		internal const int FixedPhase = 0, UpdatePhase = 1, EndPhase = 2;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
		static int? pendingLevel;
		static bool stepping, building, delivering;
		static int tick;

		public static float FrameTime = 0.02f;
		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> Log = new List<string>();
		public static bool QuitRequested;
		public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();
		public static event Action Resetting;
		public static string PrefsFile { get { return PlayerPrefs.file; } set { PlayerPrefs.Load(value); } }
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void Print(string line)
		{
			Log.Add(line);
			Output?.Invoke(line);
		}

		public static void Reset()
		{
			foreach (var go in objects)
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			pendingLevel = null;
			stepping = building = false;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Load(null);
			Log.Clear();
			QuitRequested = false;
			Resetting?.Invoke();
		}

		public static void RegisterScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }
		public static void ClearScenes() { scenes.Clear(); }
		public static void LoadLevel(string name)
		{
			foreach (var s in scenes)
				if (s.Value.Key == name) { LoadLevel(s.Key); return; }
			Print("Error: Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}
		public static void LoadLevel(int index)
		{
			if (!scenes.ContainsKey(index)) Print("Error: Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else if (stepping || delivering) pendingLevel = index;
			else Load(index);
		}
		static void Load(int index)
		{
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.persistent) DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			building = true;
			try { scenes[index].Value(); }
			catch (Exception e) { Report(e); }
			finally { building = false; }
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && go.activeInHierarchy) Activated(go);
		}

		public static void Shutdown()
		{
			Broadcast("OnApplicationQuit");
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
		}

		public static void Step()
		{
			if (stepping) return;
			stepping = true;
			try
			{
				Time.frameCount++;
				// Every frame lasts exactly FrameTime scaled by timeScale, and real time advances
				// by FrameTime alone, unlike Unity, where deltaTime and realtimeSinceStartup
				// follow the wall clock; with FrameTime 0.02 and timeScale 0.5, deltaTime is 0.01
				// while real time still gains 0.02.
				Time.delta = FrameTime * Time.timeScale;
				Time.now += Time.delta;
				Time.real += FrameTime;
				Destroys();
				Starts();
				// Fixed steps catch up with no cap, whereas Unity limits a frame's catch-up
				// through Time.maximumDeltaTime; with fixedDeltaTime 0.02 and FrameTime 0.05,
				// frames alternate between two and three FixedUpdates (0.02 and 0.04 by 0.05, then
				// 0.06, 0.08 and 0.10 by 0.10).
				while (Time.fixedDeltaTime > 0f && Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1E-05)
				{
					Time.fixedNow += Time.fixedDeltaTime;
					Time.inFixed = true;
					try
					{
						Broadcast("FixedUpdate");
						Resume(FixedPhase);
					}
					finally { Time.inFixed = false; }
				}
				Broadcast("Update");
				foreach (var i in invokes.ToArray())
					for (int n = 0; n < 1000 && i.at <= Time.now + 1E-06 && invokes.Contains(i); n++)
					{
						if (i.repeat > 0f) i.at += i.repeat;
						else invokes.Remove(i);
						Call(i.owner, i.method, null);
					}
				Resume(UpdatePhase);
				Broadcast("LateUpdate");
				Resume(EndPhase);
				Destroys();
			}
			finally { stepping = false; }
			if (pendingLevel != null)
			{
				int level = pendingLevel.Value;
				pendingLevel = null;
				Load(level);
				Starts();
			}
		}

		static void Starts()
		{
			for (int n = 0; n < 100; n++)
			{
				var pending = behaviours.Where(b => b.live && !b.started).ToList();
				if (pending.Count == 0) break;
				foreach (var b in pending)
					if (b.live && !b.started && !b.destroyed)
					{
						b.started = true;
						if (Call(b, "Start", null) is IEnumerator routine) StartCoroutine(b, routine, null);
					}
			}
		}

		public static void Deliver(Action message)
		{
			delivering = true;
			try { message(); }
			finally { delivering = false; }
		}

		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

		public static void Run(float seconds)
		{
			double end = Time.real + seconds - FrameTime * 0.5;
			while (Time.real < end && !QuitRequested) Step();
		}

		public static GameObject Find(string nameOrPath) { return Lookup(nameOrPath, false); }
		internal static GameObject Lookup(string path, bool activeOnly)
		{
			var parts = path.Split('/');
			bool rooted = parts[0].Length == 0;
			var names = parts.Where(p => p.Length > 0).ToArray();
			if (names.Length == 0) return null;
			foreach (var go in objects)
			{
				if (activeOnly && !go.activeInHierarchy) continue;
				var t = go.transform;
				int i = names.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == names[i]) { t = t.parent; i--; }
				if (i < 0 && (!rooted || t == null)) return go;
			}
			return null;
		}

		public static void Trigger(string message, GameObject trigger, GameObject other)
		{
			// Both messages are sent whenever the host asks, whatever colliders or rigidbodies the
			// objects have, whereas Unity only reports a trigger contact its physics finds and
			// needs a Rigidbody on one side.
			Collider triggerCollider = trigger.GetComponent<Collider>(), otherCollider = other.GetComponent<Collider>();
			trigger.SendMessage(message, otherCollider, SendMessageOptions.DontRequireReceiver);
			other.SendMessage(message, triggerCollider, SendMessageOptions.DontRequireReceiver);
		}

		public static void Collide(string message, GameObject a, GameObject b, Vector3 relativeVelocity)
		{
			// The contact point is simply b's position and the normal runs along the line between
			// the two positions, unlike Unity, whose contacts come from the colliders' touching
			// surfaces; each side gets the other object and the normal flipped to face it.
			Vector3 point = b.transform.position, normal = (a.transform.position - point).normalized;
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			a.SendMessage(message, new Collision(b, relativeVelocity, new[] { new ContactPoint(point, normal, ca, cb) }), SendMessageOptions.DontRequireReceiver);
			b.SendMessage(message, new Collision(a, relativeVelocity, new[] { new ContactPoint(point, -normal, cb, ca) }), SendMessageOptions.DontRequireReceiver);
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			Print("Error: " + e);
		}

		static MethodInfo Method(Type type, string name, Type arg)
		{
			var key = (type, name, arg);
			if (methods.TryGetValue(key, out var found)) return found;
			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && (found == null || (arg == null ? m.GetParameters().Length == 0 : m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(arg))))
						found = m;
			return methods[key] = found;
		}

		internal static object Call(MonoBehaviour b, string name, object arg)
		{
			var m = Method(b.GetType(), name, arg?.GetType());
			if (m == null) return null;
			var ps = m.GetParameters();
			try
			{
				if (ps.Length == 0) return m.Invoke(b, null);
				var p = ps[0].ParameterType;
				return m.Invoke(b, new[] { arg != null || !p.IsValueType ? arg : Activator.CreateInstance(p) });
			}
			catch (Exception e) { Report(e); return null; }
		}

		static void Broadcast(string message, object arg = null)
		{
			foreach (var b in behaviours.ToArray())
				if (b.live && b.started && !b.destroyed) Call(b, message, arg);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (building || b.destroyed) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null);
			}
			if (b.on && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.live = true;
				Call(b, "OnEnable", null);
			}
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (!b.awoken || !b.gameObject.activeInHierarchy) return;
			if (b.on && !b.live) { b.live = true; Call(b, "OnEnable", null); }
			else if (!b.on && b.live) { b.live = false; Call(b, "OnDisable", null); }
		}

		static void Subtree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (var c in t.children) Subtree(c, list);
		}

		internal static void Activated(GameObject root)
		{
			var list = new List<GameObject>();
			Subtree(root.transform, list);
			var all = list.Where(go => !go.destroyed && go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>());
			foreach (var b in all.OrderBy(b => ExecutionOrder.TryGetValue(b.GetType(), out var order) ? order : 0).ToList())
				if (b.gameObject.activeInHierarchy) Wake(b);
		}

		internal static void ChangeActivity(GameObject root, Action change)
		{
			var list = new List<GameObject>();
			Subtree(root.transform, list);
			var before = list.Select(g => g.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < list.Count; i++)
			{
				var go = list[i];
				if (go.destroyed || go.activeInHierarchy == before[i]) continue;
				foreach (var c in go.components.ToArray())
				{
					if (c is Animator animator && !go.activeInHierarchy) animator.Rewind();
					if (!(c is MonoBehaviour b)) continue;
					if (go.activeInHierarchy) Wake(b);
					else
					{
						StopCoroutines(b, null);
						if (b.live) { b.live = false; Call(b, "OnDisable", null); }
					}
				}
			}
		}

		internal static void QueueDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t)); }

		static void Destroys()
		{
			for (int n = 0; n < 100; n++)
			{
				var due = destroys.Where(d => d.Value <= Time.now + 1E-06).ToList();
				if (due.Count == 0) return;
				destroys.RemoveAll(due.Contains);
				foreach (var d in due) DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject root)
			{
				var list = new List<GameObject>();
				Subtree(root.transform, list);
				var all = list.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
				foreach (var b in all)
					if (b.live) { b.live = false; Call(b, "OnDisable", null); }
				foreach (var b in all)
					if (b.awoken) Call(b, "OnDestroy", null);
				root.transform.AttachTo(null);
				foreach (var go in list)
				{
					go.destroyed = true;
					foreach (var c in go.components) Forget(c);
					objects.Remove(go);
				}
			}
			else if (obj is Transform) Print("Error: Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b)
				{
					if (b.live) { b.live = false; Call(b, "OnDisable", null); }
					if (b.awoken) Call(b, "OnDestroy", null);
				}
				Forget(c);
				c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (!(c is MonoBehaviour b)) return;
			b.live = false;
			behaviours.RemoveAll(x => ReferenceEquals(x, b));
			StopCoroutines(b, null);
			invokes.RemoveAll(i => i.owner == (object)b);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Print("Error: Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine, method);
			coroutines.Add(c);
			c.Advance(tick);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (var c in coroutines)
				if (c.owner == (object)owner && (method == null || c.method == method)) c.Stop();
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Finished(Coroutine done)
		{
			foreach (var c in coroutines.ToArray())
				if (!c.done && c.wait == done) c.Advance(tick);
		}

		static void Resume(int phase)
		{
			int now = ++tick;
			foreach (var c in coroutines.ToArray())
				if (c.Ready(phase, now)) c.Advance(now);
			coroutines.RemoveAll(c => c.done);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.now + time, repeat = repeat });
		}
	}
}

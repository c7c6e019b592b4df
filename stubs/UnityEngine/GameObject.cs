// Stand-in of Unity's GameObject: name, tag, layer, activity, components and messages kept for real.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, persistent;
		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}
		public Transform transform { get { return (Transform)components[0]; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (value != self && !destroyed) Engine.ChangeActivity(this, () => self = value);
		}
		public bool CompareTag(string tag) { return this.tag == tag; }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b)
			{
				Engine.behaviours.Add(b);
				if (activeInHierarchy) Engine.Wake(b);
			}
			return c;
		}
		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (var c in components) if (c is T t) found.Add(t);
			return found.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			var all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (var c in t.gameObject.components) if (c is T x) found.Add(x);
			foreach (var child in t.children) Collect(child, includeInactive, found);
		}

		/// <summary>
		/// The options argument is never read here, whereas in Unity RequireReceiver makes
		/// SendMessage log an error when no component has a matching method.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) Engine.Call(b, methodName, value);
		}

		public static GameObject Find(string name) { return Engine.Lookup(name, true); }
		/// <summary>
		/// Here a tag that is not defined simply gives null, unlike Unity, which throws when the
		/// tag is missing from its tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.Find(go => go.tag == tag && go.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray(); }
	}
}

// Stand-in of Unity's Object: identity, destroyed-equals-null, Instantiate (deep copy), Destroy, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return id; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj != null) Engine.QueueDestroy(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.persistent = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Engine.objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (var c in go.components) if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// An object that is neither a GameObject nor a Component gets a shallow memberwise
				// copy, so its reference fields stay shared with the original, whereas Unity
				// copies the serialized data.
				var copy = (Object)original.MemberwiseClone();
				copy.id = ++lastId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			var root = CloneObject(source, map, pairs);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			// The clone's local scale is taken from the source's world (lossy) scale, while
			// Unity's Instantiate keeps the source's localScale.
			root.transform.localScale = source.transform.lossyScale;
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			if (root.activeInHierarchy) Engine.Activated(root);
			return map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.self = source.self;
			var t = go.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = t;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				if (c is Behaviour b) ((Behaviour)copy).on = b.on;
				go.components.Add(copy);
				if (copy is MonoBehaviour mb) Engine.behaviours.Add(mb);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (var child in source.transform.children)
				CloneObject(child.gameObject, map, pairs).transform.AttachTo(t);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool standIn = t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Assembly-CSharp-firstpass";
				foreach (var f in t.GetFields(flags))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!standIn && (f.IsInitOnly || (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute), false)) && !f.IsDefined(typeof(SerializeField), false))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a && a.Rank == 1)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			var type = v?.GetType();
			// Dictionary fields are copied with their entries here, though Unity does not
			// serialize dictionaries, so a Unity clone keeps whatever its field initializer built.
			if (type != null && type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				if (v is IList list)
				{
					var n = (IList)Activator.CreateInstance(type);
					foreach (var e in list) n.Add(Remap(e, map));
					return n;
				}
				var d = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in (IDictionary)v) d[Remap(e.Key, map)] = Remap(e.Value, map);
				return d;
			}
			return v;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			return v is Object o && map.TryGetValue(o, out var m) ? m : v;
		}
	}
}

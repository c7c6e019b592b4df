// Builds a scene's objects in code, as Unity's scene files would hold them: names, hierarchy and the components' fields.
using System;
using Assets.Scripts.NGUI;
using UnityEngine;

namespace Player
{
	public static class Build
	{
		public static GameObject Obj(string name, GameObject parent = null, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = Quaternion.identity;
			}
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
		{
			return Obj(name, parent, active).AddComponent<T>();
		}

		public static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
		{
			var label = Add<UILabel>(name, parent, active);
			label.text = text;
			return label;
		}

		public static T Button<T>(string name, GameObject parent, bool active = true) where T : Component
		{
			var go = Obj(name, parent, active);
			go.AddComponent<BoxCollider>();
			return go.AddComponent<T>();
		}

		public static NguiSimpleButton Button(string name, GameObject parent, bool active = true)
		{
			return Button<NguiSimpleButton>(name, parent, active);
		}
	}
}

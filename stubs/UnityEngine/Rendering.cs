// Stand-in of Unity's rendering: renderers, materials, shaders, textures and GL keep their state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			_properties = new Dictionary<string, object>(source._properties);
		}

		public Shader shader { get; set; }
		public Color color { get { return Get("_Color", Color.white); } set { _properties["_Color"] = value; } }

		private T Get<T>(string propertyName, T fallback) { return _properties.TryGetValue(propertyName, out var v) && v is T t ? t : fallback; }

		public void SetFloat(string propertyName, float value) { _properties[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetTexture(string propertyName, Texture value) { _properties[propertyName] = value; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		/// <summary>
		/// The pass is ignored and true is returned without binding anything, whereas Unity
		/// activates that shader pass for GL drawing.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}

	public class Renderer : Component
	{
		private Material[] _shared = new Material[0];
		private bool _instanced;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return _shared.Length > 0 ? _shared[0] : null; }
			set { _shared = new[] { value }; _instanced = false; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])_shared.Clone(); }
			set { _shared = (Material[])(value ?? new Material[0]).Clone(); _instanced = false; }
		}
		public Material material
		{
			get { Instance(); return _shared[0]; }
			set { sharedMaterial = value; _instanced = true; }
		}
		public Material[] materials
		{
			get { Instance(); return (Material[])_shared.Clone(); }
			set { sharedMaterials = value; _instanced = true; }
		}

		private void Instance()
		{
			if (_instanced && _shared.Length > 0) return;
			if (_shared.Length == 0) _shared = new Material[1];
			for (int i = 0; i < _shared.Length; i++)
				_shared[i] = _shared[i] != null ? new Material(_shared[i]) { name = _shared[i].name + " (Instance)" } : new Material((Shader)null);
			_instanced = true;
		}
	}

	public class TrailRenderer : Renderer
	{
	}

	public static class GL
	{
		public const int LINES = 1;
		public const int TRIANGLES = 4;
		public const int TRIANGLE_STRIP = 5;
		public const int QUADS = 7;

		/// <summary>
		/// Every GL call here has an empty body, so nothing is drawn, unlike Unity's immediate-mode
		/// rendering.
		/// </summary>
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void TexCoord2(float x, float y) { }
	}
}

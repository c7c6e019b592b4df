// Stand-in of the Vectrosity plug-in: lines keep their points, colours and width; drawing draws nothing.
using System;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }

	public enum Joins { None, Weld }

	public class VectorLine
	{
		public string name;
		public Vector2[] points2;
		public Vector3[] points3;
		public Material material;
		public float lineWidth;
		public LineType lineType;
		public Joins joins;
		public Color[] lineColors;
		public float textureScale;
		public int depth { get; set; }

		public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType)
			: this(name, points, material, width, lineType, Joins.None) { }

		public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType, Joins joins)
		{
			this.name = name;
			points2 = points;
			this.material = material;
			lineWidth = width;
			this.lineType = lineType;
			this.joins = joins;
		}

		public VectorLine(string name, Vector3[] points, Material material, float width)
		{
			this.name = name;
			points3 = points;
			this.material = material;
			lineWidth = width;
			lineType = LineType.Discrete;
		}

		public static void SetCamera(bool useOrthographicCamera) { }

		public void Draw() { }

		public void Draw3D() { }

		public void ZeroPoints()
		{
			if (points2 != null) Array.Clear(points2, 0, points2.Length);
			if (points3 != null) Array.Clear(points3, 0, points3.Length);
		}

		public void MakeEllipse(Vector2 origin, float xRadius, float yRadius, int segments)
		{
			for (int i = 0; i <= segments && i < points2.Length; i++)
			{
				float angle = 2f * Mathf.PI * i / segments;
				points2[i] = new Vector2(origin.x + Mathf.Cos(angle) * xRadius, origin.y + Mathf.Sin(angle) * yRadius);
			}
		}

		public void MakeCurve(Vector2 anchor1, Vector2 control1, Vector2 anchor2, Vector2 control2, int segments)
		{
			for (int i = 0; i <= segments && i < points2.Length; i++)
			{
				float t = (float)i / segments, s = 1f - t;
				points2[i] = anchor1 * (s * s * s) + control1 * (3f * s * s * t) + control2 * (3f * s * t * t) + anchor2 * (t * t * t);
			}
		}

		public void SetTextureScale(float textureScale) { this.textureScale = textureScale; }

		/// <summary>
		/// Only points3 is resized, so a line built from Vector2 points keeps its points2 array as
		/// it was, unlike Vectrosity, whose Resize works on the line's own points.
		/// </summary>
		public void Resize(int newCount) { Array.Resize(ref points3, newCount); }

		public void SetColorsSmooth(Color[] lineColors) { this.lineColors = lineColors; }
	}
}

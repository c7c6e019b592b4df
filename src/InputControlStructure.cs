/*
 * Immutable pair of a 2D position and a time value, written as "position,time" by ToString.
 */
using UnityEngine;

public class InputControlStructure
{
		private readonly Vector2 position;
		private readonly float time;

		public InputControlStructure(Vector2 position, float time)
		{
				this.position = position;
				this.time = time;
		}

		public override string ToString()
		{
				return position + "," + time;
		}

		public Vector2 Position
		{
				get { return position; }
		}

		public float Time
		{
				get { return time; }
		}
}

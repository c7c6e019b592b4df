// Stand-in of NGUI's UICamera: holds the current touch that the host sets before it sends NGUI's messages.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
	}

	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition;
}

/*
 * Keeps this kicker and a 60-segment circle drawn with Vectrosity horizontally in line with the
 * ball on screen. Depending on GameMgr.Instance.TopDownControl, both sit at the top or the bottom
 * screen edge. When the ball is outside shooting range, x is set to four screen heights, which
 * places both beyond the right edge of the screen.
 */
using Assets.Scripts.Global;
using UnitySharedLibrary.Global;
using UnityEngine;
using Vectrosity;

public class Kicker : MonoBehaviour
{
		public Transform anchorBottom;
		public Transform anchorTop;

		private Vector3 initialPos;
		public Vector2 ballCameraPos;
		public Material upTouchMaterial;

		private VectorLine kickerTouchCircle;
		private Vector2[] kickerTouchCirclePoints;
		private int kickerTouchCircleSegments = 60;

		private void Awake()
		{
				initialPos = transform.position;

				// One point more than segments lets the continuous line close back on its starting
				// point.
				kickerTouchCirclePoints = new Vector2[kickerTouchCircleSegments+1];

				kickerTouchCircle = new VectorLine("Line", kickerTouchCirclePoints, upTouchMaterial, 3.0f, LineType.Continuous);
		}

		public void UpdateHierarchy()
		{
				if (GameMgr.Instance.TopDownControl)
				{
						transform.parent = anchorTop;
				}
				else
				{
						transform.parent = anchorBottom;
				}
				// Snaps the kicker to the new anchor's origin; Update then overwrites only x on
				// each frame.
				transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		}

		private void OnDisable()
		{
				// The circle is zeroed and redrawn so it does not stay on screen while the kicker
				// is disabled.
				kickerTouchCircle.ZeroPoints();
				kickerTouchCircle.Draw();
		}

		private void Update()
		{
				Vector3 asScreenPoint;
				if (PlaceSwitcher.Instance.IsBallInShootRange())
				{
						asScreenPoint = Camera.main.WorldToScreenPoint(PlaceSwitcher.Instance.BallController.Position);
				}
				else
				{
						asScreenPoint = new Vector2(Screen.height*4, 0);
				}

				if (GameMgr.Instance.TopDownControl)
				{
						ballCameraPos = new Vector2(asScreenPoint.x, Screen.height);

						Vector3 ownLocalPos = transform.localPosition;
						// Subtracting half the screen width turns screen x into an offset from the
						// centre; e.g. a ball at x 800 on a 1280-wide screen gives local x 160.
						transform.localPosition = new Vector3(ballCameraPos.x - Screen.width/2.0f, ownLocalPos.y, ownLocalPos.z);

						// Radius 60 pixels, centred on the ball's x at the top edge.
						kickerTouchCircle.MakeEllipse(new Vector2(ballCameraPos.x, Screen.height), 60, 60, kickerTouchCircleSegments);
				}
				else
				{
						ballCameraPos = new Vector2(asScreenPoint.x, 0);

						Vector3 ownLocalPos = transform.localPosition;
						transform.localPosition = new Vector3(ballCameraPos.x - Screen.width/2.0f, ownLocalPos.y, ownLocalPos.z);

						kickerTouchCircle.MakeEllipse(new Vector2(ballCameraPos.x, ballCameraPos.y), 60, 60, kickerTouchCircleSegments);
				}
				kickerTouchCircle.Draw();
		}
}

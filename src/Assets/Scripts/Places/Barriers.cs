/*
 * Keeps each barrier side of a place at a fixed collider thickness and height and toggles their
 * renderers from ShowBorders, in the editor as well as at runtime. Show activates the object but
 * disables this component, which stops both refreshes until it is enabled again.
 */
using UnityEngine;

namespace Assets.Scripts.Places
{
	/// <summary>
	/// Takes care of barriers around place.
	/// </summary>
	[ExecuteInEditMode]
	public class Barriers : MonoBehaviour
	{
		public bool ShowBorders = false;
		public float ColliderWidth = 0.5f;
		public float ColliderHeight = 10f;


		private Vector3 _scaleChange = Vector3.zero;
		private Transform[] _barrierSides;

		internal void Awake()
		{
			// Borders start hidden each time the component wakes, whatever the inspector value.
			ShowBorders = false;
			// The result includes this object's own transform, which UpdateScale skips.
			_barrierSides = this.gameObject.GetComponentsInChildren<Transform>();
		}

		internal void Start()
		{
			UpdateRenderers();
		}
		
		public void Show()
		{
			gameObject.SetActive(true);
			enabled = false;
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		internal void Update()
		{
			UpdateRenderers();
			UpdateScale();
		}

		private void UpdateScale()
		{
			foreach (Transform barrierSide in _barrierSides)
			{
				if (barrierSide != transform)
				{
					Vector3 sideScale = barrierSide.transform.localScale;
					Vector3 sideRotation = barrierSide.transform.localEulerAngles;

					float zScale;
					if (sideRotation.y == 0 || sideRotation.y == 180)
					{
						// Dividing by the parent scale keeps the world thickness at ColliderWidth,
						// so a width of 0.5 under a parent z scale of 10 gives 0.05. Sides turned
						// exactly 0 or 180 degrees about y use the parent's z scale, and any other
						// angle uses x.
						zScale = ColliderWidth / transform.localScale.z;
					}
					else
					{
						zScale = ColliderWidth / transform.localScale.x;
					}
					float yScale = ColliderHeight / transform.localScale.y;
					barrierSide.transform.localScale = new Vector3(sideScale.x, yScale, zScale);
				}
			}


		}

		private void UpdateRenderers()
		{
			foreach (Transform barrierSide in _barrierSides)
			{
				if (barrierSide.renderer != null)
				{
					barrierSide.renderer.enabled = ShowBorders;
				}
			}
		}
	}
}

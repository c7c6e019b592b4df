/*
 * Component whose OnEnable callback does nothing when the object is enabled.
 */
using UnityEngine;

	public class CentralPlace : MonoBehaviour
	{
		void OnEnable()
		{
		}
	}

/*
 * Tile component with an empty joint-break callback and a coroutine that deactivates its
 * GameObject after a whole number of seconds.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Minigames.Cats
{
	public class Tile : MonoBehaviour
	{
		void OnJointBreak(float breakForce)
		{
		}

		IEnumerator DestroyTile(int time)
		{
			yield return new WaitForSeconds(time);
			gameObject.SetActive(false);
		}
	}
}

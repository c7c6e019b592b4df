/*
 * Abstract base with a protected constructor, shared by the bonus triggers.
 */
using UnityEngine;

public abstract class BonusTrigger : MonoBehaviour {

	protected BonusTrigger()
	{
	}
}

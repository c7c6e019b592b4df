/*
 * Sets the "bar" flag when the ball hits this object and passes every collision to a
 * CollisionShaker found on a parent, if any.
 */
using Assets.Scripts.Effects;
using UnityEngine;
using UnitySharedLibrary.Extensions;
using UnitySharedLibrary.Global;

public class BarTrigger : BonusTrigger
{
    private CollisionShaker _collisionShaker;


    public BarTrigger()
    {}

    internal void Awake()
    {
        _collisionShaker = gameObject.GetComponentInParent<CollisionShaker>(false);
    }

    private void OnCollisionEnter(Collision collisionInfo)
	{
		if (collisionInfo.gameObject.CompareTag("Ball"))
		{
			PlaceSwitcher.Instance.BallController.ScoringInfo.SetParam("bar", 1);
		}

        // Forwards every collision, including those that are not with the ball; the shaker is
        // looked up only once, in Awake.
        if (_collisionShaker != null)
        {
            _collisionShaker.OnCollisionEnter(collisionInfo);
        }
    }
}

/*
 * Sets the "crossBar" flag on a ball collision and passes every collision to a parent
 * CollisionShaker, if one was found in Awake.
 */
using Assets.Scripts.Effects;
using UnityEngine;
using UnitySharedLibrary.Extensions;
using UnitySharedLibrary.Global;

public class CrossBarTrigger : BonusTrigger
{
    private CollisionShaker _collisionShaker;


    public CrossBarTrigger()
    {}

    internal void Awake()
    {
        _collisionShaker = gameObject.GetComponentInParent<CollisionShaker>(false);
    }

    private void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.CompareTag("Ball"))
        {
            PlaceSwitcher.Instance.BallController.ScoringInfo.SetParam("crossBar", 1);
        }

        // Runs for any collider, not only the ball.
        if (_collisionShaker != null)
        {
            _collisionShaker.OnCollisionEnter(collisionInfo);
        }
    }
}

/*
 * Sets the "wall" flag in the ball's scoring info whenever the ball collides with this object.
 */
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.Goals.Special.BonusTrigger
{
    public class WallTrigger : global::BonusTrigger
    {
        public WallTrigger()
        {}
        
        private void OnCollisionEnter(Collision collisionInfo)
        {
            if (collisionInfo.gameObject.CompareTag("Ball"))
            {
                // SetParam rather than AddParam, so repeated hits leave the flag at 1.
                PlaceSwitcher.Instance.BallController.ScoringInfo.SetParam("wall", 1);
            }
        }
    }
}

using System;
using UnityEngine;

namespace Assets.Scripts.Places.Zones
{
    public class LostZoneController : MonoBehaviour
    {
 		public GameObjectEnteredZone GameObjectEnteredZone;

        // <summary>
        // Ball left the bridge and lost in the water.
        // </summary>
        public event Action BridgeLostZoneEntered;
        
      
        internal void Start()
        {
            // This forwards the inner zone's ball entry as BridgeLostZoneEntered, and does nothing
            // while that event has no subscribers.
            GameObjectEnteredZone.BallEntered += () => { if (BridgeLostZoneEntered != null) BridgeLostZoneEntered(); };
        }
    }
}

/*
 * Stateless 2D helpers for projectile height, speed capping and a sideways-shifted midpoint.
 */
using UnityEngine;

namespace UnitySharedLibrary.Utils
{
    public static class Geometry
    {
        public static float BallisticHeight(Vector2 velocity, float distance)
        {
            // With velocity (10, 5), distance 10 and gravity y of -9.81: time 1, height 5 - 4.905
            // = 0.095; a zero velocity.x makes time infinite or NaN.
            float time = distance / velocity.x;
            return velocity.y * time + 0.5f * Physics.gravity.y * time * time;
        }

        public static Vector2 ComputeConstrainedVelocity(Vector2 velocity, float maxMagnitude)
        {
            return velocity.magnitude > maxMagnitude ? velocity.normalized * maxMagnitude : velocity;
        }

        public static Vector2 GetSpinVector(float spin, Vector2 start, Vector2 end)
        {
            Vector2 direction = (end - start).normalized;
            // Shifts the midpoint along the clockwise perpendicular: start (0,0), end (2,0), spin
            // 1 gives direction (1,0), offset (0,-1), result (1,-1).
            return (start + end) * 0.5f + new Vector2(direction.y, -direction.x) * spin;
        }
    }
}

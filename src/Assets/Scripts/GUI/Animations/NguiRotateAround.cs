using UnityEngine;

namespace Assets.Scripts.GUI.Animations
{
    public class NguiRotateAround : MonoBehaviour
    {
        internal void Update()
        {
            // Degrees for this frame: -10 degrees per second clockwise, e.g. -0.167 at 60 fps.
            float degreesThisFrame = -Time.deltaTime * 10;

            transform.localEulerAngles += new Vector3(0, 0, degreesThisFrame);
        }
    }
}

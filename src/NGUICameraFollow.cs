/*
 * Each click turns the assigned CameraFollow component on if it was off, and off if it was on.
 */
using UnityEngine;

public class NGUICameraFollow : MonoBehaviour
{
    public CameraFollow cameraFollow;

    private void OnClick()
    {
        cameraFollow.enabled = !cameraFollow.enabled;
    }
}

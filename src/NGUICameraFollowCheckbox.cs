/*
 * Copies a checkbox's OnActivate state onto a CameraFollow component. That component must be set
 * through the write-only CameraFollowMovement property before the first activation event.
 */
using UnityEngine;

public class NGUICameraFollowCheckbox : MonoBehaviour
{
    private CameraFollow cameraFollowMovement;

    private void OnActivate(bool isActive)
    {
        cameraFollowMovement.enabled = isActive;
    }

    public CameraFollow CameraFollowMovement
    {
        set { cameraFollowMovement = value; }
    }
}

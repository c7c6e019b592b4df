/*
 * While this NGUI button is held, each physics step changes the player's DirectionVector z by
 * 0.25. It subtracts 0.25 when up is true and adds 0.25 otherwise, so holding for 4 steps changes
 * z by 1.
 */
using UnityEngine;
using UnitySharedLibrary.Global;

public class NGUIButtonMove : MonoBehaviour
{
    public bool up;

    private bool pressed;
    private PlayerFPSInputController playerFPSInputController;

    void Awake()
    {
        playerFPSInputController = Singleton<PlaceSwitcher>.Instance.playerCharacter.GetComponent<PlayerFPSInputController>();
    }

    void OnPress(bool isDown)
    {
        pressed = isDown;
    }

    void FixedUpdate()
    {
        if (pressed)
        {
            Vector3 dir = playerFPSInputController.DirectionVector;
            int multiplier = up ? 1 : -1;
            playerFPSInputController.DirectionVector = new Vector3(dir.x, dir.y, dir.z + multiplier * -0.25f);
        }
    }
}

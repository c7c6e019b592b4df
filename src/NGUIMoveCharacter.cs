/*
 * Forwards the press state of its button to the panel's NotifyMovePress. The left Shift key does
 * the same from the keyboard, checked every frame.
 */
using Assets.Scripts.NGUI;
using UnityEngine;

public class NGUIMoveCharacter : MonoBehaviour
{
    public NGUIPanelMove panelMove;

    private void OnPress(bool isDown)
    {
        panelMove.NotifyMovePress(isDown);
    }

    private void OnDrag()
    {
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            panelMove.NotifyMovePress(true);
        }
        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            panelMove.NotifyMovePress(false);
        }
    }
}

/*
 * The dribble button. A press records the finger's height and forwards the press to the panel.
 * During a drag, each upward movement is measured in centimetres and capped at 1.25. The first
 * movement above 0.25 cm in a press triggers a single dribble-up.
 */
using Assets.Scripts.NGUI;
using UnityEngine;

public class NGUIDribble : MonoBehaviour
{
    public NGUIPanelMove panelMove;
    
    private float lastY;
    /// <summary>
    /// Limits each press to one dribble-up; reset on press down.
    /// </summary>
    private bool dribbled;

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            lastY = UICamera.currentTouch.pos.y;
            dribbled = false;
        }
        panelMove.NotifyDribblePress(isDown);
    }

    private void OnDrag()
    {
        float dribbleAmount = Globals.ConvertPixelsToCm(UICamera.currentTouch.pos.y - lastY);
        dribbleAmount = Mathf.Min(dribbleAmount, 1.25f);
        if (dribbleAmount > 0.25f && !dribbled)
        {
            dribbled = true;
            dribbleAmount *= 1.5f;
            // A movement of 1 cm becomes 1.5 after scaling, and then 1.5 × 1.5 × 100 = 225. At the
            // 1.25 cap the amount is about 351.6.
            panelMove.NotifyDribbleUp(dribbleAmount*dribbleAmount*100f);
        }
        // lastY is updated on every drag, so each check measures only the movement since the
        // previous drag event.
        lastY = UICamera.currentTouch.pos.y;

    }

    private void Update()
    {
        
    }
}

/*
 * Lists message kinds for closing windows, tutorials, a character hitting the ball, presses and
 * drags, the cancel-shot zone and dribble input.
 */
namespace Assets.Scripts.FSM
{
    public enum MessageType
    {
        CloseActualWindow,
        ShowTutorialForCurrentLevel,
        ShowTutorialForFirstLevel,
        BallHitByCharacter,
        ButtonOrTouchPressedDown,
        ButtonOrTouchPressedUp,
        Dragging,
        CancelShotZoneEntered,
        CancelShotZoneLeft,
        DribbleButtonPressedDown,
        DribbleButtonPressedUp,
        DribbleUpEvent
    }
}

/*
 * Lists the two input methods the player's control can use.
 */
namespace Assets.Scripts.Control
{
    public enum ControlType
    {
        Joystick,
        Gyroscope
    }
}

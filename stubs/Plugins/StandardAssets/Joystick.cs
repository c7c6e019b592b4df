// Stand-in of Standard Assets' touch Joystick: only referenced as a field type by its callers.
using UnityEngine;

public class Joystick : MonoBehaviour
{
}

using UnityEngine;

// Sits on the object "BallWatcher"; PlayerLook reads watchType to choose how the camera follows
// the ball.
public class BallWatcher : MonoBehaviour
{
    public enum WatchType
    {
        Camera,
        CameraAndHeading,
        Heading,
        CameraFollow,
        BallPosition
    }

    public WatchType watchType;
}

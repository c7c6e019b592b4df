/*
 * A button that switches BallWatcher between CameraFollow (checked, the initial state) and
 * BallPosition each time it is clicked.
 */
using Assets.Scripts.Global;
using UnityEngine;

public class NGUICameraFocus : MonoBehaviour
{
    private BallWatcher ballWatcher;
    private bool buttonChecked = true;

    // Use this for initialization
    private void Awake()
    {
        // Needs a scene object named "BallWatcher" that carries a BallWatcher component.
        ballWatcher = GameObject.Find("BallWatcher").GetComponent<BallWatcher>();
    }

    // Use this for initialization
    private void Start()
    {
        // Applies the starting checked state, so the watcher begins in CameraFollow mode.
        ballWatcher.watchType = DetermineWatchType();
    }

    private void OnClick()
    {
        buttonChecked = !buttonChecked;
        ballWatcher.watchType = DetermineWatchType();
    }

    private BallWatcher.WatchType DetermineWatchType()
    {
        return buttonChecked ? BallWatcher.WatchType.CameraFollow : BallWatcher.WatchType.BallPosition;
    }
}

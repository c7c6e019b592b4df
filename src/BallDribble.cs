/*
 * Turns changes in device tilt into dribble pushes on the current ball controller while the
 * component is enabled. X comes from the accelerometer and Y from the gyroscope's RollNormalized.
 * OnEnable records both as the baseline and starts dribbling; OnDisable ends it. Each physics step
 * pushes along an axis only when its change has the same sign as its current value, so tilting
 * back toward zero gives no push.
 */
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

public class BallDribble : MonoBehaviour
{
    private float accX;
    private float accY;
    private float accZ;

    private float oldAccelerationX;
    private float oldAccelerationY;

    private Assets.Scripts.Global.Gyroscope _gyroscope;

    private void Awake()
    {
        oldAccelerationX = 0.0f;
        oldAccelerationY = 0.0f;
        _gyroscope = GetComponent<Assets.Scripts.Global.Gyroscope>();
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        oldAccelerationX = Input.acceleration.x;
        oldAccelerationY = _gyroscope.RollNormalized;
        PlaceSwitcher.Instance.BallController.StartDribble();
    }

    private void OnDisable()
    {
        PlaceSwitcher.Instance.BallController.EndDribble();
    }

    private void FixedUpdate()
    {
        // Компонент "x"
        float dAx = 0.0f;
        float dAy = 0.0f;
        float amountx = 0.0f;
        float amounty = 0.0f;
        float amountz = 0.0f;
        float coeff = 200.0f;

        float accelerationY = _gyroscope.RollNormalized;

        dAx = Input.acceleration.x - oldAccelerationX;
        dAy = accelerationY - oldAccelerationY;

        accX = Input.acceleration.x;
        accY = accelerationY;

        oldAccelerationX = Input.acceleration.x;
        oldAccelerationY = accelerationY;
        
        // Overwrites the 200 set above, so 5000 is the gain in use. For example, a dAx of 0.003
        // gives 0.003*5000/1.5 = 10.
        coeff = 5000.0f;

        amountx = (dAx * coeff) / 1.5f;
        amounty = dAy * coeff;

        if (Mathf.Sign(dAx) == Mathf.Sign(accX))
        {
            PlaceSwitcher.Instance.BallController.Dribble(amountx, 0.0f, 0.0f);
        }

        if (Mathf.Sign(dAy) == Mathf.Sign(accY))
        {
            PlaceSwitcher.Instance.BallController.Dribble(0.0f, amounty, 0.0f);
        }
    }

    public void DribbleUp(float amount)
    { 
        PlaceSwitcher.Instance.BallController.Dribble(0.0f, 0.0f, -amount);
    }
}

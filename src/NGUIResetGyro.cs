/*
 * Click handler that resets the gyro of the assigned GyroMove.
 */
using UnityEngine;

public class NGUIResetGyro : MonoBehaviour
{
	public GyroMove GyroMove;

	void OnClick()
	{
		GyroMove.ResetGyro();
	}
}

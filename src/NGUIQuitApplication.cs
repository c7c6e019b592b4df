using UnityEngine;

/// <summary>
/// Attaching this script to a collider and adding a BoxCollider in the scene will make it act as a button.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Quit Application On Click")]
public class NGUIQuitApplication : MonoBehaviour
{
	/// <summary>
	/// Called by NGUI when the collider is clicked; quits the application.
	/// </summary>
	private void OnClick ()
	{
		Application.Quit();
	}
}

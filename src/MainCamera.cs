/*
 * Camera behaviour that applies global settings at startup, saves high scores and control usage
 * when disabled or paused, and can shake the view.
 */
using Assets.Scripts.Global;
using UnityEngine;

public class MainCamera : MonoBehaviour {
	public UILabel label;

	internal void Awake() {
		// Reading Instance here constructs GameMgr and loads scores if this is the first use.
		Globals.LEVEL_UNLOCK = GameMgr.Instance.CheatOn;
	}

	internal void Start() {
		Application.targetFrameRate = 60;
		MyLogger.Info("Main Camera script started");
		GameMgr.Instance.ControlRegisteredUsages = CustomPrefs.GetInt("controlRegisteredUsages");
		GameMgr.Instance.BadBoyPlayVideoCounter = 0;
	}

	/// <summary>
	/// Saves the score map whenever the camera is disabled, such as on scene change.
	/// </summary>
	internal void OnDisable() {
		GameMgr.Instance.Score.SaveHighScore();
	}

	public void ShakeCamera() {
		// Shakes rotation by 1.5 on each axis for 0.15 seconds.
		iTween.ShakeRotation(gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.15f);
	}

	internal void OnApplicationPause(bool paused) {
		if (paused) {
			GameMgr.Instance.Score.SaveHighScore();
			// Control usages are saved only on pause, not on disable.
			CustomPrefs.SetInt("controlRegisteredUsages", GameMgr.Instance.ControlRegisteredUsages);
		}
	}
}

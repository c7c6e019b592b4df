using System.Collections.Generic;
using Assets.Scripts.Game.Score;
using UnityEngine;

public static class Globals {
	public static bool LITE = false;
	public static readonly string VERSION = "1.1.2";
	public static readonly bool DEVELOPMENT = false;

	/// <summary>
	/// Mutable; MainCamera copies the cheat flag into it on Awake.
	/// </summary>
	public static bool LEVEL_UNLOCK = false;

	/// <summary>
	/// Nastavuje minimalni pocet hvezdicek nutny k odemknuti dalsi obtiznosti.
	/// </summary>
	public static readonly int MIN_STARS_TO_CONTINUE = 3;

	/// <summary>
	/// Nastavuje naprosto maximalni pocet hvezdicek mozny k ziskani na urovni.
	/// </summary>
	public static readonly int MAX_STARS = 5;

	public static readonly float BALL_IMPACT_FORCE_AUDIO_LIMIT = 1.5f;

	public static readonly int DPI = 128;

	/// <summary>
	/// Covers 1 to 5 stars; looking up 0 throws.
	/// </summary>
	public static readonly Dictionary<int, char> STARS_CHAR_MAPPING = new Dictionary<int, char> {{1, 'A'}, {2, 'B'}, {3, 'C'}, {4, 'D'}, {5, 'E'}};

	#region Konec level

	public static string FINAL_EPISODE_NAME = "EP06";
	public static int FINAL_LEVEL_INDEX = 2;

	#endregion

	#region Pomocne metody

	public static float ConvertCmToPixels(float cm) {
		// Screen.dpi is 0 when unknown. With the 128 fallback, 1 cm gives 128/2.54 ≈ 50.4 px.
		var dpi = Screen.dpi > 0 ? Screen.dpi : DPI;
		var pixels = (cm*dpi)/2.54f;
		return pixels;
	}

	public static float ConvertPixelsToCm(float pixels) {
		var dpi = Screen.dpi > 0 ? Screen.dpi : DPI;
		var cm = pixels/dpi*2.54f;
		return cm;
	}

	/// <summary>
	/// Metoda nastavi objekt ke zemi jak vysoko by mel byt.
	/// </summary>
	/// <param name="transform">transform objektu, ktery chceme nastavit</param>
	public static void SetPlayerHeightAboveFloor(Transform transform) {
		SetObjectAboveFloor(transform, 0.75f);
	}

	public static void SetBallAboveFloor(Transform transform) {
		SetObjectAboveFloor(transform, 0.141f);
	}

	public static void SetObjectAboveFloor(Transform transform, float yOffset) {
		RaycastHit hit;
		// Casts 20 units straight down against layer 12 only; with no hit the position is left as
		// it is.
		if (Physics.Raycast(transform.position, -Vector3.up, out hit, 20.0f, 1 << 12)) {
			var pos = transform.position;

			//      set y according to the floor
			float groundY = pos.y - hit.distance;
			// Example: at y 5 with hit distance 3, ground is 2, so an offset of 0.75 gives 2.75.
			float newY = groundY + yOffset;
			transform.position = new Vector3(pos.x, newY, pos.z);
		}
	}
	#endregion

	public static float NormalizeAudioVolumeAccordingToVelocityMagnitude(float impactForceMagnitude) {
		// An impact of 2.5 gives 0.5; anything from 5 up is capped at 1.
		return Mathf.Min(impactForceMagnitude/5f, 1);
	}
}

/*
 * Lazily created singleton that gathers every Place component on the "Minigames" object.
 */
using UnityEngine;

public class ScoreReceiver {
	private Place[] places;

	#region Singleton

	private ScoreReceiver() {
		// Built on first access to Instance; GameObject.Find returns null if no "Minigames" object
		// exists, and this line then throws.
		places = GameObject.Find("Minigames").GetComponents<Place>();
	}

	private static ScoreReceiver instance = null;

	public static ScoreReceiver Instance {
		get {
			if (instance == null) {
				instance = new ScoreReceiver();
			}
			return instance;
		}
	}
	#endregion
}

/*
 * Holds game-wide state as an eagerly created singleton. Its constructor loads scores for six
 * episodes plus "ALL", turns top-down control on, sends analytics design events and starts the
 * Facebook SDK.
 */
using System.Collections.Generic;
using Assets.Scripts.Control;
using Assets.Scripts.Game.Score;

public class GameMgr {
	private Score score;

	#region Singleton

	private GameMgr() {
		var levelNames = new List<string>();
		levelNames.Add("EP01");
		levelNames.Add("EP02");
		levelNames.Add("EP03");
		levelNames.Add("EP04");
		levelNames.Add("EP05");
		levelNames.Add("EP06");
		// "ALL" must be listed for SaveHighScore to write anything.
		levelNames.Add("ALL");
		score = new Score(levelNames);
		topDownControl = true;
		GA.API.Design.NewEvent(string.Format("Game:Type:{0}", Globals.LITE ? "Free" : "Full"));
		GA.API.Design.NewEvent(string.Format("Game:Version:{0}", Globals.VERSION));
		GA.API.Design.NewEvent(string.Format("Control:Current:{0}", ControlType == ControlType.Joystick ? "Joystick" : "Gyroscope"));
		FB.Init(() => FB.PublishInstall(null));
	}

	/// <summary>
	/// Created during static initialization, so the constructor's work runs the first time the
	/// class is touched.
	/// </summary>
	private static GameMgr instance = new GameMgr();

	public ControlType ControlType {
		get {
			int controlType = CustomPrefs.GetInt("ControlType");
			// A stored 0 means joystick, and any other value means gyroscope.
			return controlType == 0 ? ControlType.Joystick : ControlType.Gyroscope;
		}
		set {
			CustomPrefs.SetInt("ControlType", value == ControlType.Joystick ? 0 : 1);
		}
	}

	public int ControlRegisteredUsages { get; set; }

	public int BadBoyPlayVideoCounter { get; set; }

	public bool CheatOn { get; set; }

	#endregion

	public static GameMgr Instance { get { return instance; } }

	public Score Score {
		get {
			return score;
		}
		set { score = value; }
	}

	private bool topDownControl;

	public bool TopDownControl {
		get {
			return topDownControl;
		}

		set { topDownControl = value; }
	}

	/// <summary>
	/// Does nothing; calling it through Instance makes sure the constructor has run.
	/// </summary>
	public void VoidInitializer() { }
}

/*
 * Walks the episode hub through clicks: place buttons, the camera tween between hub and place, the
 * level grid with its locks and stars, the tutorials, the control options and the HUD menu. After
 * each step the tests check the player state machine's current state, the active panels and the
 * character's position. Start opens the hub, and Play with a number and a level name enters a
 * level directly. The overload that takes a folder runs the game on a command list and returns its
 * printed output. Two runs that share one folder show that a saved control choice survives into
 * the next run.
 */
using Assets.Scripts.Control;
using Assets.Scripts.FSM.Player;
using Assets.Scripts.Player;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	public class EpisodeTests
	{
		[Fact]
		public void HubShowsThePlacesAndAClickGoesToTheLevelsAndBackReturns()
		{
			// Start leaves the player in the hub; ButtonEp01 opens the episode's crossroad.
			Start();
			Run("click ButtonEp01");
			Assert.IsType<CrossroadPlayerState>(State);
			Assert.True(Active("PanelMinigames"));
			Assert.True(Active("FirstMinigameButton") && Active("SecondMinigameButton") && Active("ThirdMinigameButton"));
			// A visible lock sprite and a disabled collider together mark the second place as
			// locked.
			Assert.True(Obj("PlaceLock2").GetComponent<UISprite>().enabled);
			Assert.False(Obj("SecondMinigameButton").GetComponent<Collider>().enabled);
			// Clicking a button whose collider is off is logged as an error and leaves the state
			// unchanged.
			Run("click ThirdMinigameButton");
			Assert.True(Logged("Error: ThirdMinigameButton has its collider off"));
			Assert.IsType<CrossroadPlayerState>(State);

			// The tween state is still running 0.5 s after the click and gives way to level choice
			// after 3.1 s in all.
			Run("click FirstMinigameButton", "wait 0.5");
			Assert.IsType<TweenToMinigamePlayerState>(State);
			Assert.True(Active("PanelTween"));
			Run("wait 2.6");
			Assert.IsType<ChooseLevelPlayerState>(State);
			Assert.Equal("Penalty", PlaceSwitcher.Instance.CurrentPlace.name);
			// On arrival the character stands exactly at the place's camera position.
			Assert.Equal(Obj("Penalty/CameraPos").transform.position, Character.transform.position);
			Assert.True(Active("PanelLevels"));
			Assert.False(Active("PanelMinigames"));

			// The back button runs the tween the other way and puts the character back at the
			// central camera position.
			Run("click BackToMinigames", "wait 0.5");
			Assert.IsType<TweenToMinigamePlayerState>(State);
			Assert.True(Active("PanelTween"));
			Run("wait 3");
			Assert.IsType<CrossroadPlayerState>(State);
			Assert.True(Active("PanelMinigames"));
			Assert.Equal(Obj("CentralPlace/CameraPos").transform.position, Character.transform.position);
		}

		[Fact]
		public void LevelGridOpensTheFirstLevelAndLocksTheRest()
		{
			Start();
			Run("click ButtonEp01");
			Run("click FirstMinigameButton", "wait 3.1");
			// Only level 1 shows its enter icon; levels 2 and 3 show locks.
			Assert.True(Active("NGUILevel1/Lock/EnterIcon"));
			Assert.True(Active("NGUILevel2/Lock/LockIcon"));
			Assert.True(Active("NGUILevel3/Lock/LockIcon"));
			Assert.Equal("Level 2", Obj("NGUILevel2/LevelName").GetComponent<UILabel>().text);

			// Clicking the locked level 2 leaves the player in level choice.
			Run("click NGUILevel2");
			Assert.IsType<ChooseLevelPlayerState>(State);
			Run("click NGUILevel1");
			// Level indices are zero-based, so level 1 is index 0.
			Assert.Equal(0, PlaceSwitcher.Instance.CurrentPlace.CurrentLevelIndex);
			Assert.IsType<TutorialPlayerState>(State);
		}

		[Fact]
		public void LevelTutorialIsShownOnceThenTheControlsCheckLeadsToTheHud()
		{
			Start();
			Run("click ButtonEp01");
			// Entering a level for the first time shows its tutorial before the HUD.
			Run("click FirstMinigameButton", "wait 3.1", "click NGUILevel1");
			Assert.IsType<TutorialPlayerState>(State);
			Assert.True(Active("Tutorial1Penalty"));
			Assert.False(Active("PanelHud"));

			Run("click CloseTutorial");
			Assert.IsType<MinigamePlayerState>(State);
			Assert.False(Active("Tutorial1Penalty"));
			Assert.True(Active("PanelHud"));
			Assert.Equal("LEVEL 1", Text("LabelLevel"));

			// Entering the same level again skips the tutorial and goes straight to the minigame.
			Run("click buttonMenu", "click buttonLevels", "click NGUILevel1");
			Assert.IsType<MinigamePlayerState>(State);
			Assert.False(Active("Tutorial1Penalty"));
		}

		[Fact]
		public void AllTutorialsArePagedFromTheHubAndTheHudShowsTheLevelsOwn()
		{
			Start();
			Run("click ButtonEp01");
			// From the hub the tutorials are paged one per close, and the third close returns to
			// the crossroad.
			Run("click TutorialsButton");
			Assert.IsType<AllTutorialsPlayerState>(State);
			Assert.True(Active("TutorialBackground"));
			Assert.True(Active("Tutorial1Penalty"));
			Run("click CloseTutorial");
			Assert.False(Active("Tutorial1Penalty"));
			Assert.True(Active("Tutorial2Golf"));
			Run("click CloseTutorial", "click CloseTutorial");
			Assert.IsType<CrossroadPlayerState>(State);
			Assert.False(Active("TutorialBackground"));
			Assert.True(Active("PanelMinigames"));

			Run("click FirstMinigameButton", "wait 3.1", "click NGUILevel1", "click CloseTutorial", "wait 0.2");
			// From the HUD menu only the level's own tutorial is shown, and closing it returns to
			// the minigame.
			Run("click buttonMenu", "click buttonTutorials");
			Assert.IsType<TutorialPlayerState>(State);
			Assert.True(Active("Tutorial1Penalty"));
			Run("click CloseTutorial");
			Assert.IsType<MinigamePlayerState>(State);
			Assert.True(Active("PanelHud"));
		}

		[Fact]
		public void GyroscopeChosenInOptionsIsKeptAcrossRuns()
		{
			var folder = NewFolder();
			// show prints the scene and quit ends the run; the two shows bracket the gyroscope
			// click.
			var commands = new[] {"click ButtonEp01", "click FirstMinigameButton", "wait 3.1", "click NGUILevel1", "click CloseTutorial",
				"click buttonMenu", "click buttonControls", "show", "click buttonGyro", "show", "quit"};
			var first = Play(folder, "", commands);
			Assert.Contains("GA Design Control:Current:Joystick", first);
			Assert.Contains("button buttonGyro", first);
			Assert.Contains("GA Design Control:Changed:Gyroscope", first);
			// The second run uses the same folder and only quits, so the gyroscope it reports can
			// only come from the first run's saved choice.
			var second = Play(folder, "", "quit");
			Assert.Contains("GA Design Control:Current:Gyroscope", second);
		}

		[Fact]
		public void ControlsOptionSwitchesTheMoveAndRestartsTheLevel()
		{
			// Joystick is the default move, and one shot makes one attempt.
			Play(1, "First");
			Assert.IsType<JoystickMove>(PlaceSwitcher.Instance.PanelMove.Move);
			Shoot();
			Assert.Equal(1, Character.LevelInfo.AttemptsMade);

			Run("click buttonMenu", "click buttonControls");
			Assert.IsType<OptionsPlayerState>(State);
			Assert.True(Active("PanelOptions"));
			// Choosing the gyroscope stores 1 in the prefs, swaps the move, hides the joystick and
			// restarts the level, so the attempts go back to 0.
			Run("click buttonGyro");
			Assert.Equal(ControlType.Gyroscope, GameMgr.Instance.ControlType);
			Assert.Equal(1, CustomPrefs.GetInt("ControlType"));
			Assert.IsType<MinigamePlayerState>(State);
			Assert.IsType<GyroMove>(PlaceSwitcher.Instance.PanelMove.Move);
			Assert.False(Active("Joystick"));
			Assert.Equal(0, Character.LevelInfo.AttemptsMade);

			Run("click buttonMenu", "click buttonControls", "click buttonJoystick");
			Assert.Equal(ControlType.Joystick, GameMgr.Instance.ControlType);
			Assert.True(Active("Joystick"));
		}

		[Fact]
		public void HudMenuOpensControlsLevelsTutorialsAndRestarts()
		{
			Play(1, "First");
			Shoot();
			// The HUD restart button needs the menu open first; clicked directly it logs an error
			// and the kick count stays at 1.
			Run("click buttonRestart");
			Assert.True(Logged("Error: buttonRestart has its collider off"));
			Assert.Equal(1, PlaceSwitcher.Instance.BallController.Kicks);
			Run("click buttonMenu", "click buttonRestart");
			Assert.IsType<MinigamePlayerState>(State);
			Assert.Equal(0, Character.LevelInfo.AttemptsMade);
			Assert.Equal(0, PlaceSwitcher.Instance.BallController.Kicks);

			Run("click buttonMenu", "click buttonTutorials");
			Assert.IsType<TutorialPlayerState>(State);
			Run("click CloseTutorial", "click buttonMenu", "click buttonControls");
			Assert.IsType<OptionsPlayerState>(State);
			Run("click buttonJoystick", "click buttonMenu", "click buttonLevels");
			Assert.IsType<ChooseLevelPlayerState>(State);
			Assert.True(Active("NGUILevel1"));
		}

		[Fact]
		public void ALevelUnlocksTheNextOnlyWithThreeStars()
		{
			Play(1, "First");
			// One goal and two misses give one star and leave level 2 locked.
			Goal();
			Miss();
			Miss();
			Run("wait 2");
			Assert.Contains("sprite EolStars/Star1/spriteActive", Show());
			Assert.DoesNotContain("sprite EolStars/Star2/spriteActive", Show());
			Run("click EolLevelsButton");
			Assert.Contains("sprite NGUILevel1/Stars/Star1", Show());
			Assert.DoesNotContain("sprite NGUILevel1/Stars/Star2", Show());
			Assert.True(Active("NGUILevel2/Lock/LockIcon"));

			Run("click NGUILevel1");
			// Three goals give three stars, which opens level 2 but not level 3.
			Goal();
			Goal();
			Goal();
			Run("wait 2");
			Assert.Contains("sprite EolStars/Star3/spriteActive", Show());
			Assert.DoesNotContain("sprite EolStars/Star4/spriteActive", Show());
			Run("click EolLevelsButton");
			Assert.Contains("sprite NGUILevel1/Stars/Star3", Show());
			Assert.DoesNotContain("sprite NGUILevel1/Stars/Star4", Show());
			Assert.True(Active("NGUILevel2/Lock/EnterIcon"));
			Assert.True(Active("NGUILevel3/Lock/LockIcon"));
			Run("click BackToMinigames", "wait 3.5");
			// The hub shows the place's stars over its three levels.
			Assert.Contains("sprite FirstMinigameButton/PlaceStars1/PlaceStar1_1", Show());
			Assert.DoesNotContain("PlaceStar1_2", Show());
		}

		[Fact]
		public void TheSecondPlaceOpensOnceEveryLevelOfTheFirstHasThreeStars()
		{
			Play(1, "First");
			// Each level is cleared with three goals and the next button; after level 3 that
			// button leads back to the hub.
			for (var level = 1; level <= 3; level++)
			{
				Assert.Equal("LEVEL " + level, Text("LabelLevel"));
				Goal();
				Goal();
				Goal();
				Run("click EolNextButton");
			}
			Run("wait 3.5");
			Assert.IsType<CrossroadPlayerState>(State);
			// The second place opens and the third stays locked.
			Assert.True(Obj("SecondMinigameButton").GetComponent<Collider>().enabled);
			Assert.False(Obj("ThirdMinigameButton").GetComponent<Collider>().enabled);
			Assert.True(Active("PlaceStars1/PlaceStar1_3"));
			// The lock sprite is hidden only after a further 2.2 s.
			Run("wait 2.2");
			Assert.False(Obj("PlaceLock2").GetComponent<UISprite>().enabled);
		}
	}
}

using System;
using System.Collections.Generic;
using Player;
using Assets.Scripts.Control;
using Assets.Scripts.FSM.Player;
using Assets.Scripts.Player;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	// The player's way through an episode: each helper is a run of the player's own commands.
	internal static class Episode
	{
		public static void Open(bool cheat = false)
		{
			Start();
			Forget();
			GameMgr.Instance.CheatOn = cheat;
			Run("click ButtonEp01");
		}

		// Scores live in GameMgr and the cloud copy for the whole process: each test starts and leaves with none.
		public static void Forget()
		{
			Engine.Reset();
			JCloudData.DeleteKey("highscore_ALL");
			GameMgr.Instance.Score = new Assets.Scripts.Game.Score.Score(new List<string> {"EP01", "EP02", "EP03", "EP04", "EP05", "EP06", "ALL"});
			GameMgr.Instance.CheatOn = Globals.LEVEL_UNLOCK = false;
			Program.Start(false, null);
		}

		public static PlayerCharacter Player { get { return PlaceSwitcher.Instance.playerCharacter; } }

		public static object State { get { return Player.StateMachine.CurrentState; } }

		public static string PanelState { get { return PlaceSwitcher.Instance.PanelMove.StateMachine.CurrentState.GetType().Name; } }

		public static void PlayLevel1()
		{
			Run("click FirstMinigameButton", "click NGUILevel1", "click CloseTutorial", "wait 0.2");
		}

		public static void Shoot()
		{
			Run("press PanelHud", "drag PanelHud 0 200", "release PanelHud", "wait 0.1");
		}

		// The ball flies into the level's goal trigger (the stand-in has no physics to carry it there).
		public static void Goal()
		{
			Shoot();
			var trigger = PlaceSwitcher.Instance.CurrentPlace.MainTrigger.transform;
			PlaceSwitcher.Instance.BallController.transform.position = trigger.position;
			Run("enter " + trigger.name, "wait 2.5");
		}

		public static void Miss()
		{
			Shoot();
			Run("wait 10.5");
		}

		public static bool Shown(string path)
		{
			var go = Obj(path);
			return go != null && go.activeInHierarchy;
		}
	}

	public class EpisodeTests : IDisposable
	{
		public void Dispose()
		{
			Episode.Forget();
		}

		[Fact]
		public void HubShowsThePlacesAndAClickGoesToTheLevelsAndBackReturns()
		{
			Episode.Open();
			Assert.IsType<CrossroadPlayerState>(Episode.State);
			Assert.True(Active("PanelMinigames"));
			Assert.True(Active("FirstMinigameButton") && Active("SecondMinigameButton") && Active("ThirdMinigameButton"));
			Assert.True(Obj("PlaceLock2").GetComponent<UISprite>().enabled);
			Assert.False(Obj("SecondMinigameButton").GetComponent<Collider>().enabled);

			Run("click FirstMinigameButton");
			Assert.IsType<ChooseLevelPlayerState>(Episode.State);
			Assert.Equal("Penalty", PlaceSwitcher.Instance.CurrentPlace.name);
			Assert.True(Active("PanelLevels"));
			Assert.False(Active("PanelMinigames"));

			Run("click BackToMinigames", "wait 0.5");
			Assert.IsType<TweenToMinigamePlayerState>(Episode.State);
			Assert.True(Active("PanelTween"));
			Run("wait 3");
			Assert.IsType<CrossroadPlayerState>(Episode.State);
			Assert.True(Active("PanelMinigames"));
			Assert.Equal(Obj("CentralPlace/CameraPos").transform.position, Episode.Player.transform.position);
		}

		[Fact]
		public void LevelGridOpensTheFirstLevelAndLocksTheRest()
		{
			Episode.Open();
			Run("click FirstMinigameButton");
			Assert.True(Active("NGUILevel1/Lock/EnterIcon"));
			Assert.True(Active("NGUILevel2/Lock/LockIcon"));
			Assert.True(Active("NGUILevel3/Lock/LockIcon"));
			Assert.Equal("Level 2", Obj("NGUILevel2/LevelName").GetComponent<UILabel>().text);

			Run("click NGUILevel2");
			Assert.IsType<ChooseLevelPlayerState>(Episode.State);
			Run("click NGUILevel1");
			Assert.Equal(0, PlaceSwitcher.Instance.CurrentPlace.CurrentLevelIndex);
			Assert.IsType<TutorialPlayerState>(Episode.State);
		}

		[Fact]
		public void CheatUnlockLetsALockedLevelBeClicked()
		{
			Episode.Open(cheat: true);
			Run("click FirstMinigameButton", "click NGUILevel3");
			Assert.IsType<MinigamePlayerState>(Episode.State);
			Assert.Equal("LEVEL 3", Text("LabelLevel"));
			GameMgr.Instance.CheatOn = Globals.LEVEL_UNLOCK = false;
		}

		[Fact]
		public void LevelTutorialIsShownOnceThenTheControlsCheckLeadsToTheHud()
		{
			Episode.Open();
			Run("click FirstMinigameButton", "click NGUILevel1");
			Assert.IsType<TutorialPlayerState>(Episode.State);
			Assert.True(Active("Tutorial1Penalty"));
			Assert.False(Active("PanelHud"));

			Run("click CloseTutorial");
			Assert.IsType<MinigamePlayerState>(Episode.State);
			Assert.False(Active("Tutorial1Penalty"));
			Assert.True(Active("PanelHud"));
			Assert.Equal("LEVEL 1", Text("LabelLevel"));

			Run("click buttonMenu", "click buttonLevels", "click NGUILevel1");
			Assert.IsType<MinigamePlayerState>(Episode.State);
			Assert.False(Active("Tutorial1Penalty"));
		}

		[Fact]
		public void AllTutorialsArePagedFromTheHubAndTheHudShowsTheLevelsOwn()
		{
			Episode.Open();
			Run("click TutorialsButton");
			Assert.IsType<AllTutorialsPlayerState>(Episode.State);
			Assert.True(Active("TutorialBackground"));
			Assert.True(Active("Tutorial1Penalty"));
			Run("click CloseTutorial");
			Assert.False(Active("Tutorial1Penalty"));
			Assert.True(Active("Tutorial2Golf"));
			Run("click CloseTutorial", "click CloseTutorial");
			Assert.IsType<CrossroadPlayerState>(Episode.State);
			Assert.False(Active("TutorialBackground"));
			Assert.True(Active("PanelMinigames"));

			Episode.PlayLevel1();
			Run("click buttonMenu", "click buttonTutorials");
			Assert.IsType<TutorialPlayerState>(Episode.State);
			Assert.True(Active("Tutorial1Penalty"));
			Run("click CloseTutorial");
			Assert.IsType<MinigamePlayerState>(Episode.State);
			Assert.True(Active("PanelHud"));
		}

		[Fact]
		public void GyroscopeChosenInOptionsIsKeptAcrossRuns()
		{
			var folder = NewFolder();
			var commands = new[] {"click ButtonEp01", "click FirstMinigameButton", "click NGUILevel1", "click CloseTutorial",
				"click buttonMenu", "click buttonControls", "show", "click buttonGyro", "show", "quit"};
			var first = Play(folder, "", commands);
			Assert.Contains("GA Design Control:Current:Joystick", first);
			Assert.Contains("button buttonGyro", first);
			Assert.Contains("GA Design Control:Changed:Gyroscope", first);
			var second = Play(folder, "", "quit");
			Assert.Contains("GA Design Control:Current:Gyroscope", second);
		}

		[Fact]
		public void ControlsOptionSwitchesTheMoveAndRestartsTheLevel()
		{
			Episode.Open();
			Episode.PlayLevel1();
			Assert.IsType<JoystickMove>(PlaceSwitcher.Instance.PanelMove.Move);
			Episode.Shoot();
			Assert.Equal(1, Episode.Player.LevelInfo.AttemptsMade);

			Run("click buttonMenu", "click buttonControls");
			Assert.IsType<OptionsPlayerState>(Episode.State);
			Assert.True(Active("PanelOptions"));
			Run("click buttonGyro");
			Assert.Equal(ControlType.Gyroscope, GameMgr.Instance.ControlType);
			Assert.Equal(1, CustomPrefs.GetInt("ControlType"));
			Assert.IsType<MinigamePlayerState>(Episode.State);
			Assert.IsType<GyroMove>(PlaceSwitcher.Instance.PanelMove.Move);
			Assert.False(Active("Joystick"));
			Assert.Equal(0, Episode.Player.LevelInfo.AttemptsMade);

			Run("click buttonMenu", "click buttonControls", "click buttonJoystick");
			Assert.Equal(ControlType.Joystick, GameMgr.Instance.ControlType);
			Assert.True(Active("Joystick"));
		}

		[Fact]
		public void HudMenuOpensControlsLevelsTutorialsAndRestarts()
		{
			Episode.Open();
			Episode.PlayLevel1();
			Assert.False(Obj("buttonRestart").GetComponent<Collider>().enabled);
			Run("click buttonMenu");
			Assert.True(Obj("buttonRestart").GetComponent<Collider>().enabled);

			Episode.Shoot();
			Run("click buttonMenu", "click buttonRestart");
			Assert.IsType<MinigamePlayerState>(Episode.State);
			Assert.Equal(0, Episode.Player.LevelInfo.AttemptsMade);
			Assert.Equal(0, PlaceSwitcher.Instance.BallController.Kicks);

			Run("click buttonMenu", "click buttonTutorials");
			Assert.IsType<TutorialPlayerState>(Episode.State);
			Run("click CloseTutorial", "click buttonMenu", "click buttonControls");
			Assert.IsType<OptionsPlayerState>(Episode.State);
			Run("click buttonJoystick", "click buttonMenu", "click buttonLevels");
			Assert.IsType<ChooseLevelPlayerState>(Episode.State);
			Assert.True(Active("NGUILevel1"));
		}

		[Fact]
		public void ALevelUnlocksTheNextOnlyWithThreeStars()
		{
			Episode.Open();
			Episode.PlayLevel1();
			Episode.Goal();
			Episode.Goal();
			Episode.Miss();
			Assert.Equal(2, PlaceSwitcher.Instance.GetScorePlaceLevelsTotals(0).Stars);
			Run("click EolLevelsButton");
			Assert.True(Active("NGUILevel2/Lock/LockIcon"));

			Run("click NGUILevel1");
			Episode.Goal();
			Episode.Goal();
			Episode.Goal();
			Run("click EolLevelsButton");
			Assert.True(Active("NGUILevel1/Stars/Star3"));
			Assert.False(Active("NGUILevel1/Stars/Star4"));
			Assert.True(Active("NGUILevel2/Lock/EnterIcon"));
			Assert.True(Active("NGUILevel3/Lock/LockIcon"));
		}

		[Fact]
		public void TheSecondPlaceOpensOnceEveryLevelOfTheFirstHasThreeStars()
		{
			Episode.Open();
			Episode.PlayLevel1();
			for (var level = 1; level <= 3; level++)
			{
				Assert.Equal("LEVEL " + level, Text("LabelLevel"));
				Episode.Goal();
				Episode.Goal();
				Episode.Goal();
				Run("click EolNextButton");
			}
			Run("wait 3.5");
			Assert.IsType<CrossroadPlayerState>(Episode.State);
			Assert.True(Obj("SecondMinigameButton").GetComponent<Collider>().enabled);
			Assert.False(Obj("ThirdMinigameButton").GetComponent<Collider>().enabled);
			Assert.True(Active("PlaceStars1/PlaceStar1_3"));
			Run("wait 2.2");
			Assert.False(Obj("PlaceLock2").GetComponent<UISprite>().enabled);
		}
	}
}

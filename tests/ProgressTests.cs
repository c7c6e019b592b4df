/*
 * Drives the game with scripted player commands and checks what outlasts a level: the high score
 * in its two saved copies and in the cloud, episode-finished flags, the end-of-game panel, prefs
 * locked to a device, the free edition's banner, replay recording and analytics events. Some tests
 * use Play with a folder, which runs the game there and returns its printed output; Label reads
 * label text out of that output, and a second Play on the same folder sees what the first one
 * saved. The other tests play in-process and inspect objects directly. Stored builds a new Score
 * from what is saved, so comparing it with Points shows exactly when a save has happened.
 */
using System;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using Assets.Scripts.DependencyInjection;
using Assets.Scripts.Game.Score;
using Autofac;
using CodeStage.AntiCheat.ObscuredTypes;
using CustomPlayerPrefs.DependencyInjection.General.Single.Prefs;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	// Finishing episodes and the game, high scores, saved prefs, analytics, ads and recording.
	public class ProgressTests
	{
		// One kick that knocks every can of the level down.
		private static void AllCansDown()
		{
			Shoot();
			// Each can of the current level is rotated by name, so the outcome does not depend on
			// where the ball flies.
			foreach (var can in PlaceSwitcher.Instance.CurrentPlace.CurrentLevel.GetComponentsInChildren<Can>())
				Run("turn " + can.name + " 90 0 0");
			// The wait gives the level time to end, because callers check the end panels right
			// after.
			Run("wait 2.5");
		}

		// With the cheat, the last level of the episode's last place.
		private static void LastLevel(int episode)
		{
			Start();
			Cheat();
			// The button name is ButtonEp0 plus the number, so episode 6 gives ButtonEp06; only
			// single-digit episodes fit this pattern.
			Run("click ButtonEp0" + episode, "click ThirdMinigameButton", "wait 3.1");
			// LevelsCount is used as a level number, so the last level's button is clicked, for
			// example NGUILevel3 for a place with three levels.
			Run("click NGUILevel" + PlaceSwitcher.Instance.CurrentPlace.LevelsCount, "wait 0.2");
			AllCansDown();
		}

		// The total a new start of the program loads from the two saved copies, as GameMgr does.
		private static float Stored { get { return new Score(ScoreNames).GetTotalScore(); } }

		private static BannerView Banner { get { return BannerView.Last; } }

		private static string Label(string output, string name)
		{
			// Takes the rest of the first line that follows "label", two spaces and the name. If
			// no line matches, Groups[1].Value is the empty string. The name is inserted as a
			// regex pattern, not as literal text.
			return Regex.Match(output, "label  " + name + ": (.*)").Groups[1].Value;
		}

		[Fact]
		public void HighScoreIsShownAfterARestartOfTheProgram()
		{
			var folder = NewFolder();
			var level1 = new[] {"click ButtonEp01", "click FirstMinigameButton", "wait 3.1", "click NGUILevel1", "click CloseTutorial", "wait 0.2"};
			var goal = new[] {"press PanelHud", "drag PanelHud 0 200", "release PanelHud", "wait 0.1", "enter GoalTrigger", "wait 2.5"};
			// The goal sequence is played three times to finish level 1, and show prints the end
			// panel. The run then leaves through Levels, minigames and menu before quitting, so
			// the score is saved before the next run starts.
			var first = Play(folder, "", level1.Concat(goal).Concat(goal).Concat(goal)
				.Concat(new[] {"show", "click EolLevelsButton", "click BackToMinigames", "wait 3.5", "click MenuButton", "quit"}).ToArray());
			var points = Label(first, "EolScore");
			Assert.NotEqual("0", points);

			// The second run prints the menu and then level 1, so both places that show the best
			// score can be compared with the first run's EolScore.
			var second = Play(folder, "", new[] {"show"}.Concat(level1).Concat(new[] {"show", "quit"}).ToArray());
			Assert.Equal(points + " points", Label(second, "ScoreLabel"));
			Assert.Equal("0/ " + points, Label(second, "LabelScore"));
		}

		[Fact]
		public void TheCloudCopiesKeepTheFinishedEpisodeAndTheScoreWhenThePrefsFileIsGone()
		{
			var folder = NewFolder();
			// Range(8, 5) yields Can8 through Can12.
			var cans = Enumerable.Range(8, 5).Select(i => "turn Can" + i + " 90 0 0");
			var first = Play(folder, "", new[] {"click CheatLeft", "click CheatLeft", "click CheatLeft", "click CheatRight", "click CheatRight",
				"click CheatLeft", "click CheatLeft", "click CheatLeft", "click ButtonEp01", "click ThirdMinigameButton", "wait 3.1", "click NGUILevel3",
				"wait 0.2", "press PanelHud", "drag PanelHud 0 200", "release PanelHud", "wait 0.1"}
				.Concat(cans).Concat(new[] {"wait 2.5", "show", "click EolNextEpisodeButton", "wait 0.1", "quit"}).ToArray());
			var points = Label(first, "EolScore");
			Assert.NotEqual("", points);
			// With the local prefs file deleted, the second run can get the score and the finished
			// episode only from the cloud copies.
			File.Delete(Path.Combine(folder, "playerprefs.txt"));

			var second = Play(folder, "", "show", "quit");
			Assert.Equal(points + " points", Label(second, "ScoreLabel"));
			// LockEp02 is gone because episode 2 is unlocked, while LockEp03 is still printed.
			Assert.DoesNotContain("LockEp02", second);
			Assert.Contains("label  LockEp03", second);
		}

		[Fact]
		public void HighScoreIsSavedWhenTheNextLevelStartsOnPauseAndOnLeaving()
		{
			Play(1, "First");
			Goal(); Goal(); Goal();
			var level1 = Points;
			// Finishing a level does not save by itself; Stored stays 0 until EolNextButton starts
			// the next level.
			Assert.Equal(0f, Stored);
			Run("click EolNextButton", "wait 0.2");
			Assert.Equal(level1, Stored);

			Goal(); Goal(); Goal();
			var level2 = Points;
			// Pausing saves the running total, which is the sum of the best scores of levels 1 and
			// 2.
			Run("pause");
			Assert.Equal(level1 + level2, Stored);
			Run("resume");

			Run("click EolNextButton", "wait 0.2");
			Goal(); Goal(); Goal();
			var level3 = Points;
			// Going back to the minigames does not save level 3; only reaching the menu does.
			Run("click EolLevelsButton", "click BackToMinigames", "wait 3.5");
			Assert.Equal(level1 + level2, Stored);
			Run("click MenuButton");
			Assert.Equal(level1 + level2 + level3, Stored);
			Assert.Equal(level1 + level2 + level3 + " points", Text("ScoreLabel"));
		}

		[Fact]
		public void OfTheTwoSavedCopiesTheHigherIsLoaded()
		{
			Play(1, "First");
			Goal(); Goal(); Goal();
			var level1 = Points;
			Run("click EolNextButton", "wait 0.2");
			// The saved value is read after level 1 and again after the pause, giving a lower copy
			// and a higher copy of the same key.
			var lower = CustomPrefs.GetString("highscore_ALL");
			Goal(); Goal(); Goal();
			var level2 = Points;
			Run("pause");
			var higher = CustomPrefs.GetString("highscore_ALL");
			// After a save, both stores hold the same value.
			Assert.Equal(higher, ObscuredPrefs.GetString("highscore_ALL"));

			// With only the CustomPrefs copy lowered, the higher ObscuredPrefs copy still wins.
			CustomPrefs.SetString("highscore_ALL", lower);
			Assert.Equal(level1 + level2, Stored);

			CustomPrefs.SetString("highscore_ALL", higher);
			ObscuredPrefs.SetString("highscore_ALL", lower);
			// The opposite case: GameMgr's Score is rebuilt and the menu reloaded so that
			// ScoreLabel reads the stores again.
			GameMgr.Instance.Score = new Score(ScoreNames);
			Engine.LoadLevel("menu");
			Assert.Equal(level1 + level2 + " points", Text("ScoreLabel"));
		}

		[Fact]
		public void OnlyAStrictIncreaseReplacesTheHighScore()
		{
			Play(1, "First");
			Goal(); Goal(); Miss();
			var two = Points;
			// The first result beats an empty best score, so the high-score mark appears even
			// though the level was only partly cleared.
			Assert.True(Active("EolHighScore"));
			Run("click EolRestartButton", "wait 0.2");
			Assert.Equal("0/ " + two, Text("LabelScore"));

			Goal(); Goal(); Goal();
			var three = Points;
			Assert.True(three > two);
			Assert.True(Active("EolHighScore"));
			Run("click EolRestartButton", "wait 0.2");
			Assert.Equal("0/ " + three, Text("LabelScore"));

			Goal(); Goal(); Goal();
			// An equal score gets no mark, and neither does a lower one; LabelScore keeps the
			// earlier best.
			Assert.Equal(three, Points);
			Assert.False(Active("EolHighScore"));
			Run("click EolRestartButton", "wait 0.2");
			Goal(); Goal(); Miss();
			Assert.False(Active("EolHighScore"));
			Run("click EolRestartButton", "wait 0.2");
			Assert.Equal("0/ " + three, Text("LabelScore"));
		}

		[Fact]
		public void FinishingTheFirstEpisodeMarksItAndLoadsTheSecondWhichTheMenuOpens()
		{
			LastLevel(1);
			Assert.True(Active("EolNextEpisodeButton"));
			Run("click EolNextEpisodeButton", "wait 0.1");
			Assert.Equal("EP02", Application.loadedLevelName);
			Assert.True(CustomPrefs.GetBool("finished_EP01"));
			// The flag is written both as a local key and as a _cloud copy.
			Assert.True(CustomPrefs.GetBool("finished_EP01_cloud"));
			// The leaderboards are told, and a player not signed in reports nothing.
			Assert.False(Logged("Social ReportProgress"));
			Assert.False(Logged("Social ReportScore"));
		}

		[Fact]
		public void TheLastLevelOfTheSixthEpisodeShowsTheEndOfTheGame()
		{
			LastLevel(6);
			Assert.True(Active("PanelEndOfGame"));
			Assert.False(Active("PanelEndOfLevel"));
			// The total is cast to int before it is shown, so for example 123.7 appears as "123".
			Assert.Equal((int) GameMgr.Instance.Score.GetTotalScore() + "", Text("EogScore"));
		}

		[Fact]
		public void EachPrefIsKeptInItsStorageAndALockedOneReadsBackOnlyOnItsDevice()
		{
			LastLevel(1);
			Run("click EolNextEpisodeButton", "wait 0.1");
			// The cloud store keeps the flag as the int 1 next to the high score string. The local
			// flag is not a plain PlayerPrefs key but is read back through CustomPrefs.
			Assert.Equal(1, JCloudData.GetInt("finished_EP01_cloud", 0));
			Assert.NotEqual("", JCloudData.GetString("highscore_ALL", ""));
			Assert.False(PlayerPrefs.HasKey("finished_EP01"));
			Assert.True(CustomPrefs.GetBool("finished_EP01"));

			// Another device starts the game with these prefs: the locked flag reads empty, the cloud copy still holds.
			SystemInfo.deviceUniqueIdentifier = "another-device";
			var other = NewDevicePrefs();
			Assert.False(other.GetBool("finished_EP01"));
			Assert.True(other.GetBool("finished_EP01_cloud"));
			// SystemInfo.deviceUniqueIdentifier is static, so the test's device id is restored
			// before the same flag is read again as the original device.
			SystemInfo.deviceUniqueIdentifier = Device;
			Assert.True(NewDevicePrefs().GetBool("finished_EP01"));
		}

		// The prefs of a game started anew on a device: its own Di container, whose cryptor takes this device's id.
		private static IPlayerPrefs NewDevicePrefs()
		{
			// Passing true lets Activator call Di's non-public constructor, so the container is
			// built fresh instead of being shared.
			var di = (Di) Activator.CreateInstance(typeof(Di), true);
			return di.Container.Resolve<IPlayerPrefs>();
		}

		[Fact]
		public void FreeEditionBannerIsHiddenAtStartShownAtTheEndAndHiddenWhenTheNextLevelStarts()
		{
			Play(1, "First", lite: true);
			// Exactly one BannerView line is logged, so the banner is created once and only hidden
			// or shown after that.
			Assert.Single(Engine.Log, l => l.StartsWith("AdMob BannerView"));
			Assert.True(Banner.IsLoaded);
			Assert.False(Banner.IsVisible);
			Goal(); Goal(); Goal();
			Assert.True(Active("PanelEndOfLevel"));
			Assert.True(Banner.IsVisible);
			Run("click EolNextButton", "wait 0.2");
			Assert.Equal("LEVEL 2", Text("LabelLevel"));
			Assert.False(Banner.IsVisible);
		}

		[Fact]
		public void FullEditionHasNoBannerAndInTheFreeEachEndButtonHidesIt()
		{
			Play(1, "First");
			Goal(); Goal(); Goal();
			Assert.True(Active("PanelEndOfLevel"));
			// No AdMob line at all is logged in the full edition. The free edition is then started
			// again within the same test.
			Assert.False(Logged("AdMob"));

			Play(1, "First", lite: true);
			Goal(); Goal(); Miss();
			Assert.True(Banner.IsVisible);
			// The levels button and the restart button each hide the banner that the end panel
			// showed.
			Run("click EolLevelsButton");
			Assert.False(Banner.IsVisible);
			Run("click NGUILevel1", "wait 0.2");
			Goal(); Goal(); Miss();
			Assert.True(Banner.IsVisible);
			Run("click EolRestartButton");
			Assert.False(Banner.IsVisible);
		}

		[Fact]
		public void ALevelIsRecordedWithItsResultAndTheReplayPlays()
		{
			Play(1, "First");
			Assert.True(Everyplay.SharedInstance.IsRecording());
			Assert.True(Active("RecSprite"));
			Goal(); Goal(); Goal();
			// When the level ends, the recording metadata names the episode and level and holds
			// the score and the rating as strings.
			Assert.Equal("EP01 Penalty : Level 1", Everyplay.SharedInstance.Metadata["level_name"]);
			Assert.Equal(Points + "", Everyplay.SharedInstance.Metadata["score"]);
			Assert.Equal(PlaceSwitcher.Instance.GetTotalRatingMade() + "", Everyplay.SharedInstance.Metadata["rating"]);
			// Recording keeps going for a while after the end of the level; after 5 seconds it has
			// stopped and its sprite is hidden.
			Run("wait 5");
			Assert.False(Everyplay.SharedInstance.IsRecording());
			Assert.False(Active("RecSprite"));
			Run("click EolPlayLastRecordingButton");
			Assert.True(Logged("Everyplay PlayLastRecording"));
		}

		[Fact]
		public void LevelEventsAreSentWithTheirValues()
		{
			Play(1, "First");
			// The count before the level is taken so that only the events sent by this level are
			// examined.
			var from = GA.API.Design.Sent.Count;
			Goal(); Goal(); Goal();
			var sent = GA.API.Design.Sent.Skip(from).ToList();
			var rating = PlaceSwitcher.Instance.GetTotalRatingMade();
			// The rating is part of the event name and the level's points are its value.
			Assert.Equal(Points, sent.Single(e => e.EventName == "LevelCompletion:Rating:" + rating).Value);
			var time = sent.Single(e => e.EventName.StartsWith("LevelCompletion:Time:"));
			Assert.InRange(time.Value.Value, 5f, Character.LevelInfo.CurrentLevelTime);
			// Times up to 15 are named Fast and longer ones Normal; for example 12 gives Fast and
			// 20 gives Normal.
			Assert.Equal(time.Value <= 15 ? "LevelCompletion:Time:Fast" : "LevelCompletion:Time:Normal", time.EventName);
			Assert.Contains(sent, e => e.EventName == "LevelProgress:EP01 Penalty : Level 1:Succeeded" && e.Area == "EP01 Penalty : Level 1");

			Run("click EolNextButton", "wait 0.2");
			// The Started event of level 2 carries the camera position at the time the level
			// starts.
			var started = GA.API.Design.Sent.Last(e => e.EventName == "LevelProgress:EP01 Penalty : Level 2:Started");
			Assert.Equal(PlaceSwitcher.Instance.CameraPos.position, started.Position);

			// A new run started with --lite reports the Free game type and an install event, even
			// when it quits at once.
			var output = Play(NewFolder(), "--lite", "quit");
			Assert.Contains("GA Design Game:Type:Free", output);
			Assert.Contains("FB PublishInstall", output);
		}
	}
}

/*
 * Drives level 1 through the scripted input that Run accepts (press, drag, release, click, enter,
 * wait) and checks ball physics, panel and player states, HUD text and log lines against each
 * step. Every test starts with Play(1, "First") and then builds on the state its own earlier steps
 * left behind, so the order of Run calls within a test matters. Shoot, Goal and Miss come from
 * Tests.Game and are used to reach a state quickly when the shot itself is not under test.
 */
using Assets.Scripts.GUI.InGame;
using Assets.Scripts.FSM.Player;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	public class BallTests
	{
		/// <summary>
		/// The ball is looked up again on every read, so after a restart through the menu it
		/// returns the rigidbody of whichever ball PlaceSwitcher holds at that moment.
		/// </summary>
		private static Rigidbody Ball { get { return PlaceSwitcher.Instance.BallController.rigidbody; } }

		/// <summary>
		/// The star counts as shown when its spriteActive child is active. For example, after one
		/// goal star 3 is on and star 4 is off.
		/// </summary>
		private static bool HudStar(int n) { return Active("HudStars/Star" + n + "/spriteActive"); }

		[Fact]
		public void PressDragReleaseKicksTheBallWithTheSwipesVelocity()
		{
			Play(1, "First");
			Run("press PanelHud");
			Assert.Equal("AimingPanelState", PanelState);
			// A straight upward drag of 200 should give no sideways component (|x| < 1e-3), with
			// both lift and forward speed positive.
			Run("drag PanelHud 0 200", "release PanelHud");
			var velocity = Ball.velocity;
			Assert.Equal(Character.GetComponent<BallControl>().CurrentShotVelocity, velocity);
			// The expected text is built with the stub Vector3.ToString (one decimal, invariant
			// culture), so it matches only if the game logs its vectors the same way. A zero spin
			// shows that a straight swipe adds no curve.
			Assert.True(Logged("Shoot velocity=" + velocity + " spin=" + Vector3.zero));
			Assert.True(velocity.y > 0 && velocity.z > 0 && Mathf.Abs(velocity.x) < 1e-3f);
			Assert.False(Ball.isKinematic);
			Assert.Equal(1, PlaceSwitcher.Instance.BallController.Kicks);
			Assert.Equal(1, Character.LevelInfo.AttemptsMade);
			Assert.Equal("StillPanelState", PanelState);
		}

		[Fact]
		public void SwipeSideAndCurveSteerTheKick()
		{
			Play(1, "First");
			// A drag to the right (+100) must give positive x velocity. The mirrored drag below
			// must give negative x.
			Run("press PanelHud", "drag PanelHud 100 200", "release PanelHud");
			Assert.True(Ball.velocity.x > 0);

			// Restarting between kicks puts the level back in the still state with a fresh ball
			// before the next swipe.
			Run("click buttonMenu", "click buttonRestart");
			Run("press PanelHud", "drag PanelHud -100 200", "release PanelHud");
			Assert.True(Ball.velocity.x < 0);

			Run("click buttonMenu", "click buttonRestart");
			// Dragging right and then left makes a curved swipe. After it enters the goal, the
			// spin parameter must equal CalculateSideSpinScore and lift the points above the 1000
			// that a plain goal earns.
			Run("press PanelHud", "drag PanelHud 40 100", "drag PanelHud -40 100", "release PanelHud");
			Run("enter GoalTrigger");
			Assert.True(Ball.angularVelocity != Vector3.zero);
			Assert.Equal(PlaceSwitcher.Instance.BallController.CalculateSideSpinScore(), PlaceSwitcher.Instance.BallController.ScoringInfo.GetParam("spin"));
			Assert.True(PlaceSwitcher.Instance.BallController.ScoringInfo.CalculatePoints() > 1000);
		}

		[Fact]
		public void ReleaseInTheCancelSquareOrBelowTheStartCancelsEveryTime()
		{
			Play(1, "First");
			// Cancel cases: two short drags of 10 (repeated, to prove cancelling works more than
			// once), a drag up 200 and back 195 that ends 5 above the start, and a drag below the
			// start. The final wait 0.1 gives a delayed kick time to appear before the asserts.
			Run("press PanelHud", "drag PanelHud 0 10", "release PanelHud");
			Run("press PanelHud", "drag PanelHud 0 10", "release PanelHud");
			Run("press PanelHud", "drag PanelHud 0 200", "drag PanelHud 0 -195", "release PanelHud");
			Run("press PanelHud", "drag PanelHud 0 -100", "release PanelHud", "wait 0.1");
			Assert.False(Logged("Shoot velocity="));
			Assert.Equal(0, PlaceSwitcher.Instance.BallController.Kicks);
			Assert.True(Ball.isKinematic);
			Assert.Equal("StillPanelState", PanelState);
			// A normal shot right after the cancels must still register, which shows the cancels
			// left input working.
			Shoot();
			Assert.Equal(1, PlaceSwitcher.Instance.BallController.Kicks);
		}

		[Fact]
		public void DribbleButtonAndAnUpwardDragDribbleTheBallUp()
		{
			Play(1, "First");
			Assert.True(Active("DribbleButton"));
			Run("press DribbleButton");
			Assert.Equal("DribblingPanelState", PlaceSwitcher.Instance.PanelMove.StateMachine.ParallelState.GetType().Name);
			Assert.True(PlaceSwitcher.Instance.PanelMove.GetComponent<BallDribble>().enabled);
			Assert.False(Ball.isKinematic);
			Assert.False(PlaceSwitcher.Instance.PanelMove.Move.IsEnabled());

			// A 5-unit drag is too small to move the ball. The 30-unit drag then lifts it faster
			// than 1 upward.
			Run("drag DribbleButton 0 5");
			Assert.Equal(Vector3.zero, Ball.velocity);
			Run("drag DribbleButton 0 30");
			Assert.True(Ball.velocity.y > 1f);
			Assert.True(Logged("GA Design Gui:Dribbling:Up"));
			var up = Ball.velocity.y;
			// Repeating the same drag must leave the upward speed exactly unchanged, so a further
			// drag does not stack more lift.
			Run("drag DribbleButton 0 30");
			Assert.Equal(up, Ball.velocity.y);

			// Releasing must undo everything the press did: the parallel state returns to null,
			// BallDribble is disabled, and movement and the joystick come back.
			Run("release DribbleButton");
			Assert.Equal("NullPanelState", PlaceSwitcher.Instance.PanelMove.StateMachine.ParallelState.GetType().Name);
			Assert.False(PlaceSwitcher.Instance.PanelMove.GetComponent<BallDribble>().enabled);
			Assert.True(PlaceSwitcher.Instance.PanelMove.Move.IsEnabled());
			Assert.True(Active("Joystick"));
		}

		[Fact]
		public void BallOutOfReachUsesUpAKickAndWithNoneLeftTheAttempt()
		{
			Play(1, "First");
			// Walking backwards for 6 seconds leaves the ball out of reach, which is the
			// precondition for the rest of the test.
			Run("press Joystick", "drag Joystick 0 -100", "wait 6", "release Joystick");
			Assert.False(PlaceSwitcher.Instance.BallController.Reachable);
			Assert.Equal("StillPanelState", PanelState);

			// The first try at an unreachable ball uses up a kick but not an attempt, and control
			// returns to the player.
			Run("press DribbleButton", "wait 0.1", "release DribbleButton");
			Assert.Equal(1, PlaceSwitcher.Instance.BallController.Kicks);
			Assert.Equal(0, Character.LevelInfo.AttemptsMade);
			Assert.Equal("StillPanelState", PanelState);
			Assert.True(PlaceSwitcher.Instance.PanelMove.Move.IsEnabled());

			// The second try uses the last kick: the panel shows the lost ball and one attempt is
			// counted.
			Run("press DribbleButton", "wait 0.1", "release DribbleButton");
			Assert.Equal("LostBallPanelState", PanelState);
			Assert.Equal(2, PlaceSwitcher.Instance.BallController.Kicks);
			Assert.Equal(1, Character.LevelInfo.AttemptsMade);

			// After 2.5 s the kicks reset to 0, the ball is reachable again and the minigame
			// continues.
			Run("wait 2.5");
			Assert.Equal("StillPanelState", PanelState);
			Assert.Equal(0, PlaceSwitcher.Instance.BallController.Kicks);
			Assert.True(PlaceSwitcher.Instance.BallController.Reachable);
			Assert.IsType<MinigamePlayerState>(State);
		}

		[Fact]
		public void GoalsScoreShowStarsAndThreeAttemptsEndTheLevelInSuccess()
		{
			Play(1, "First");
			// The label reads current/best. The second figure is 0 before any score, and the
			// restart test later shows it keeping 2000 while the current figure drops to 0.
			Assert.Equal("0/ 0", Text("LabelScore"));
			Assert.Equal("3", Obj("BallsLeftDigit1").GetComponent<UISprite>().spriteName);
			Shoot();
			Run("enter GoalTrigger", "wait 0.1");
			Assert.True(PlaceSwitcher.Instance.BallController.ScoringInfo.Scored());
			Assert.Equal("+ 1000", Text("ScoringText1"));
			Assert.Equal("1000/ 1000", Text("LabelScore"));
			// The extra 0.4 s gives the star time to light before HudStar is read. The balls-left
			// digit goes from 3 to 2 after the first attempt.
			Run("wait 0.4");
			Assert.True(HudStar(3));
			Assert.False(HudStar(4));
			Assert.Equal("2", Obj("BallsLeftDigit1").GetComponent<UISprite>().spriteName);

			Run("wait 2");
			// Three goals, worth 1000 each, end the level in success with 3000. The 2 s wait lets
			// the end-of-level stars appear before they are checked, and three stars are stored
			// for the level.
			Goal();
			Assert.Equal("2000/ 2000", Text("LabelScore"));
			Goal();
			Assert.IsType<EndOfLevelSuccessPlayerState>(State);
			Assert.True(Active("PanelEndOfLevel"));
			Assert.False(Active("PanelHud"));
			Assert.Equal("3000", Text("EolScore"));
			Assert.True(Active("EolNextButton"));
			Run("wait 2");
			Assert.True(Active("EolStars/Star3/spriteActive"));
			Assert.False(Active("EolStars/Star4/spriteActive"));
			Assert.True(Active("EolHighScore"));
			Assert.Equal(3, GameMgr.Instance.Score.GetScorePlace(PlaceSwitcher.Instance.CurrentPlace.CurrentLevel).Stars);
		}

		[Fact]
		public void AHudStarLostAndRestartedWhileFallingShowsInPlaceAtTheNextGoal()
		{
			Play(1, "First");
			Goal();
			Shoot();
			// The 8.1 s wait lets the missed shot play out, and the log shows that sound ID_07
			// played. The restart that follows must not leave star 3's sprite displaced, so it has
			// to sit at its OriginalPosition after the next goal.
			Run("wait 8.1");
			Assert.True(Logged("Audio Play ID_07"));
			Run("click buttonMenu", "click buttonRestart");
			Goal();
			var star = Obj("HudStars/Star3").GetComponent<GuiStar>();
			Assert.True(HudStar(3));
			Assert.Equal(star.OriginalPosition, star.SpriteActive.transform.localPosition);
		}

		[Fact]
		public void FewerThanThreeStarsEndsTheLevelFailedWithoutNext()
		{
			Play(1, "First");
			Goal();
			Goal();
			Assert.IsType<MinigamePlayerState>(State);
			// Two goals and a miss give only 2 in rating, which ends the level as failed with no
			// Next button and no info panel.
			Miss();
			Assert.IsType<EndOfLevelFailedPlayerState>(State);
			Assert.True(Active("PanelEndOfLevel"));
			Assert.False(Active("EolNextButton"));
			Assert.False(Active("EolInfo"));
			Assert.Equal("2000", Text("EolScore"));
			Assert.Equal(2, Character.LevelInfo.TotalRatingMade);

			// Restarting clears the attempts and stays on level 1, but the best figure keeps the
			// 2000 just reached.
			Run("click EolRestartButton");
			Assert.IsType<MinigamePlayerState>(State);
			Assert.Equal(0, Character.LevelInfo.AttemptsMade);
			Assert.Equal("0/ 2000", Text("LabelScore"));
			Assert.Equal("LEVEL 1", Text("LabelLevel"));
		}

		[Fact]
		public void NextGoesToTheFollowingLevelAndLevelsBackToTheGrid()
		{
			Play(1, "First");
			Goal();
			Goal();
			Goal();
			// Next moves to level index 1, shown as "LEVEL 2", with its own best starting at 0.
			Run("click EolNextButton");
			Assert.IsType<MinigamePlayerState>(State);
			Assert.Equal(1, PlaceSwitcher.Instance.CurrentPlace.CurrentLevelIndex);
			Assert.Equal("LEVEL 2", Text("LabelLevel"));
			Assert.Equal("0/ 0", Text("LabelScore"));
			Assert.True(Active("PanelHud"));

			Miss();
			Miss();
			Miss();
			Assert.IsType<EndOfLevelFailedPlayerState>(State);
			Run("wait 1.5");
			Assert.False(Active("EolStars/Star1/spriteActive"));
			// In the level grid, level 2 can be entered because level 1 was passed, while level 3
			// stays locked because level 2 failed.
			Run("click EolLevelsButton");
			Assert.IsType<ChooseLevelPlayerState>(State);
			Assert.True(Active("NGUILevel2/Lock/EnterIcon"));
			Assert.True(Active("NGUILevel3/Lock/LockIcon"));
		}
	}
}

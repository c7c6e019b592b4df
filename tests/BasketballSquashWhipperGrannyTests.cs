/*
 * Plays the basketball, squash, whipper and granny places through scripted commands and checks
 * scores, target counters, end-of-level states and breakables. Each test calls Play with a number
 * and a level name, and sometimes a level number, then calls Shoot. It feeds trigger, collision
 * and timing commands to Run and asserts on HUD labels, Points, State and scene objects. Scored
 * reads the ball controller that PlaceSwitcher holds at the moment of the read, so a check after a
 * second Shoot sees that attempt's scoring state.
 */
using Assets.Scripts.FSM.Player;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	public class BasketballSquashWhipperGrannyTests
	{
		/// <summary>
		/// Scored is computed on each read and never cached, so each assertion sees the scoring
		/// state left by the Run commands just before it.
		/// </summary>
		private static bool Scored { get { return PlaceSwitcher.Instance.BallController.ScoringInfo.Scored(); } }

		[Fact]
		public void BallStayingInTheBasketOverTwoSecondsScoresAndCompletesTheLevel()
		{
			Play(2, "Third");
			Assert.Equal("BasketballPlace", PlaceSwitcher.Instance.CurrentPlace.name);
			Assert.Equal("1 target left", Text("LabelAdditionalLevelInfo"));
			Shoot();
			// The ball enters, stays inside past two seconds, and only then raises a stay event;
			// the trailing short wait runs before the counter is read.
			Run("enter Basket1", "wait 2.1", "stay Basket1", "wait 0.1");
			Assert.Equal("0 targets left", Text("LabelAdditionalLevelInfo"));
			Assert.Equal(2800f, Points);
			// Scoring and the level's end are separate steps: the end state is reached only after
			// this further wait.
			Run("wait 2.5");
			Assert.IsType<EndOfLevelSuccessPlayerState>(State);
			Assert.Equal("2800", Text("EolScore"));
			Assert.True(Active("EolNextButton"));
		}

		[Fact]
		public void BasketScoresOnlyOnceTheBallHasStayedTwoSeconds()
		{
			Play(2, "Third");
			Shoot();
			// Traced: 1.5 s inside and a stay does not score; a second stay with no time added
			// still does not, so stay events alone never count; 0.6 s more brings the time inside
			// to 2.1 s, and the next stay scores.
			Run("enter Basket1", "wait 1.5", "stay Basket1");
			Assert.False(Scored);
			Run("stay Basket1");
			Assert.False(Scored);
			Run("wait 0.6", "stay Basket1");
			Assert.True(Scored);
		}

		[Fact]
		public void LevelEndsOnlyWhenEveryTargetIsTriggered()
		{
			// The extra argument picks a level that has two targets, as the next assertion
			// confirms.
			Play(2, "Third", 2);
			Assert.Equal("2 targets left", Text("LabelAdditionalLevelInfo"));

			Shoot();
			// A hit followed by a break in the same attempt scores the backboard as a target.
			Run("hit Backboard2", "break Backboard2", "wait 0.1");
			Assert.True(Scored);
			Assert.Equal("1 target left", Text("LabelAdditionalLevelInfo"));
			Run("wait 2.5");
			// With one target still left, the game stays in the minigame after the wait, where the
			// single-target level ended.
			Assert.IsType<MinigamePlayerState>(State);

			Shoot();
			Run("enter Basket2", "wait 2.1", "stay Basket2", "wait 2.5");
			Assert.Equal("0 targets left", Text("LabelAdditionalLevelInfo"));
			Assert.IsType<EndOfLevelSuccessPlayerState>(State);
		}

		[Fact]
		public void ABreakWithoutTheBallScoresNothingThoughTheBallTouchedTheTargetInAnEarlierAttempt()
		{
			Play(2, "Third", 2);
			Shoot();
			// The first attempt touches the backboard, then the 10.5 s wait ends that attempt
			// without a score.
			Run("hit Backboard2", "wait 10.5");
			Shoot();
			// The second attempt breaks the backboard without touching it, so the earlier touch is
			// not carried over.
			Run("break Backboard2", "wait 0.1");
			Assert.False(Scored);
			// The counter still drops for the broken target even though nothing was scored.
			Assert.Equal("1 target left", Text("LabelAdditionalLevelInfo"));
			Run("wait 10.5");
			Assert.Equal(0f, Points);
		}

		[Fact]
		public void SquashAllowsOneBounceBetweenWallEntriesAndEndsTheAttemptOnTheSecond()
		{
			Play(2, "Second");
			Assert.Equal("SquashPlace", PlaceSwitcher.Instance.CurrentPlace.name);
			Shoot();
			// Entry, bounce, entry, bounce, entry: one floor bounce between wall entries keeps the
			// attempt alive, and it scores.
			Run("enter SquashWall", "hit SquashFloor", "enter SquashWall", "hit SquashFloor", "enter SquashWall");
			Assert.True(Scored);
			Run("wait 2.5");

			Shoot();
			// Two bounces in a row end the attempt, so no new ball is ready.
			Run("enter SquashWall", "hit SquashFloor", "hit SquashFloor");
			Assert.False(PlaceSwitcher.Instance.BallReady);
			// Wall entries after the attempt has ended add nothing: the points stay at 1000 after
			// two attempts.
			Run("enter SquashWall", "enter SquashWall", "wait 2.5");
			Assert.Equal(1000f, Points);
			Assert.Equal(2, Character.LevelInfo.AttemptsMade);

			Shoot();
			// Three entries with no bounce score again, raising the total from 1000 to 2000.
			Run("enter SquashWall", "enter SquashWall", "enter SquashWall", "wait 2.5");
			Assert.Equal(2000f, Points);
		}

		[Fact]
		public void WhipperGoalScoresAndTheWallAndHayBaleTouchTheBall()
		{
			Play(4, "First");
			Assert.Equal("WhipperPlace", PlaceSwitcher.Instance.CurrentPlace.name);
			Shoot();
			var ball = PlaceSwitcher.Instance.BallController;
			// The speed is captured right after the shot, before any contact.
			var speed = ball.rigidbody.velocity.magnitude;
			Run("hit HayBale1", "hit WhipperWall1");
			// After the hay bale and wall hits the speed is half the starting speed, compared to
			// three decimals, and the ball's wall parameter is set to 1.
			Assert.Equal(speed * 0.5f, ball.rigidbody.velocity.magnitude, 3);
			Assert.Equal(1f, ball.ScoringInfo.GetParam("wall"));
			Run("enter WhipperGoal", "wait 2.5");
			Assert.Equal(1000f, Points);
		}

		[Fact]
		public void BallHittingGrannyWakesHerAndForceFailsTheLevelWithHerVideo()
		{
			Play(4, "Second");
			Assert.Equal("GrannyPlace", PlaceSwitcher.Instance.CurrentPlace.name);
			Shoot();
			// Breaking the flower pot counts as a target.
			Run("hit FlowerPot1", "break FlowerPot1", "wait 0.1");
			Assert.Equal("1 target left", Text("LabelAdditionalLevelInfo"));
			Run("hit Granny", "wait 0.1");
			Assert.True(Obj("Granny").GetComponent<Animator>().GetBool("wake"));
			// Waking the granny plays a sound, which is checked through the log.
			Assert.True(Logged("Audio Play ID_49"));
			Assert.IsType<EndOfLevelForceFailedPlayerState>(State);
			// The granny's video starts only after the wait, and a forced fail offers no
			// next-level button.
			Run("wait 2.5");
			Assert.True(Logged("Movie badboy02.mp4"));
			Assert.True(Active("PanelEndOfLevel"));
			Assert.False(Active("EolNextButton"));
		}

		[Fact]
		public void BreakingTheWindowForceFailsTheLevelWithItsVideo()
		{
			Play(4, "Second");
			Shoot();
			Run("enter GrannyWindow", "wait 0.1");
			// Entering the window swaps the frame's texture to the broken one at once.
			Assert.Equal("window_broken", Obj("GrannyWindowFrame").renderer.material.GetTexture("_MainTex").name);
			Assert.IsType<EndOfLevelForceFailedPlayerState>(State);
			Run("wait 2.5");
			Assert.True(Logged("Movie badboy01.mp4"));
			Assert.False(Logged("Movie badboy02.mp4"));
			Assert.True(Active("PanelEndOfLevel"));
			// Once the end panel shows, the frame's texture is back to the whole window.
			Assert.Equal("window", Obj("GrannyWindowFrame").renderer.material.GetTexture("_MainTex").name);
		}

		[Fact]
		public void BreakablesBreakOnAHardHitAndComeBackWhenTheLevelStartsAgain()
		{
			Play(4, "First");
			var whole = Obj("Crate1Whole");
			Shoot();
			// The trailing number is the hit's strength: at 5 the crate stays whole and visible,
			// yet its collider is already off.
			Run("hit Crate1Whole 5");
			Assert.True(whole.renderer.enabled);
			Assert.False(whole.collider.enabled);

			// Restarting from the menu turns the crate's collider back on.
			Run("click buttonMenu", "click buttonRestart", "wait 0.2");
			Assert.True(whole.collider.enabled);
			Shoot();
			// A strength of 8 breaks the crate, hides the whole model and spawns a broken copy
			// under Crate1.
			Run("hit Crate1Whole 8", "wait 0.1");
			var broken = Obj("Crate1/WhipperPlaceBroken(Clone)");
			var piece = Obj("Crate1/WhipperPlaceBroken(Clone)/Piece2").transform;
			var at = piece.position;
			Assert.False(whole.renderer.enabled);
			Assert.False(whole.collider.enabled);
			Assert.True(broken.activeInHierarchy);
			Assert.False(piece.rigidbody.isKinematic);
			// A piece is moved up one unit so the restart can be shown to put it back.
			piece.position += Vector3.up;

			Run("click buttonMenu", "click buttonRestart", "wait 0.2");
			Assert.True(whole.activeInHierarchy && whole.renderer.enabled && whole.collider.enabled);
			Assert.False(broken.activeInHierarchy);
			// After the restart the piece is back where it broke and is kinematic again, while the
			// broken copy is inactive.
			Assert.Equal(at, piece.position);
			Assert.True(piece.rigidbody.isKinematic);
		}
	}
}

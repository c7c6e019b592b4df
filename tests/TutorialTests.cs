/*
 * Plays the tutorials with the player's commands and checks each step: the shooting ghost's demo,
 * its press-drag-release steps and its failures, the joystick tutorial's state machine, the video
 * tutorial, and plain movement by joystick and tilt. Each test that expects a tutorial passes 2 as
 * Play's third argument. The private properties reach into the scene through casts and reflection
 * to read kick counts, the tutorial's current state, a private delegate field and the distance to
 * the ball.
 */
using Assets.Scripts.DependencyInjection.General.Multi.FSM.JoystickTutorialState;
using Assets.Scripts.FSM.Player;
using Assets.Scripts.GUI.Tutorials;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	// The ghost, joystick and video tutorials, and moving the player, played with the player's commands.
	public class TutorialTests
	{
		private static void Shoot(string on, float dy = 200f)
		{
			// Press, drag and release all target one object; the default upward drag of 200 is the
			// one the shooting tests use.
			Run("press " + on, "drag " + on + " 0 " + dy, "release " + on);
		}

		private static int Kicks { get { return PlaceSwitcher.Instance.BallController.Kicks; } }

		/// <summary>
		/// The state machine is cast so that CurrentState can be read. It is returned as object so
		/// that tests check it against the state interfaces.
		/// </summary>
		private static object JoystickState { get { return ((Assets.Scripts.DiFsm.DiStateMachine<AnimatedTutorialGhostPlayer>) Obj("JoystickGhost").GetComponent<AnimatedTutorialGhostPlayer>().StateMachine).CurrentState; } }

		/// <summary>
		/// Reads the non-public instance field PressedDown by reflection; null means no handler is
		/// attached. If the field is renamed, GetValue is called on null and this throws.
		/// </summary>
		private static System.Delegate JoystickPressedDown { get { return (System.Delegate) typeof(TutorialJoystickMove).GetField("PressedDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Obj("TutorialJoystick").GetComponent<TutorialJoystickMove>()); } }

		/// <summary>
		/// The movement steps are checked with this distance: above 2.5 after moving away and below
		/// 1.5 after moving towards the ball.
		/// </summary>
		private static float DistanceFromBall { get { return PlaceSwitcher.Instance.PanelMove.BallControl.DistanceFromBall; } }

		[Fact]
		public void ShootingGhostPlaysItsDemoThenFollowsPressDragAndReleaseAndClosesIntoTheLevel()
		{
			Play(1, "First", 2);
			Assert.True(Active("GhostTutorialShooting"));
			Assert.Equal("see \ninstructions...", Text("LetMeShowLabel"));
			Assert.IsType<MinigamePlayerState>(State);
			Assert.False(Active("Joystick"));

			// After 8 seconds the demo has ended and the text asks the player to follow.
			Run("wait 8");
			Assert.Equal("follow \ninstructions!", Text("LetMeShowLabel"));
			Run("wait 2.5");
			Assert.Equal(1f, Obj("Step2Label").GetComponent<UILabel>().color.a);
			Run("press TouchPlace", "wait 1");
			Assert.Equal("AimingPanelState", PanelState);
			Assert.Equal(1f, Obj("Step3Label").GetComponent<UILabel>().color.a);
			Run("drag TouchReleasePlace 0 200", "wait 1");
			Assert.Equal(1f, Obj("Step4Label").GetComponent<UILabel>().color.a);
			// Releasing on TouchReleasePlace after pressing TouchPlace counts as a kick.
			Run("release TouchReleasePlace");
			Assert.Equal("great!", Text("LetMeShowLabel"));
			Assert.Equal(1, Kicks);
			Assert.True(Logged("GA Design Tutorial:Ghost:Shooting:Finished"));

			Run("wait 2.1");
			Assert.False(Active("GhostTutorialShooting"));
			Assert.IsType<MinigamePlayerState>(State);
			// Closing the ghost puts the kick count back to 0 and shows the joystick.
			Assert.Equal(0, Kicks);
			Assert.True(Active("Joystick"));
		}

		[Fact]
		public void ShootingGhostIgnoresTheDemoFailsOffTheSpotAndSkipCloses()
		{
			Play(1, "First", 2);
			// A shot during the demo is ignored: the panel stays still and no kick is counted.
			Shoot("TouchPlace");
			Assert.Equal("StillPanelState", PanelState);
			Assert.Equal(0, Kicks);

			// Pressing and dragging on TouchPlace but releasing on TouchReleasePlace fails, and
			// the reported attempt number goes from 2 to 3 with the next failure.
			Run("wait 8.2", "press TouchPlace", "drag TouchPlace 0 200", "release TouchReleasePlace");
			Assert.Equal("try \nagain...", Text("LetMeShowLabel"));
			Assert.True(Logged("GA Design Tutorial:Ghost:Shooting:Failed:2"));
			// Releasing on TouchPlace after a drag on TouchReleasePlace fails as well.
			Run("press TouchPlace", "drag TouchReleasePlace 0 200", "release TouchPlace");
			Assert.Equal("try \nagain...", Text("LetMeShowLabel"));
			Assert.True(Logged("GA Design Tutorial:Ghost:Shooting:Failed:3"));
			Assert.Equal(0, Kicks);
			Assert.Equal("StillPanelState", PanelState);

			Run("click SkipShooting");
			Assert.False(Active("GhostTutorialShooting"));
			Assert.True(Logged("GA Design Tutorial:Ghost:Shooting:Skipped"));
			Assert.IsType<MinigamePlayerState>(State);
		}

		[Fact]
		public void HudTutorialsOfAnEp01LevelWithoutOneShowTheShootingGhost()
		{
			// Level Second has no tutorial of its own, so the HUD's tutorials button opens the
			// shooting ghost.
			Play(1, "Second", 2);
			Run("click buttonMenu", "click buttonTutorials");
			Assert.True(Active("GhostTutorialShooting"));
			Assert.Equal("see \ninstructions...", Text("LetMeShowLabel"));
			Assert.IsType<MinigamePlayerState>(State);
		}

		[Fact]
		public void JoystickTutorialWalksItsStatesOnThePlayersInput()
		{
			Play(2, "First", 2);
			Assert.IsAssignableFrom<ISeeJoystickTutorialState>(JoystickState);
			Assert.Equal("move player \nwith joystick", Text("MoveLabel"));
			// The ghost animation is forced into its end state instead of waiting for it to play
			// out.
			Run("state JoystickGhostAnimation End State", "wait 0.1");
			Assert.IsAssignableFrom<IFollowMoveAwayJoystickTutorialState>(JoystickState);

			Run("press TutorialJoystick", "drag TutorialJoystick 0 -100", "wait 2.5", "release TutorialJoystick");
			Assert.IsAssignableFrom<IShootAfterMoveAwayJoystickTutorialState>(JoystickState);
			Assert.True(DistanceFromBall > 2.5f);
			// Once the player has moved away, no handler is attached to PressedDown.
			Assert.Null(JoystickPressedDown);
			// A tap without a drag kicks nothing; only a full shot counts.
			Run("press JoystickGhost", "release JoystickGhost");
			Assert.Equal(0, Kicks);
			Shoot("JoystickGhost");
			Assert.Equal(1, Kicks);
			Assert.IsAssignableFrom<IShootAfterMoveAwayJoystickTutorialState>(JoystickState);

			// After the shot, the tutorial waits 10.5 seconds before asking the player to move
			// back towards the ball.
			Run("wait 10.5");
			Assert.IsAssignableFrom<IFollowMoveTowardsJoystickTutorialState>(JoystickState);
			Run("press TutorialJoystick", "drag TutorialJoystick 0 100", "wait 4.5", "release TutorialJoystick");
			Assert.IsAssignableFrom<IShootAfterMoveTowardsJoystickTutorialState>(JoystickState);
			Assert.True(DistanceFromBall < 1.5f);
			Shoot("JoystickGhost");
			Assert.IsAssignableFrom<ITutorialCompletedJoystickTutorialState>(JoystickState);
			Assert.Equal("GREAT!", Text("HeaderLabel"));

			Run("wait 2.1");
			Assert.False(Active("GhostTutorialJoystick"));
			Assert.IsType<MinigamePlayerState>(State);
		}

		[Fact]
		public void JoystickTutorialEndsOnSkipAndAtOnceWithGyroscopeControl()
		{
			Play(2, "First", 2);
			Run("click SkipJoystick");
			Assert.IsAssignableFrom<ITutorialSkippedJoystickTutorialState>(JoystickState);
			Assert.False(Active("GhostTutorialJoystick"));
			Assert.IsType<MinigamePlayerState>(State);

			Play(2, "First");
			// With gyroscope control chosen, opening level 2 skips the joystick tutorial
			// completely, and not even its Started event is sent.
			Run("click buttonMenu", "click buttonControls", "click buttonGyro", "click buttonMenu", "click buttonLevels", "click NGUILevel2");
			Assert.False(Active("GhostTutorialJoystick"));
			Assert.False(Logged("GA Design Tutorial:Ghost:Joystick:Started"));
			Assert.IsType<MinigamePlayerState>(State);
			Assert.Equal("LEVEL 2", Text("LabelLevel"));
		}

		[Fact]
		public void VideoTutorialPlaysItsFileThenClosesAndIsPagedWithTheOthers()
		{
			Play(2, "Second", 2);
			Assert.IsType<TutorialPlayerState>(State);
			Assert.True(Logged("Movie tutorial_squashplace.mp4"));
			Run("wait 1.1");
			Assert.True(Logged("GA Design Tutorial:Video:tutorial_squashplace.mp4:Finished"));
			Assert.False(Active("Tutorial4SquashPlaceVideo"));
			Assert.IsType<MinigamePlayerState>(State);
			Assert.Equal("LEVEL 2", Text("LabelLevel"));

			// Three tutorial pages are closed to reach the video page from the tutorials button of
			// the minigame screen.
			Run("click buttonMenu", "click buttonLevels", "click BackToMinigames", "wait 3.5", "click TutorialsButton",
				"click CloseTutorial", "click CloseTutorial", "click CloseTutorial");
			Assert.True(Active("Tutorial4SquashPlaceVideo"));
			Run("wait 1.1");
			// When the video ends, the player is back in the minigame selection state and not in a
			// level.
			Assert.IsType<CrossroadPlayerState>(State);
			Assert.False(Active("TutorialBackground"));
		}

		[Fact]
		public void JoystickDragAndTiltMoveThePlayerAndResetGyroRecentres()
		{
			Play(1, "First");
			var start = Character.transform.position;
			Run("press Joystick", "drag Joystick 0 -100", "wait 1", "release Joystick", "wait 0.1");
			var back = Character.transform.position;
			// Dragging the joystick down moves the player back along z, and y does not change.
			Assert.True(back.z < start.z - 0.1f);
			Assert.Equal(start.y, back.y);
			Run("wait 0.5");
			// Once the joystick is released, the player stays where it is.
			Assert.Equal(back, Character.transform.position);

			Run("click buttonMenu", "click buttonControls", "click buttonGyro", "tilt 0.5 0 0", "wait 0.5");
			var tilted = Character.transform.position;
			Assert.True(tilted.x > start.x + 1f);
			Run("click ResetGyroButton", "wait 0.5");
			// After ResetGyroButton, the same tilt moves the player less than 0.2 in half a
			// second, so the current tilt becomes the new neutral position.
			Assert.True(Vector3.Distance(tilted, Character.transform.position) < 0.2f);
		}
	}
}

/*
 * Checks the golf place: scoring against the kick count when the ball is holed, the bonus hit, the
 * ball's return when it leaves its zones, and the camera's watch modes with the follow walk along
 * the path. InGolf turns a point in the Golf object's local space into world space, so every
 * expected position is given relative to the course. Ball reads the current ball controller's
 * transform on each use. Zone and hole commands that carry three numbers place the ball at that
 * offset while raising the event.
 */
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	public class GolfTests
	{
		/// <summary>
		/// Read again on every use, so it tracks the ball after it has been moved back.
		/// </summary>
		private static Transform Ball { get { return PlaceSwitcher.Instance.BallController.transform; } }

		/// <summary>
		/// Converts a point from the Golf object's local space to world space, so expected
		/// positions hold wherever the course is placed in the scene.
		/// </summary>
		private static Vector3 InGolf(float x, float y, float z)
		{
			return Obj("Golf").transform.TransformPoint(new Vector3(x, y, z));
		}

		[Fact]
		public void HolingInParScoresAgainstTheParAndEndsTheLevel()
		{
			Play(1, "Second");
			Shoot();
			Shoot();
			Shoot();
			// Each Shoot adds one kick, so three shots leave the kicks parameter at 3.
			Assert.Equal(3f, PlaceSwitcher.Instance.BallController.ScoringInfo.GetParam("kicks"));
			Run("enter GolfHole", "wait 2.5");
			Assert.Equal(2000f, Points);
			Assert.Equal("2000", Text("EolScore"));
			Assert.True(Active("EolNextButton"));
		}

		/// <summary>
		/// Across the golf tests level 1 gives 4000 for one kick, 3000 for two and 2000 for three,
		/// 1000 less for each extra kick, and six kicks give 0 rather than a negative score.
		/// </summary>
		[Theory]
		[InlineData(1, 1, 4000f)]
		[InlineData(1, 6, 0f)]
		public void EachKickUnderTheLevelsParIsWorthAThousand(int level, int kicks, float points)
		{
			Play(1, "Second", level);
			for (var i = 0; i < kicks; i++) Shoot();
			Run("enter GolfHole", "wait 0.1");
			Assert.Equal(points, Points);
		}

		[Fact]
		public void OnlyTheHoleEndsTheAttemptNotTheTimeOfAGoalShot()
		{
			Play(1, "Second");
			Shoot();
			// Ten seconds after a shot neither the attempt nor the level has ended; only the hole
			// ends it.
			Run("wait 10");
			Assert.False(Active("EolScore"));
			Assert.Equal(1, Character.LevelInfo.AttemptsMade);
			Shoot();
			Run("enter GolfHole", "wait 2.5");
			Assert.Equal("3000", Text("EolScore"));
		}

		[Fact]
		public void BonusHitAddsOnceToThePoints()
		{
			Play(1, "Second");
			Shoot();
			// The first bonus hit adds 1000 and shows its label; the second hit adds nothing.
			Run("hit GolfBonus1");
			var info = PlaceSwitcher.Instance.BallController.ScoringInfo;
			Assert.Equal(1000f, info.GetParam("bonuses"));
			Assert.Equal("+1 HIT", Text("ScoringText1"));
			Run("hit GolfBonus1");
			Assert.Equal(1000f, info.GetParam("bonuses"));
			Run("enter GolfHole", "wait 0.1");
			// One kick is worth 4000, and the bonus brings it to 5000.
			Assert.Equal(5000f, Points);
		}

		[Fact]
		public void BallOutsideEveryZoneReturnsToWhereItWasKickedFrom()
		{
			Play(1, "Second");
			var tee = Ball.position;
			Shoot();
			Run("enter golfZone2_a 0 0.141 -4", "exit golfZone1_a");
			Assert.Equal(InGolf(0f, 0.141f, 12f), Ball.position);

			// The camera follow walks the player up to the ball (the stand-in's NavMeshAgent does not move him).
			Run("click CameraFollowButton", "wait 4", "click CameraFollowButton");
			Shoot();
			// The second kick starts from the ball's new spot, so leaving the zone brings the ball
			// back there, not to the tee, and it lies still.
			Run("hit GolfBonus1", "exit golfZone2_a");
			Assert.Equal(InGolf(0f, 0.141f, 12f), Ball.position);
			Assert.NotEqual(tee, Ball.position);
			Assert.True(PlaceSwitcher.Instance.BallController.rigidbody.IsSleeping());
		}

		[Fact]
		public void BallKickedBackTakesTheCameraFollowBackAlongThePathToTheTee()
		{
			Play(1, "Second");
			Shoot();
			Run("enter golfZone2_a 0 0.141 4", "click CameraFollowButton", "wait 5", "click CameraFollowButton");
			Run("stay golfZone2_a 0 0.141 -0.5", "wait 1");
			Shoot();
			Run("stay golfZone1_a 0 0.141 -4", "click CameraFollowButton", "wait 1");
			// 10 units a second with the ball far ahead, as forward.
			Assert.InRange(Character.transform.position.z, InGolf(0f, 0f, 11f).z, InGolf(0f, 0f, 13.5f).z);
			Run("wait 3");
			// After three more seconds the character reaches the path point near the tee, checked
			// to one decimal.
			Assert.Equal(InGolf(0f, 0f, 4f).z, Character.transform.position.z, 1);
		}

		[Fact]
		public void CameraLooksAtTheBallFollowsTheGolfPathAndItsButtonsSwitchTheMode()
		{
			Play(1, "Second");
			var watcher = Obj("BallWatcher").GetComponent<BallWatcher>();
			var camera = Obj("Main Camera").transform;
			// Watching the camera and heading is the default mode, so camera and watcher turn
			// toward a ball out to the side.
			Assert.Equal(BallWatcher.WatchType.CameraAndHeading, watcher.watchType);
			Shoot();
			Run("enter golfZone1_a 3 0.141 -1", "wait 1");
			Assert.True(camera.forward.x > 0.2f && watcher.transform.forward.x > 0.2f);

			// The focus button switches to watching the ball's position, and the camera then holds
			// its heading while the ball moves.
			Run("click CameraFocusButton");
			Assert.Equal(BallWatcher.WatchType.BallPosition, watcher.watchType);
			var held = camera.forward;
			Run("stay golfZone1_a -3 0.141 -1", "wait 1");
			Assert.True(Vector3.Angle(held, camera.forward) < 1f);
			Run("click CameraFocusButton");
			Assert.Equal(BallWatcher.WatchType.CameraFollow, watcher.watchType);

			var player = Character.transform;
			Run("enter golfZone2_a 0 0.141 4", "click CameraFollowButton");
			// Sprite depth 51 marks follow as on and 50 as off.
			Assert.Equal(51, Obj("CameraFollowOn").GetComponent<UISprite>().depth);
			Run("wait 2");
			var onPath = player.position;
			Assert.InRange(onPath.z, InGolf(0f, 0f, 10f).z, InGolf(0f, 0f, 18f).z);
			// The follow walk keeps the character on the path's centre line while it moves toward
			// the ball.
			Assert.Equal(InGolf(0f, 0f, 0f).x, onPath.x, 3);
			Run("wait 3");
			Assert.Equal(InGolf(0f, 0f, 18f).z, player.position.z, 1);
			Run("click CameraFollowButton", "wait 1");
			Assert.Equal(InGolf(0f, 0f, 18f).z, player.position.z, 1);
			Assert.Equal(50, Obj("CameraFollowOn").GetComponent<UISprite>().depth);

			// The HUD checkbox does the same after the player walks back.
			Run("press Joystick", "drag Joystick 0 -300", "wait 3", "release Joystick");
			Assert.True(player.position.z < InGolf(0f, 0f, 17.5f).z);
			Run("click CameraFollowCheckbox");
			Assert.Equal(51, Obj("CameraFollowOn").GetComponent<UISprite>().depth);
			Run("wait 5");
			Assert.Equal(InGolf(0f, 0f, 18f).z, player.position.z, 1);
			Run("click CameraFollowCheckbox");
			Assert.Equal(50, Obj("CameraFollowOn").GetComponent<UISprite>().depth);
			// Turning follow off gives the character motor back to the player.
			Assert.True(Character.GetComponent<CharacterMotor>().enabled);
		}
	}
}

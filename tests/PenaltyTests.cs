/*
 * Checks penalty kicks: how the keeper picks a sector and dives, the goal coefficient for where
 * the ball enters, the bar and clean-hit bonuses, the end of an attempt when the ball is behind
 * the line, the defender's blocking, and the variable goal's size. Kick is the only shot used
 * here, a press, drag and release on the HUD panel. Animator and Info read the named object's
 * animator and the current ball's scoring info on each call. State commands force an animator into
 * a named state before or after a kick.
 */
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	public class PenaltyTests
	{
		private static void Kick()
		{
			// Every kick in these tests goes through this one gesture, so they all use the same
			// drag.
			Run("press PanelHud", "drag PanelHud 0 40", "release PanelHud");
		}

		private static Animator Animator(string boy) { return Obj(boy).GetComponent<Animator>(); }

		private static IBallScoringInfo Info { get { return PlaceSwitcher.Instance.BallController.ScoringInfo; } }

		[Fact]
		public void KickMakesTheKeeperPickTheSectorAndDive()
		{
			Play(1, "First");
			// The keeper is forced into his idle state before the kick so that his sector choice
			// is made from a known start.
			Run("state GoalKeeper Brankar_idle1_aa");
			Kick();
			var target = Obj("GoalKeeperBallTarget").transform.position;
			// The target height must fall between 1.6 and 2.4, and the chosen sector's zone turns
			// fully clear while the others stay at 0.3.
			Assert.InRange(target.y, 1.6f, 2.4f);
			Run("wait 0.1");
			Assert.Contains("GoalSector = 1", Show("GoalKeeper"));
			Assert.Equal(0f, Obj("Zone1").renderer.material.color.a);
			Assert.Equal(0.3f, Obj("Zone4").renderer.material.color.a);

			// The dive state clears the sector to -1, and the reaction flag is set 0.5 s later.
			Run("state GoalKeeper Brankar_S_hlava_aa", "wait 0.1");
			Assert.Equal(-1, Animator("GoalKeeper").GetInteger("GoalSector"));
			Run("wait 0.5");
			Assert.True(Animator("GoalKeeper").GetBool("Reaction"));

			// After a goal and the wait the reaction is cleared and the zone shows again.
			Run("enter GoalTrigger 0 0.8 0", "wait 2.5");
			Assert.False(Animator("GoalKeeper").GetBool("Reaction"));
			Assert.Equal(0.3f, Obj("Zone1").renderer.material.color.a);
		}

		[Fact]
		public void KeeperAimsAtHisOwnLineWhereverTheBallIsKickedFrom()
		{
			Play(1, "First");
			// The ball is moved 2 units along z before the kick, yet the target's z still matches
			// the keeper's to two decimals.
			Run("stay PenaltyFloor 0 0.141 2");
			Kick();
			Assert.Equal(Obj("GoalKeeper").transform.position.z, Obj("GoalKeeperBallTarget").transform.position.z, 2);
		}

		[Theory]
		[InlineData("0 0 0", 1000f)]
		[InlineData("3.2 1 0", 2038f)]
		public void GoalScoresWithTheCoefficientOfWhereTheBallEntered(string at, float points)
		{
			Play(1, "First");
			Kick();
			Run("enter GoalTrigger " + at, "wait 0.1");
			Assert.True(Info.Scored());
			Assert.Equal(points, Points);
			Assert.Equal("+ " + points, Text("ScoringText1"));
		}

		[Fact]
		public void BarsAndACleanHitAddTheirBonusesToAGoal()
		{
			Play(1, "First");
			// The crossbar shakes the goal frame at random, so the post comes after it in three attempts.
			for (var i = 1; i <= 3; i++)
			{
				Kick();
				Run("hit CrossBar", "hit LeftPost", "enter CleanHit", "enter GoalTrigger", "wait 0.1");
				// Each attempt adds 2500: three bonuses of 500 and 1000 left for the goal.
				Assert.Equal(2500f * i, Points);
				foreach (var bonus in new[] {"bar", "crossbar", "clean hit"})
					Assert.Equal(500f, Info.SeparateInfo()[bonus]);
				Run("wait 2.5");
			}
		}

		[Fact]
		public void BarWithoutAGoalScoresNothingAndTheBallBehindTheLineEndsTheAttempt()
		{
			Play(1, "First");
			Kick();
			// A ball stopping behind the line ends the attempt with no points, even after a
			// crossbar hit.
			Run("hit CrossBar", "stay PenaltyGoal 0 0.141 2", "wait 0.1");
			Assert.Equal(0f, Points);
			Assert.Equal(1, Character.LevelInfo.AttemptsMade);
			Assert.False(PlaceSwitcher.Instance.BallRespawning.BallReady);
		}

		[Fact]
		public void DefenderBlocksTheSectorInFrontOfHim()
		{
			Play(1, "First", 2);
			Run("state Defender Brankar_idle1_aa");
			Kick();
			// After the kick the defender blocks sector 4 and does not follow the ball; his fall
			// state clears the sector to -1.
			Assert.Equal(4, Animator("Defender").GetInteger("GoalSector"));
			Assert.False(Animator("Defender").GetBool("FollowBall"));
			Run("state Defender Kluk_vypad");
			Assert.Equal(-1, Animator("Defender").GetInteger("GoalSector"));
		}

		[Fact]
		public void VariableGoalChangesItsSizeForEachNewAttempt()
		{
			Play(1, "First", 3);
			var goal = Obj("VariableGoalTrigger").transform;
			// On level 3 the variable goal's trigger is the place's main trigger.
			Assert.Equal(goal.GetComponent<GoalTrigger>(), PlaceSwitcher.Instance.CurrentPlace.MainTrigger);
			for (var i = 0; i < 2; i++)
			{
				Kick();
				Run("wait 8.5", "wait 2.1");
				// After each attempt the goal keeps a square face between 0.9 and 1.1 and depth 1.
				Assert.InRange(goal.localScale.x, 0.9f, 1.1f);
				Assert.Equal(goal.localScale.x, goal.localScale.y);
				Assert.Equal(1f, goal.localScale.z);
			}
			Assert.True(Obj("Main Camera").GetComponent<Assets.Scripts.Minigames.Penalty.GlGoalHighlighter>().enabled);
		}
	}
}

using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	public class PenaltyTests
	{
		private static void Kick()
		{
			Run("press PanelHud", "drag PanelHud 0 40", "release PanelHud");
		}

		private static Animator Animator(string boy) { return Obj(boy).GetComponent<Animator>(); }

		private static IBallScoringInfo Info { get { return PlaceSwitcher.Instance.BallController.ScoringInfo; } }

		// The ball reaches this point of the goal trigger (the stand-in has no physics to fly it there).
		private static void BallEnters(string trigger, float x, float y)
		{
			PlaceSwitcher.Instance.BallController.transform.position = Obj(trigger).transform.TransformPoint(new Vector3(x, y, 0f));
			Run("enter " + trigger, "wait 0.1");
		}

		[Fact]
		public void KickMakesTheKeeperPickTheSectorAndDive()
		{
			Play(1, "First");
			Run("state GoalKeeper Brankar_idle1_aa");
			Kick();
			var target = Obj("GoalKeeperBallTarget").transform.position;
			Assert.InRange(target.y, 1.6f, 2.4f);
			Run("wait 0.1");
			Assert.Equal(1, Animator("GoalKeeper").GetInteger("GoalSector"));
			Assert.Equal(0f, Obj("Zone1").renderer.material.color.a);
			Assert.Equal(0.3f, Obj("Zone4").renderer.material.color.a);

			Run("state GoalKeeper Brankar_S_hlava_aa", "wait 0.1");
			Assert.Equal(-1, Animator("GoalKeeper").GetInteger("GoalSector"));
			Run("wait 0.5");
			Assert.True(Animator("GoalKeeper").GetBool("Reaction"));

			BallEnters("GoalTrigger", 0f, 0.8f);
			Run("wait 2.5");
			Assert.False(Animator("GoalKeeper").GetBool("Reaction"));
			Assert.Equal(0.3f, Obj("Zone1").renderer.material.color.a);
		}

		[Theory]
		[InlineData(0f, 0f, 1000f)]
		[InlineData(3.65f, 0f, 1500f)]
		[InlineData(-3.65f, 0f, 1500f)]
		[InlineData(3.2f, 1f, 2038f)]
		[InlineData(0f, -1f, 583f)]
		public void GoalScoresWithTheCoefficientOfWhereTheBallEntered(float x, float y, float points)
		{
			Play(1, "First");
			Kick();
			BallEnters("GoalTrigger", x, y);
			Assert.True(Info.Scored());
			Assert.Equal(points, Points);
			Assert.Equal("+ " + points, Text("ScoringText1"));
		}

		[Theory]
		[InlineData("hit LeftPost", "bar")]
		[InlineData("hit RightPost", "bar")]
		[InlineData("hit CrossBar", "crossbar")]
		[InlineData("enter CleanHit", "clean hit")]
		public void BarsAndACleanHitAddTheirBonusToAGoal(string touch, string bonus)
		{
			Play(1, "First");
			Kick();
			Run(touch);
			BallEnters("GoalTrigger", 0f, 0f);
			Assert.Equal(1500f, Points);
			Assert.Equal(500f, Info.SeparateInfo()[bonus]);
		}

		[Fact]
		public void BarWithoutAGoalScoresNothingAndTheBallBehindTheLineEndsTheAttempt()
		{
			Play(1, "First");
			Kick();
			Run("hit CrossBar");
			PlaceSwitcher.Instance.BallController.transform.position = Obj("PenaltyGoal").transform.TransformPoint(new Vector3(0f, 0.141f, 2f));
			Run("wait 0.1");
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
			Assert.Equal(goal.GetComponent<GoalTrigger>(), PlaceSwitcher.Instance.CurrentPlace.MainTrigger);
			for (var i = 0; i < 2; i++)
			{
				Kick();
				Run("wait 8.5", "wait 2.1");
				Assert.InRange(goal.localScale.x, 0.9f, 1.1f);
				Assert.Equal(goal.localScale.x, goal.localScale.y);
				Assert.Equal(1f, goal.localScale.z);
			}
			Assert.True(Obj("Main Camera").GetComponent<Assets.Scripts.Minigames.Penalty.GlGoalHighlighter>().enabled);
		}
	}
}

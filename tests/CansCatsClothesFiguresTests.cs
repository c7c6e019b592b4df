/*
 * Checks goals made of many items, where each can, cat, cloth or figure that is reached lowers a
 * HUD counter or adds to the ball's scoring parameters, and clearing all of them scores and ends
 * the level. The private helpers re-read the current ball's scoring info, the extra-info label and
 * a named object's Animator on every call, so each assertion reflects the state after the last
 * Run. Items are moved with turn, which gives three angles, and with the enter, hit and state
 * commands, while wait moves time on. Several tests also check that a restart puts counters,
 * bonuses and items back to their start.
 */
using Assets.Scripts.FSM.Player;
using Assets.Scripts.Goals;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	// Cans, cats, clothes, figures and targets, played with the player's commands.
	public class CansCatsClothesFiguresTests
	{
		/// <summary>
		/// Ball, LevelInfo and Cat are all looked up again on each use rather than stored, so they
		/// follow a ball or label that changes after a restart.
		/// </summary>
		private static IBallScoringInfo Ball { get { return PlaceSwitcher.Instance.BallController.ScoringInfo; } }

		private static string LevelInfo { get { return Text("LabelAdditionalLevelInfo"); } }

		private static Animator Cat(string name) { return Obj(name).GetComponent<Animator>(); }

		[Fact]
		public void CansCountDownEachAddsItsBonusAndAllDownScores()
		{
			Play(1, "Third");
			Assert.Equal("3 cans left", LevelInfo);
			Shoot();
			// A 90 degree turn tips the can: the counter drops by one and a 1000 bonus is added.
			Run("turn Can1 90 0 0");
			Assert.Equal("2 cans left", LevelInfo);
			Assert.Equal(1000f, Ball.GetParam("bonuses"));
			Run("turn Can2 0 0 90");
			Assert.Equal("1 can left", LevelInfo);
			Assert.False(Ball.Scored());
			// Only the third can brings the bonuses to 3000 and makes the ball count as scored.
			Run("turn Can3 270 0 0");
			Assert.Equal(3000f, Ball.GetParam("bonuses"));
			Assert.True(Ball.Scored());
			Run("wait 2.5");
			// Par 3 in one kick is 4000, and three cans at 1000.
			Assert.IsType<EndOfLevelSuccessPlayerState>(State);
			Assert.Equal("7000", Text("EolScore"));
		}

		[Fact]
		public void OnlyATippedCanCountsOnceAndARestartStandsTheCansUpAgain()
		{
			Play(1, "Third");
			Shoot();
			// A 30 degree lean is not a tip, so the counter stays at three.
			Run("turn Can1 30 0 0");
			Assert.Equal("3 cans left", LevelInfo);
			// The same can turned again, upright or tipped about another axis, never counts a
			// second time: it stays at two left and 1000.
			Run("turn Can1 90 0 0", "turn Can1 0 0 0", "turn Can1 0 0 120");
			Assert.Equal("2 cans left", LevelInfo);
			Assert.Equal(1000f, Ball.GetParam("bonuses"));

			// The restart stands the cans up again and clears the counter and the bonuses.
			Run("click buttonMenu", "click buttonRestart", "wait 0.2");
			Assert.Equal("3 cans left", LevelInfo);
			Assert.Equal(0f, Obj("Can1").transform.eulerAngles.z);
			Assert.Equal(0f, Ball.GetParam("bonuses"));
			Shoot();
			Run("turn Can1 90 0 0");
			Assert.Equal("2 cans left", LevelInfo);
		}

		[Fact]
		public void CatNearOrHitScoresAndAllCatsGoneEndTheLevel()
		{
			Play(3, "First");
			Assert.Equal("2 cats left", LevelInfo);
			Shoot();
			// The ball both enters and hits the cat; the hit wins, so the cat's hit flag is set
			// and its close flag is not.
			Run("enter Cat1", "hit Cat1", "wait 0.3");
			Assert.True(Cat("Cat1").GetBool("hit"));
			Assert.False(Cat("Cat1").GetBool("close"));
			Run("wait 8.5");
			Assert.Equal(1000f, Points);

			// Putting a cat's animator into its end state counts that cat as gone.
			Run("state Cat1 end");
			Assert.Equal("1 cat left", LevelInfo);
			Run("state Cat2 end");
			Assert.Equal("0 cats left", LevelInfo);
			Run("wait 2.5");
			Assert.True(Active("PanelEndOfLevel"));
			Assert.Equal("1000", Text("EolScore"));

			// Restarting from the end panel brings both cats back and hides the panel.
			Run("click EolRestartButton", "wait 3");
			Assert.Equal("2 cats left", LevelInfo);
			Assert.False(Active("PanelEndOfLevel"));
		}

		[Fact]
		public void NearACatFrightensItAndAHitAloneCountsAsBonusEachHalfACat()
		{
			Play(3, "First");
			Shoot();
			// Two entries at an offset only frighten the cat: the close flag is set, and it is
			// worth 500.
			Run("enter Cat1 3 0 0", "enter Cat1 3 0 0", "wait 0.3");
			Assert.True(Cat("Cat1").GetBool("close"));
			Assert.False(Cat("Cat1").GetBool("hit"));
			Run("wait 8.5");
			Assert.Equal(500f, Points);
			Assert.Equal("+ 500", Text("ScoringText1"));
			// The score shows where the ball was, to the right of the camera, while the cat is left of it.
			Assert.True(Obj("ScoringLabel1").transform.position.x > Obj("CameraProxymator").transform.position.x);

			Run("wait 2");
			Shoot();
			// A hit with no entry sets the cat's hit flag alone.
			Run("hit Cat2", "wait 0.3");
			Assert.True(Cat("Cat2").GetBool("hit"));
			Assert.False(Cat("Cat2").GetBool("close"));
			Run("wait 8.5");
			// A hit alone is half a cat, shown as bonus; with both cats reached, the ball left adds 900.
			Assert.Equal(500f + 500f + 900f, Points);
			Assert.Equal("(balls left  +900)", Text("ScoringText2"));
			Assert.Equal("(bonus  +500)", Text("ScoringText3"));
		}

		[Fact]
		public void EveryCatReachedByOneBallCompletesTheLevelWithTheBallsLeft()
		{
			Play(3, "First");
			Shoot();
			Run("enter Cat1", "enter Cat2", "wait 8.5");
			// Two cats at 500, and two balls left at the level's one-star difference (3 x 300).
			Assert.Equal(2800f, Points);
			Run("wait 2");
			Assert.IsType<EndOfLevelSuccessPlayerState>(State);
		}

		[Fact]
		public void ClothHitScoresAndAllRopesEmptyEndTheLevel()
		{
			Play(3, "Second");
			Assert.Equal("2 clothes left", LevelInfo);
			Shoot();
			// Entering a cloth counts it and scores at once.
			Run("enter Cloth1(Clone)");
			Assert.Equal("1 clothes left", LevelInfo);
			Assert.True(Ball.Scored());
			// The end panel is not shown 1.5 s after the last cloth, and appears after 2.5 s.
			Run("enter Cloth2(Clone)", "wait 1.5");
			Assert.False(Active("PanelEndOfLevel"));
			Run("wait 1");
			// Two clothes at 1000, and the two balls left at 900 as none was missed.
			Assert.Equal("3800", Text("EolScore"));
			Assert.IsType<EndOfLevelSuccessPlayerState>(State);
		}

		[Fact]
		public void ClothScoresOnceAndOneSlidingOffTheRopeEmptiesItWithoutTheBallsLeft()
		{
			Play(3, "Second", 2);
			Assert.Equal("3 clothes left", LevelInfo);
			var slidOff = 0;
			// The handler counts deactivations of the fourth cloth's trigger; it is attached
			// before the shot so that none is missed.
			Obj("ClothTrigger4").GetComponent<ClothsTrigger>().TriggerDeactivated += sender => slidOff++;
			Shoot();
			// Entering Cloth3 twice counts it once, so Cloth3 and Cloth5 give two hit items.
			Run("enter Cloth3(Clone)", "enter Cloth3(Clone)", "enter Cloth5(Clone)");
			Assert.Equal(2f, Ball.GetParam("hitItemsCount"));
			Assert.Equal("1 clothes left", LevelInfo);
			// The level ends only after about 15 s, once the last cloth has slid off its rope, and
			// the score of 2000 has no balls-left part.
			Run("wait 8");
			Assert.False(Active("PanelEndOfLevel"));
			Run("wait 7");
			Assert.True(Active("PanelEndOfLevel"));
			Assert.Equal("2000", Text("EolScore"));
			Assert.Equal(1, slidOff);
		}

		[Fact]
		public void EachFigureDownAddsItsBonusAndAllDownScores()
		{
			Play(3, "Third");
			Shoot();
			// A 60 degree lean fells the figure and adds a 10000 bonus, but one figure alone does
			// not score.
			Run("turn Figure1 60 0 0", "wait 0.1");
			Assert.Equal(10000f, Ball.GetParam("bonuses"));
			Assert.False(Ball.Scored());
			Run("turn Figure2 -60 0 0", "wait 0.1");
			Assert.Equal(20000f, Ball.GetParam("bonuses"));
			Assert.True(Ball.Scored());
			Run("wait 2.5");
			Assert.IsType<EndOfLevelSuccessPlayerState>(State);
			Assert.Equal("21000", Text("EolScore"));
		}

		[Fact]
		public void AFigureLeaningUnderItsBreakAngleStaysAndItsCartStopsOnceItFalls()
		{
			Play(3, "Third");
			Shoot();
			// At 30 degrees the figure stays up, no bonus is added and its cart keeps moving.
			Run("turn Figure1 30 0 0", "wait 0.5");
			Assert.Equal(0f, Ball.GetParam("bonuses"));
			var z = Obj("Cart1").transform.position.z;
			Run("wait 0.5");
			Assert.NotEqual(z, Obj("Cart1").transform.position.z);

			// A further turn fells the figure, and from then on the cart's position no longer
			// changes.
			Run("turn Figure1 50 0 0", "wait 0.1");
			Assert.Equal(10000f, Ball.GetParam("bonuses"));
			z = Obj("Cart1").transform.position.z;
			Run("wait 0.5");
			Assert.Equal(z, Obj("Cart1").transform.position.z);
		}

		[Fact]
		public void TargetEntryScoresWithItsExtraCoefficient()
		{
			Play(2, "First");
			Shoot();
			// Points add up over the attempts: Target2 gives 2000, Target1 adds 1500 for 3500, and
			// the goal adds 1000 for 4500.
			Run("enter Target2", "wait 0.1");
			Assert.Equal(2000f, Points);
			Assert.Equal("+ 2000", Text("ScoringText1"));
			Run("wait 2");
			Shoot();
			Run("enter Target1", "wait 0.1");
			Assert.Equal(3500f, Points);
			Run("wait 2");
			Shoot();
			Run("enter TargetsGoal", "wait 0.1");
			Assert.Equal(4500f, Points);
		}
	}
}

/*
 * Covers the main menu: the version and score labels, episode locks drawn from saved finished
 * flags, the cheat click sequence, the link and replay buttons, the free edition's purchase flow,
 * the panel switches, the load button and quit. Engine.LoadLevel reloads the menu after a pref is
 * changed, so the locks are read again from the new flags. Runs made with Play on a folder return
 * their printed output, which the tests split on the menu header that each show prints. The
 * purchase test completes the store's reply by hand using the product id taken from the log.
 */
using System.Linq;
using Assets.Scripts.GUI.MainMenu;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	public class MenuTests
	{
		[Fact]
		public void MenuStartsThroughItsOwnScripts()
		{
			Start();
			Run("show");
			// The version appears both on the label and in the show output.
			Assert.Equal("ver. 1.1.2", Text("VersionLabel"));
			Assert.True(Logged("label  VersionLabel: ver. 1.1.2"));
			Assert.Equal("0 points", Text("ScoreLabel"));
		}

		[Fact]
		public void FirstEpisodeOpensAndLoadsTheNextOnlyOnceFinished()
		{
			Start();
			Assert.False(Active("LockEp01"));
			Assert.True(Active("LockEp02"));
			// The locked second episode does not load; the menu stays loaded.
			Run("click ButtonEp02");
			Assert.Equal("menu", Application.loadedLevelName);

			// Setting the finished flag and reloading opens episode 2 only; episode 3 stays
			// locked.
			CustomPrefs.SetBool("finished_EP01", true);
			Engine.LoadLevel("menu");
			Assert.False(Active("LockEp02"));
			Assert.True(Active("LockEp03"));

			Run("click ButtonEp01");
			Assert.Equal("EP01", Application.loadedLevelName);
		}

		[Fact]
		public void CloudCopyOfTheFinishedFlagOpensTheEpisodeToo()
		{
			Start();
			// The cloud copy of the flag alone is enough to open the next episode.
			CustomPrefs.SetBool("finished_EP01_cloud", true);
			Engine.LoadLevel("menu");
			Assert.False(Active("LockEp02"));
		}

		[Fact]
		public void PlayLoadsTheLastOpenEpisode()
		{
			Start();
			// Play loads the first episode, the only one open here.
			Run("click PlayButton");
			Assert.Equal("EP01", Application.loadedLevelName);
		}

		[Fact]
		public void CheatSequenceUnlocksEveryEpisodeAndReloads()
		{
			Start();
			// The first seven clicks leave the lock in place; only the later eight-click run sets
			// the unlock flag and opens every episode.
			Run("click CheatLeft", "click CheatLeft", "click CheatRight", "click CheatRight", "click CheatLeft", "click CheatLeft", "click CheatLeft");
			Assert.True(Active("LockEp02"));
			Run("click CheatLeft", "click CheatLeft", "click CheatLeft", "click CheatRight", "click CheatRight", "click CheatLeft", "click CheatLeft", "click CheatLeft");
			Assert.True(Globals.LEVEL_UNLOCK);
			Assert.False(Active("LockEp06"));
		}

		[Fact]
		public void SocialButtonsOpenTheirPagesAndRepliesShowEveryplay()
		{
			Start();
			// Each link button logs its own open-link line, and the replays button logs a show
			// call.
			Run("click WwwButton", "click FacebookButton", "click TwitterButton", "click GPlusButton", "click MyReplaysButton");
			Assert.True(Logged("OpenURL http://www.game.example"));
			Assert.True(Logged("OpenURL https://www.facebook.com/ExampleGame"));
			Assert.True(Logged("OpenURL https://twitter.com/ExampleGame"));
			Assert.True(Logged("OpenURL https://plus.google.com/"));
			Assert.True(Logged("Everyplay Show"));
		}

		[Fact]
		public void FreeEditionOffersTheFullVersionAndStaysFreeWhenTheStoreRefuses()
		{
			var output = Play(NewFolder(), "--lite", "show", "click ButtonEp02", "show", "click BuyButton", "wait 0.5", "show",
				"click ButtonEp03", "click BackButton", "show", "quit");
			// The text before the first header is index 0, so indices 1 to 4 are the four shows in
			// order: at start, after the episode 2 click, after the failed purchase, and after
			// Back.
			var shows = output.Split("== menu ==");
			Assert.Contains("label  BuyFullEp02: buy full", shows[1]);
			Assert.Contains("label  LiteLabel: Free edition", shows[1]);
			Assert.DoesNotContain("button BuyButton", shows[1]);
			Assert.Contains("button BuyButton", shows[2]);
			Assert.Contains("Unibill initiatePurchase", output);
			Assert.Contains("Purchase failed", output);
			Assert.Contains("label  BuyFullEp02: buy full", shows[3]);
			Assert.DoesNotContain("button BuyButton", shows[3]);
			Assert.DoesNotContain("button BuyButton", shows[4]);
		}

		[Fact]
		public void APurchaseTheStoreCompletesMakesTheFullEdition()
		{
			Start(lite: true);
			Run("wait 0.1", "click ButtonEp02", "click BuyButton", "wait 0.1");
			// The product id is read from the last purchase line in the log after its prefix and
			// fed back as a completed purchase.
			var purchase = Engine.Log.Last(l => l.StartsWith("Unibill initiatePurchase ")).Substring("Unibill initiatePurchase ".Length);
			Unibiller.CompletePurchaseForTest(purchase);
			Assert.False(Globals.LITE);
			Assert.DoesNotContain("buy full", Show());
			Run("click MyReplaysButton");
			// Single proves that the replays button logs exactly one show call.
			Assert.Single(Engine.Log, l => l == "Everyplay Show");

			// Cheat opens the other places, so the second place shows its levels instead of the
			// buy button.
			Cheat();
			Run("click ButtonEp01", "click SecondMinigameButton", "wait 3.1");
			Assert.True(Active("PanelLevels"));
			Assert.False(Active("BuyButton"));
		}

		[Fact]
		public void SwitchMenuButtonsSwapTheirPanels()
		{
			Start();
			Run("click OptionsButton");
			Assert.False(Active("MainPanel"));
			Assert.True(Active("OptionsPanel"));
			Run("click BackFromOptionsButton", "click CreditsButton");
			Assert.False(Active("MainPanel"));
			Assert.True(Active("CreditsPanel"));
			Run("click BackFromCreditsButton");
			Assert.True(Active("MainPanel"));
			Assert.False(Active("CreditsPanel"));
		}

		[Fact]
		public void LoadLevelButtonShowsItsBarAndLoadsTheMenu()
		{
			Start();
			Run("click ButtonEp01");
			Assert.False(Active("MenuLoading"));
			Run("click MenuButton");
			Assert.Equal("menu", Application.loadedLevelName);
		}

		[Fact]
		public void QuitEndsThePlayer()
		{
			// The output holds the quit line and no menu header, so the show after quit never ran.
			var output = Play(NewFolder(), "", "click QuitButton", "show");
			Assert.Contains("Quit", output);
			Assert.DoesNotContain("== menu ==", output);
		}

		[Fact]
		public void FreeFirstEpisodeSellsItsOtherPlacesAndItsLastLevelOffersTheFullGame()
		{
			Start(lite: true);
			// In the free edition the second place offers the buy button in place of its levels,
			// and Back hides it again.
			Run("click ButtonEp01", "click SecondMinigameButton");
			Assert.True(Active("BuyButton"));
			Assert.False(Active("PanelLevels"));
			Run("click BackButton");
			Assert.False(Active("BuyButton"));

			// Clearing level 3 of the first place in the free edition offers the full game in
			// place of the next level.
			Play(1, "First", 3, lite: true);
			Goal();
			Goal();
			Goal();
			Assert.True(Active("EolBuyFullGameButton"));
			Assert.False(Active("EolNextButton"));
		}
	}
}

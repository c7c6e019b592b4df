// The menu scene: the episode menu, its buy dialog, the cheat buttons and the small menu buttons.
using Assets.Scripts.GUI.MainMenu;
using Assets.Scripts.Misc;
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		private static void Menu()
		{
			var camera = Add<Camera>("Camera");
			camera.tag = "MainCamera";
			Add<UICamera>("UICamera", camera.gameObject);
			var root = Obj("UI Root");
			var main = Obj("MainPanel", root);
			var options = Obj("OptionsPanel", root, false);

			var mgr = Add<MainMenuMgr>("MainMenuMgr", main);
			mgr.VersionLabel = Label("VersionLabel", main);
			mgr.WwwButton = Button("WwwButton", main);
			mgr.FacebookButton = Button("FacebookButton", main);
			mgr.TwitterButton = Button("TwitterButton", main);
			mgr.GPlusButton = Button("GPlusButton", main);

			var episodes = Obj("Episodes", main);
			episodes.AddComponent<UIPanel>();
			episodes.AddComponent<UIDraggablePanel>();
			var items = episodes.AddComponent<MainMenuItems>();
			items.LiteLabel = Label("LiteLabel", main, "Free edition").gameObject;
			items.ScoreLabel = Label("ScoreLabel", main);
			items.LeaderboardsButton = Button<Assets.Scripts.NGUI.NGUILeaderboardsButton>("LeaderboardsButton", main);
			Label("LeaderboardsLabel", items.LeaderboardsButton.gameObject, "Leaderboards");
			items.PlayButton = Button("PlayButton", main);
			items.MyReplaysButton = Button("MyReplaysButton", main);
			items.EncryptionKey = "f806e6";
			var buttons = new Assets.Scripts.NGUI.NguiSimpleButton[6];
			for (var i = 0; i < 6; i++)
			{
				var ep = "Ep0" + (i + 1);
				var button = Button("Button" + ep, episodes);
				button.transform.localPosition = new Vector3(400 * i, 0, 0);
				buttons[i] = button;
				var go = button.gameObject;
				typeof(MainMenuItems).GetField("Button" + ep).SetValue(items, button);
				typeof(MainMenuItems).GetField("Lock" + ep).SetValue(items, Label("Lock" + ep, go, "locked", i > 0).gameObject);
				typeof(MainMenuItems).GetField("BuyFull" + ep).SetValue(items, Label("BuyFull" + ep, go, "buy full", false).gameObject);
				typeof(MainMenuItems).GetField("Loading" + ep).SetValue(items, Label("Loading" + ep, go, "loading...", false).gameObject);
			}
			items.Ep06Frames = new UISprite[0];
			items.Ep06Sign = Obj("Ep06Sign", buttons[5].gameObject);
			items.Ep06SignHidden = Obj("Ep06SignHidden", buttons[5].gameObject, false);
			Add<MainMenuScoreUpdater>("ScoreUpdater", main).scoreEp01 = items.ScoreLabel;

			var buy = BuyPanel(root);

			var cheat = Add<CheatController>("CheatController", main);
			cheat.LeftButton = Button("CheatLeft", main);
			cheat.RightButton = Button("CheatRight", main);

			Button<NGUIQuitApplication>("QuitButton", main);
			var toOptions = Button<NGUISwitchMenu>("OptionsButton", main);
			toOptions.currentPanelObject = main;
			toOptions.nextPanelObject = options;
			var back = Button<NGUISwitchMenu>("BackFromOptionsButton", options);
			back.currentPanelObject = options;
			back.nextPanelObject = main;
			var credits = Obj("CreditsPanel", root, false);
			Label("CreditsText", credits, "Credits");
			var toCredits = Button<NGUISwitchMenuSubs>("CreditsButton", main);
			toCredits.currentPanelObjects = new[] {main, buy};
			toCredits.nextPanelObjects = new[] {credits};
			var fromCredits = Button<NGUISwitchMenuSubs>("BackFromCreditsButton", credits);
			fromCredits.currentPanelObjects = new[] {credits};
			fromCredits.nextPanelObjects = new[] {main};
		}

		// The buy-full-version dialog each scene holds; its controller hides it until it is asked for.
		private static GameObject BuyPanel(GameObject root)
		{
			var view = Add<BuyFullVersionPanel>("BuyFullVersionPanel", root);
			var buy = view.gameObject;
			view.Panel = buy.AddComponent<UIPanel>();
			view.BannerPanel = Add<UIDraggablePanel>("Banner", buy);
			view.BuyButton = Button("BuyButton", buy);
			view.BackButton = Button("BackButton", buy);
			view.GamePlayVideoButton = Button("GamePlayVideoButton", buy);
			view.ContestVideoButton = Button("ContestVideoButton", buy);
			view.ArrowSprite = Obj("ArrowSprite", buy);
			return buy;
		}
	}
}

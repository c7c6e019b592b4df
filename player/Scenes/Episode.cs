// The episode scenes "EP01".."EP06": the hub with its three minigame places, the player, and the in-game GUI.
using System;
using Assets.Scripts.Control;
using Assets.Scripts.GUI.InGame;
using Assets.Scripts.GUI.MainMenu;
using Assets.Scripts.NGUI;
using Assets.Scripts.NGUI.Menu;
using Assets.Scripts.NGUI.Menu.Hud;
using Assets.Scripts.NGUI.Menu.Options;
using Assets.Scripts.Places;
using UnityEngine;
using static Player.Build;
using Gyroscope = Assets.Scripts.Global.Gyroscope;

namespace Player
{
	public static partial class Scenes
	{
		private static readonly Func<Place>[][] EpisodePlaces =
		{
			new Func<Place>[] {Penalty, Golf, Cans}, new Func<Place>[] {Targets, Squash, Basketball}, new Func<Place>[] {Cats, Clothes, Figures},
			new Func<Place>[] {Whipper, Granny, Penalty}, new Func<Place>[] {Golf, Cats, Squash}, new Func<Place>[] {Basketball, Clothes, Cans}
		};

		private static void RegisterEpisodes()
		{
			for (var i = 1; i <= 6; i++) Engine.RegisterScene(i, "EP0" + i, Episode);
		}

		// Lets the tutorial scenes add their ghost, joystick and video tutorials under "Tutorials".
		static partial void BuildTutorials(NGUITutorials tutorials, Place[] places);

		private static void Episode()
		{
			_minigames = Obj("Minigames");
			_placesBuilt = 0;
			var central = Add<CentralPlace>("CentralPlace", _minigames);
			Obj("CameraPos", central.gameObject).transform.localPosition = new Vector3(0f, 0.75f, 0f);
			var places = new Place[3];
			for (var i = 0; i < 3; i++) places[i] = EpisodePlaces[Application.loadedLevel - 1][i]();

			var player = Obj("Player");
			var character = player.AddComponent<PlayerCharacter>();
			player.AddComponent<NavMeshAgent>().stoppingDistance = 1f;
			player.AddComponent<CharacterController>();
			player.AddComponent<CharacterMotor>();
			((Behaviour) player.AddComponent(typeof(PlayerCharacter).Assembly.GetType("PlayerFPSInputController"))).enabled = false;
			var ballControl = player.AddComponent<BallControl>();
			ballControl.enabled = false;
			var positioner = Obj("CameraPositioner", player);
			var camera = Add<Camera>("Main Camera", positioner);
			camera.tag = "MainCamera";
			camera.gameObject.AddComponent<MainCamera>();
			camera.gameObject.AddComponent<GLHighlighter>();
			var look = camera.gameObject.AddComponent<PlayerLook>();
			look.enabled = false;
			look.cameraPositioner = positioner;
			var proxy = Add<ScoringLabelController>("CameraProxymator", positioner);
			look.cameraProxymator = proxy.transform;
			for (var i = 1; i <= 4; i++)
			{
				var scoring = Add<ScoringLabel>("ScoringLabel" + i, proxy.gameObject);
				var text = Label("ScoringText" + i, scoring.gameObject);
				text.enabled = false;
			}
			Obj("BallWatcherPositioner", player);
			Add<BallWatcher>("BallWatcher", player);

			var root = Obj("UI Root");
			root.tag = "NguiRoot";
			root.AddComponent<UIRoot>();
			var gui = root.AddComponent<GUISwitcher>();
			gui.PlacesLevelAtlases = new UIAtlas[0];
			gui.PlacesAmbientSoundIds = new string[0];
			gui.LoadingSprite = Obj("LoadingSprite", root, false);
			Hub(gui, root);
			LevelChoice(gui, root);
			Hud(gui, root, ballControl);
			gui.panelTween = Obj("PanelTween", root, false);
			EndOfLevel(gui, root);
			EndOfGame(gui, root);
			Options(gui, root);
			BuyPanel(root);

			var tutorials = Add<NGUITutorials>("Tutorials", root);
			tutorials.BackgroundSprite = Obj("TutorialBackground", tutorials.gameObject, false);
			for (var i = 0; i < 3; i++)
			{
				var tutorial = Add<PlaceTutorial>("Tutorial" + (i + 1) + places[i].name, tutorials.gameObject);
				tutorial.Level = places[i].transform.Find("Level1").GetComponent<Level>();
				Label("TutorialText" + (i + 1), tutorial.gameObject, "How to play " + places[i].name);
				Button<NguiCloseActualWindow>("CloseTutorial", tutorial.gameObject);
			}
			BuildTutorials(tutorials, places);

			var switcher = Add<PlaceSwitcher>("PlaceSwitcher");
			switcher.playerCharacter = character;
			switcher.centralPlace = central.gameObject;
			switcher.places = new GameObject[3];
			for (var i = 0; i < 3; i++) switcher.places[i] = places[i].gameObject;
			Add<GoogleMobileAdsScript>("GoogleMobileAds");
			Add<Assets.Scripts.External.EveryPlayRecorder>("EveryPlayRecorder");
		}

		private static MenuStars Stars(string name, GameObject parent, string star)
		{
			var stars = Add<MenuStars>(name, parent);
			stars.Stars = new GameObject[5];
			for (var i = 0; i < 5; i++) stars.Stars[i] = Add<UISprite>(star + (i + 1), stars.gameObject, false).gameObject;
			return stars;
		}

		private static void Hub(GUISwitcher gui, GameObject root)
		{
			var panel = gui.panelMinigames = Obj("PanelMinigames", root);
			var names = new[] {"First", "Second", "Third"};
			var buttons = new NguiSimpleButton[3];
			gui.labelPlacesScore = new UILabel[3];
			gui.PlacesStars = new MenuStars[3];
			gui.PlacesLockIcons = new UISprite[3];
			for (var i = 0; i < 3; i++)
			{
				buttons[i] = Button(names[i] + "MinigameButton", panel);
				var go = buttons[i].gameObject;
				gui.labelPlacesScore[i] = Label("PlaceScore" + (i + 1), go);
				gui.PlacesStars[i] = Stars("PlaceStars" + (i + 1), go, "PlaceStar" + (i + 1) + "_");
				gui.PlacesLockIcons[i] = Add<UISprite>("PlaceLock" + (i + 1), go);
			}
			gui.PlacesLockIcons[0].enabled = false;
			gui.FirstMinigameButton = buttons[0];
			gui.SecondMinigameButton = buttons[1];
			gui.ThirdMinigameButton = buttons[2];
			gui.BuyFullSecondMinigameSprite = Add<UISprite>("BuyFullSecondMinigame", buttons[1].gameObject);
			gui.BuyFullThirdMinigameSprite = Add<UISprite>("BuyFullThirdMinigame", buttons[2].gameObject);
			gui.TutorialsButton = Button("TutorialsButton", panel);
			var toMenu = Button<NguiLoadLevelOnClick>("MenuButton", panel);
			toMenu.LevelName = "menu";
			toMenu.ProgressBar = Label("MenuLoading", toMenu.gameObject, "loading...").gameObject;
		}

		private static void LevelChoice(GUISwitcher gui, GameObject root)
		{
			var panel = gui.panelLevels = Obj("PanelLevels", root, false);
			var view = Obj("LevelsView", panel);
			view.AddComponent<UIPanel>();
			view.AddComponent<UIDraggablePanel>();
			var levels = Add<NGUILevels>("Levels", panel);
			levels.ClippedViewPanel = view.transform;
			levels.Grid = Obj("Grid", view).transform;
			var prefab = Button<NGUILevel>("NGUILevel", Obj("LevelPrefab", panel, false));
			prefab.gameObject.AddComponent<NguiSimpleButton>();
			prefab.LevelNameLabel = Label("LevelName", prefab.gameObject);
			prefab.FramePhoto = Add<UISprite>("FramePhoto", prefab.gameObject);
			prefab.FramePhoto.enabled = false;
			prefab.FramePhotoMask = Add<UISprite>("FramePhotoMask", prefab.gameObject);
			prefab.StarsBackground = Stars("StarsBackground", prefab.gameObject, "StarBackground");
			prefab.Stars = Stars("Stars", prefab.gameObject, "Star");
			prefab.Lock = Add<MenuLock>("Lock", prefab.gameObject);
			prefab.Lock.EnterIcon = Add<UISprite>("EnterIcon", prefab.Lock.gameObject).gameObject;
			prefab.Lock.LockIcon = Add<UISprite>("LockIcon", prefab.Lock.gameObject).gameObject;
			levels.levelPrefab = prefab.gameObject;
			gui.ReturnToMinigamesFromLevelsButton = Button("BackToMinigames", panel);
			gui.OptionsButton = Button("OptionsButton", panel);
		}

		private static T Stars<T>(string name, GameObject parent) where T : Component
		{
			var stars = Add<T>(name, parent);
			for (var i = 1; i <= 5; i++)
			{
				var star = Obj("Star" + i, stars.gameObject);
				star.AddComponent(typeof(T) == typeof(HudStars) ? typeof(HudStars).Assembly.GetType("Assets.Scripts.GUI.InGame.HudStar") : typeof(GuiStar));
				Add<ParticleSystem>("Particles", Add<UISprite>("spriteActive", star, false).gameObject).duration = 0.5f;
				Add<UISprite>("spritePassive", star);
			}
			return stars;
		}

		private static void Hud(GUISwitcher gui, GameObject root, BallControl ballControl)
		{
			var hud = gui.panelHud = Obj("PanelHud", root);
			hud.AddComponent<BoxCollider>();
			var panelMove = hud.AddComponent<NGUIPanelMove>();
			panelMove.moveCharacters = new NGUIMoveCharacter[0];
			hud.AddComponent<Gyroscope>();
			hud.AddComponent<GyroMove>();
			hud.AddComponent<BallDribble>().enabled = false;
			var lines = hud.AddComponent<DFDrawLines>();
			hud.AddComponent<DFDraw3DLines>();
			var top = Obj("KickerAnchorTop", hud);
			var kicker = Add<Kicker>("Kicker", top);
			kicker.anchorTop = top.transform;
			kicker.anchorBottom = Obj("KickerAnchorBottom", hud).transform;
			lines.kicker = ballControl.kicker = kicker;

			var joystick = Button<JoystickMove>("Joystick", hud, false);
			joystick.JoystickThumbBase = Obj("JoystickBase", joystick.gameObject, false);
			joystick.JoystickThumbStick = Obj("JoystickStick", joystick.gameObject, false);
			joystick.InfoLabel = Obj("JoystickInfo", joystick.gameObject);
			Button<NGUIDribble>("DribbleButton", hud, false).panelMove = panelMove;
			Button<NGUIResetGyro>("ResetGyroButton", hud).GyroMove = hud.GetComponent<GyroMove>();
			Stars<HudStars>("HudStars", hud);

			var menu = Obj("HudMenu", hud);
			menu.AddComponent<NguiHudMenu>();
			menu.AddComponent<NguiHudMenuController>().PanelMove = panelMove;
			foreach (var name in new[] {"buttonMenu", "buttonControls", "buttonLevels", "buttonTutorials", "buttonRestart"})
				Button<NguiMenuButton>(name, menu).ButtonName = name;

			var balls = gui.BallsLeftNumberSet = Add<NumberSet>("BallsLeft", hud);
			balls.LeftSprite = Add<UISprite>("BallsLeftDigit1", balls.gameObject);
			balls.RightSprite = Add<UISprite>("BallsLeftDigit2", balls.gameObject);
			balls.XSprite = Add<UISprite>("BallsLeftX", balls.gameObject);
			balls.UnderParLabels = Label("UnderPar", balls.gameObject, "under par", false).gameObject;
			gui.labelKicks = Label("LabelKicks", hud);
			gui.labelAdditionalLevelInfo = Label("LabelAdditionalLevelInfo", hud, "", false);
			gui.labelScoreMaxScore = Label("LabelScore", hud);
			gui.labelMaxRating = Label("LabelMaxRating", hud);
			gui.labelScoringEvent = Label("LabelScoringEvent", hud);
			gui.labelLevelNum = Label("LabelLevel", hud);
			var levelLabel = Obj("LevelLabel", hud);
			levelLabel.AddComponent<UIPanel>();
			levelLabel.AddComponent<LevelLabel>();
			gui.ResetBallButton = Button("ResetBallButton", hud);
			gui.ResetBallGolfButton = Button("ResetBallGolfButton", hud, false);
			var follow = gui.CameraFollowChecbox = Button<NguiCustomCheckbox>("CameraFollowCheckbox", hud);
			follow.BasicState = Add<UISprite>("CameraFollowOff", follow.gameObject).gameObject;
			follow.CheckedState = Add<UISprite>("CameraFollowOn", follow.gameObject).gameObject;
			gui.RecSprite = Add<UISprite>("RecSprite", hud, false);
		}

		private static void EndOfLevel(GUISwitcher gui, GameObject root)
		{
			var eol = gui.panelEndOfLevel = Obj("PanelEndOfLevel", root, false);
			gui.imageEolInfo = Obj("EolInfo", eol);
			gui.labelEolScore = Label("EolScore", eol);
			gui.EolStarsTable = Stars<StarsTable>("EolStars", eol);
			Add<HudHighScore>("EolHighScore", gui.EolStarsTable.gameObject);
			gui.EolNextButton = Button("EolNextButton", eol);
			gui.buttonNextLevel = gui.EolNextButton.gameObject;
			gui.EolLevelsButton = Button("EolLevelsButton", eol);
			gui.EolRestartButton = Button("EolRestartButton", eol);
			gui.EolNextEpisodeButton = Button("EolNextEpisodeButton", eol, false);
			gui.buttonNextEpisode = gui.EolNextEpisodeButton.gameObject.AddComponent<UIButton>();
			gui.EolBuyFullGameButton = Button("EolBuyFullGameButton", eol, false);
			gui.PlayLastRecordingButton = Button("EolPlayLastRecordingButton", eol);
		}

		private static void EndOfGame(GUISwitcher gui, GameObject root)
		{
			var eog = gui.panelEndOfGame = Obj("PanelEndOfGame", root, false);
			gui.labelEogScore = Label("EogScore", eog);
			gui.labelEogLessStars = Label("EogLessStars", eog, "Get five stars everywhere!").gameObject;
			gui.labelEogFiveStars = Label("EogFiveStars", eog, "Five stars!").gameObject;
			gui.EogStarsTable = Stars<StarsTable>("EogStars", eog);
			Add<HudHighScore>("EogHighScore", gui.EogStarsTable.gameObject);
			gui.EogLevelsButton = Button("EogLevelsButton", eog);
			gui.EogMenuButton = Button("EogMenuButton", eog);
			gui.EogPlayLastRecordingButton = Button("EogPlayLastRecordingButton", eog);
		}

		private static void Options(GUISwitcher gui, GameObject root)
		{
			var options = gui.panelOptions = Obj("PanelOptions", root, false);
			var controls = Obj("OptionsControls", options);
			controls.AddComponent<NguiOptionsControls>();
			controls.AddComponent<NguiOptionsControlsController>();
			foreach (var name in new[] {"buttonGyro", "buttonJoystick"})
				Button<NguiMenuButton>(name, controls).ButtonName = name;
		}
	}
}

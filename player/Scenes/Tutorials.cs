// The tutorials beside the places' own (EP01's shooting ghost tutorial, EP02's joystick ghost and video tutorials), the HUD's move buttons, the touch trail and the nav mesh test agent.
using Assets.Scripts.Control;
using Assets.Scripts.GUI.Tutorials;
using Assets.Scripts.GUI.Video;
using Assets.Scripts.Navigation;
using Assets.Scripts.NGUI;
using Assets.Scripts.Places;
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the HUD's move controls and the nav mesh test for every episode; ghost and video
		/// tutorials are added only when the loaded scene is EP01 or EP02.
		/// </summary>
		static partial void BuildTutorials(NGUITutorials tutorials, Place[] places)
		{
			// The HUD panel is looked up as a sibling of the tutorials object.
			var hud = tutorials.transform.parent.Find("PanelHud").gameObject;
			MoveControls(hud, hud.GetComponent<NGUIPanelMove>());
			var agent = Add<NavMeshTest>("NavMeshTest");
			// The test agent starts at the first place and takes that place's BallRespawning child
			// as its ball.
			agent.transform.position = places[0].transform.position;
			agent.Ball = places[0].transform.Find("BallRespawning");
			if (Application.loadedLevelName == "EP01")
			{
				// EP01 shows the shooting ghost on level 2 of its first place.
				ShootingGhost(tutorials.gameObject, LevelOf(places[0], 2));
			}
			else if (Application.loadedLevelName == "EP02")
			{
				// EP02's joystick ghost drives the HUD's own Joystick; the video tutorial below
				// needs a second place.
				JoystickGhost(tutorials.gameObject, LevelOf(places[0], 2), hud.transform.Find("Joystick").GetComponent<JoystickMove>());
				var video = Add<PlaceTutorial>("Tutorial4" + places[1].name + "Video", tutorials.gameObject);
				video.Level = LevelOf(places[1], 2);
				// The video file is named after the place in lower case, e.g. a place named
				// "Penalty" gives "tutorial_penalty.mp4".
				Add<TutorialVideoPlayer>("TutorialVideo", video.gameObject).VideoFileName = "tutorial_" + places[1].name.ToLower() + ".mp4";
			}
		}

		/// <summary>
		/// Looks up the child "Level" + index, e.g. index 2 gives "Level2".
		/// </summary>
		private static Level LevelOf(Place place, int index)
		{
			return place.transform.Find("Level" + index).GetComponent<Level>();
		}

		private static UISprite Sprite(string name, GameObject parent, float y, bool active = true)
		{
			var sprite = Add<UISprite>(name, parent, active);
			sprite.transform.localPosition = new Vector3(0f, y, 0f);
			return sprite;
		}

		/// <summary>
		/// Like Sprite, but built through Button and marked as a tutorial element.
		/// </summary>
		private static UISprite TouchElement(string name, GameObject parent, float y, bool active)
		{
			var sprite = Button<UISprite>(name, parent, active);
			sprite.transform.localPosition = new Vector3(0f, y, 0f);
			sprite.gameObject.AddComponent<NguiTutorialElement>();
			return sprite;
		}

		private static void ShootingGhost(GameObject tutorials, Level level)
		{
			// The tutorial object is created inactive.
			var tutorial = Add<GhostTutorial>("GhostTutorialShooting", tutorials, false);
			tutorial.Level = level;
			var ghost = Add<TutorialGhostPlayer>("ShootingGhost", tutorial.gameObject);
			ghost.SkipButton = Button("SkipShooting", ghost.gameObject);
			ghost.TouchPlaceSprite = TouchElement("TouchPlace", ghost.gameObject, -150f, true);
			// The release spot starts hidden while the touch spot shows; both lie 150 below and
			// above the centre.
			ghost.TouchReleasePlaceSprite = TouchElement("TouchReleasePlace", ghost.gameObject, 150f, false);
			ghost.TouchIconSprite = Sprite("TouchIcon", ghost.gameObject, -150f);
			ghost.TouchIconSprite.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
			ghost.DontTouchIconSprite = Sprite("DontTouchIcon", ghost.gameObject, -250f);
			ghost.VectorIcons = new UISprite[3];
			// The three vector icons sit at y = -75, 0 and 75, between the touch and release
			// spots.
			for (var i = 0; i < 3; i++) ghost.VectorIcons[i] = Sprite("VectorIcon" + (i + 1), ghost.gameObject, -75f + 75f * i);
			ghost.TouchSign = Sprite("TouchSign", ghost.gameObject, -200f);
			ghost.ReleaseSign = Sprite("ReleaseSign", ghost.gameObject, 200f);
			ghost.MoveSign = Sprite("MoveSign", ghost.gameObject, 0f);
			ghost.Step1Label = Label("Step1Label", ghost.gameObject, "don't touch the ball");
			ghost.Step2Label = Label("Step2Label", ghost.gameObject, "touch the screen here");
			ghost.Step3Label = Label("Step3Label", ghost.gameObject, "drag up to the circle");
			ghost.Step4Label = Label("Step4Label", ghost.gameObject, "release to shoot");
			ghost.LetMeShowLabel = Label("LetMeShowLabel", ghost.gameObject);
		}

		private static void JoystickGhost(GameObject tutorials, Level level, JoystickMove joystick)
		{
			var tutorial = Add<AnimatedGhostTutorial>("GhostTutorialJoystick", tutorials, false);
			tutorial.Level = level;
			var ghost = Button<AnimatedTutorialGhostPlayer>("JoystickGhost", tutorial.gameObject);
			Add<Animator>("JoystickGhostAnimation", ghost.gameObject);
			ghost.HeaderLabel = Label("HeaderLabel", ghost.gameObject);
			ghost.GeneralLabel = Label("GeneralLabel", ghost.gameObject);
			ghost.MoveLabel = Label("MoveLabel", ghost.gameObject);
			ghost.TutorialJoystickMove = Button<TutorialJoystickMove>("TutorialJoystick", ghost.gameObject);
			ghost.TutorialJoystickMove.JoystickMove = joystick;
			ghost.JoystickBaseSprite = Add<UISprite>("TutorialJoystickBase", ghost.TutorialJoystickMove.gameObject);
			ghost.JoystickThumbSprite = Add<UISprite>("TutorialJoystickThumb", ghost.TutorialJoystickMove.gameObject);
			ghost.SkipButton = Button("SkipJoystick", ghost.gameObject);
		}

		/// <summary>
		/// The move button and the panel point at each other, and the panel's move list is replaced
		/// by this single button.
		/// </summary>
		private static void MoveControls(GameObject hud, NGUIPanelMove panelMove)
		{
			var move = Button<NGUIMoveCharacter>("MoveButton", hud);
			move.panelMove = panelMove;
			panelMove.moveCharacters = new[] {move};
			// Only the up button sets up; the down button keeps its default.
			Button<NGUIButtonMove>("MoveUpButton", hud).up = true;
			Button<NGUIButtonMove>("MoveDownButton", hud);
			var trail = Add<ScreenTouchFollowing>("TouchTrail");
			// The trail prefab is created inactive with its renderer off.
			trail.trail = Obj("TouchTrailPrefab", trail.gameObject, false);
			trail.trail.AddComponent<TrailRenderer>().enabled = false;
		}
	}
}

/*
 * Connects the menu, level list, in-game HUD and end-of-level and end-of-game panels to the rest
 * of the game. It forwards widget clicks and PlaceSwitcher notifications as its own C# events and
 * keeps exactly one panel active through SwitchToPanelType. It also redraws HUD labels when
 * attempts and levels change, manages the unlock state of the second and third minigames, and
 * shows floating scoring labels. Awake must run before Start, because Start subscribes to child
 * components and services that Awake resolves. A few fields carry state between calls:
 * _currentMinigameIndex, cumulativeScorePlaces and _actualScoringLabel. When the last place of a
 * scene is finished, the next scene is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autofac;
using Assets.Scripts.Ball;
using Assets.Scripts.DependencyInjection;
using Assets.Scripts.DependencyInjection.PlatformDependent.Single.Game;
using Assets.Scripts.DependencyInjection.PlatformDependent.Single.Store;
using Assets.Scripts.GUI.InGame;
using Assets.Scripts.GUI.MainMenu;
using Assets.Scripts.Global;
using Assets.Scripts.NGUI;
using Assets.Scripts.NGUI.Menu.Hud;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnitySharedLibrary.Global;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// Nothing in this code assigns the public panel, label and button fields, so they must be set
/// before Awake and Start run. Both methods dereference them without null checks.
/// </summary>
public class GUISwitcher : Singleton<GUISwitcher>
{
    public GameObject panelMinigames;
    public GameObject panelLevels;
    public GameObject panelHud;
    public GameObject panelTween;
    public GameObject panelEndOfLevel;
    public GameObject panelEndOfGame;
    public GameObject panelOptions;

    /// <summary>
    /// Updated at the end of the frame after each attempt starts and after each kick, with the
    /// balls-left count from PlaceSwitcher.
    /// </summary>
    public NumberSet BallsLeftNumberSet = null;
    public UILabel labelKicks;

    public UILabel labelAdditionalLevelInfo;
    public UILabel labelScoreMaxScore;
    public UILabel labelMaxRating;
    public UILabel labelScoringEvent;
    public UILabel labelLevelNum;
    /// <summary>
    /// The length of this array counts the places (minigames). It sizes cumulativeScorePlaces,
    /// bounds the loops and decides when the episode is over. PlacesStars and PlaceSwitcher.places
    /// need at least that many entries.
    /// </summary>
    public UILabel[] labelPlacesScore;

    public MenuStars[] PlacesStars;
    /// <summary>
    /// Indexes 1 and 2 are accessed directly by the enable and disable helpers, so at least three
    /// entries are required.
    /// </summary>
    public UISprite[] PlacesLockIcons;
    /// <summary>
    /// Indexed by _currentMinigameIndex. An index past the end yields a null atlas instead of
    /// throwing.
    /// </summary>
    public UIAtlas[] PlacesLevelAtlases;
    /// <summary>
    /// Every id here is stopped when the player returns to the minigame menu. Index 0 is the
    /// fallback when a minigame has no id of its own.
    /// </summary>
    public string[] PlacesAmbientSoundIds;

    public UIButton buttonNextEpisode;
    public GameObject buttonNextLevel;
    public GameObject imageEolInfo;
    public UILabel labelEolScore;
    public UILabel labelEogScore;
    public GameObject labelEogLessStars;
    public GameObject labelEogFiveStars;

    public GameObject LoadingSprite;

    public NguiSimpleButton OptionsButton;
    public NguiSimpleButton TutorialsButton;

    public NguiSimpleButton FirstMinigameButton;
    public NguiSimpleButton SecondMinigameButton;
    public NguiSimpleButton ThirdMinigameButton;

    public NguiSimpleButton EolLevelsButton;
    public NguiSimpleButton EolRestartButton;
    public NguiSimpleButton EolNextButton;
    public NguiSimpleButton EolNextEpisodeButton;
    public NguiSimpleButton EolBuyFullGameButton;

    public NguiSimpleButton EogLevelsButton;
    public NguiSimpleButton EogMenuButton;

    /// <summary>
    /// Each event below is raised only when it has a subscriber, so a click with no listener does
    /// nothing.
    /// </summary>
    public event Action GoToOptions;
    public event Action GoToTutorialsFromMenu;
    public event Action GoToTutorialsFromHud;
    public event Action<int> GoToMinigameLevels;
    public event Action<int> BeginLevel;
    public event Action ResetBall;
    public event Action ResetBallGolf;
    public event Action<NguiCustomCheckbox> CameraFollow;
    public event Action GoToMinigameLevelsFromHud;
    public event Action RestartLevel;
    public event Action GoToNextLevel;
    public event Action ReturnToMinigames;
    public event Action PlayLastRecording;

    /// <summary>
    /// Raised by either stars table, end-of-level or end-of-game, once it finishes displaying its
    /// stars.
    /// </summary>
    public event Action AllStarsDisplayed;
    
    public event Action<Vector2> ControlAmountDragged;

    private NGUILevels _nguiLevels;
    private NguiHudMenuController _hudMenuController;
    private NGUIPanelMove _panelMove;

    public NguiSimpleButton ResetBallButton;
    public NguiSimpleButton ResetBallGolfButton;
    public NguiCustomCheckbox CameraFollowChecbox;
    public NguiSimpleButton ReturnToMinigamesFromLevelsButton;

    public NguiSimpleButton PlayLastRecordingButton;
    public NguiSimpleButton EogPlayLastRecordingButton;

    public NGUITutorials NguiTutorials { get; private set; }    
    public UIRoot UiRoot { get; private set; }

    private ScoringLabelController _scoringLabelController;

    public UISprite RecSprite;

    public Texture2D DesktopCursor;
    /// <summary>
    /// Sized in Awake and filled only by UpdateCumulativeScorePlaces. SwitchToMinigamesPanel reads
    /// it straight after that update.
    /// </summary>
    private ScorePlace[] cumulativeScorePlaces;
    /// <summary>
    /// The most recent main scoring label. Hits that arrive while it is still visible are merged
    /// into it rather than spawning a new label.
    /// </summary>
    private ScoringLabel _actualScoringLabel;
    /// <summary>
    /// Set by the minigame buttons and incremented when all levels of a place are finished. It
    /// chooses the level atlas and decides which end-of-level buttons appear.
    /// </summary>
    private int _currentMinigameIndex = 0;

    /// <summary>
    /// For example, with three atlases and index 3 this returns null.
    /// </summary>
    private UIAtlas CurrentMinigameLevelAtlas
    {
        get
        {
            if (_currentMinigameIndex < PlacesLevelAtlases.Length)
            {
                return PlacesLevelAtlases[_currentMinigameIndex];
            }
            return null;
        }
    }

    public StarsTable EolStarsTable;
    public StarsTable EogStarsTable;

    private IStoreController _storeController;

    public UISprite BuyFullSecondMinigameSprite;
    public UISprite BuyFullThirdMinigameSprite;

    private ILeaderboards _leaderboards;

    private void Awake()
    {
        // Resolves the services before Start, which subscribes to the store's full-version action.
        _storeController = Di.Instance.Container.Resolve<IStoreController>();
        _leaderboards = Di.Instance.Container.Resolve<ILeaderboards>();
        // PlaceSwitcher receives the HUD's panel-move component here, in Awake, so the component
        // is set before any Start runs.
        PlaceSwitcher.Instance.PanelMove = panelHud.GetComponent<NGUIPanelMove>();
        cumulativeScorePlaces = new ScorePlace[labelPlacesScore.Length];

        // The true argument includes inactive children, because these panels may already be
        // hidden. If no component is found, the [0] index throws.
        _nguiLevels = panelLevels.transform.GetComponentsInChildren<NGUILevels>(true)[0];
        _hudMenuController = panelHud.transform.GetComponentsInChildren<NguiHudMenuController>(true)[0];
        _panelMove = panelHud.GetComponentsInChildren<NGUIPanelMove>(true)[0];
        // This call has no includeInactive argument, so the tutorials component is found only on
        // an active child.
        NguiTutorials = GetComponentInChildren<NGUITutorials>();
        UiRoot = GetComponent<UIRoot>();
    }

    /// <summary>
    /// All subscriptions are made once, here. None of them is removed in this code.
    /// </summary>
    internal void Start()
    {
        OptionsButton.ButtonClicked += () =>
        {
            if (GoToOptions != null)
            {
                GoToOptions();
            }
        };
        TutorialsButton.ButtonClicked += () =>
        {
            GA.API.Design.NewEvent("Gui:Tutorial:Minigames");
            if (GoToTutorialsFromMenu != null)
            {
                GoToTutorialsFromMenu();
            }
        };
        FirstMinigameButton.ButtonClicked += () => MinigameButtonOnButtonClicked(0);

        // In the lite build on the EP01 scene, the second and third minigame buttons open the
        // full-version store action and show the buy sprites. Otherwise they open their minigames.
        // The choice is fixed for the life of this object.
        if (Globals.LITE && Application.loadedLevelName == "EP01")
        {
            BuyFullSecondMinigameSprite.enabled = true;
            BuyFullThirdMinigameSprite.enabled = true;

            SecondMinigameButton.ButtonClicked += _storeController.GetFullVersionAction;
            ThirdMinigameButton.ButtonClicked += _storeController.GetFullVersionAction;
        }
        else
        {
            BuyFullSecondMinigameSprite.enabled = false;
            BuyFullThirdMinigameSprite.enabled = false;

            SecondMinigameButton.ButtonClicked += () => MinigameButtonOnButtonClicked(1);
            ThirdMinigameButton.ButtonClicked += () => MinigameButtonOnButtonClicked(2);
        }

        _nguiLevels.BeginLevelButtonClicked += (i) =>
        {
            if (BeginLevel != null)
            {
                BeginLevel(i);
            }
        };
        ResetBallButton.ButtonClicked += () =>
        {
            if (ResetBall != null)
            {
                ResetBall();
            }
        };
        ResetBallGolfButton.ButtonClicked += () =>
        {
            if (ResetBallGolf != null)
            {
                ResetBallGolf();
            }
        };
        // Passes the checkbox itself, so subscribers can read its state.
        CameraFollowChecbox.ButtonClicked += (checkbox) =>
        {
            if (CameraFollow != null)
            {
                CameraFollow(checkbox);
            }
        };
        // The options button in the HUD raises the same event as the options button in the menu.
        _hudMenuController.OptionsButtonClicked += () =>
        {
            if (GoToOptions != null)
            {
                GoToOptions();
            }
        };
        _hudMenuController.LevelsButtonClicked += () =>
        {
            if (GoToMinigameLevelsFromHud != null)
            {
                GoToMinigameLevelsFromHud();
            }
        };
        // The HUD tutorial is shown directly on NguiTutorials rather than through an event, unlike
        // the menu tutorial button.
        _hudMenuController.TutorialsButtonClicked += () =>
        {
            GA.API.Design.NewEvent("Gui:Tutorial:Hud");
            NguiTutorials.ShowHudMenuTutorial();
        };
        _hudMenuController.RestartLevelButtonClicked += () =>
        {
            if (RestartLevel != null)
            {
                RestartLevel();
            }
        };

        // The end-of-level and end-of-game levels buttons both reuse the HUD's
        // GoToMinigameLevelsFromHud event.
        EolLevelsButton.ButtonClicked += () =>
        {
            if (GoToMinigameLevelsFromHud != null)
            {
                GoToMinigameLevelsFromHud();
            }
        };
        EolRestartButton.ButtonClicked += () =>
        {
            if (RestartLevel != null)
            {
                RestartLevel();
            }
        };
        EolNextButton.ButtonClicked += () =>
        {
            if (GoToNextLevel != null)
            {
                GoToNextLevel();
            }
        };
        // Next-episode raises the same GoToNextLevel as the next-level button. Listeners cannot
        // tell the two apart.
        EolNextEpisodeButton.ButtonClicked += () =>
        {
            if (GoToNextLevel != null)
            {
                GoToNextLevel();
            }
        };
        EolBuyFullGameButton.ButtonClicked += _storeController.GetFullVersionAction;

        EogLevelsButton.ButtonClicked += () =>
        {
            if (GoToMinigameLevelsFromHud != null)
            {
                GoToMinigameLevelsFromHud();
            }
        };
        // Null means no lock icon is highlighted when leaving the level list by hand.
        ReturnToMinigamesFromLevelsButton.ButtonClicked += () => ReturnToMinigamesButtonClicked(null);
        PlayLastRecordingButton.ButtonClicked += () =>
        {
            if (PlayLastRecording != null)
            {
                PlayLastRecording();
            }
        };
        EogPlayLastRecordingButton.ButtonClicked += () =>
        {
            if (PlayLastRecording != null)
            {
                PlayLastRecording();
            }
        };

        EolStarsTable.AllStarsDisplayed += () =>
        {
            if (AllStarsDisplayed != null)
            {
                AllStarsDisplayed();
            }
        };

        EogStarsTable.AllStarsDisplayed += () =>
        {
            if (AllStarsDisplayed != null)
            {
                AllStarsDisplayed();
            }
        };

        _panelMove.ControlAmountDragged += vector2 =>
            {
                if (ControlAmountDragged != null)
                {
                    ControlAmountDragged(vector2);
                }
            };
        
        // A new attempt goes straight to the panel-move component. The rest of these handlers keep
        // the HUD labels in step with the attempt.
        PlaceSwitcher.Instance.PlaceAttemptNew += _panelMove.AttemptNew;
        PlaceSwitcher.Instance.PlaceAttemptStarted += SetBasicBallsCount;
        // Only kick updates change the balls-left count. Other update reasons are ignored.
        PlaceSwitcher.Instance.PlaceAttemptUpdated +=
            (reason, info) =>
            {
                if (reason == BallController.UpdateReason.Kick)
                {
                    SetBasicBallsCount();
                }
            };
        PlaceSwitcher.Instance.PlaceAttemptEnded += SetBasicScoreLabel;
        PlaceSwitcher.Instance.PlaceLevelStarted += OnLevelStarted;
        PlaceSwitcher.Instance.PlaceLevelsFinished += OnPlaceLevelsFinished;

        // Reaches the scoring label controller through the player camera's PlayerLook proxy. Each
        // call in the chain must find its component, or this line throws.
        _scoringLabelController = PlaceSwitcher.Instance.PlayerCamera.GetComponent<PlayerLook>().cameraProxymator.GetComponent<ScoringLabelController>();
    }

    /// <summary>
    /// Example with three places: after finishing place 0 the index becomes 1, so the level list is
    /// reset and the menu returns with lock icon 1 highlighted. After finishing place 2 the index
    /// becomes 3, which is not less than 3, so the scene is recorded as finished and the next scene
    /// is loaded.
    /// </summary>
    private void OnPlaceLevelsFinished()
    {
        _currentMinigameIndex++;
        if (_currentMinigameIndex < labelPlacesScore.Length)
        {
            _nguiLevels.ResetPanelPosition();
            ReturnToMinigamesButtonClicked(PlacesLockIcons[_currentMinigameIndex]);
        }
        else
        {
            // The loading sprite is shown before the coroutine begins the scene load.
            LoadingSprite.SetActive(true);
            string loadedLevelName = Application.loadedLevelName;
            // Two flags are keyed by scene name, one of them with a _cloud suffix. For scene EP01
            // they are finished_EP01 and finished_EP01_cloud.
            CustomPrefs.SetBool("finished_" + loadedLevelName, true);
            CustomPrefs.SetBool("finished_" + loadedLevelName + "_cloud", true);

            _leaderboards.ReportSceneProgress(loadedLevelName);

            StartCoroutine(LoadNextEpisodeCoroutine(loadedLevelName));
        }
    }

    /// <summary>
    /// Yields one fixed update and then loads the scene that follows the current one in build
    /// order. The scene name passed in decides whether a full-screen movie follows. EP05 and EP02
    /// each have one, other scenes have none, and input cancels the movie.
    /// </summary>
    private IEnumerator LoadNextEpisodeCoroutine(string loadedLevelName)
    {
        yield return new WaitForFixedUpdate();
        Application.LoadLevel(Application.loadedLevel + 1);

        if (loadedLevelName == "EP05")
        {
            yield return new WaitForFixedUpdate();
            Handheld.PlayFullScreenMovie("outro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }

        if (loadedLevelName == "EP02")
        {
            yield return new WaitForFixedUpdate();
            Handheld.PlayFullScreenMovie("end_EP02.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
    }

    /// <summary>
    /// Lets other code raise RestartLevel as though a restart button had been clicked.
    /// </summary>
    public void ForceGuiRestartLevel()
    {
        if (RestartLevel != null)
        {
            RestartLevel();
        }
    }

    /// <summary>
    /// Refreshes balls and score, then sets the level caption from the level's Index; an index of 3
    /// shows "LEVEL 3". A full garbage collection is forced each time a level starts.
    /// </summary>
    private void OnLevelStarted()
    {
        SetBasicBallsCount();
        SetBasicScoreLabel();
        labelLevelNum.text = "LEVEL " + PlaceSwitcher.Instance.CurrentPlace.CurrentLevel.Index;
        GC.Collect();
    }

    private void SetBasicBallsCount()
    {
        StartCoroutine(SetBasicBallsCountCoroutine());
    }

    /// <summary>
    /// Waits until the end of the frame, so the count is read after the frame's other updates.
    /// </summary>
    private IEnumerator SetBasicBallsCountCoroutine()
    {
        yield return new WaitForEndOfFrame();
        BallsLeftNumberSet.ChangeNumber(PlaceSwitcher.Instance.GetActualBallsLeft());
    }

    /// <summary>
    /// Both values are rounded. For example, 12.6 points of 40.2 shows "13/ 40".
    /// </summary>
    public void SetBasicScoreLabel()
    {
        labelScoreMaxScore.text =
            Mathf.Round(PlaceSwitcher.Instance.GetActualPointsMade()) + "/ "
            + Mathf.Round(PlaceSwitcher.Instance.GetActualScorePlace().Points);
    }

    /// <summary>
    /// The lock icon is tinted and a sound plays only while the icon is still enabled, which means
    /// that minigame is still locked. All ambient sounds are stopped whether or not an icon was
    /// given.
    /// </summary>
    private void ReturnToMinigamesButtonClicked(UISprite unlockSprite)
    {
        if (unlockSprite != null && unlockSprite.enabled)
        {
            unlockSprite.color = new Color(1f, 0.75f, 0.75f, 1f);
            AudioController.Play("ID_06E");
        }

        foreach (var placesAmbientSoundId in PlacesAmbientSoundIds)
        {
            AudioController.Stop(placesAmbientSoundId);
        }

        if (ReturnToMinigames != null)
        {
            ReturnToMinigames();
        }
    }

    /// <summary>
    /// The atlas is set before the event is raised, so the level list opens with this minigame's
    /// art. Example: index 1 with only one ambient id plays id 0.
    /// </summary>
    private void MinigameButtonOnButtonClicked(int index)
    {
        _currentMinigameIndex = index;
        _nguiLevels.LevelsAtlas = CurrentMinigameLevelAtlas;

        if (PlacesAmbientSoundIds.Length > 0)
        {
            AudioController.Play(index < PlacesAmbientSoundIds.Length ? PlacesAmbientSoundIds[index] : PlacesAmbientSoundIds[0]);
        }

        if (GoToMinigameLevels != null)
        {
            GoToMinigameLevels(_currentMinigameIndex);
        }
    }

    /// <summary>
    /// Stars shown per place use integer division of the cumulative stars by the level count. For
    /// example, 14 stars over 5 levels shows 2. Place 0 decides the second minigame and always
    /// disables the third. Place 1 is processed later in the same loop, so when place 1 is
    /// completed it re-enables the third minigame.
    /// </summary>
    private void SwitchToMinigamesPanel()
    {
        for (int i = 0; i < labelPlacesScore.Length; i++)
        {
            ScorePlace placeCumulativeScorePlace = cumulativeScorePlaces[i];

            int scoreLevelCount = PlaceSwitcher.Instance.places[i].GetComponent<Place>().LevelsCount;
            int achievedPlaceStars = placeCumulativeScorePlace.Stars;
            PlacesStars[i].ShowStars(achievedPlaceStars / scoreLevelCount);

            bool placeReqCompleted = PlaceSwitcher.Instance.IsPlaceSuccessfullyCompleted(i);

            switch (i)
            {
                case 0:
                    if (placeReqCompleted)
                    {
                        EnableSecondMinigame();
                        DisableThirdMinigame();
                    }
                    else
                    {
                        DisableSecondMinigame();
                        DisableThirdMinigame();
                    }
                    break;
                case 1:
                    if (placeReqCompleted)
                    {
                        EnableThirdMinigame();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Turns on the button's collider. If the lock icon is still enabled, it fades the icon to
    /// transparent white over 2 seconds and then disables it. An icon that is already hidden starts
    /// no new tween.
    /// </summary>
    private void EnableSecondMinigame()
    {
        SecondMinigameButton.collider.enabled = true;
        if (PlacesLockIcons[1].enabled)
        {
            HOTween.To(PlacesLockIcons[1], 2f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.Linear).OnComplete(
                new TweenDelegate.TweenCallback(() => { PlacesLockIcons[1].enabled = false; })));
        }
    }

    /// <summary>
    /// The collider is turned off only when neither LEVEL_UNLOCK nor LITE is set, so in those
    /// builds the button stays clickable. The lock icon is shown in every case.
    /// </summary>
    private void DisableSecondMinigame()
    {
        if (!Globals.LEVEL_UNLOCK && !Globals.LITE)
        {
            SecondMinigameButton.collider.enabled = false;
        }
        PlacesLockIcons[1].enabled = true;    
    }

    private void EnableThirdMinigame()
    {
        ThirdMinigameButton.collider.enabled = true;
        if (PlacesLockIcons[2].enabled)
        {
            HOTween.To(PlacesLockIcons[2], 2f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.Linear).OnComplete(
                new TweenDelegate.TweenCallback(() => { PlacesLockIcons[2].enabled = false; })));
        }
    }

    private void DisableThirdMinigame()
    {
        if (!Globals.LEVEL_UNLOCK && !Globals.LITE)
        {
            ThirdMinigameButton.collider.enabled = false;
        }
        PlacesLockIcons[2].enabled = true;    
    }

    /// <summary>
    /// True shows the normal reset-ball button and false shows the golf variant. Exactly one of the
    /// two is active afterwards.
    /// </summary>
    public void EnableBallsLeftButtonType(bool resetBallButton)
    {
        if (resetBallButton)
        {
            ResetBallButton.gameObject.SetActive(true);
            ResetBallGolfButton.gameObject.SetActive(false);
        }
        else
        {
            ResetBallButton.gameObject.SetActive(false);
            ResetBallGolfButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hits that land while the previous label is visible update that label instead. If it has been
    /// updated twice, NumOfTextUpdates is 2 and the text becomes "+3 HITS". The first hit passes an
    /// empty dictionary, so only the main label appears.
    /// </summary>
    public void ShowHitScoringObject(Vector3 position)
    {
        if (_actualScoringLabel == null || !_actualScoringLabel.IsVisible())
        {
            ShowLabelScoringObjectStructured(position, "+1 HIT", new Dictionary<string, float>());
        }
        else
        {
            _actualScoringLabel.Text = string.Format("+{0} HITS", _actualScoringLabel.NumOfTextUpdates + 1);
        }
    }

    /// <summary>
    /// If a main label is currently shown, it is hidden and the new one appears one fixed update
    /// later. Otherwise the new one appears at once. The sound plays in both cases.
    /// </summary>
    public void ShowLabelScoringObject(Vector3 position, float points,
                                           Dictionary<string, float> separateInfo)
    {        
        if (_actualScoringLabel != null && _actualScoringLabel.Label.enabled)
        {
            _actualScoringLabel.Hide();
            StartCoroutine(DelayedShowLabel(position, points, separateInfo));
        }
        else
        {
            ShowLabelScoringObjectStructured(position, String.Format("+ {0}", Mathf.Round(points)), separateInfo);
        }
        AudioController.Play("ID_100");
    }

    private IEnumerator DelayedShowLabel(Vector3 position, float points,
                                          Dictionary<string, float> separateInfo)
    {
        yield return new WaitForFixedUpdate();
        ShowLabelScoringObjectStructured(position, String.Format("+ {0}", Mathf.Round(points)), separateInfo);
    }

    /// <summary>
    /// The main label always takes slot 0. Each separateInfo entry takes the next slot in
    /// dictionary order; for example, {"Bounce": 4.6} at slot 1 reads "(bounce  +5)".
    /// </summary>
    private void ShowLabelScoringObjectStructured(Vector3 position, string mainText, Dictionary<string, float> separateInfo)
    {        
        _actualScoringLabel = _scoringLabelController.GetScoringLabel(0);
        _actualScoringLabel.Initialize(mainText, position, 0);

        int i = 1;
        foreach (KeyValuePair<string, float> separateScore in separateInfo)
        {
            ScoringLabel separateScoringLabel = _scoringLabelController.GetScoringLabel(i);
            separateScoringLabel.Initialize(string.Format("({0}  +{1})", separateScore.Key.ToLower(), Mathf.Round(separateScore.Value)),
                                            position, i);
            i++;
        }
    }

    /// <summary>
    /// Each branch activates at most one panel and deactivates the others. The Levels branch leaves
    /// panelOptions as it was, and the Tutorials branch deactivates all seven.
    /// </summary>
    public void SwitchToPanelType(PanelType panelType)
    {
        if (panelType == PanelType.Minigames)
        {
            panelMinigames.SetActive(true);
            panelLevels.SetActive(false);
            panelHud.SetActive(false);
            panelTween.SetActive(false);
            panelEndOfLevel.SetActive(false);
            panelEndOfGame.SetActive(false);
            panelOptions.SetActive(false);

            MyLogger.Info("GUI switched to minigames menu");

            // Cumulative scores are refreshed first, because SwitchToMinigamesPanel reads them to
            // draw stars and unlock state.
            UpdateCumulativeScorePlaces();
            SwitchToMinigamesPanel();
        }
        else if (panelType == PanelType.Levels)
        {
            panelMinigames.SetActive(false);
            panelLevels.SetActive(true);
            panelHud.SetActive(false);
            panelTween.SetActive(false);
            panelEndOfLevel.SetActive(false);
            panelEndOfGame.SetActive(false);

            MyLogger.Info("GUI switched to levels");
        }
        else if (panelType == PanelType.Hud)
        {
            panelMinigames.SetActive(false);
            panelLevels.SetActive(false);
            panelHud.SetActive(true);
            panelTween.SetActive(false);
            panelEndOfLevel.SetActive(false);
            panelEndOfGame.SetActive(false);
            panelOptions.SetActive(false);

            MyLogger.Info("GUI switched to hud");
        }
        else if (panelType == PanelType.Tween)
        {
            panelMinigames.SetActive(false);
            panelLevels.SetActive(false);
            panelHud.SetActive(false);
            panelTween.SetActive(true);
            panelEndOfLevel.SetActive(false);
            panelEndOfGame.SetActive(false);
            panelOptions.SetActive(false);

            MyLogger.Info("GUI switched to tween");
        }
        else if (panelType == PanelType.EndOfLevelSuccess || panelType == PanelType.EndOfLevelFailed ||
                 panelType == PanelType.EndOfLevelForceFailed)
        {
            panelMinigames.SetActive(false);
            panelLevels.SetActive(false);
            panelHud.SetActive(false);
            panelTween.SetActive(false);
            panelEndOfLevel.SetActive(true);
            panelEndOfGame.SetActive(false);
            panelOptions.SetActive(false);

            MyLogger.Info("GUI switched to EOL");

            // Next-level is offered when the current level earned at least MIN_STARS_TO_CONTINUE
            // stars and either another place follows or this is not the last level of the place.
            // At the last level of a place, the lite build shows the buy button instead. Example
            // with three places at index 2 on the last level: 2+1<3 is false, so next-episode is
            // shown.
            if (PlaceSwitcher.Instance.playerCharacter.Score.GetScorePlace(PlaceSwitcher.Instance.CurrentPlace.CurrentLevel).Stars >= Globals.MIN_STARS_TO_CONTINUE)
            {
                if (_currentMinigameIndex + 1 < labelPlacesScore.Length || !PlaceSwitcher.Instance.IsInLastLevelOfPlace())
                {
                    if (PlaceSwitcher.Instance.IsInLastLevelOfPlace() && Globals.LITE)
                    {
                        buttonNextLevel.SetActive(false);
                        EolNextEpisodeButton.gameObject.SetActive(false);
                        EolBuyFullGameButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        buttonNextLevel.SetActive(true);
                        EolNextEpisodeButton.gameObject.SetActive(false);
                        EolBuyFullGameButton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    buttonNextLevel.SetActive(false);
                    EolBuyFullGameButton.gameObject.SetActive(false);
                    EolNextEpisodeButton.gameObject.SetActive(true);
                }
            }
            else
            {
                // Only the next-level button is hidden here. The next-episode and buy buttons keep
                // whatever state a previous end-of-level screen left them in.
                buttonNextLevel.SetActive(false);
            }

            // The score is truncated with an int cast, not rounded as in SetBasicScoreLabel. For
            // example, 12.9 shows "12".
            labelEolScore.text = (int)PlaceSwitcher.Instance.GetActualPointsMade() + string.Empty;
            EolStarsTable.DisplayStars(PlaceSwitcher.Instance.GetTotalRatingMade());
            EolStarsTable.HighScoreAchieved(PlaceSwitcher.Instance.HighScoreAchieved());
        }
        else if (panelType == PanelType.EndOfGame)
        {
            panelMinigames.SetActive(false);
            panelLevels.SetActive(false);
            panelHud.SetActive(false);
            panelTween.SetActive(false);
            panelEndOfLevel.SetActive(false);
            panelEndOfGame.SetActive(true);
            panelOptions.SetActive(false);

            MyLogger.Info("GUI switched to EOG");

            if (PlaceSwitcher.Instance.playerCharacter.Score.GetScorePlace(PlaceSwitcher.Instance.CurrentPlace.CurrentLevel).Stars >= Globals.MIN_STARS_TO_CONTINUE)
            {
                buttonNextLevel.SetActive(true);
            }
            else
            {
                buttonNextLevel.SetActive(false);
            }

            // The end-of-game totals come from GameMgr's score, not from PlaceSwitcher.
            labelEogScore.text = (int)GameMgr.Instance.Score.GetTotalScore() + string.Empty;
            int stars = GameMgr.Instance.Score.GetTotalRating();
            EogStarsTable.DisplayStars(stars);
            EogStarsTable.HighScoreAchieved(PlaceSwitcher.Instance.HighScoreAchieved());

            // Below MAX_STARS the fewer-stars label is shown; at or above it, the five-stars label
            // is shown. Exactly one of the two is active.
            if (stars < Globals.MAX_STARS)
            {
                labelEogFiveStars.SetActive(false);
                labelEogLessStars.SetActive(true);
            }
            else
            {
                labelEogFiveStars.SetActive(true);
                labelEogLessStars.SetActive(false);
            }
        }
        else if (panelType == PanelType.Tutorials)
        {
            panelMinigames.SetActive(false);
            panelLevels.SetActive(false);
            panelHud.SetActive(false);
            panelTween.SetActive(false);
            panelEndOfLevel.SetActive(false);
            panelEndOfGame.SetActive(false);
            panelOptions.SetActive(false);

            MyLogger.Info("GUI switched to tutorials");
        }
        else if (panelType == PanelType.Options)
        {
            panelMinigames.SetActive(false);
            panelLevels.SetActive(false);
            panelHud.SetActive(false);
            panelTween.SetActive(false);
            panelEndOfLevel.SetActive(false);
            panelEndOfGame.SetActive(false);
            panelOptions.SetActive(true);

            MyLogger.Info("GUI switched to options");
        }
    }

    public void ShowAdditionalLevelInfo(string text)
    {
        labelAdditionalLevelInfo.gameObject.SetActive(true);
        labelAdditionalLevelInfo.text = text;
    }

    public void HideAdditionalLevelInfo()
    {
        labelAdditionalLevelInfo.gameObject.SetActive(false); 
    }

    private void UpdateCumulativeScorePlaces()
    {
        for (int i = 0; i < labelPlacesScore.Length; i++)
        {
            // Fills one totals entry per place index, in the same order as labelPlacesScore.
            cumulativeScorePlaces[i] = PlaceSwitcher.Instance.GetScorePlaceLevelsTotals(i);
        }
    }

    public bool IsAiming()
    {
        // Any panel state other than StillPanelState counts as aiming.
        return !(_panelMove.StateMachine.CurrentState is StillPanelState);
    }

    /// <summary>
    /// Forwards a press or release to the HUD panel-move component as though the player had touched
    /// it.
    /// </summary>
    public void SimulatePanelMoveOnPress(bool isDown)
    {
        _panelMove.OnPress(isDown);   
    }

    public void SimulateCancelShot()
    {
        // Marks the shot area as cancelled first, then simulates releasing the press, so the shot
        // ends in the cancelled state.
        _panelMove.CancelShotAreaEvent(true);
        _panelMove.OnPress(false);
    }

    /// <summary>
    /// The three end-of-level values are treated identically by SwitchToPanelType.
    /// </summary>
    public enum PanelType
    {
        Minigames,
        Levels,
        Hud,
        Tween,
        EndOfLevelSuccess,
        EndOfLevelFailed,
        EndOfLevelForceFailed,
        EndOfGame,
        Tutorials,
        Options,
    }
}

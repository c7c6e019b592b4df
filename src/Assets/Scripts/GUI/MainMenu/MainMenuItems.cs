/*
 * Main menu episode selector. Initialize reads which of the six episodes are finished from local
 * or cloud prefs and locks every episode after the first. Outside the lite build it then unlocks
 * them in a chain, where each episode opens only if the one before it is finished or LEVEL_UNLOCK
 * is set. An unlocked episode's button loads its scene, and Play scrolls to the furthest unlocked
 * episode and loads it. In the lite build, episodes two to six show a buy overlay instead, and the
 * store controller can call Initialize again.
 */
using Assets.Scripts.DependencyInjection;
using Assets.Scripts.DependencyInjection.General.Single;
using Assets.Scripts.DependencyInjection.PlatformDependent.Single.Store;
using Assets.Scripts.NGUI;
using Autofac;
using System.Collections.Generic;
using CustomPlayerPrefs.DependencyInjection.General.Single.Prefs.Modifiers.Utils;
using UnityEngine;

namespace Assets.Scripts.GUI.MainMenu
{
    public class MainMenuItems : MonoBehaviour
    {
        public GameObject LiteLabel;
        public UILabel ScoreLabel;
        public NguiSimpleButton LeaderboardsButton;
        public NguiSimpleButton PlayButton;
        public NguiSimpleButton MyReplaysButton;
        public NguiSimpleButton ButtonEp01;
        public NguiSimpleButton ButtonEp02;
        public NguiSimpleButton ButtonEp03;
        public NguiSimpleButton ButtonEp04;
        public NguiSimpleButton ButtonEp05;
        public NguiSimpleButton ButtonEp06;
        public GameObject LockEp01;
        public GameObject LockEp02;
        public GameObject LockEp03;
        public GameObject LockEp04;
        public GameObject LockEp05;
        public GameObject LockEp06;
        public GameObject BuyFullEp01;
        public GameObject BuyFullEp02;
        public GameObject BuyFullEp03;
        public GameObject BuyFullEp04;
        public GameObject BuyFullEp05;
        public GameObject BuyFullEp06;
        public GameObject LoadingEp01;
        public GameObject LoadingEp02;
        public GameObject LoadingEp03;
        public GameObject LoadingEp04;
        public GameObject LoadingEp05;
        public GameObject LoadingEp06;
        public UISprite[] Ep06Frames;
        public GameObject Ep06Sign;
        public GameObject Ep06SignHidden;
        /// <summary>
        /// Handed to the ILockedToDeviceCryptor during Awake, before the store controller is
        /// resolved.
        /// </summary>
        public string EncryptionKey;

        /// <summary>
        /// Completion flags, refreshed from IsEpisodeFinished on every Initialize pass.
        /// </summary>
        private bool _isCompletedEp01;
        private bool _isCompletedEp02;
        private bool _isCompletedEp03;
        private bool _isCompletedEp04;
        private bool _isCompletedEp05;
        private bool _isCompletedEp06;
        /// <summary>
        /// The episode the Play button loads; it is set to the furthest unlocked episode and read
        /// when the click happens, not when the handler is added.
        /// </summary>
        private string _nextPlayEpisode;
        private UIDraggablePanel _draggablePanel;
        /// <summary>
        /// Buttons that already have their load handler; HashSet.Add returns false for a repeat, so
        /// repeated Initialize passes cannot stack handlers.
        /// </summary>
        private readonly HashSet<NguiSimpleButton> _wiredButtons = new HashSet<NguiSimpleButton>();
        
        private IStoreController _storeController;
        private ILeaderboardsController _leaderboardsController;

        internal void Awake()
        {
            // The load handlers added in Initialize go through LoadLevel, which uses this
            // controller to hide the leaderboards before the scene changes.
            _leaderboardsController = Di.Instance.Container.Resolve<ILeaderboardsController>();
            Initialize();
            // Hands the score label and leaderboards button to the controller to manage.
            _leaderboardsController.Initialize(ScoreLabel, LeaderboardsButton);
            Di.Instance.Container.Resolve<ILockedToDeviceCryptor>().EncryptionKey = EncryptionKey;
            _storeController = Di.Instance.Container.Resolve<IStoreController>();
            // The store calls Initialize again; each button gets its lambda handler only once, so
            // one click loads once.
            _storeController.Initialize(Initialize);

            // Taken from this same object; PlayButtonLoadLevel scrolls it when Play is clicked.
            _draggablePanel = GetComponent<UIDraggablePanel>();
        }

        internal void Initialize()
        {
            // LITE decides whether this label shows, and below it chooses between unlocking
            // episodes and offering the full version.
            LiteLabel.SetActive(Globals.LITE);
            _isCompletedEp01 = IsEpisodeFinished("EP01");
            _isCompletedEp02 = IsEpisodeFinished("EP02");
            _isCompletedEp03 = IsEpisodeFinished("EP03");
            _isCompletedEp04 = IsEpisodeFinished("EP04");
            _isCompletedEp05 = IsEpisodeFinished("EP05");
            _isCompletedEp06 = IsEpisodeFinished("EP06");

            // Episodes 2 to 6 are locked first, so each pass starts from the locked state and
            // unlocks only what the current flags allow; episode 1 is never locked here.
            LockEp02.SetActive(true);
            LockEp03.SetActive(true);
            LockEp04.SetActive(true);
            LockEp05.SetActive(true);
            LockEp06.SetActive(true);

            // Each pass clears all loading indicators; a click turns on the indicator for its own
            // episode.
            LoadingEp01.SetActive(false);
            LoadingEp02.SetActive(false);
            LoadingEp03.SetActive(false);
            LoadingEp04.SetActive(false);
            LoadingEp05.SetActive(false);
            LoadingEp06.SetActive(false);

            // Starts at episode 1 and moves forward at each level of the unlock chain below.
            _nextPlayEpisode = "EP01";
            // Episode 1 gets its load handler whatever the build or progress.
            if (_wiredButtons.Add(ButtonEp01))
            {
                ButtonEp01.ButtonClicked +=
                    () =>
                    {
                        LoadLevel("EP01");
                        LoadingEp01.SetActive(true);
                    };
            }

            

            // The nesting unlocks an episode only when every earlier episode unlocked: with EP01
            // and EP02 finished but not EP03, episodes 2 and 3 unlock, 4 to 6 stay locked, and
            // Play targets EP03.
            if (!Globals.LITE)
            {
                if (_isCompletedEp01 || Globals.LEVEL_UNLOCK)
                {
                    LockEp02.SetActive(false);
                    _nextPlayEpisode = "EP02";
                    // A handler added here stays for the life of this component; later passes only
                    // show or hide the lock over the button.
                    if (_wiredButtons.Add(ButtonEp02))
                    {
                        ButtonEp02.ButtonClicked +=
                            () =>
                            {
                                LoadLevel("EP02");
                                LoadingEp02.SetActive(true);
                            };
                    }
                    if (_isCompletedEp02 || Globals.LEVEL_UNLOCK)
                    {
                        LockEp03.SetActive(false);
                        _nextPlayEpisode = "EP03";
                        if (_wiredButtons.Add(ButtonEp03))
                        {
                            ButtonEp03.ButtonClicked +=
                                () =>
                                {
                                    LoadLevel("EP03");
                                    LoadingEp03.SetActive(true);
                                };
                        }
                        if (_isCompletedEp03 || Globals.LEVEL_UNLOCK)
                        {
                            LockEp04.SetActive(false);
                            _nextPlayEpisode = "EP04";
                            if (_wiredButtons.Add(ButtonEp04))
                            {
                                ButtonEp04.ButtonClicked +=
                                    () =>
                                    {
                                        LoadLevel("EP04");
                                        LoadingEp04.SetActive(true);
                                    };
                            }
                            if (_isCompletedEp04 || Globals.LEVEL_UNLOCK)
                            {
                                LockEp05.SetActive(false);
                                _nextPlayEpisode = "EP05";
                                if (_wiredButtons.Add(ButtonEp05))
                                {
                                    ButtonEp05.ButtonClicked +=
                                        () =>
                                        {
                                            LoadLevel("EP05");
                                            LoadingEp05.SetActive(true);
                                        };
                                }
                                if (_isCompletedEp05 || Globals.LEVEL_UNLOCK)
                                {
                                    LockEp06.SetActive(false);
                                    _nextPlayEpisode = "EP06";
                                    if (_wiredButtons.Add(ButtonEp06))
                                    {
                                        ButtonEp06.ButtonClicked +=
                                            () =>
                                            {
                                                LoadLevel("EP06");
                                                LoadingEp06.SetActive(true);
                                            };
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Removing before adding leaves exactly one BuyFullVersionAction on each button,
            // however many times Initialize runs.
            if (Globals.LITE)
            {
                BuyFullEp01.SetActive(false);
                BuyFullEp02.SetActive(true);
                BuyFullEp03.SetActive(true);
                BuyFullEp04.SetActive(true);
                BuyFullEp05.SetActive(true);
                BuyFullEp06.SetActive(true);
                ButtonEp02.ButtonClicked -= BuyFullVersionAction;
                ButtonEp02.ButtonClicked += BuyFullVersionAction;
                ButtonEp03.ButtonClicked -= BuyFullVersionAction;
                ButtonEp03.ButtonClicked += BuyFullVersionAction;
                ButtonEp04.ButtonClicked -= BuyFullVersionAction;
                ButtonEp04.ButtonClicked += BuyFullVersionAction;
                ButtonEp05.ButtonClicked -= BuyFullVersionAction;
                ButtonEp05.ButtonClicked += BuyFullVersionAction;
                ButtonEp06.ButtonClicked -= BuyFullVersionAction;
                ButtonEp06.ButtonClicked += BuyFullVersionAction;
            }
            else
            {
                // Full build: all buy overlays are hidden and any purchase handler added by an
                // earlier lite pass is removed.
                BuyFullEp01.SetActive(false);
                BuyFullEp02.SetActive(false);
                BuyFullEp03.SetActive(false);
                BuyFullEp04.SetActive(false);
                BuyFullEp05.SetActive(false);
                BuyFullEp06.SetActive(false);
                ButtonEp02.ButtonClicked -= BuyFullVersionAction;
                ButtonEp03.ButtonClicked -= BuyFullVersionAction;
                ButtonEp04.ButtonClicked -= BuyFullVersionAction;
                ButtonEp05.ButtonClicked -= BuyFullVersionAction;
                ButtonEp06.ButtonClicked -= BuyFullVersionAction;
            }

            // The lambda reads _nextPlayEpisode at click time, so it follows later Initialize
            // passes without being rewired.
            if (_wiredButtons.Add(PlayButton))
            {
                PlayButton.ButtonClicked += () => PlayButtonLoadLevel(_nextPlayEpisode);
            }
            if (_wiredButtons.Add(MyReplaysButton))
            {
                MyReplaysButton.ButtonClicked += () =>
                {
                    Everyplay.SharedInstance.Show();
                };
            }
            
        }

        /// <summary>
        /// Returns true if either the local key or its _cloud counterpart is set; for "EP03" it
        /// checks finished_EP03 first, then finished_EP03_cloud.
        /// </summary>
        private bool IsEpisodeFinished(string episode)
        {
            bool finished = CustomPrefs.GetBool("finished_" + episode);
            if (!finished)
            {
                finished = CustomPrefs.GetBool("finished_" + episode + "_cloud");
            }
            return finished;
        }

        private void PlayButtonLoadLevel(string nextPlayEpisode)
        {
            float buttonX;
            GameObject loadingBar;
            // Each case pairs the episode with the x of the button before it (0 for EP01) and with
            // its own loading indicator; an unknown name returns without loading anything.
            switch (nextPlayEpisode)
            {
                    case "EP01":
                    buttonX = 0;
                    loadingBar = LoadingEp01;
                    break;
                    case "EP02":
                    buttonX = ButtonEp01.transform.localPosition.x;
                    loadingBar = LoadingEp02;
                    break;
                    case "EP03":
                    buttonX = ButtonEp02.transform.localPosition.x;
                    loadingBar = LoadingEp03;
                    break;
                    case "EP04":
                    buttonX = ButtonEp03.transform.localPosition.x;
                    loadingBar = LoadingEp04;
                    break;
                    case "EP05":
                    buttonX = ButtonEp04.transform.localPosition.x;
                    loadingBar = LoadingEp05;
                    break;
                    case "EP06":
                    buttonX = ButtonEp05.transform.localPosition.x;
                    loadingBar = LoadingEp06;
                    break;
                default:
                    return;
            }
            // Resets the scroll, then moves by the negative x: if ButtonEp02 sits at x = 600,
            // choosing EP03 moves the panel by -600 on x.
            _draggablePanel.ResetPosition();
            _draggablePanel.MoveRelative(new Vector3(-buttonX, 0, 0));
            LoadLevel(nextPlayEpisode);
            loadingBar.SetActive(true);
        }

        /// <summary>
        /// Leaderboards are hidden before Application.LoadLevel replaces the scene.
        /// </summary>
        private void LoadLevel(string levelName)
        {
            _leaderboardsController.Hide();
            Application.LoadLevel(levelName);
        }

        /// <summary>
        /// Passing this method as a delegate gives one that compares equal each time, so the -=
        /// calls in Initialize can find and remove it.
        /// </summary>
        private void BuyFullVersionAction()
        {
            _storeController.GetFullVersionAction();
        }
    }
}

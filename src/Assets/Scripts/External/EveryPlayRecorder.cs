/*
 * Drives Everyplay screen recording from level-flow events on PlaceSwitcher and GUI events on
 * GUISwitcher; OnEnable subscribes to them and OnDisable removes the subscriptions. A fresh
 * recording starts when a level starts. Level name, score and rating are attached as metadata at
 * end of level. Recording stops when all end-of-level stars are displayed, when level choice
 * opens, or before the last recording is replayed.
 */
using Assets.Scripts.Game.Score;
using Assets.Scripts.Global;
using UnitySharedLibrary.Global;
using UnityEngine;

namespace Assets.Scripts.External
{
    public class EveryPlayRecorder : MonoBehaviour
    {
        /// <summary>
        /// Set true when a level's recording starts and cleared on each path that stops recording.
        /// </summary>
        private bool _sessionInProgress;

        private bool _recording;
        /// <summary>
        /// The setter shows or hides GUISwitcher's RecSprite before storing the value, so the
        /// on-screen indicator matches the flag; the GUISwitcher singleton must exist whenever this
        /// is assigned.
        /// </summary>
        private bool Recording
        {
            get { return _recording; }
            set
            {
                Singleton<GUISwitcher>.Instance.RecSprite.gameObject.SetActive(value);
                _recording = value;
            }
        }

        /// <summary>
        /// Each += here needs its -= in OnDisable, or a re-enabled component would receive every
        /// event twice.
        /// </summary>
        internal void OnEnable()
        {
            Singleton<PlaceSwitcher>.Instance.PlaceLevelStarted += OnPlaceLevelStarted;
            Singleton<PlaceSwitcher>.Instance.PlaceAttemptStarted += OnPlaceAttemptStarted;
            Singleton<PlaceSwitcher>.Instance.PlaceAttemptEnded += OnPlaceAttemptEnded;
            Singleton<PlaceSwitcher>.Instance.PlaceEndOfLevel += OnPlaceEndOfLevel;
            Singleton<PlaceSwitcher>.Instance.ChooseLevelPhase += OnChooseLevelPhase;

            Singleton<GUISwitcher>.Instance.PlayLastRecording += PlayLastRecording;
            Singleton<GUISwitcher>.Instance.AllStarsDisplayed += RecordEolTable;

        }

        internal void OnDisable()
        {
            // The singletons may already be gone during scene teardown.
            if (Singleton<PlaceSwitcher>.Instance != null)
            {
                Singleton<PlaceSwitcher>.Instance.PlaceLevelStarted -= OnPlaceLevelStarted;
                Singleton<PlaceSwitcher>.Instance.PlaceAttemptStarted -= OnPlaceAttemptStarted;
                Singleton<PlaceSwitcher>.Instance.PlaceAttemptEnded -= OnPlaceAttemptEnded;
                Singleton<PlaceSwitcher>.Instance.PlaceEndOfLevel -= OnPlaceEndOfLevel;
                Singleton<PlaceSwitcher>.Instance.ChooseLevelPhase -= OnChooseLevelPhase;
            }
            if (Singleton<GUISwitcher>.Instance != null)
            {
                Singleton<GUISwitcher>.Instance.PlayLastRecording -= PlayLastRecording;
                Singleton<GUISwitcher>.Instance.AllStarsDisplayed -= RecordEolTable;
            }
        }

        /// <summary>
        /// Stopping here keeps the level-choice screens out of the current recording.
        /// </summary>
        private void OnChooseLevelPhase()
        {
            Everyplay.SharedInstance.StopRecording();
            _sessionInProgress = false;
            Recording = false;
        }

        /// <summary>
        /// Clears both flags, then starts recording and sets them again, so a restarted level gets
        /// a new clip instead of extending the old one.
        /// </summary>
        private void OnPlaceLevelStarted()
        {
            MyLogger.Info("RECORDER - Begining session");
            _sessionInProgress = false;
            Recording = false;

            MyLogger.Info("RECORDER - Starting recording");
            StartRecording();
            Recording = true;
            _sessionInProgress = true;
        }

        /// <summary>
        /// Stops first, so a recording left running by an earlier level is closed before the new
        /// one begins.
        /// </summary>
        private void StartRecording()
        {
            MyLogger.Info("RECORDER - Stoping previous recording");
            Everyplay.SharedInstance.StopRecording();
            MyLogger.Info("RECORDER - Starting recording (inner)");
            Everyplay.SharedInstance.StartRecording();
        }

        private void OnPlaceAttemptStarted()
        {

        }

        private void OnPlaceAttemptEnded()
        {

        }

        /// <summary>
        /// Only tags the running recording with metadata; recording continues until RecordEolTable
        /// stops it.
        /// </summary>
        private void OnPlaceEndOfLevel(EolMetadata eolMetadata)
        {
            Everyplay.SharedInstance.SetMetadata("level_name", eolMetadata.LevelName);
            Everyplay.SharedInstance.SetMetadata("score", eolMetadata.Score);
            Everyplay.SharedInstance.SetMetadata("rating", eolMetadata.Rating);
        }

        /// <summary>
        /// Runs on AllStarsDisplayed, so the end-of-level table with its stars is captured before
        /// recording stops.
        /// </summary>
        private void RecordEolTable()
        {
            MyLogger.Info("RECORDER - Stoping recording and recording session");
            Everyplay.SharedInstance.StopRecording();
            _sessionInProgress = false;
            Recording = false;
        }

        /// <summary>
        /// If the replay is requested while still recording, for example before AllStarsDisplayed
        /// fired, the recording is stopped and both flags cleared before playback.
        /// </summary>
        private void PlayLastRecording()
        {
            if (Everyplay.SharedInstance.IsRecording())
            {
                Everyplay.SharedInstance.StopRecording();
                _sessionInProgress = false;
                Recording = false;
            }
            MyLogger.Info("RECORDER - Play Last Recording");
            Everyplay.SharedInstance.PlayLastRecording();
        }
    }
}

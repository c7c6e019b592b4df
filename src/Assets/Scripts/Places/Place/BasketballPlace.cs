/*
 * Tracks the triggered obstacles of the current level and marks the level completed once every one
 * of them has fired. Prepare collects the ITriggeredObject components under the level's obstacles,
 * including inactive ones, subscribes to their Triggered event and resets the set of fired
 * objects. Clean unsubscribes the same array. Each trigger records the firing object and refreshes
 * the "targets left" text through GUISwitcher, and subclasses can override that text.
 */
using System.Collections.Generic;
using Assets.Scripts.FSM.Player;
using Assets.Scripts.Global;
using Assets.Scripts.Goals;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnitySharedLibrary.Extensions;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.Places.Place
{
    public class BasketballPlace : global::Place
    {
        public AnimatedCharacter[] Characters;
        /// <summary>
        /// Starts as an empty array because Place.Start calls Clean before any Prepare, so the
        /// unsubscribe loop then runs over nothing.
        /// </summary>
        private ITriggeredObject[] _triggeredObjects = new ITriggeredObject[0];
        /// <summary>
        /// A set, so an object that fires more than once is counted once; with 3 objects where one
        /// fires twice, 2 targets remain.
        /// </summary>
        private readonly HashSet<ITriggeredObject> _setTriggered = new HashSet<ITriggeredObject>();

        public BasketballPlace()
        {
            
        }

        public override void Prepare()
        {
            base.Prepare();
            _triggeredObjects = CurrentLevel.Obstacles.gameObject.GetInterfaceComponentsInChildren<ITriggeredObject>(true);
            foreach (ITriggeredObject triggeredObject in _triggeredObjects)
            {
                triggeredObject.Triggered += OnTriggered;
            }
            // Cleared after subscribing so objects that fired in a previous run do not count
            // toward this level.
            _setTriggered.Clear();
            OnTargetsCountUpdated(_triggeredObjects.Length);
        }

        private void OnTriggered(ITriggeredObject triggeredObject)
        {
            _setTriggered.Add(triggeredObject);
            MyLogger.Info(string.Format("Joint broken test {0} == {1}", _setTriggered.Count, _triggeredObjects.Length));
            if (_setTriggered.Count >= _triggeredObjects.Length)
            {
                // We finish the level once all joints are destroyed -> optimized number of points instead of time
                Singleton<PlaceSwitcher>.Instance.BallController.ScoringInfo.SetParam("ballsLeft",
                Singleton<PlaceSwitcher>.Instance.GetActualBallsLeft());
                // Place.IsLevelCompleted reads this flag, so the level counts as completed
                // regardless of the attempts made.
                CurrentLevel.Completed = true;
                // The EOG is triggered from character states...
            }
            // Example: 3 objects with 2 fired shows "1 target left"; the singular is used only for
            // exactly one.
            OnTargetsCountUpdated(_triggeredObjects.Length - _setTriggered.Count);
        }

        public override void Clean()
        {
            base.Clean();
            foreach (ITriggeredObject triggeredObject in _triggeredObjects)
            {
                triggeredObject.Triggered -= OnTriggered;
            }
        }

        public override bool Movement()
        {
            return true;
        }

        public override void CharactersToBasicPosition()
        {
            // Only characters active in the hierarchy are returned to their basic position.
            foreach (AnimatedCharacter character in Characters)
            {
                if (character.gameObject.activeInHierarchy)
                {
                    character.BasicPosition();
                }
            }
        }

        /// <summary>
        /// Virtual so a subclass can replace or suppress the text that base.Prepare and OnTriggered
        /// show.
        /// </summary>
        protected virtual void OnTargetsCountUpdated(int targetsLeft)
        {
            UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.ShowAdditionalLevelInfo(string.Format("{0} {1} left", targetsLeft, targetsLeft == 1 ? "target" : "targets"));
        }
    }
}

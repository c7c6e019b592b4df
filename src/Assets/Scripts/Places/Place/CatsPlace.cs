/*
 * Ends a level once every cat under the level's obstacles has entered its end state. Prepare runs
 * the base obstacle setup, collects the Cat components and subscribes to their EndStateEntered
 * event. Each event adds the cat to a list and updates a "cats left" text. When the list reaches
 * the cat count, the handlers are removed and a named coroutine waits two seconds before switching
 * the panel to StrikedBallPanelState. The inherited targets text is suppressed so it cannot
 * overwrite the cat count.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.FSM.Player;
using Assets.Scripts.Minigames.Cats;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnityEngine;

namespace Assets.Scripts.Places.Place
{
    class CatsPlace : BasketballPlace
    {
        private Cat[] _cats;

        private readonly List<Cat> _catsInEndState = new List<Cat>(); 
        
        public override void Prepare()
        {
            base.Prepare();
            _cats = CurrentLevel.Obstacles.GetComponentsInChildren<Cat>(true);
            _catsInEndState.Clear();

            foreach (var cat in _cats)
            {
                cat.EndStateEntered += CatOnEndStateEntered;
            }
            // Stops an end-of-game coroutine still pending from an earlier run, so it cannot fire
            // during the new level. Stopping by name works here because it was started by the same
            // name.
            StopCoroutine("AllCatsGoneEog");
            OnCatsCountUpdated(_cats.Length);
        }

        public override void Clean()
        {
            base.Clean();
            // _cats is still null when Clean runs before the first Prepare, as Place.Start calls
            // Clean.
            if (_cats != null)
            {
                foreach (var cat in _cats)
                {
                    cat.EndStateEntered -= CatOnEndStateEntered;
                }
            }
        }

        /// <summary>
        /// Cat in life name entered life state.
        /// EOG when all cats went to life.
        /// </summary>
        private void CatOnEndStateEntered(Cat cat)
        {
            _catsInEndState.Add(cat);
            if (_catsInEndState.Count >= _cats.Length)
            {
                StartCoroutine("AllCatsGoneEog");
                // Unsubscribing here keeps later end-state events from starting the coroutine a
                // second time.
                foreach (var c in _cats)
                {
                    c.EndStateEntered -= CatOnEndStateEntered;
                }
            }
            // Example: 4 cats with 3 in their end state shows "1 cat left".
            OnCatsCountUpdated(_cats.Length - _catsInEndState.Count);
        }

        /// <summary>
        /// Allow the last cat to run to his life then EOG
        /// </summary>
        internal IEnumerator AllCatsGoneEog()
        {
            yield return new WaitForSeconds(2f);
            PlaceSwitcher.Instance.PanelMove.StateMachine.ChangeState(new StrikedBallPanelState(string.Empty));
        }

        public override void AttemptStarted(int numAttemptsMade)
        {
            base.AttemptStarted(numAttemptsMade);
        }

        private void OnCatsCountUpdated(int catsLeft)
        {
            GUISwitcher.Instance.ShowAdditionalLevelInfo(string.Format("{0} {1} left", catsLeft, catsLeft == 1 ? "cat" : "cats"));
        }

        /// <summary>
        /// Empty so the base class's Prepare and trigger handling do not replace the cat count
        /// text.
        /// </summary>
        protected override void OnTargetsCountUpdated(int targetsLeft)
        {
            //No targets for this place
        }
    }
}

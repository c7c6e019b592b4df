/*
 * Keeps a row of HudStars so that the first count of them show, with the array sorted by Index.
 * ShowStarsRaw switches every star at once and stops any reveal still in progress. ShowStars plays
 * a sound chosen from the size and sign of the change and starts the fall animation on the surplus
 * stars at once. It then reveals new stars one at a time, 0.1 seconds apart, through a coroutine.
 * _actualCount holds the target count, and the coroutine checks it to stop early if a later call
 * lowers the count.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.GUI.InGame
{
    public class HudStars : MonoBehaviour
    {
        private HudStar[] _hudStars;
        private int _actualCount;

        private void Awake()
        {
            _hudStars = transform.GetComponentsInChildren<HudStar>(true);
            System.Array.Sort(_hudStars);
        }

        public void ShowStarsRaw(int count)
        {
            // Stopping by name only works because ShowStars starts the coroutine with the same
            // string.
            StopCoroutine("ShowStarsWithAnimationCoroutine");

            for (int i = 0; i < _hudStars.Length; i++)
            {
                if (i < count)
                {
                    _hudStars[i].ShowStarRaw();
                }
                else
                {
                    _hudStars[i].HideStarRaw();
                }
            }
            _actualCount = count;
        }

        public void ShowStars(int count)
        {
            if ( ! gameObject.activeInHierarchy)
            {
                return;
            }
            // diff is the old count minus the new one: going from 1 to 3 gives -2, which selects
            // "06" and mapping entry 2; going from 3 to 1 gives 2, which selects "07".
            int diff = _actualCount - count;
            if (diff != 0)
            {
                string mark = Mathf.Sign(diff) < 0 ? "06" : "07";
                string key = string.Format("ID_{0}{1}", mark, Globals.STARS_CHAR_MAPPING[Mathf.Abs(diff)]);
                AudioController.Play(key);
            }

            HideStarsWithoutAnimation(count);
            StartCoroutine("ShowStarsWithAnimationCoroutine", count);
            _actualCount = count;
        }

        private void HideStarsWithoutAnimation(int count)
        {
            // Counts down from the last shown index: going from 3 stars to 1 hides index 2, then
            // index 1.
            for (int i = _actualCount - 1; i >= count; i--)
            {
                _hudStars[i].HideStar();
            }
        }

        private void ShowStarsWithoutAnimation(int count)
        {
            for (int i = _actualCount; i < count; i++)
            {
                _hudStars[i].ShowStar();
            }
        }

        internal IEnumerator ShowStarsWithAnimationCoroutine(int count)
        {
            // StartCoroutine runs this body synchronously up to the first yield, so start still
            // holds the old count; going from 1 to 3, it shows the stars at index 1 and then index
            // 2.
            int start = _actualCount;
            
            for (int i = start; i < count; i++)
            {
                yield return new WaitForSeconds(0.1f);
                // A later ShowStars with fewer stars ends the reveal at the new count.
                if (i >= _actualCount)
                {
                    yield break;
                }
                _hudStars[i].ShowStar();
            }
        }
    }
}

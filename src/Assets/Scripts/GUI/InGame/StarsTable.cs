/*
 * An end-of-level star table that drops stars one at a time and reports when the display is done.
 * DisplayStars records the target count and hides every star. For zero stars it waits a second and
 * finishes; otherwise it shows the stars from index 0 up to the count, StarsEffectDelay seconds
 * apart. Each dropped star plays a sound chosen by its position and shakes the table. The last
 * expected star also plays the closing sound, and AllStarsDisplayed is raised once that star's
 * particle effect finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.GUI.InGame
{
    public class StarsTable : MonoBehaviour
    {
        private List<GuiStar> _guiStars;
        private HudHighScore _highScore;
        private int _lastStarsCount;
        public float StarsEffectDelay = 0.5f;
        public event Action AllStarsDisplayed;

        private void Awake()
        {
            _guiStars = new List<GuiStar>(GetComponentsInChildren<GuiStar>(true));
            // Sorting by Index makes each star's list position match its order, which ShakeTable
            // and the finish check depend on when they call IndexOf.
            _guiStars.Sort();
            foreach (GuiStar guiStar in _guiStars)
            {
                guiStar.StarDropped += ShakeTable;
                guiStar.StarDroppedAndParticleEffectFinished += GuiStarOnStarDroppedAndParticleEffectFinished;
            }
            _highScore = GetComponentInChildren<HudHighScore>();
        }

        private void OnEnable()
        {
        }

        public void HighScoreAchieved(bool visible)
        {
            if (visible)
            {
                _highScore.ShowHighScoreAchieved();
            }
            else
            {
                _highScore.HideHighScoreAchieved();
            }
        }

        public void DisplayStars(int starsCount)
        {
            // Stored before any star drops, because the StarDropped handlers compare against it to
            // recognise the last star.
            _lastStarsCount = starsCount;
            HideAllStars();
            IEnumerator coroutine = starsCount == 0 ? ZeroStarsDisplayed() : DisplayStarsCoroutine(starsCount);
            StartCoroutine(coroutine);
        }

        private IEnumerator ZeroStarsDisplayed()
        {
            yield return new WaitForSeconds(1);
            StarsDisplayed(0);
            if (AllStarsDisplayed != null) AllStarsDisplayed();
        }

        private IEnumerator DisplayStarsCoroutine(int starsCount)
        {
            for (int i = 0; i < starsCount; i++)
            {
                yield return new WaitForSeconds(StarsEffectDelay);
                _guiStars[i].ShowStar();
            }
        }

        public void HideAllStars()
        {
            foreach (GuiStar guiStar in _guiStars)
            {
                guiStar.HideStar();
            }
        }

        private void ShakeTable(GuiStar guiStar)
        {
            int index = _guiStars.IndexOf(guiStar);
            // The mapping is read at index + 1, so the first star uses entry 1.
            string key = string.Format("ID_06{0}", Globals.STARS_CHAR_MAPPING[index + 1]);
            AudioController.Play(key);
            
            // Every star sound is constant, except last one:
            if (index == _lastStarsCount - 1)
            {
                // when desired stars count is displayed play sound:
                StarsDisplayed(index + 1);
            }
            // Table shaking
            iTween.ShakePosition(gameObject, new Vector3(.05f, .05f, .05f), 0.25f);
        }

        private void StarsDisplayed(int displayedStarsCount)
        {
            AudioController.Play("V_EOL_" + displayedStarsCount);
        }

        private void GuiStarOnStarDroppedAndParticleEffectFinished(GuiStar guiStar)
        {
            int index = _guiStars.IndexOf(guiStar);
            // Only the last expected star raises the event: with 3 stars, that is the star at
            // index 2.
            if (index == _lastStarsCount - 1 && AllStarsDisplayed != null)
            {
                AllStarsDisplayed();
            }
        }
    }
}

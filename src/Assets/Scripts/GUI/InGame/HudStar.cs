/*
 * A HUD variant of GuiStar that falls away when hidden and can also switch on or off instantly.
 * HideStar waits until the end of the frame and, if the component is still enabled, animates the
 * active sprite for 0.5 seconds: it shrinks to half its original scale, moves to a local y lower
 * by twice Screen.height, and rotates by 2 on z. At the same time the whole star shakes for 0.25
 * seconds. ShowStar and ShowStarRaw first stop any running tween on the sprite, and OnDisable
 * stops them as well.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.GUI.InGame
{
    internal class HudStar : GuiStar, System.IComparable<HudStar>
    {
        /// <summary>
        /// Public and typed to HudStar, so Array.Sort on a HudStar[] orders the stars by Index.
        /// </summary>
        public int CompareTo(HudStar other)
        {
            return Index.CompareTo(other.Index);
        }

        internal void OnDisable()
        {
            iTween.Stop(SpriteActive);
        }

        public override void HideStar()
        {
            CancelInvoke("WaitForEndOfParticleEffect");
            StartCoroutine(HideStarCoroutine());
        }

        private IEnumerator HideStarCoroutine()
        {
            yield return new WaitForEndOfFrame();

            if (enabled)
            {
                // The scale is reset before ScaleTo, so the shrink always runs from OriginalScale
                // down to half of it, even if an earlier tween was interrupted.
                SpriteActive.transform.localScale = OriginalScale;
                iTween.ScaleTo(SpriteActive, iTween.Hash(
                    "time", 0.5f,
                    "scale", OriginalScale / 2f,
                    "easetype", iTween.EaseType.linear,
                    "onComplete", "EffectsAfterStarIsHidden",
                    "onCompleteTarget", gameObject
                    ));
                iTween.MoveTo(SpriteActive, iTween.Hash(
                    "time", 0.5f,
                    "position",
                    new Vector3(OriginalPosition.x, OriginalPosition.y - Screen.height * 2, OriginalPosition.z),
                    "islocal", true,
                    "easetype", iTween.EaseType.linear));
                iTween.RotateBy(SpriteActive, iTween.Hash(
                    "time", 0.5f,
                    "z", 2f,
                    "islocal", true,
                    "easetype", iTween.EaseType.linear));
                iTween.ShakePosition(gameObject, new Vector3(0.1f, 0.1f, 0.1f), 0.25f);
            }
        }

        public override void ShowStar()
        {
            // A fall still running would carry the shown star off the screen.
            iTween.Stop(SpriteActive);
            base.ShowStar();
        }

        public void ShowStarRaw()
        {
            iTween.Stop(SpriteActive);
            SetToOriginalPlace();
            SpriteActive.SetActive(true);
        }

        public void HideStarRaw()
        {
            SpriteActive.SetActive(false);
            SetToOriginalPlace();
        }

        /// <summary>
        /// Receives the onComplete message from the hide tween.
        /// </summary>
        internal void EffectsAfterStarIsHidden()
        {
            // NOTHING
        }
    }
}

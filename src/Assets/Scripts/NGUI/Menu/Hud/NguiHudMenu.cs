/*
 * Slides a HUD menu panel down from its starting local position and back with iTween, and keeps a
 * popup state so callers can tell whether it is shown or hidden. ShowMenu moves it 290 units down,
 * HideMenu moves it back to the saved position, and ToggleMenu chooses one of these from the
 * state. SetToBasicPosition snaps it home, stops running tweens and then calls HideMenu.
 */
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.NGUI.Menu.Hud
{
    public class NguiHudMenu : MonoBehaviour
    {
        public Vector3 MainScale { get; set; }

        private Vector3 _basicPosition;
        /// <summary>
        /// Holds the last command given rather than where the panel actually is, so ToggleMenu
        /// treats GoingDown as shown and GoingUp as hidden.
        /// </summary>
        private PopupState _popupState;



        void Awake()
        {
            _basicPosition = transform.localPosition;
            _popupState = PopupState.InTopPosition;
        }

        public void SetToBasicPosition()
        {
            if (_popupState != PopupState.InTopPosition)
            {
                transform.localPosition = _basicPosition;
                _popupState = PopupState.InTopPosition;
                iTween.Stop(gameObject);
            }
            // Runs even when the state was already InTopPosition, which leaves the state GoingUp
            // with a tween to the spot the panel already holds.
            HideMenu();

        }

        public void ShowMenu()
        {
            MyLogger.Info("Showing hud menu");
            _popupState = PopupState.GoingDown;
            iTween.MoveTo(gameObject, iTween.Hash(
                "position", new Vector3(_basicPosition.x, _basicPosition.y - 290f, _basicPosition.z), "time", 1f, "islocal", true));
        }

        public void HideMenu()
        {
            MyLogger.Info("Hiding hud menu");
            _popupState = PopupState.GoingUp;
            iTween.MoveTo(gameObject, iTween.Hash("position", _basicPosition, "time", 1f, "islocal", true));
        }

        public bool MakesSenseToHideMenu()
        {
            return _popupState == PopupState.InBottomPosition || _popupState == PopupState.GoingDown;
        }

        //shows menu if the menu is probably hidden. returns false if menu is shown after the call, returns true, if the menu is hidden.
        public bool ToggleMenu()
        {
            if (_popupState == PopupState.InTopPosition || _popupState == PopupState.GoingUp)
            {
                ShowMenu();
                return false;
            }
            if (_popupState == PopupState.InBottomPosition || _popupState == PopupState.GoingDown)
            {
                HideMenu();
                return true;
            }
            return false;
        }


        enum PopupState
        {
            InTopPosition,
            InBottomPosition,
            GoingDown,
            GoingUp
        }
    }
}

/*
 * Slides the control-options panel between its starting world position and a point lower down with
 * iTween, and keeps a popup state for ToggleMenu. Unlike the HUD menu, it works in world space and
 * scales the drop by MainScale.y, so the same 320-unit offset follows the NGUI root's scale.
 */
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.NGUI.Menu.Options
{
    public class NguiOptionsControls : MonoBehaviour
    {
        public Vector3 MainScale { get; set;}

        private Vector3 _basicPosition;
        private PopupState _popupState;

        void Awake()
        {
            _basicPosition = transform.position;
            _popupState = PopupState.InTopPosition;
        }

        public void SetToBasicPosition()
        {
            if (_popupState != PopupState.InTopPosition)
            {
                transform.position = _basicPosition;
                _popupState = PopupState.InTopPosition;
                // Stopping tweens after the snap keeps a running MoveTo from pulling the panel
                // away from its home position again.
                iTween.Stop(gameObject);
            }
        }

        public void ShowMenu()
        {
            MyLogger.Info("Showing hud menu");
            _popupState = PopupState.GoingDown;
            // With MainScale.y at 0.0025, the drop is 320 × 0.0025 = 0.8 world units.
            iTween.MoveTo(gameObject, new Vector3(_basicPosition.x, _basicPosition.y - MainScale.y*320f, _basicPosition.z), 1f);
        }

        public void HideMenu()
        {
            MyLogger.Info("Hiding hud menu");
            _popupState = PopupState.GoingUp;
            iTween.MoveTo(gameObject, new Vector3(_basicPosition.x , _basicPosition.y, _basicPosition.z), 1f);
        }

        public void ToggleMenu()
        {
           if (_popupState == PopupState.InTopPosition || _popupState == PopupState.GoingUp)
           {
               ShowMenu();
           }
           else if (_popupState == PopupState.InBottomPosition || _popupState == PopupState.GoingDown)
           {
               HideMenu();
           }
           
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

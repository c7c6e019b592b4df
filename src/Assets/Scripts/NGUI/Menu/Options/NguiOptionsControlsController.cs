/*
 * Handles the gyroscope and joystick buttons of the controls options panel. Each button sets
 * GameMgr's control type, logs the change and passes two strings to GA.API.Design.NewEvent. After
 * any click, the base class calls CommonActionsAfterClick, which sends CloseActualWindow to the
 * player's state machine and slides the panel up. Enabling snaps the panel to its start position,
 * and disabling starts the hide tween.
 */
using Assets.Scripts.Control;
using Assets.Scripts.FSM;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.NGUI.Menu.Options
{
    [RequireComponent(typeof(NguiOptionsControls))]
    public class NguiOptionsControlsController : NguiMenuController
    {
        private NguiOptionsControls _optionsControls;

        internal override void Awake()
        {
            base.Awake();
            _optionsControls = GetComponent<NguiOptionsControls>();
            _optionsControls.MainScale = GameObject.FindGameObjectWithTag("NguiRoot").transform.localScale;
        }


        internal override void OnEnable()
        {
            base.OnEnable();
            _optionsControls.SetToBasicPosition();
        }

        internal override void OnDisable()
        {
            base.OnDisable();
            _optionsControls.HideMenu();

        }

        public override void MenuButtonClicked(string buttonName)
        {
            switch (buttonName)
            {
                case "buttonGyro":
                    GameMgr.Instance.ControlType = ControlType.Gyroscope;
                    MyLogger.Info("Control changed to Gyroscope");
                    // Only the gyroscope choice calls ResetGyro on the GyroMove component of
                    // PanelMove. That component must be present, or this line throws.
                    Singleton<PlaceSwitcher>.Instance.PanelMove.GetComponent<GyroMove>().ResetGyro();
                    GA.API.Design.NewEvent("Control:Changed:Gyroscope");
                    // ControlType has just been set, so here the second string always ends in
                    // Gyroscope, and in the branch below it always ends in Joystick.
                    GA.API.Design.NewEvent("Control:Current:" + (GameMgr.Instance.ControlType == ControlType.Joystick ? "Joystick" : "Gyroscope"));
                    break;
                case "buttonJoystick":
                    GameMgr.Instance.ControlType = ControlType.Joystick;
                    MyLogger.Info("Control changed to Joystick");
                    GA.API.Design.NewEvent("Control:Changed:Joystick");
                    GA.API.Design.NewEvent("Control:Current:" + (GameMgr.Instance.ControlType == ControlType.Joystick ? "Joystick" : "Gyroscope"));
                    break;
            }
        }

        public override void CommonActionsAfterClick()
        {
            base.CommonActionsAfterClick();
            Singleton<PlaceSwitcher>.Instance.playerCharacter.StateMachine.HandleMessage(new Message(MessageType.CloseActualWindow, null));


            _optionsControls.HideMenu();
        }


    }
}

/*
 * Exposes the buy-full-version panel's widgets to a controller resolved from the Autofac container
 * at Awake, which receives this component through Initialize. A click on this object asks that
 * controller to hide the panel.
 */
using Assets.Scripts.DependencyInjection;
using Assets.Scripts.DependencyInjection.General.Single;
using Assets.Scripts.NGUI;
using Autofac;
using UnityEngine;

namespace Assets.Scripts.GUI.MainMenu
{
    public class BuyFullVersionPanel : MonoBehaviour
    {
        public UIPanel Panel;
        public UIDraggablePanel BannerPanel;
        public NguiSimpleButton BuyButton;
        public NguiSimpleButton BackButton;
        public NguiSimpleButton GamePlayVideoButton;
        public NguiSimpleButton ContestVideoButton;
        public GameObject ArrowSprite;

        private IBuyFullVersionPanelController _buyFullVersionPanelController;

        internal void Awake()
        {
            _buyFullVersionPanelController = Di.Instance.Container.Resolve<IBuyFullVersionPanelController>();
            _buyFullVersionPanelController.Initialize(this);
        }

        /// <summary>
        /// NGUI sends OnClick to the object that was clicked.
        /// </summary>
        internal void OnClick()
        {
            _buyFullVersionPanelController.Hide();
        }
    }
}

/*
 * The contract for a panel controller: it is given its panel first, then shown with a purchase
 * action, and hidden.
 */
using System;
using Assets.Scripts.GUI.MainMenu;

namespace Assets.Scripts.DependencyInjection.General.Single
{
    public interface IBuyFullVersionPanelController
    {
        void Initialize(BuyFullVersionPanel panel);

        void Show(Action buy);

        void Hide();
    }
}

/*
 * Shows the age-gate popup under the GameObject in args[0], or on the canvas when that argument is
 * null or not a GameObject, then buys the premium pack only if the gate passed.
 */
using BookPainter.UI.Popups;
using BookPainter.UI.ThemeScene;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace Scripts.BookPainter.UI.MainMenu.Commands
{
    /// <summary>The premium card's buy: the parental gate on the given holder, then the premium pack purchase.</summary>
    public class BuyPremiumPackFromMenuCommand : StateCommand
    {
        private const string PremiumPackId = "unlock_all_tools_themes_drawings";

        private AgeVerifyingPopup _agePopup;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _agePopup = UIManager.CreatePanel<AgeVerifyingPopup>(args[0] as GameObject);
            _agePopup.Closed += OnGateClosed;
        }

        private void OnGateClosed(PopUpWindowController popup)
        {
            // Unsubscribes first, so a second Closed event cannot start another purchase or finish
            // the command twice.
            _agePopup.Closed -= OnGateClosed;
            if (_agePopup.Result)
            {
                PurchaseController.Instance.PurchaseProduct(PremiumPackId);
            }
            // The command counts as a success even when the gate was failed or cancelled.
            FinishCommand(true);
        }
    }
}

/*
 * Runs an age check, then opens a StorePopup for the main menu controller passed in args[0].
 * Unlike the store command, it has no purchase-lock check. The command finishes after a failed
 * check or when the store popup closes.
 */
using BookPainter;
using BookPainter.UI;
using BookPainter.UI.Components;
using BookPainter.UI.MainMenu;
using BookPainter.UI.Popups;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace Scripts.BookPainter.UI.MainMenu.Commands
{
    public class ShowStorePopupCommand : StateCommand
    {
        private GameObject _popupHolder;
        private AgeVerifyingPopup _agePopup;
        private StorePopup _buyPopup;
        public string ThemeName;
        private MainMenuController menuController;
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            menuController = args[0] as MainMenuController;
            // Popups are parented to the menu's helper canvas.
            _popupHolder = menuController.View.HelperCanvas.gameObject;
            ShowPopup();
        }

        private void ShowPopup()
        {
            _agePopup = UIManager.CreatePanel<AgeVerifyingPopup>(_popupHolder);
            _agePopup.Closed += OnPopUpClose;
        }

        void OnPopUpClose(PopUpWindowController popup)
        {
            if (popup is AgeVerifyingPopup)
            {
                _agePopup.Closed -= OnPopUpClose;
                // A passed check opens the store popup and resets the failure counter to 0; a
                // failed one ends the command at once.
                if (_agePopup.Result)
                {
                    MonoSingleton<AnalyticsConrtoller>.Instance.LogUserToStore(string.Empty);
                    _buyPopup = UIManager.CreatePanel<StorePopup>(_popupHolder, menuController);
                    _buyPopup.Init(false);
                    _buyPopup.Closed += OnPopUpClose;
                    AppModel.Instance.VerificationFailedNum = 0;
                }
                else
                {
                    FinishCommand(true);
                }
            }

            // Checked separately from the age branch; a popup of neither type is ignored.
            if (popup is StorePopup)
            {
                _buyPopup.Closed -= OnPopUpClose;
                FinishCommand(true);
            }
        }
    }
}

/*
 * Shows an update popup under the GameObject passed in args[0], initialised with ThemeName, and
 * finishes the command when that popup closes. ThemeName has to be set before the command starts,
 * because ShowPopup reads it during OnStart.
 */
using BookPainter;
using BookPainter.UI;
using BookPainter.UI.Components;
using BookPainter.UI.Popups;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace Scripts.BookPainter.UI.MainMenu.Commands
{
    public class ShowUpdatePopupCommand : StateCommand
    {
        private GameObject _popupHolder;
        private UpdatePopup _updatePopup;
        public string ThemeName;
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _popupHolder = args[0] as GameObject;
            ShowPopup();
        }

        private void ShowPopup()
        {
            _updatePopup = UIManager.CreatePanel<UpdatePopup>(_popupHolder);
            _updatePopup.Init(ThemeName);
            // Resets the verification failure counter to 0 as soon as the popup opens.
            AppModel.Instance.VerificationFailedNum = 0;
            _updatePopup.Closed += OnPopUpClose;
        }

        void OnPopUpClose(PopUpWindowController popup)
        {
            if (popup is UpdatePopup)
            {
                _updatePopup.Closed -= OnPopUpClose;
                FinishCommand(true);
            }
        }
    }
}

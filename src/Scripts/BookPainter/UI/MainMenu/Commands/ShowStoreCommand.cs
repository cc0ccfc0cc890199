/*
 * Opens the store from the menu. If purchases are locked, only a block popup is shown. Otherwise
 * an age check comes first, and the store opens only if the check passes. One close handler serves
 * both popups and tells them apart by type. It finishes the command on a failed check or when the
 * store closes.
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
    public class ShowStoreCommand : StateCommand
    {
        private GameObject _popUpHolder;
        private AgeVerifyingPopup _agePopup;
        private Store _store;
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // args[0] is the GameObject the popups are parented to.
            _popUpHolder = args[0] as GameObject;
            ShowStore();
        }

        private void ShowStore()
        {
            if (AppModel.Instance.PurchasesLocked)
            {
                UIManager.CreatePanel<PurchaseBlockPopup>(_popUpHolder);
            }
            else
            {
                _agePopup = UIManager.CreatePanel<AgeVerifyingPopup>(_popUpHolder);
                _agePopup.Closed += OnPopUpClose;
            }
        }

        /// <summary>
        /// Unsubscribes from each popup as it closes, so no handler fires twice.
        /// </summary>
        void OnPopUpClose(PopUpWindowController popup)
        {
            if (popup is AgeVerifyingPopup)
            {
                _agePopup.Closed -= OnPopUpClose;
                if (_agePopup.Result)
                {
                    MonoSingleton<AnalyticsConrtoller>.Instance.LogUserToStore(string.Empty);
                    _store = UIManager.CreatePanel<Store>(_popUpHolder);
                    // A passed check resets the failure counter to 0.
                    AppModel.Instance.VerificationFailedNum = 0;
                    _store.Closed += OnPopUpClose;
                }
                else
                {
                    ProfilerUtils.Log("VerificationFail");
                    FinishCommand(true);
                }
            }

            if (popup is Store)
            {
                _store.Closed -= OnPopUpClose;
                FinishCommand(true);
            }
        }
    }
}

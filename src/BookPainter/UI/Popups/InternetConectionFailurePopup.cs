/*
 * Shows a connection-failure notice whose OK button closes it. The listener is added on start and
 * removed on unsubscribe.
 */
using BookPainter.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public class InternetConectionFailurePopup : PopUpWindowController
    {
        [SerializeField]
        private Button _okButton;

        protected override void OnStart()
        {
            base.OnStart();

            _okButton.onClick.AddListener(Close);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            _okButton.onClick.RemoveAllListeners();
        }
    }
}

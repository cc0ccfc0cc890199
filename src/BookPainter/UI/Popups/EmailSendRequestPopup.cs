/*
 * Asks whether the user wants to send an email. No just closes the popup, while yes closes it and
 * opens the email form under the same parent. Both button listeners are removed on unsubscribe.
 */
using BookPainter.UI.Components;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public class EmailSendRequestPopup : PopUpWindowController
    {
        [SerializeField]
        private Button _noButton;
        [SerializeField]
        private Button _yesButton;

        protected override void OnStart()
        {
            base.OnStart();

            _noButton.onClick.AddListener(Close);
            _yesButton.onClick.AddListener(OnYesClick);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            _noButton.onClick.RemoveAllListeners();
            _yesButton.onClick.RemoveAllListeners();
        }

        private void OnYesClick()
        {
            Close();
            UIManager.CreatePanel<EmailFormPopup>(transform.parent.gameObject);
        }
    }
}

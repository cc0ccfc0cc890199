/*
 * Update prompt: the upgrade button opens the store page and closes the popup, while the later
 * button just closes it.
 */
using BookPainter.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public class UpdatePopup : PopUpWindowController
    {
        [SerializeField]
        private Button _upgradeButton;
        [SerializeField]
        private Button _laterButton;

        protected override void OnStart()
        {
            base.OnStart ();
            _upgradeButton.onClick.AddListener (GoToMarket);
            _laterButton.onClick.AddListener(Close);
        }

        private void GoToMarket ()
        {
            Application.OpenURL("market://details?id=com.example.paintbook");
            Close();
        }
    }
}

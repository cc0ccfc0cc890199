/*
 * Popup that closes when its close button or its clickable area is pressed. The listeners added in
 * OnStart are removed again in Unsubscribe.
 */
using BookPainter.UI.Components;
using BookPainter.UI.ThemeScene;
using FenroVio.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
	public class ThanksForPurchasePopup : PopUpWindowController
	{
		[SerializeField]
		private Button _closeButton;

		[SerializeField]
		private Text _title;

		[SerializeField]
		private Button _clickableArea;

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			_closeButton.onClick.AddListener(Close);
			_clickableArea.onClick.AddListener(Close);
		}

		protected override void Unsubscribe()
		{
			base.Unsubscribe();

			// Cancels any Close call queued by name with Invoke, so a delayed close cannot run
			// after unsubscribing.
			CancelInvoke("Close");
			_closeButton.onClick.RemoveListener(Close);
			_clickableArea.onClick.RemoveListener(Close);
		}
	}
}

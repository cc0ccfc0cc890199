/*
 * Shows a blocking notice, records in AppModel that the kids-mode popup was shown, and closes when
 * the background or either close control is clicked.
 */
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using BookPainter.UI.Components;

namespace BookPainter.UI.Popups
{
	public class PurchaseBlockPopup : PopUpWindowController
	{
		[SerializeField] private Button _bg;
		[SerializeField] private Button _closeBtn;
        [SerializeField] private Button _closeRect;

		protected override void OnStart()
		{
			base.OnStart();

            AppModel.Instance.KidsModePopupShown = true;

			_bg.onClick.AddListener(Close);
            _closeBtn.onClick.AddListener(Close);
            _closeRect.onClick.AddListener(Close);
		}
	}
}

/*
 * Wires three debug buttons to PurchaseController.BuyItemDebug for the tools, drawings and
 * full-unlock products, subscribing on start and unsubscribing on release. The handlers go through
 * the MonoSingleton instance, so a PurchaseController must exist when a button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;
using SyroLio.Core;
using BookPainter.UI.ThemeScene;

namespace BookPainter.UI.MainMenu.Components
{
	public class TestPurchase : MGComponent 
	{
		[SerializeField]
		private Button _tools;

		[SerializeField]
		private Button _drawings;

		[SerializeField]
		private Button _premium;

		protected override void OnStart()
		{
			base.OnStart();

			_tools.onClick.AddListener(BuyTools);
			_drawings.onClick.AddListener(BuyDrawings);
			_premium.onClick.AddListener(BuyPremium);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();

			_tools.onClick.RemoveListener(BuyTools);
			_drawings.onClick.RemoveListener(BuyDrawings);
			_premium.onClick.RemoveListener(BuyPremium);
		}

		/// <summary>
		/// Each Buy method returns early when the matching item is already reported as purchased,
		/// so repeated clicks do not issue a second debug purchase.
		/// </summary>
		private void BuyTools()
		{
			if (MonoSingleton<PurchaseController>.Instance.DrawToolPurchased())
			{
					return;
			}

			MonoSingleton<PurchaseController>.Instance.BuyItemDebug("all_tools", false);
		}

		private void BuyDrawings()
		{
			if (MonoSingleton<PurchaseController>.Instance.DrawingPurchased())
			{
				return;
			}

			MonoSingleton<PurchaseController>.Instance.BuyItemDebug("all_themes_and_drawings", true);
		}

		private void BuyPremium()
		{
			if (MonoSingleton<PurchaseController>.Instance.PremiumPurchased())
			{
				return;
			}

			MonoSingleton<PurchaseController>.Instance.BuyItemDebug("unlock_all_tools_themes_drawings", true);
		}
    }
}

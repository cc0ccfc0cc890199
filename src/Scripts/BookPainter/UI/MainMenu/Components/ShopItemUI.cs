/*
 * Holds serialized Text labels for the tools, drawings and super pack prices, and calls SetPrices
 * once when the component starts.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scripts.BookPainter.UI.MainMenu.Components
{
	public class ShopItemUI : MGComponent 
	{
		[SerializeField]
		private Text _toolsPricelabel;

		[SerializeField]
		private Text _drawingsPricelabel;

		[SerializeField]
		private Text _superPackPricelabel;

		protected override void OnStart()
		{
			base.OnStart();

			SetPrices();
		}

		private void SetPrices()
		{
		}
	}
}

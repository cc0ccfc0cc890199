/*
 * Declares a store popup variant that adds no members beyond StorePopup.
 */
namespace BookPainter.UI.Popups
{
	public class StorePopupWide : StorePopup
	{
	}
}

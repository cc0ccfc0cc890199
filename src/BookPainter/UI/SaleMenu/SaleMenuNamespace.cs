namespace BookPainter.UI.SaleMenu
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.SaleMenu, which the code imports but takes nothing from.
    /// </summary>
    internal static class SaleMenuNamespace
    {
    }
}

namespace Scripts.BookPainter.UI.Popups
{
    /// <summary>
    /// Keeps the namespace Scripts.BookPainter.UI.Popups, which the code imports but takes nothing from.
    /// </summary>
    internal static class PopupsNamespace
    {
    }
}

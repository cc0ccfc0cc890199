namespace BookPainter.UI.Game.Popups
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.Game.Popups, which the code imports but takes nothing from.
    /// </summary>
    internal static class PopupsNamespace
    {
    }
}

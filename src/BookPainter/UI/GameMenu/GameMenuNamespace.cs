namespace BookPainter.UI.GameMenu
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.GameMenu, which the code imports but takes nothing from.
    /// </summary>
    internal static class GameMenuNamespace
    {
    }
}

namespace BookPainter.UI.Game.Components.UI
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.Game.Components.UI, which the code imports but takes nothing from.
    /// </summary>
    internal static class UINamespace
    {
    }
}

namespace BookPainter.UI.Managers.Brush
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.Managers.Brush, which the code imports but takes nothing from.
    /// </summary>
    internal static class BrushNamespace
    {
    }
}

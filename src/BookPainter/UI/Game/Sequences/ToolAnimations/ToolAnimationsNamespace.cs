namespace BookPainter.UI.Game.Sequences.ToolAnimations
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.Game.Sequences.ToolAnimations, which the code imports but takes nothing from.
    /// </summary>
    internal static class ToolAnimationsNamespace
    {
    }
}

namespace BookPainter.UI.Game.Sequences.LevelStatesAnimations
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.Game.Sequences.LevelStatesAnimations, which the code imports but takes nothing from.
    /// </summary>
    internal static class LevelStatesAnimationsNamespace
    {
    }
}

namespace BookPainter.UI.MenuScene.Behaviours
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.MenuScene.Behaviours, which the code imports but takes nothing from.
    /// </summary>
    internal static class BehavioursNamespace
    {
    }
}

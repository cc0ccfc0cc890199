namespace BookPainter.UI.Game.LevelEditing.Components
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.Game.LevelEditing.Components, which the code imports but takes nothing from.
    /// </summary>
    internal static class ComponentsNamespace
    {
    }
}

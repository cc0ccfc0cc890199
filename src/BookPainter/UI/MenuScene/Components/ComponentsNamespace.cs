namespace BookPainter.UI.MenuScene.Components
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.MenuScene.Components, which the code imports but takes nothing from.
    /// </summary>
    internal static class ComponentsNamespace
    {
    }
}

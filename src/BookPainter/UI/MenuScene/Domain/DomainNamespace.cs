namespace BookPainter.UI.MenuScene.Domain
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.MenuScene.Domain, which the code imports but takes nothing from.
    /// </summary>
    internal static class DomainNamespace
    {
    }
}

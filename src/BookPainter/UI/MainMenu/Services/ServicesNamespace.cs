namespace BookPainter.UI.MainMenu.Services
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.MainMenu.Services, which the code imports but takes nothing from.
    /// </summary>
    internal static class ServicesNamespace
    {
    }
}

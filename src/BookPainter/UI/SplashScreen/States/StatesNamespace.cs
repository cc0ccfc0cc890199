namespace BookPainter.UI.SplashScreen.States
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.SplashScreen.States, which the code imports but takes nothing from.
    /// </summary>
    internal static class StatesNamespace
    {
    }
}

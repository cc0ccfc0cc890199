namespace BookPainter.Legacy
{
    /// <summary>
    /// Keeps the namespace BookPainter.Legacy, which the code imports but takes nothing from.
    /// </summary>
    internal static class LegacyNamespace
    {
    }
}

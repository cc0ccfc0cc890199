namespace BookPainter.Domain.Constants
{
    /// <summary>
    /// Keeps the namespace BookPainter.Domain.Constants, which the code imports but takes nothing from.
    /// </summary>
    internal static class ConstantsNamespace
    {
    }
}

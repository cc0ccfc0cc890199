namespace BookPainter.CommonUI.Domain
{
    /// <summary>
    /// Keeps the namespace BookPainter.CommonUI.Domain, which the code imports but takes nothing from.
    /// </summary>
    internal static class DomainNamespace
    {
    }
}

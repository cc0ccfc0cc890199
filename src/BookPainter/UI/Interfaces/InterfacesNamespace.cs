namespace BookPainter.UI.Interfaces
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.Interfaces, which the code imports but takes nothing from.
    /// </summary>
    internal static class InterfacesNamespace
    {
    }
}

namespace BookPainter.UI.Models
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.Models, which the code imports but takes nothing from.
    /// </summary>
    internal static class ModelsNamespace
    {
    }
}

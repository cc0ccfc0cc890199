namespace BookPainter.FaaCore.Data
{
    /// <summary>
    /// Keeps the namespace BookPainter.FaaCore.Data, which the code imports but takes nothing from.
    /// </summary>
    internal static class DataNamespace
    {
    }
}

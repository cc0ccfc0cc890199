namespace BookPainter.Managers
{
    /// <summary>
    /// Keeps the namespace BookPainter.Managers, which the code imports but takes nothing from.
    /// </summary>
    internal static class ManagersNamespace
    {
    }
}

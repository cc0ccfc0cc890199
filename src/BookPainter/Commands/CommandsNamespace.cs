namespace BookPainter.Commands
{
    /// <summary>
    /// Keeps the namespace BookPainter.Commands, which the code imports but takes nothing from.
    /// </summary>
    internal static class CommandsNamespace
    {
    }
}

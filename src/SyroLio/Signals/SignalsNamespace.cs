namespace SyroLio.Signals
{
    /// <summary>
    /// Keeps the namespace SyroLio.Signals, which the code imports but takes nothing from.
    /// </summary>
    internal static class SignalsNamespace
    {
    }
}

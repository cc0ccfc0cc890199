namespace SyroLio.Domain.Utils
{
    /// <summary>
    /// Keeps the namespace SyroLio.Domain.Utils, which the code imports but takes nothing from.
    /// </summary>
    internal static class DomainUtilsNamespace
    {
    }
}

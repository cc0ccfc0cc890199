namespace SyroLio.Domain.Interfaces
{
    /// <summary>
    /// Keeps the namespace SyroLio.Domain.Interfaces, which the code imports but takes nothing from.
    /// </summary>
    internal static class InterfacesNamespace
    {
    }
}

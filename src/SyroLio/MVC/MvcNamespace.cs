namespace SyroLio.MVC
{
    /// <summary>
    /// Keeps the namespace SyroLio.MVC, which the code imports but takes nothing from.
    /// </summary>
    internal static class MvcNamespace
    {
    }
}

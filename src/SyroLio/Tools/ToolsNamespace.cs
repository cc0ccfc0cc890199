namespace SyroLio.Tools
{
    /// <summary>
    /// Keeps the namespace SyroLio.Tools, which the code imports but takes nothing from.
    /// </summary>
    internal static class ToolsNamespace
    {
    }
}

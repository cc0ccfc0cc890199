namespace SyroLio.UI.Tabs
{
    /// <summary>
    /// Keeps the namespace SyroLio.UI.Tabs, which the code imports but takes nothing from.
    /// </summary>
    internal static class TabsNamespace
    {
    }
}

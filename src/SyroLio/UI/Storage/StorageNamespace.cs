namespace SyroLio.UI.Storage
{
    /// <summary>
    /// Keeps the namespace SyroLio.UI.Storage, which the code imports but takes nothing from.
    /// </summary>
    internal static class StorageNamespace
    {
    }
}

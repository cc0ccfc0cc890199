namespace SyroLio.UnityCommon
{
    /// <summary>
    /// Keeps the namespace SyroLio.UnityCommon, which the code imports but takes nothing from.
    /// </summary>
    internal static class UnityCommonNamespace
    {
    }
}

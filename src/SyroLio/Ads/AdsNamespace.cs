namespace SyroLio.Ads
{
    /// <summary>
    /// Keeps the namespace SyroLio.Ads, which the code imports but takes nothing from.
    /// </summary>
    internal static class AdsNamespace
    {
    }
}

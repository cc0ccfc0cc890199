namespace FenroVio.Localization
{
    /// <summary>
    /// Keeps the namespace FenroVio.Localization, which the code imports but takes nothing from.
    /// </summary>
    internal static class LocalizationNamespace
    {
    }
}

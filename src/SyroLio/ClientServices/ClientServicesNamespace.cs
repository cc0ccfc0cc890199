namespace ClientServices
{
    /// <summary>
    /// Keeps the namespace ClientServices, which the code imports but takes nothing from.
    /// </summary>
    internal static class ClientServicesNamespace
    {
    }
}

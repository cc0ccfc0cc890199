// Stand-in for Unity IAP's UnityEngine.Purchasing.Security namespace (package not available here): imported only, so one placeholder type.
namespace UnityEngine.Purchasing.Security
{
    internal static partial class SecurityNamespace
    {
    }
}

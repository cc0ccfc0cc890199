// Stand-in for Unity IAP's UnityEngine.Purchasing.IExtensionProvider (package not available here): store-specific extensions.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }
}

// Stand-in for Unity IAP's UnityEngine.Purchasing.IAppleExtensions (package not available here): the App Store extension.
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }
}

// Stand-in for Unity IAP's UnityEngine.Purchasing.UnityPurchasing (package not available here): initialises the billing stand-in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static partial class UnityPurchasing
    {
        #region Store state

        // The store's current controller and the product ids paid for (only through StandInStore.ApprovePurchaseForTest).
        internal static StandInStoreController Controller;
        internal static readonly HashSet<string> Owned = new HashSet<string>();
        private static readonly List<Action> _pending = new List<Action>();

        static UnityPurchasing()
        {
            EngineLoop.OnUpdate += RunPending;
            EngineLoop.OnReset += () =>
            {
                _pending.Clear();
                Owned.Clear();
                Controller = null;
            };
        }

        #endregion

        // Answers on the player loop's next update: OnInitialized with every configured product available, or
        // OnInitializeFailed(NoProductsAvailable) when none was configured.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("[Store stand-in] initialising with " + builder.Products.Count + " products: "
                + string.Join(", ", builder.Products.Select(p => p.id)));
            if (builder.Products.Count == 0)
            {
                Later(() => listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable));
                return;
            }
            var controller = new StandInStoreController(listener, builder.Products, Owned);
            Later(() =>
            {
                Controller = controller;
                Debug.Log("[Store stand-in] initialised");
                listener.OnInitialized(controller, controller);
            });
        }

        internal static void Later(Action action)
        {
            _pending.Add(action);
        }

        private static void RunPending()
        {
            var actions = _pending.ToArray();
            _pending.Clear();
            foreach (var action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

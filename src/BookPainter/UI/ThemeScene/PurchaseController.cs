/*
 * Wraps Unity IAP for a catalog of non-consumable products taken from the keys of
 * AppConfig.Purchases, and mirrors the results into AppModel.Instance. CheckPurchases registers
 * the catalog and initializes purchasing with this object as listener. OnInitialized then stores
 * the store controller, appends newly seen products to the saved SKU list, records receipt-backed
 * products in boughtItemsInMarket and raises OnInventoryRecieved. PurchaseProduct blocks
 * overlapping or repeated buys, shows a wait popup and starts the store purchase. ProcessPurchase
 * or OnPurchaseFailed later removes the popup, clears the in-progress flag and raises events.
 * PurchaseProduct needs OnInitialized to have run first, because _controller stays null until
 * then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BookPainter.Domain.Configs;
using BookPainter.Managers;
using ClientServices;
using EasyMobile;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace BookPainter.UI.ThemeScene
{
    public class PurchaseController : MonoSingleton<PurchaseController>, IStoreListener
    {
        /// <summary>
        /// Price text returned by GetPrice and GetSinglePackPrice when no matching SKU is known.
        /// </summary>
        public static readonly string NO_PRICE_CODE = "$0.00";

        /// <summary>
        /// Raised only from ProcessPurchase, and only with true.
        /// </summary>
        public event Action<bool> PurchaseSucced;

        /// <summary>
        /// Raised from the failure handlers, not after a successful purchase.
        /// </summary>
        public event Action PurchaseFinished;

        /// <summary>
        /// Raised at the end of OnInitialized, after the merged SKU list has been saved.
        /// </summary>
        public event Action OnInventoryRecieved;

        /// <summary>
        /// Product id of the purchase under way, kept so the failure handlers can report it to
        /// analytics; both outcomes reset it to an empty string.
        /// </summary>
        private string _lastPurchase;

        private bool _needDowload;

        /// <summary>
        /// Set by PurchaseProduct and cleared by ProcessPurchase or a failure handler, so only one
        /// store purchase runs at a time.
        /// </summary>
        private bool isPurchaseInProgress = false;
        private bool isCheckPurchaseInProgress = false;

        /// <summary>
        /// Ids of products that reported a receipt during OnInitialized; RestorePurchases and
        /// IsItemInPurchasesList read them. They are appended on each initialization, so an id can
        /// repeat, which RestorePurchases tolerates by checking its own list first.
        /// </summary>
        private List<string> boughtItemsInMarket = new List<string>();

        /// <summary>
        /// Created by CreateWaitPopup and destroyed once the store reports success or failure.
        /// </summary>
        private GameObject waitForPurchasePopup;

        private IStoreController _controller;
        private IAppleExtensions _appleExtensions;

        /// <summary>
        /// Reset by StartSession and set only in OnInitialized, so it stays false if initialization
        /// fails.
        /// </summary>
        public bool inventoryLoaded { get; private set; }

        #region Actions
        public void StartSession()
        {
            

            inventoryLoaded = false;
        }

        /// <summary>
        /// The outcome arrives asynchronously through OnInitialized or OnInitializeFailed.
        /// </summary>
        public void CheckPurchases()
        {
            InitUnityPurchasing();
        }

        public void PurchaseProduct(string productId)
        {
            ProfilerUtils.Log("Purchase | PurchaseProduct " + productId);

            // A second request made while a purchase is pending is dropped, not queued.
            if (isPurchaseInProgress == true) 
            {
                ProfilerUtils.Log("Purchase | Purchase is in progress. Return");
                return;
            }

            List<string> purchasedItems = new List<string>(AppModel.Instance.PurchasedItems);

            // A product already recorded locally never reaches the store, and no popup is shown
            // for it.
            if (purchasedItems.Contains(productId))
            {
                ProfilerUtils.Log("Purchase | Item " + productId + " is already purchased. return");
                return;
            }

            // The flag is set before the popup and the store call, so a repeat call during this
            // frame is rejected.
            isPurchaseInProgress = true;

            CreateWaitPopup();

            _lastPurchase = productId;

            // The result comes back later through ProcessPurchase or OnPurchaseFailed, which also
            // clear the flag and the popup.
            _controller.InitiatePurchase(productId);
        }

        private void CreateWaitPopup()
        {
            // Needs an object tagged CanvasPopup in the scene; passing false to SetParent keeps
            // the prefab's local layout under the canvas.
            GameObject canvas = GameObject.FindWithTag("CanvasPopup");
            waitForPurchasePopup = Instantiate(Resources.Load("Popups/WaitForPurchase") as GameObject);
            waitForPurchasePopup.transform.SetParent(canvas.transform, false);
        }

        /// <summary>
        /// Records a completed purchase. The id is appended to a copy of PurchasedItems, which is
        /// written back as a new array. Every scene name mapped to the id in AppConfig.Purchases
        /// becomes a downloaded scene, and the model is saved once all changes are in place.
        /// </summary>
        private void ProcessPurchaseLogic(string productId)
        {
			ProfilerUtils.Log("Purchase | ProcessPurchase Callback - " + productId);
            ProfilerUtils.Log("Purchase | PurchasedItems was - " + string.Join(",", AppModel.Instance.PurchasedItems));

			if (productId == null) 
            {
                ProfilerUtils.Log("Purchase | productId is NULL. Return");
                return;
            }

			List<string> purchasedItems = new List<string> (AppModel.Instance.PurchasedItems);
			purchasedItems.Add (productId);
			AppModel.Instance.PurchasedItems = purchasedItems.ToArray ();

			string[] sceneNamesToOpen = AppConfig.Purchases [productId];

			for (int i = 0; i < sceneNamesToOpen.Length; i++)
            {
				AppModel.Instance.AddDownloadedScene(sceneNamesToOpen[i]);
                ProfilerUtils.Log("Purchase | Opening Scene - " + sceneNamesToOpen[i]);
			}

            NotificationController.Instance.CancelAllNotification();

            // Either premium bundle id removes the premium shop entry and its icon;
            // RestorePurchases makes the same calls with true instead of false.
            if (productId == "unlock_all_tools_themes_drawings" ||
               productId == "super_offer_unlock_tools_drawings_themes")
            {
                ProfilerUtils.Log("Purchase | RemoveShopItemFromList");
				PremiumBundleController.RemoveShopItemFromList ();
				PremiumBundleController.RemoveShopIcon (false);
			}

			// Saved after the purchased items and the downloaded scenes are both updated, so they
			// persist together.
			AppModel.Instance.Save ();

            ProfilerUtils.Log("Purchase | PurchasedItems NOW - " + string.Join(",", AppModel.Instance.PurchasedItems));

			AnalyticsConrtoller.Instance.PurchaseSucceed (productId);
            _lastPurchase = string.Empty;
        }

        /// <summary>
        /// Failure handler taking a text and an integer code. It cleans up like OnPurchaseFailed,
        /// and in addition shows the restorable-item message when the code equals 7.
        /// </summary>
        private void OnProductPurchaseFaild(string arg1, int arg2)
        {
            if (waitForPurchasePopup != null)
                Destroy(waitForPurchasePopup);
            
            isPurchaseInProgress = false;

            ProfilerUtils.Log("Purchase | OnProductPurchaseFaild | " + arg1 + " | " + arg2);

            if(arg2 == 7)
            {
				Popups.MessageBox.Show(Popups.MessageBox.ButtonsVariation.Ok, Popups.MessageBox.THIS_ITEM_CAN_BE_RESTORED);
			}

            AnalyticsConrtoller.Instance.PurchaseFailed(_lastPurchase);
            _lastPurchase = string.Empty;
			ActionUtils.SafeInvoke(PurchaseFinished);
        }
			
        /// <summary>
        /// Returns false for MapFarm and for any theme already in DownloadedThemes. For example,
        /// "MapFarm" gives false, and a theme that is not yet downloaded gives true.
        /// </summary>
        public bool CanBuyTheme(string themeName)
        {
            if (themeName == "MapFarm")
            {
                ProfilerUtils.Log("Purchase | CanBuyTheme. MapFarm is free");
                return false;
            }

			List<string> themes = new List<string>(AppModel.Instance.DownloadedThemes);

			if (themes.Contains(themeName))
            {
                ProfilerUtils.Log("Purchase | CanBuyTheme. Theme bought - " + themeName);
				return false;
			}

            return true;
        }

        /// <summary>
        /// Returns false if the pack id, which defaults to the premium bundle, is already
        /// purchased. It also returns false once the count of downloaded themes equals the count of
        /// ThemePurchaseKeys. Only the counts are compared: with 5 keys and 5 downloaded themes the
        /// result is false even if the pack was never bought.
        /// </summary>
        public bool CanBuyPremiumPack(string packID = null)
        {
            if (packID == null)
            {
                packID = "unlock_all_tools_themes_drawings";
            }


            List<string> purchasedProducts = new List<string>(AppModel.Instance.PurchasedItems);

            if (purchasedProducts.Contains(packID))
            {
                ProfilerUtils.Log("Purchase | CanBuyPremiumPack. PremiumPack bought - " + packID);
                return false;
            }

            var themes = new List<string>(AppModel.Instance.DownloadedThemes);

            if(themes.Count == AppConfig.ThemePurchaseKeys.Count)
            {
                ProfilerUtils.Log("Purchase | CanBuyPremiumPack. All themes bought");
                return false;
            }

            return true;
        }

		/// <summary>
		/// True when either premium bundle id is among the locally recorded purchases.
		/// </summary>
		public bool PremiumPurchased()
		{
			return (AppModel.Instance.PurchasedItems.Any(p => p.Equals("unlock_all_tools_themes_drawings")) ||
				AppModel.Instance.PurchasedItems.Any(p => p.Equals("super_offer_unlock_tools_drawings_themes")));
		}
		/// <summary>
		/// Accepts the two premium bundles and all_themes_and_drawings.
		/// </summary>
		public bool DrawingPurchased()
		{
			return (AppModel.Instance.PurchasedItems.Any(p => p.Equals("all_themes_and_drawings")) ||
				AppModel.Instance.PurchasedItems.Any(p => p.Equals("unlock_all_tools_themes_drawings")) ||
				AppModel.Instance.PurchasedItems.Any(p => p.Equals("super_offer_unlock_tools_drawings_themes")));
		}

		public bool DrawToolPurchased()
		{
            return true;
		}

		/// <summary>
		/// Looks up the SKU by product id and inserts a space after the currency code. For example,
		/// a Price of "USD4.99" with code "USD" becomes "USD 4.99". Replace acts on every
		/// occurrence of the code in the string.
		/// </summary>
		public string GetPrice(string purchaseId)
        {
			ProfilerUtils.Log("Purchase | GetPrice | " + purchaseId);

            string returnValue = NO_PRICE_CODE;

			var sku = AppModel.Instance.SKU.FirstOrDefault(x => (x.ProductId == purchaseId));

            if (sku != null)
            {
				returnValue = sku.Price.Replace(sku.PriceCurrencyCode, sku.PriceCurrencyCode + " ");
				ProfilerUtils.Log("Purchase | Price is - " + returnValue);
            }
			else 
            {
				ProfilerUtils.Log("Purchase | NoPrice for - " + purchaseId);
			}
			return returnValue;
		}

		/// <summary>
		/// Picks the SKU with the lowest PriceFloat. Because the comparison is strict, the earliest
		/// SKU wins a tie. The price is formatted the same way as in GetPrice.
		/// </summary>
		public string GetSinglePackPrice()
		{
			var allSkus = AppModel.Instance.SKU;
            if (allSkus == null || allSkus.Length == 0)
            {
				return NO_PRICE_CODE;
			}

            var targetSku = allSkus[0];
            for (int i = 0; i < allSkus.Length; i++)
            {
                if (allSkus[i].PriceFloat < targetSku.PriceFloat)
                    targetSku = allSkus[i];
            }

			return targetSku.Price.Replace(targetSku.PriceCurrencyCode, targetSku.PriceCurrencyCode + " ");
		}

        /// <summary>
        /// True only if the store reported a receipt for the product during the last
        /// initialization.
        /// </summary>
        public bool IsItemInPurchasesList(string productToCheck)
        {
            return !(boughtItemsInMarket.IndexOf(productToCheck) == -1);
        }

        /// <summary>
        /// Restores from boughtItemsInMarket as captured in OnInitialized; it does not query the
        /// store itself. Each receipt-backed id missing from the local list unlocks its mapped
        /// scenes and is appended. The "restored" message is shown whenever that list is non-empty,
        /// even if every id was already recorded locally.
        /// </summary>
        public void RestorePurchases()
        {
			List<string> itemsList = new List<string>(AppModel.Instance.PurchasedItems);

			if (boughtItemsInMarket.Count > 0)
            {
                var savedPuchases = AppConfig.Purchases;
                bool update = false;

				for (int i = 0; i < boughtItemsInMarket.Count; i++)
                {
                    var productID = boughtItemsInMarket[i];

                    if (!itemsList.Contains(productID))
                    {
                        // The catalog was registered from the keys of AppConfig.Purchases, so ids
                        // reported by the store are expected to be keys there.
                        for (int j = 0; j < savedPuchases[productID].Length; j++)
                        {
                            AppModel.Instance.AddDownloadedScene(savedPuchases[productID][j]);

                            ProfilerUtils.Log("Opening scene - " + savedPuchases[productID][j]);
                        }

						itemsList.Add(productID);

                        // A restored premium bundle is handled after the loop, so the shop item
                        // and icon are removed once, even if both bundle ids are restored.
                        if (productID == "unlock_all_tools_themes_drawings" || productID == "super_offer_unlock_tools_drawings_themes")
                        {
                            update = true;
                        }

                        NotificationController.Instance.CancelAllNotification();
                    }
                }

                AppModel.Instance.PurchasedItems = itemsList.ToArray();

				if (update)
                {
					PremiumBundleController.RemoveShopItemFromList();
                    PremiumBundleController.RemoveShopIcon(true);
				}
                else
                {
					AppModel.Instance.Save();
				}

                Popups.MessageBox.Show(Popups.MessageBox.ButtonsVariation.Ok, Popups.MessageBox.PURCHASES_RESTORED);
			}
            else
            {
                ProfilerUtils.Log("No items to Restore");

				Popups.MessageBox.Show(Popups.MessageBox.ButtonsVariation.Ok, Popups.MessageBox.NOTHING_TO_RESTORE);
			}
		}

        public void BuyItemDebug(string purchaseId, bool b)
        {
            
        }

        /// <summary>
        /// Registers each key of AppConfig.Purchases as a NonConsumable product, using the same id
        /// on Google Play and the Apple App Store. UnityPurchasing.Initialize then reports back
        /// through the IStoreListener methods below.
        /// </summary>
        void InitUnityPurchasing()
        {
            ProfilerUtils.Log("Purchase | InitUnityPurchasing");

            var module = StandardPurchasingModule.Instance();

            var builder = ConfigurationBuilder.Instance(module);

            var googlePlayConfig = builder.Configure<IGooglePlayConfiguration>();

            googlePlayConfig.SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
          
			foreach (var kv in AppConfig.Purchases)
            {
                builder.AddProduct(kv.Key, ProductType.NonConsumable, new IDs
			                   {
			                       { kv.Key, GooglePlay.Name },
			                       { kv.Key, AppleAppStore.Name}
			                   });    
            }

            UnityPurchasing.Initialize(this, builder);
        }
        #endregion Actions

        #region IStoreListener

        /// <summary>
        /// Only products marked availableToPurchase are considered. A product whose ProductId is
        /// already in the saved SKU list keeps its stored entry, so its stored price is not
        /// replaced here. New products are appended as SKU objects.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            ProfilerUtils.Log("Purchase | OnInitialized");

			inventoryLoaded = true;

            _controller = controller;

            _appleExtensions = extensions.GetExtension<IAppleExtensions>();
            // Deferred purchases are only logged; they do not clear the in-progress flag or the
            // popup.
            _appleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

            List<SKU> mySKus = new List<SKU>(AppModel.Instance.SKU);

            Debug.Log("Purchase | Available items:");

            foreach (var item in controller.products.all)
            {
                if (item.availableToPurchase)
                {
                    ProfilerUtils.Log("Purchase | Item data - " + string.Join(" | ",
                                                  new[]
                    {
                        item.metadata.localizedTitle,
                        item.metadata.localizedDescription,
                        item.metadata.isoCurrencyCode,
                        item.metadata.localizedPrice.ToString(),
                        item.metadata.localizedPriceString,
                        item.hasReceipt.ToString()
                    }));

                    if (!mySKus.Any(x => x.ProductId.Equals(item.definition.id)))
                    {
                        mySKus.Add(new SKU(item));
                    }

                    if (item.hasReceipt)
                    {
                        boughtItemsInMarket.Add(item.definition.id);
                    }
                }
            }
            AppModel.Instance.SKU = mySKus.ToArray();

            AppModel.Instance.Save();

			ProfilerUtils.Log("Purchase | OnInventoryRecieved CALL - " + (OnInventoryRecieved == null));

            ActionUtils.SafeInvoke(OnInventoryRecieved);
        }

        /// <summary>
        /// Applies the purchase, raises PurchaseSucced and clears the in-progress flag. Returning
        /// Complete tells Unity IAP that the transaction is finished, so it is not delivered again.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            if (waitForPurchasePopup != null)
                Destroy(waitForPurchasePopup);

            ProfilerUtils.Log("Purchase | ProcessPurchase " + e.purchasedProduct.definition.id);

            ProcessPurchaseLogic(e.purchasedProduct.definition.id);

            ActionUtils.SafeInvoke(PurchaseSucced, true);

            isPurchaseInProgress = false;

            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Reports _lastPurchase rather than the failed product to analytics, then raises
        /// PurchaseFinished so listeners can leave their waiting state.
        /// </summary>
        public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
        {
            if (waitForPurchasePopup != null)
                Destroy(waitForPurchasePopup);

            ProfilerUtils.Log("Purchase | OnProductPurchaseFaild | " + item + " | " + r);

            AnalyticsConrtoller.Instance.PurchaseFailed(_lastPurchase);
            _lastPurchase = string.Empty;

            isPurchaseInProgress = false;

            ActionUtils.SafeInvoke(PurchaseFinished);
        }

        /// <summary>
        /// Only logs the reason; inventoryLoaded stays false and OnInventoryRecieved is not raised.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Purchase | Billing failed to initialize!");

            switch (error)
            {
                case InitializationFailureReason.AppNotKnown:
                    Debug.LogError("Purchase | Is your App correctly uploaded on the relevant publisher console?");
                    break;
		        case InitializationFailureReason.PurchasingUnavailable:
		            // Ask the user if billing is disabled in device settings.
		            Debug.Log("Purchase | Billing disabled!");
		            break;
		        case InitializationFailureReason.NoProductsAvailable:
		            // Developer error: the product catalog is empty.
		            Debug.Log("Purchase | No products available for purchase!");
		            break;
            }
        }
        #endregion IStoreListener

        /// <summary>
        /// Shows the restored or nothing-to-restore message based solely on the success flag.
        /// </summary>
        private void OnTransactionsRestored(bool success)
        {
            if (success)
            {
                Popups.MessageBox.Show(Popups.MessageBox.ButtonsVariation.Ok, Popups.MessageBox.PURCHASES_RESTORED);
            }
            else
            {
				ProfilerUtils.Log("Purchase | No items to Restore");

                Popups.MessageBox.Show(Popups.MessageBox.ButtonsVariation.Ok, Popups.MessageBox.NOTHING_TO_RESTORE);
            }
            Debug.Log("Purchase | Transactions restored - " + success);

            
        }

        void OnDeferred(Product item)
        {
            Debug.Log("Purchase | Purchase deferred: " + item.definition.id);
        }
    }
}

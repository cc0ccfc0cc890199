/*
 * Decides which single popup, if any, to show when the main menu starts, and plays the menu list's
 * entry animation either when that popup closes or at once when no popup is shown. OnStart takes
 * the canvas and menu controller from its first argument. It checks today's scheduled offer
 * notifications only for users with no purchases, then tries the upgrade offer on the fifth entry,
 * then a featured app popup on every eighth entry. Every popup it opens has PlayMenuAnimation
 * attached to its Closed event, which detaches itself and calls PlayStartAnimation. Static
 * wasShown flags and counters saved in the shared app model limit how often each popup appears.
 */
using BookPainter;
using BookPainter.Domain.Configs;
using BookPainter.UI;
using BookPainter.UI.MainMenu;
using BookPainter.UI.MainMenu.Commands;
using BookPainter.UI.Popups;
using BookPainter.UI.ThemeScene;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BookPainter.UI.MainMenu.Commands
{
    public class PopupControllCommand : StateCommand
    {
        /// <summary>
        /// Raised only from OnRatePopupClosed, after a rate popup wired to that handler closes.
        /// </summary>
        public event Action RatePopupClosed;
        private GameObject _popupHolder;
        private MainMenuController controller;
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // args[0] must be a PopupControllArgs; any other type makes the cast yield null and
            // the next line throws.
            PopupControllArgs starterArgs = args[0] as PopupControllArgs;
            _popupHolder = starterArgs.Canvas;
            controller = starterArgs.controller;
            // True when CheckNotifications opened an offer popup; that popup's Closed handler then
            // triggers the menu animation, so every other branch is skipped.
            var sended = false;
            // Notification offers are checked only while the user has no purchased items.
            if(AppModel.Instance.PurchasedItems.Length == 0)
            {
                sended = CheckNotifications();
            }
            if(!sended)
            {
                // Only on exactly the fifth entry is the upgrade offer tried. If the premium pack
                // can't be bought, the menu animation plays at once and this start shows no popup
                // at all.
                if (AppModel.Instance.EnterCount == 5 && !UpgradeOfferingPopup.wasShown)
                {
                    if (MonoSingleton<PurchaseController>.Instance.CanBuyPremiumPack(null))
                    {
                        MonoSingleton<AnalyticsConrtoller>.Instance.LogEvent("NotificationPopupShown", "UpgradeOfferingPopup");
                        var popup = UIManager.CreatePanel<UpgradeOfferingPopup>(_popupHolder);
                        UpgradeOfferingPopup.wasShown = true;
                        popup.Closed += PlayMenuAnimation;
                    }
                    else
                    {
                        PlayStartAnimation();
                    }
                }
                else if (AppModel.Instance.EnterCount % 8 == 0 && AppModel.Instance.EnterCount > 0 && !FeaturedAppPopup.wasShown)
                {
                    ShowFeaturedAppPopUp();
                }
                else
                {
                    PlayStartAnimation();
                }
            }
        }

        /// <summary>
        /// Closed handler shared by all popups this command opens. The null default lets it run
        /// without a popup, and detaching first stops a later close of the same popup from calling
        /// it again.
        /// </summary>
        private void PlayMenuAnimation(PopUpWindowController popup = null)
        {
            if (popup)
                popup.Closed -= PlayMenuAnimation;
            PlayStartAnimation();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
        }

        void CheckDownloadingStatus()
        {
        }

        void OnDownloadingFault()
        {

        }

        public void ShowRateUsFlow()
        {
        }

        /// <summary>
        /// Detaches itself before raising RatePopupClosed through ActionUtils.SafeInvoke.
        /// </summary>
        private void OnRatePopupClosed(PopUpWindowController ratePopup)
        {
            ratePopup.Closed -= OnRatePopupClosed;
            ActionUtils.SafeInvoke(RatePopupClosed); 
        }

        public void ShowFeaturedAppPopUp()
        {
            // A config saved in Documents takes precedence; otherwise the copy shipped in
            // StreamingAssets is loaded.
            FeaturedAppConfig config = Config<FeaturedAppConfig, XmlSerializationPolicy>.IsExists(StorageType.Documents, "FeaturedAppConfig.xml")
                ? Config<FeaturedAppConfig, XmlSerializationPolicy>.Load(StorageType.Documents, "FeaturedAppConfig.xml")
                : Config<FeaturedAppConfig, XmlSerializationPolicy>.Load(StorageType.StreamingAssets, "FeaturedAppConfig.xml");
            // Rotates through the configured apps. With 3 apps and a counter of 7, index 7 % 3 = 1
            // is shown and the counter becomes 8. The counter is saved at once, so the next
            // featured popup picks the following app. An empty FeaturedApps array makes the modulo
            // throw DivideByZeroException.
            FeaturedAppModel model = config.FeaturedApps[AppModel.Instance.LastFeaturedAppShoved % config.FeaturedApps.Length];            
            AppModel.Instance.LastFeaturedAppShoved++;
            AppModel.Instance.Save();
            var popup = UIManager.CreatePanel<FeaturedAppPopup>(_popupHolder, model);
            FeaturedAppPopup.wasShown = true;
            popup.Closed += PlayMenuAnimation;
        }

        private void PlayStartAnimation()
        {
            // A persisted flag in the app model makes the menu items animate at most once while it
            // stays set, whichever popup path calls this.
            if (!AppModel.Instance.IsItemsAnimationPlayed)
            {
                controller.View.MenuListController.PlayStartAnimation();
                AppModel.Instance.IsItemsAnimationPlayed = true;
            }
        }

        /// <summary>
        /// Walks a copy of the saved notifications and cancels and removes each one dated today.
        /// The first of them tagged UpgradeOffering or SuperUpgradeOffering opens
        /// SuperUpgradeOfferingPopup, unless that popup was already shown on the current day of
        /// year. Returns true only when a popup was opened, and hooks that popup's close to the
        /// menu animation.
        /// </summary>
        private bool CheckNotifications()
        {
            ProfilerUtils.Log("CheckNotifications");
            SuperUpgradeOfferingPopup popup = null;
            bool shouldSave = false;
            bool isSended = false;
            List<int> toRemove = new List<int>();
            Notification currentNotif = null;
            // Working on a copy keeps the recorded indices valid, because removal waits until
            // after the loop.
            var notifList = new List<Notification>(AppModel.Instance.SendedNotifications);
            ProfilerUtils.Log("Notifications count - " + notifList.Count);
            for (int i = 0; i < notifList.Count; i++)
            {
                currentNotif = notifList[i];
                if(DateUtils.IsTodayThisDay(currentNotif.NotificationDate))
                {
                    if (currentNotif.ExtraData == "UpgradeOffering" || currentNotif.ExtraData == "SuperUpgradeOffering")
                    {
                        if (!isSended)
                        {
                            // Only the day-of-year number is stored and compared. Once the offer
                            // has been shown today, later offer notifications for today are still
                            // removed but open nothing.
                            if(AppModel.Instance.LastSuperOfferPopupShownDate != DateTime.Now.DayOfYear)
                            {
                                ProfilerUtils.Log("Show SuperUpgradeOfferingPopup");
                                isSended = true;
                                popup = UIManager.CreatePanel<SuperUpgradeOfferingPopup>(_popupHolder.gameObject);
                                AppModel.Instance.LastSuperOfferPopupShownDate = DateTime.Now.DayOfYear;
                            }
                        }
                    }
                    // Every notification dated today is dropped, whether or not it is an offer and
                    // whether or not a popup opened.
                    toRemove.Add(i);
                    MonoSingleton<NotificationController>.Instance.CancelNotification(currentNotif.NotificationId,string.Empty);
                    shouldSave = true;
                    ProfilerUtils.Log("Removing notification. ID - " + currentNotif.ExtraData);
                }
            }
            if(shouldSave)
            {
                // Removes from the highest index down. For recorded indices 1 and 3, removing 3
                // first keeps index 1 pointing at the same item.
                for (int i = toRemove.Count - 1; i >= 0; i--)
                {
                    notifList.RemoveAt(toRemove[i]);
                }
                AppModel.Instance.SendedNotifications = notifList.ToArray();
                AppModel.Instance.Save();
                ProfilerUtils.Log("Save after notifications remove");
            }
            
            if(popup != null)
            {
                popup.Closed += PlayMenuAnimation;
            }
            return popup != null;
        }        
    }
}

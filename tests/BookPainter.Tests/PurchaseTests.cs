/*
 * Runs purchases through PurchaseController and StandInStore. A purchase that no test approves
 * with ApprovePurchaseForTest ends unpaid, logged as abandoned, within 0.5 s, as the first test
 * shows. Each way into the store first goes through the AgeVerifyingPopup gate. The gate is passed
 * with Game.PassGate, or with Game.PassGateBeforeTheStoreAnswers when a purchase is already under
 * way. Results are read from AppModel.Instance, the saved model file, the scheduled notifications,
 * the analytics events and the popups left active. Setting AppModel.Instance.PurchasesLocked swaps
 * the gate for PurchaseBlockPopup.
 */
using System.IO;
using System.Linq;
using BookPainter.Domain.Configs;
using BookPainter.UI;
using BookPainter.UI.Game.Components;
using BookPainter.UI.Managers;
using BookPainter.UI.Popups;
using BookPainter.UI.ThemeScene;
using Scripts.BookPainter.UI.MainMenu.Commands;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace BookPainter.Tests
{
    /// <summary>
    /// Purchases on the billing stand-in, the parental gate, the store popups, the purchases-locked notice.
    /// </summary>
    public class PurchaseTests
    {
        /// <summary>
        /// Product id of the premium pack. AppConfig.Purchases maps it to the themes it downloads.
        /// </summary>
        private const string Premium = "unlock_all_tools_themes_drawings";

        #region Helpers
        /// <summary>
        /// Returns the smallest number from 1 to 9 that the gate does not ask for; with gate
        /// numbers 2, 1, 5 it returns 3. First throws InvalidOperationException if the gate asks
        /// for all nine.
        /// </summary>
        private static int WrongNumber()
        {
            return Enumerable.Range(1, 9).First(n => !Game.GateNumbers().Contains(n));
        }

        /// <summary>
        /// Sends the click straight to the named object through EventSystem.SimulateClick rather
        /// than through Game.Click.
        /// </summary>
        private static void Press(string name)
        {
            EventSystem.SimulateClick(Game.Find(name));
        }

        /// <summary>
        /// Leaves StorePopup open: start, press the store button, then pass the gate.
        /// </summary>
        private static void OpenStore()
        {
            Game.Start(null, 6);
            Game.Click("StoreButton");
            Game.PassGate();
        }
        #endregion

        [Fact]
        public void APremiumCardPurchaseShowsTheOverlayThenEndsUnpaid()
        {
            Game.Start(null, 6);
            Assert.Equal("$0.99", Game.Find("_premiumPackPricelabel").GetComponent<Text>().text);
            Game.Click("ShopItem(Clone)/_button");
            Game.PassGateBeforeTheStoreAnswers();
            // a second purchase while the premium one is in progress is ignored: one overlay, the premium id's failure
            PurchaseController.Instance.PurchaseProduct("unlock_theme_city");
            Assert.Single(UnityEngine.Object.FindObjectsOfType<WaitForPurchase>());

            // No approval comes, so after 0.5 s the overlay is gone and PurchaseAbadoned is logged
            // with the premium id. Nothing is bought or downloaded, and the shop card stays in the
            // menu.
            Game.Wait(0.5f);
            Assert.Null(Game.Active<WaitForPurchase>());
            Assert.Contains(GoogleAnalyticsV3.LoggedEvents, e => e.Contains("PurchaseAbadoned") && e.Contains(Premium));
            Assert.Empty(AppModel.Instance.PurchasedItems);
            Assert.Empty(AppModel.Instance.DownloadedThemes);
            Assert.NotNull(Game.Find("ShopItem(Clone)"));
        }

        [Fact]
        public void AnApprovedStorePurchaseUnlocksThePackSavesAndThanks()
        {
            OpenStore();
            Assert.Equal("$0.99", Game.Find("_buyPremiumPackText").GetComponent<Text>().text);
            Press("_buyPremiumButton");
            // ApprovePurchaseForTest answers the pending purchase as paid. 0.5 s later the pack is
            // bought and its themes from AppConfig.Purchases are downloaded; both lists are
            // ordered before comparing, so their order does not matter. No local notification is
            // left scheduled, the shop card is gone from the menu items, and the model file names
            // the id.
            StandInStore.ApprovePurchaseForTest(Premium);
            Game.Wait(0.5f);

            Assert.Null(Game.Active<WaitForPurchase>());
            Assert.Equal(new[] { Premium }, AppModel.Instance.PurchasedItems);
            Assert.Equal(AppConfig.Purchases[Premium].OrderBy(t => t), AppModel.Instance.DownloadedThemes.OrderBy(t => t));
            Assert.Empty(LocalNotificationManager.Scheduled);
            Assert.DoesNotContain(AppModel.Instance.MainMenuItems, i => i.PrefabName == "ShopItem");
            Assert.Contains(Premium, File.ReadAllText(Game.ModelPath));
            Game.Click("ThanksForPurchasePopup/_closeButton");
            Assert.Null(Game.Active<ThanksForPurchasePopup>());
            // Buying an item that is already owned shows THIS_ITEM_WAS_BOUGHT and starts no
            // WaitForPurchase overlay.
            Game.Click("_buyPremiumButton");
            Assert.Equal(MessageBox.THIS_ITEM_WAS_BOUGHT, Game.Find("_message").GetComponent<Text>().text);
            Assert.Null(Game.Active<WaitForPurchase>());
        }

        [Fact]
        public void TheGatePassesOnTheRightOrderResetsOnAWrongNumberAndFailsAfterFiveMistakes()
        {
            Game.Start(null, 6);
            Game.Click("StoreButton");
            AgeVerifyingPopup gate = Game.Active<AgeVerifyingPopup>();
            int[] numbers = Game.GateNumbers();
            int wrong = WrongNumber();
            // The first gate number turns its toggle on. A wrong number then leaves its own toggle
            // off, turns the earlier one off and keeps the same numbers, so progress restarts
            // without a new puzzle.
            Game.Click("_togglesContainer/" + numbers[0]);
            Assert.True(Game.Find("_togglesContainer/" + numbers[0]).GetComponent<Toggle>().isOn);
            Game.Click("_togglesContainer/" + wrong);
            Assert.False(Game.Find("_togglesContainer/" + wrong).GetComponent<Toggle>().isOn);
            Assert.False(Game.Find("_togglesContainer/" + numbers[0]).GetComponent<Toggle>().isOn);
            Assert.Equal(numbers, Game.GateNumbers());
            // The wrong click above and these four leave the gate open; the next wrong click
            // closes it within 0.5 s.
            for (int i = 0; i < 4; i++)
            {
                Game.Click("_togglesContainer/" + wrong);
            }
            // gate == null uses Unity's overloaded equality, which is true once the popup is
            // destroyed. Result and WasClosedByButton stay readable afterwards because the managed
            // object remains.
            Assert.False(gate == null);
            Game.Click("_togglesContainer/" + wrong);
            Game.Wait(0.5f);
            Assert.True(gate == null);
            Assert.False(gate.Result);
            Assert.False(gate.WasClosedByButton);
            Assert.Null(Game.Active<StorePopup>());

            // Closing the gate with its Close button sets WasClosedByButton, and the store stays
            // closed.
            Game.Click("StoreButton");
            gate = Game.Active<AgeVerifyingPopup>();
            Game.Click("AgeVerifyingPopup/Close");
            Game.Wait(0.5f);
            Assert.True(gate == null);
            Assert.True(gate.WasClosedByButton);
            Assert.Null(Game.Active<StorePopup>());

            // A passed gate sets Result, opens StorePopup and logs ParentalGate passed.
            Game.Click("StoreButton");
            gate = Game.Active<AgeVerifyingPopup>();
            Game.PassGate();
            Assert.True(gate.Result);
            Assert.NotNull(Game.Active<StorePopup>());
            Assert.Contains(GoogleAnalyticsV3.LoggedEvents, e => e.Contains("ParentalGate | passed"));
        }

        [Fact]
        public void TheSingleThemesStoreListsTheThemesBuysOneAndOpensAFreeOne()
        {
            OpenStore();
            // The single themes store lists seven cards, with the play button shown on only one of
            // them. A tap at 560,90 downloads nothing.
            Game.Click("_buySingleButton");
            Game.Wait(0.6f);
            StoreSingleThemeItem[] items = UnityEngine.Object.FindObjectsOfType<StoreSingleThemeItem>();
            Assert.Equal(7, items.Length);
            Assert.Single(items, i => i.transform.Find("_buttonPlay").gameObject.activeSelf);

            Game.Touch(560, 90);
            Game.Release();
            Game.Wait(0.2f);
            Assert.Empty(AppModel.Instance.DownloadedThemes);
            // Buying through the second card's buy button and approving unlock_theme_mapmuseum
            // downloads MapMuseum and shows a second play button.
            EventSystem.SimulateClick(items[1].transform.Find("_buttonBuy").gameObject);
            StandInStore.ApprovePurchaseForTest("unlock_theme_mapmuseum");
            Game.Wait(0.2f);
            Assert.Contains("MapMuseum", AppModel.Instance.DownloadedThemes);
            Assert.Equal(2, items.Count(i => i.transform.Find("_buttonPlay").gameObject.activeSelf));

            // A tap at 180,90 opens MapFarm's theme scene within 3 s, with none of MusicManager's
            // audio sources muted.
            Game.Touch(180, 90);
            Game.Release();
            Game.Wait(3f);
            Assert.Equal("MapFarm", Game.Active<ThemeSceneController>().Model.Theme.ThemeName);
            Assert.DoesNotContain(MusicManager.Instance.GetComponents<AudioSource>(), s => s.mute);
        }

        [Fact]
        public void AfterTheSingleThemesStoreIsClosedByItsButtonTheBackKeyClosesTheStore()
        {
            OpenStore();
            Game.Click("_buySingleButton");
            Game.Wait(0.6f);
            // Once StoreSingleTheme is closed by its own button, the Escape key reaches StorePopup
            // and closes it.
            Game.Click("StoreSingleTheme/_closeButton");
            Assert.Null(Game.Active<StoreSingleTheme>());
            Game.Key(KeyCode.Escape);
            Assert.Null(Game.Active<StorePopup>());
        }

        [Fact]
        public void LockedPurchasesGiveTheBlockPopup()
        {
            Game.Start(null, 6);
            // With purchases locked, the store button opens PurchaseBlockPopup instead of the gate
            // and sets KidsModePopupShown. The shop card's button then gets the same popup.
            AppModel.Instance.PurchasesLocked = true;
            Game.Click("StoreButton");
            Assert.NotNull(Game.Active<PurchaseBlockPopup>());
            Assert.Null(Game.Active<AgeVerifyingPopup>());
            Assert.True(AppModel.Instance.KidsModePopupShown);
            Game.Click("PurchaseBlockPopup/_closeBtn");
            Assert.Null(Game.Active<PurchaseBlockPopup>());

            Game.Click("ShopItem(Clone)/_button");
            Assert.NotNull(Game.Active<PurchaseBlockPopup>());
        }

        [Fact]
        public void ALockedToolPanelOpensTheGateThenTheLegacyStore()
        {
            Game.Start(null, 3);
            // The panel needs a RectTransform to sit under UICanvas. Adding one to a fresh
            // GameObject replaces its Transform, and SetParent with false keeps its local layout.
            GameObject panel = new GameObject("LockedGraffiti");
            panel.AddComponent<RectTransform>().SetParent(GameObject.Find("UICanvas").transform, false);
            panel.AddComponent<LockedGraffiti>();
            // The passed gate resets this count of 2 earlier failures to 0.
            AppModel.Instance.VerificationFailedNum = 2;
            Game.Click("LockedGraffiti");
            // ShowStoreCommand stays alive while the Store is open, showing three $0.99 prices. It
            // is destroyed once Store/_close closes the Store.
            ShowStoreCommand command = Game.Active<ShowStoreCommand>();
            Game.PassGate();
            Assert.False(command == null);
            Assert.Equal(0, AppModel.Instance.VerificationFailedNum);
            Assert.Equal(new[] { "$0.99", "$0.99", "$0.99" },
                new[] { "_toolsPricelabel", "_drawingsPricelabel", "_superPackPricelabel" }.Select(n => Game.Find(n).GetComponent<Text>().text));
            Game.Click("Store/_close");
            Assert.Null(Game.Active<Store>());
            Assert.True(command == null);

            // With purchases locked, the same panel opens PurchaseBlockPopup instead.
            AppModel.Instance.PurchasesLocked = true;
            Game.Click("LockedGraffiti");
            Assert.NotNull(Game.Active<PurchaseBlockPopup>());
        }

        [Fact]
        public void TheFifthLaunchOffersTheUpgradeBehindTheGate()
        {
            // wasShown is static and is reset so that an earlier test cannot keep the offer
            // hidden. EnterCount 4 makes the relaunch the fifth start.
            UpgradeOfferingPopup.wasShown = false;
            Game.Relaunch(Game.Start(), m => { m.EnterCount = 4; m.SendedNotifications = new Notification[0]; });
            UpgradeOfferingPopup offer = Game.Active<UpgradeOfferingPopup>();
            Assert.Equal("$0.99", Game.Find("_priceLabel").GetComponent<Text>().text);

            // The buy button leads through the gate to an approved purchase. The thanks popup's
            // clickable area closes that popup, after which the offer has been destroyed too.
            Game.Click("_holderTransform/_buyButton");
            Game.PassGateBeforeTheStoreAnswers();
            StandInStore.ApprovePurchaseForTest(Premium);
            Game.Wait(0.5f);
            Assert.Contains(Premium, AppModel.Instance.PurchasedItems);
            Game.Click("ThanksForPurchasePopup/_clickableArea");
            Game.Wait(0.2f);
            Assert.True(offer == null);
        }
    }
}

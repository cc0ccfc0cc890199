/*
 * Drives popups through the Game test driver and checks what they leave on the UI tree, in
 * Application.OpenedUrls and in GoogleAnalyticsV3.LoggedEvents. Most tests call StartGame first
 * and parent each popup under the anchor it returns; the message box and plain panel tests call
 * Game.Prepare instead. Game.Wait runs between clicks because popups swap and close over time, not
 * at once. Destroyed Unity objects are checked with == null: the C# reference stays non-null, but
 * Unity's overloaded equality reports a destroyed object as null.
 */
using System.IO;
using System.Linq;
using BookPainter.Domain.Configs;
using BookPainter.UI.Popups;
using Scripts.BookPainter.UI.MainMenu.Commands;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BookPainter.Tests
{
    /// <summary>
    /// The rate flow, the featured app popup and carousel, share, the update prompt, the message box.
    /// </summary>
    public class PopupTests
    {
        private const string StoreUrl = "market://details?id=com.Velterel.KidsColoringWorld";
        private const string FeaturedUrl = "https://play.google.com/store/apps/developer?id=Velterel";

        /// <summary>
        /// Starts the game with no documents folder and returns the object named PopupsAnchor.
        /// GameObject.Find gives null when no active object has that name, and the CreatePanel
        /// calls would then get a null parent.
        /// </summary>
        private static GameObject StartGame()
        {
            Game.Start(null, 3f);
            return GameObject.Find("PopupsAnchor");
        }

        [Fact]
        public void ThreeStarsAskForAnEmailAndFiveStarsOfferTheStore()
        {
            GameObject anchor = StartGame();
            UIManager.CreatePanel<RateAppPopup>(anchor);
            Game.Wait(0.1f);
            // Clicking _stars2 lights that star and leaves _stars3 with no sprite. After 0.6 s the
            // rate popup has given way to the email request, and its yes button swaps that request
            // for the email form.
            Game.Click("_stars2");
            Assert.Equal("StarOn", Game.Find("_stars2").GetComponent<Image>().sprite.name);
            Assert.Null(Game.Find("_stars3").GetComponent<Image>().sprite);
            Game.Wait(0.6f);
            Assert.Null(Game.Active<RateAppPopup>());
            Assert.NotNull(Game.Active<EmailSendRequestPopup>());
            Game.Click("_yesButton");
            Assert.Null(Game.Active<EmailSendRequestPopup>());
            Assert.NotNull(Game.Active<EmailFormPopup>());

            // The same anchor is reused for a second rating. _stars4 leads to RateOnStorePopup
            // instead, which repeats the chosen star lit; its sure button opens StoreUrl and
            // closes the popup.
            UIManager.CreatePanel<RateAppPopup>(anchor);
            Game.Wait(0.1f);
            Game.Click("_stars4");
            Game.Wait(0.6f);
            Assert.NotNull(Game.Active<RateOnStorePopup>());
            // The path is scoped to RateOnStorePopup, so the lookup reads that popup's own star
            // and not another object with the same name.
            Assert.Equal("StarOn", Game.Find("RateOnStorePopup/_stars4").GetComponent<Image>().sprite.name);
            Game.Click("_sureButton");
            Assert.Null(Game.Active<RateOnStorePopup>());
            Assert.Contains(StoreUrl, Application.OpenedUrls);
        }

        [Fact]
        public void TheEighthStartShowsTheConfiguredFeaturedAppAndItsButtonOpensIt()
        {
            // wasShown is static, so a value set by an earlier test in the same process would stay
            // set unless it is reset here.
            FeaturedAppPopup.wasShown = false;
            // The edit runs on the model that Game.Start saved, before the relaunch. With
            // EnterCount 7 the relaunch counts itself as start 8, the start the test name expects
            // to show the featured app.
            Game.Relaunch(Game.Start(), m => { m.EnterCount = 7; m.SendedNotifications = new Notification[0]; });
            Sprite cover = Game.Find("FeaturedAppPopup/_coverImage").GetComponent<Image>().sprite;
            Assert.Equal(64, cover.texture.width);

            Game.Click("_getItNowButton");
            Assert.Null(Game.Active<FeaturedAppPopup>());
            Assert.Contains(FeaturedUrl, Application.OpenedUrls);
            Assert.Contains("event CrossMarketing | " + FeaturedUrl, GoogleAnalyticsV3.LoggedEvents);
        }

        [Fact]
        public void TheCarouselKeepsTheLocalConfigWhenTheDownloadFailsAndPages()
        {
            GameObject anchor = StartGame();
            string cover = Path.Combine(Application.persistentDataPath, "cover.png");
            File.WriteAllBytes(cover, new Texture2D(8, 8).EncodeToPNG());
            // A local config with Version 3 and two apps sharing one 8 by 8 cover is saved before
            // the carousel exists, so the carousel starts from it. The file still holds Version 3
            // a second later, which shows the failed download left it unchanged.
            new FeaturedAppConfig
            {
                Version = 3,
                FeaturedApps = new[] { new FeaturedAppModel("app://one", "", cover), new FeaturedAppModel("app://two", "", cover) }
            }.Save();

            FeaturedAppController carousel = PrefabFactory.CreateInstance<FeaturedAppController>();
            carousel.transform.SetParent(anchor.transform, false);
            Game.Wait(1f);
            Assert.Equal(2, carousel.GetComponentsInChildren<Button>().Length);
            Assert.Contains("<Version>3</Version>", File.ReadAllText(Path.Combine(Application.persistentDataPath, FeaturedAppConfig.FileName)));

            Game.Wait(7f);
            Game.Touch(568, 320);
            Game.Release();
            Assert.Equal(new[] { "app://two" }, Application.OpenedUrls);
            Assert.Contains("event FeaturedApp | app://two", GoogleAnalyticsV3.LoggedEvents);

            Game.Click("Dot0");
            Game.Touch(568, 320);
            Game.Release();
            Game.Touch(568, 320);
            Game.Move(400, 320);
            Game.Release();
            Game.Touch(568, 320);
            Game.Release();
            Assert.Equal(new[] { "app://two", "app://one", "app://two" }, Application.OpenedUrls);
        }

        [Fact]
        public void TheMessageBoxRaisesYesAndClosesAndNeedsThePopupCanvas()
        {
            StartGame();
            // Shown with 2 and NO_INTERNET, the box is expected to carry the message text and no
            // _okButton. Its yes button raises OnYesClick and closes the box.
            MessageBox box = MessageBox.Show(2, MessageBox.NO_INTERNET);
            bool yes = false;
            box.OnYesClick += () => yes = true;
            Game.Wait(0.1f);
            Assert.False(Game.Find("_okButton") != null);
            Assert.Equal(MessageBox.NO_INTERNET, Game.Find("MessageBox/_message").GetComponent<Text>().text);
            Game.Click("_yesButton");
            Assert.True(yes);
            Assert.Null(Game.Active<MessageBox>());

            // Game.Prepare leaves out the start that StartGame runs, and there Show returns null
            // instead of a box; the test name ties this to the popup canvas.
            Game.Prepare();
            Assert.Null(MessageBox.Show(1, MessageBox.NO_INTERNET));
        }

        [Fact]
        public void APanelMadeWithoutArgsGetsThePlainStart()
        {
            Game.Prepare();
            // A null parent and no extra arguments still reach OnStart within 0.1 s.
            PlainPanel panel = UIManager.CreatePanel<PlainPanel>(null);
            Game.Wait(0.1f);
            Assert.True(panel.Started);
        }

        /// <summary>
        /// Minimal UIController whose OnStart sets Started after calling base.OnStart, so the test
        /// can see that the start ran.
        /// </summary>
        private sealed class PlainPanel : UIController
        {
            public bool Started;

            protected override void OnStart()
            {
                base.OnStart();
                Started = true;
            }
        }

        [Fact]
        public void TheUpdatePromptsUpgradeOpensTheStore()
        {
            GameObject anchor = StartGame();
            // MonoCommand.Execute returns the command. The upgrade button opens the update popup's
            // store address and closes UpdatePopup, after which the command compares equal to
            // null, so it has been destroyed.
            ShowUpdatePopupCommand command = MonoCommand.Execute<ShowUpdatePopupCommand>(anchor);
            Game.Wait(0.1f);
            Game.Click("_upgradeButton");
            Assert.Contains("market://details?id=com.example.paintbook", Application.OpenedUrls);
            Assert.Null(Game.Active<UpdatePopup>());
            Assert.True(command == null);
        }

        [Fact]
        public void TheSharePopupSavesToTheGalleryAndShares()
        {
            GameObject anchor = StartGame();
            Texture2D picture = new Texture2D(4, 4);
            // The picture goes in as the panel's argument. Save and share each add exactly one
            // image, and closing the popup destroys the texture, which Unity's null equality
            // shows.
            UIManager.CreatePanel<SharePopUp>(anchor, picture);
            Game.Wait(0.1f);
            Game.Click("_saveButton");
            Game.Click("_shareButton");
            Assert.Single(Prime31.EtceteraAndroid.GalleryImages);
            Assert.Single(Prime31.EtceteraAndroid.SharedImages);
            Game.Click("_closeButton");
            Assert.True(picture == null);
        }
    }
}

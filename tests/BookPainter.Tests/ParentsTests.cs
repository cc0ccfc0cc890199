/*
 * Exercises the parents' area. The options button opens an age gate, and Game.PassGate or
 * Game.OpenParentsHub gets past it. Tests then click named UI objects and check their Text, the
 * AppModel, the saved model file, the analytics log, and the lists kept by EtceteraAndroid and
 * MailSender. AddPainting builds a solid-colour texture and saves it to Documents as the scene's
 * preview. It then adds a PaintedImage pointing at it, which the statistics thumbnails and the
 * gallery read. A Relaunch with TodayStats.Day moved back a day separates today's paintings from
 * earlier ones.
 */
using System;
using System.IO;
using System.Linq;
using BookPainter.Domain.Configs;
using BookPainter.Domain.Configs.UI.Controls;
using BookPainter.States;
using BookPainter.UI;
using BookPainter.UI.Managers;
using BookPainter.UI.Popups;
using Scripts.BookPainter.UI.Controls;
using SyroLio.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BookPainter.Tests
{
    /// <summary>
    /// The parents' area behind the gate: hub and tabs, statistics and reset, gallery, options, language, More, feedback form.
    /// </summary>
    public class ParentsTests
    {
        #region Helpers
        private static string Text(string name)
        {
            // Fails at once if no object of that name is found, so it also checks the object is
            // present.
            return Game.Find(name).GetComponent<Text>().text;
        }

        /// <summary>A finished picture as the painting scene saves it: its preview PNG in Documents and its entry in the stats.</summary>
        private static void AddPainting(string scene, Color color, int width, DateTime date)
        {
            // Six rows high; the width varies so a test can tell the pictures apart by size.
            var texture = new Texture2D(width, 6);
            texture.SetPixels(Enumerable.Repeat(color, width * 6).ToArray());
            // The returned URL is passed as both of the PaintedImage's image URLs.
            string url = SaveTexturesCommand.SaveTexture(texture, StorageType.Documents, scene, scene + "_preview");
            AppModel.Instance.AddPaintedImage(new PaintedImage(scene, url, url, date));
        }
        #endregion

        [Fact]
        public void TheGateOpensTheHubOnTheStatisticsTabAndTheTabButtonsSwitchTabs()
        {
            Game.Start();
            Game.Click("OptionsButton");
            Assert.NotNull(Game.Active<OptionsAgeVerifyingPopup>());
            // Passing the gate opens the hub on tab 0, the statistics.
            Game.PassGate();

            Assert.NotNull(Game.Active<ForParentsTabWideController>());
            Assert.NotNull(Game.Find("_tabConteiners0"));
            Assert.Null(Game.Find("_tabConteiners1"));
            // Only the chosen tab's container is active; opening tab 2 logs the More screen.
            Game.Click("_tabButtons2");
            Assert.NotNull(Game.Find("_tabConteiners2"));
            Assert.Null(Game.Find("_tabConteiners0"));
            Assert.Contains("screen More", GoogleAnalyticsV3.LoggedEvents);

            Game.Click("_close");
            Game.Wait(0.2f);
            Assert.Null(Game.Active<ForParentsTabWideController>());
            // Once the hub is closed, the options button brings the gate up again.
            Game.Click("OptionsButton");
            Assert.NotNull(Game.Active<OptionsAgeVerifyingPopup>());
        }

        [Fact]
        public void AClosedGateReArmsTheButtonAndTheLockToggleBlocksTheStore()
        {
            Game.Start();
            Game.Click("OptionsButton");
            Game.Click("Close");
            Game.Wait(0.5f);
            Assert.Null(Game.Active<OptionsAgeVerifyingPopup>());
            // A nonzero failed-verification count, which locking purchases sets back to 0.
            AppModel.Instance.VerificationFailedNum = 3;

            // Tab 1 holds the purchase, music and sound toggles and the language button.
            Game.OpenParentsHub(1);
            Game.Click("_purchaseToggle");
            Assert.True(AppModel.Instance.PurchasesLocked);
            Assert.Equal(0, AppModel.Instance.VerificationFailedNum);
            // The lock is written to the saved model file at once.
            Assert.Contains("<PurchasesLocked>true</PurchasesLocked>", File.ReadAllText(Game.ModelPath));
            Assert.Equal("Purchases locked for your kids", Text("_purchasesStatusText"));

            // With purchases locked, the store button shows PurchaseBlockPopup.
            Game.Click("_storeButton");
            Assert.NotNull(Game.Active<PurchaseBlockPopup>());
        }

        [Fact]
        public void StatisticsShowTheModelsNumbersAndResetZeroesThemAndSaves()
        {
            Game.Start();
            AddPainting("LocationFarm_27", Color.red, 8, new DateTime(2024, 3, 5));
            UserStats total = AppModel.Instance.TotalStats;
            total.StrokesNum = 12;
            total.MinutesInGame = 30;
            total.TotalPaintedArea = 400;
            // With 300 at index 2 and 100 at index 5, the view names Red as most used and Blue as
            // least used.
            total.PaintedAreaByColor[2] = 300;
            total.PaintedAreaByColor[5] = 100;
            AppModel.Instance.TodayStats.StrokesNum = 3;

            Game.OpenParentsHub(0);
            Assert.Equal("12", Text("_strokesTotal"));
            Assert.Equal("30", Text("_playedTotal"));
            Assert.Equal("1", Text("_paintedImagesNum"));
            Assert.Equal("complete drawing:", Text("_paintedImagesNumberText"));
            Assert.Equal("Red", Text("_mostUsedColorName"));
            Assert.Equal("Blue", Text("_lessUsedColorName"));
            Sprite thumbnail = Game.Find("_paintedImages0").GetComponent<Image>().sprite;
            // Switching to today shows TodayStats' 3 strokes.
            Game.Click("_showTodayStats");
            Assert.Equal("3", Text("_strokesTotal"));
            Assert.True(thumbnail == null && thumbnail.texture == null);

            Game.Click("_resetStatsButton");
            // No closes the popup and leaves the stats as they were.
            Game.Click("_noButton");
            Game.Wait(0.1f);
            Assert.Null(Game.Active<ResetStatsPopup>());
            Assert.Equal(12, total.StrokesNum);

            Game.Click("_resetStatsButton");
            // Yes zeroes strokes, minutes and areas in both the total and today stats and saves,
            // but keeps the painted images and the preview URL.
            Game.Click("_yesButton");
            Game.Wait(0.1f);
            Assert.Equal(0, total.StrokesNum + total.TotalPaintedArea + total.PaintedAreaByColor.Sum() + AppModel.Instance.TodayStats.StrokesNum);
            Assert.Equal(0, total.MinutesInGame);
            Assert.Single(total.PaintedImages);
            Assert.Equal("0", Text("_strokesTotal"));
            // With no area left, no colour is named.
            Assert.Equal(string.Empty, Text("_mostUsedColorName"));
            string saved = File.ReadAllText(Game.ModelPath);
            Assert.DoesNotContain("<StrokesNum>12</StrokesNum>", saved);
            Assert.Contains("LocationFarm_27_preview.png", saved);
        }

        [Fact]
        public void SeeMoreShowsAgainForTotalAfterTodayHadFewerPicturesThanThumbnails()
        {
            string documents = Game.Start();
            foreach (string scene in new[] { "LocationFarm_25", "LocationFarm_26", "LocationFarm_27" })
            {
                AddPainting(scene, Color.red, 8, new DateTime(2024, 3, 5));
            }
            // Relaunching with TodayStats.Day a day back starts a new today, so only the painting
            // added after it counts for today.
            Game.Relaunch(documents, model => model.TodayStats.Day = model.TodayStats.Day.AddDays(-1));
            Game.Wait(1);
            AddPainting("LocationFarm_28", Color.blue, 10, new DateTime(2024, 4, 7));
            Game.OpenParentsHub(0);
            Game.Click("_showTodayStats");
            // Today's single picture is too few for See more; the total of four brings the button
            // back.
            Assert.Null(Game.Find("_seeMoreButton"));
            Game.Click("_showTotalStats");
            Assert.NotNull(Game.Find("_seeMoreButton"));
        }

        [Fact]
        public void ATodayThumbnailOpensThePictureTappedInTheGallery()
        {
            string documents = Game.Start();
            AddPainting("LocationFarm_27", Color.red, 8, new DateTime(2024, 3, 5));
            Game.Relaunch(documents, model => model.TodayStats.Day = model.TodayStats.Day.AddDays(-1));
            Game.Wait(1);
            AddPainting("LocationFarm_28", Color.blue, 10, new DateTime(2024, 4, 7));
            Game.OpenParentsHub(0);
            Game.Click("_showTodayStats");
            // The today thumbnail is the later painting, and the gallery opens on it with its date
            // shown day first.
            Game.Click("_paintedImages0");
            Assert.Equal("Colored on 7/4/2024", Text("_dateText"));
        }

        [Fact]
        public void TheGalleryPagesThroughTwoPaintingsAndDownloadLeavesThePngInTheGallery()
        {
            string documents = Game.Start();
            AddPainting("LocationFarm_27", Color.red, 8, new DateTime(2024, 3, 5));
            AddPainting("LocationFarm_28", Color.blue, 10, new DateTime(2024, 4, 7));
            Game.OpenParentsHub(0);
            // The gallery opens on the first thumbnail, the earlier painting.
            Game.Click("_paintedImages0");
            Assert.Equal("Colored on 5/3/2024", Text("_dateText"));

            // A 200-pixel rightward swipe pages to the other painting; Next and Prev then step
            // between the two, wrapping round.
            Game.Touch(500, 340);
            Game.Move(700, 340);
            Game.Release();
            Assert.Equal("Colored on 7/4/2024", Text("_dateText"));
            Game.Click("_nextButton");
            Assert.Equal("Colored on 5/3/2024", Text("_dateText"));
            Game.Click("_prevButton");

            string logged = string.Empty;
            // Log output is captured to check the gallery-save message.
            Application.RegisterLogCallback((condition, stackTrace, type) => logged += condition + "\n");
            Game.Click("_downloadButton");
            Assert.Contains("saved image 'ColoringBook_LocationFarm_28' to the gallery", logged);
            // Download writes one ColoringBook_ PNG in Documents and a copy under Gallery; the
            // copy keeps the 10-pixel-wide blue picture.
            string saved = Directory.GetFiles(documents, "ColoringBook_*.png").Single();
            string copy = Path.Combine(documents, "Gallery", Path.GetFileName(saved));
            var picture = new Texture2D(2, 2);
            picture.LoadImage(File.ReadAllBytes(copy));
            Assert.Equal(10, picture.width);
            Assert.Equal(Color.blue, picture.GetPixel(3, 3));
            // The download shows one alert.
            Assert.Single(Prime31.EtceteraAndroid.Alerts);

            // Share writes tmpImage.png in Documents and hands over its path.
            Game.Click("_shareButton");
            Assert.Equal(Path.Combine(documents, "tmpImage.png"), Prime31.EtceteraAndroid.SharedImages.Single());
            Assert.True(File.Exists(Prime31.EtceteraAndroid.SharedImages[0]));
        }

        [Fact]
        public void TheMusicToggleIsKeptInTheModelAfterARestart()
        {
            string documents = Game.Start();
            Game.OpenParentsHub(1);
            // The music toggle turns music off and leaves sound on.
            Game.Click("_musicToggle");
            Assert.False(FMODWrapper.Instance.MusicOn);
            Assert.True(FMODWrapper.Instance.SoundOn);
            Assert.Equal("Music is off while playing", Text("_musicStatusText"));
            // Focus loss is sent before the restart, and the toggle setting survives it in the
            // saved model.
            EngineLoop.SendApplicationFocus(false);

            Game.Start(documents);
            Assert.False(FMODWrapper.Instance.MusicOn);
            Assert.True(FMODWrapper.Instance.SoundOn);
            Game.OpenParentsHub(1);
            Assert.False(Game.Find("_musicToggle").GetComponent<CustomToggle>().IsOn);
            Assert.True(Game.Find("_soundToggle").GetComponent<CustomToggle>().IsOn);
        }

        [Fact]
        public void ConfirmInTheLanguagePopupSwitchesTheLanguageAndCloseChangesNothing()
        {
            Game.Start();
            Game.OpenParentsHub(1);
            Game.Click("_changeLanguageButton");
            Game.Wait(0.2f);
            Assert.Equal("English", Text("_languageLabel"));
            // A tap on the popup's right side steps the label on to Spanish. Confirm applies it to
            // the model, the localizer, the saved file and the tab's label.
            Game.Touch(1000, 340);
            Game.Release();
            Game.Wait(1f);
            Game.Click("_confirmButton");
            Game.Wait(0.1f);

            Assert.Null(Game.Active<LanguagePopup>());
            Assert.Equal("Spanish", AppModel.Instance.ActiveLanguage);
            Assert.Equal("Spanish", Localizator.Instance.GetCurrentLanguage());
            Assert.Contains("<ActiveLanguage>Spanish</ActiveLanguage>", File.ReadAllText(Game.ModelPath));
            Assert.Equal("Spanish", Text("_tabConteiners1/_languageLabel"));

            Game.Click("_changeLanguageButton");
            Game.Wait(0.2f);
            Assert.Equal("Spanish", Text("_languageLabel"));
            // A leftward drag from Spanish shows Portuguese, but Close drops the choice.
            Game.Touch(700, 340);
            Game.Move(680, 340);
            Game.Move(300, 340);
            Game.Release();
            Game.Wait(1f);
            Assert.Equal("Portuguese", Text("_languageLabel"));
            Game.Click("_closeButton");
            Game.Wait(0.1f);
            Assert.Null(Game.Active<LanguagePopup>());
            Assert.Equal("Spanish", AppModel.Instance.ActiveLanguage);
        }

        [Fact]
        public void TheMoreTabOpensItsPagesAndRestoresNothing()
        {
            Game.Start();
            Game.OpenParentsHub(2);
            Game.Click("_moreFun");
            Game.Click("_followUs");
            // The last two opened URLs come from More fun and Follow us, in click order.
            Assert.Equal(new[] { "https://play.google.com/store/apps/developer?id=Velterel", "https://www.facebook.com/velterelgames" },
                Application.OpenedUrls.TakeLast(2));
            Assert.Contains("event MorePage_FollowUs | ", GoogleAnalyticsV3.LoggedEvents);
            Game.Click("_restorePurchases");
            Game.Wait(0.2f);
            // With nothing bought, restore shows the nothing-to-restore message and adds no
            // purchases.
            Assert.Equal(MessageBox.NOTHING_TO_RESTORE, Text("_message"));
            Assert.Empty(AppModel.Instance.PurchasedItems);
        }

        [Fact]
        public void AnInvalidEmailSendsNothingWhileAValidFormReachesTheMailStandIn()
        {
            Game.Start();
            Game.OpenParentsHub(2);
            Game.Click("_aboutUs");
            Assert.NotNull(Game.Active<AboutUsWide>());
            Game.Click("_emailButton");
            Game.Find("_nameField").GetComponent<InputField>().text = "Ann";
            // A malformed address turns the email field's text red, and nothing is sent even after
            // 1.5 s.
            Game.Find("_emailField").GetComponent<InputField>().text = "ann@@example";
            Game.Find("_messageField").GetComponent<InputField>().text = "Lovely game";
            Game.Click("_sendButton");
            Assert.Equal(Color.red, Game.Find("_emailField/Text").GetComponent<Text>().color);
            Game.Wait(1.5f);
            Assert.Empty(MailSender.SentMails);
            Assert.NotNull(Game.Active<EmailFormPopup>());

            Game.Find("_emailField").GetComponent<InputField>().text = "ann@example.com";
            // A valid form logs the feedback event, closes the form and thanks the sender by name.
            // The mail appears only after the further 1.1-second wait, as sender name, address and
            // message.
            Game.Click("_sendButton");
            Assert.Contains("event Feedback | True", GoogleAnalyticsV3.LoggedEvents);
            Assert.Null(Game.Active<EmailFormPopup>());
            Assert.Equal("Thank you, Ann!", Text("_nameText"));
            Assert.Empty(MailSender.SentMails);
            Game.Wait(1.1f);
            Assert.Equal("From: Ann <ann@example.com>\nLovely game", MailSender.SentMails.Single());
        }
    }
}

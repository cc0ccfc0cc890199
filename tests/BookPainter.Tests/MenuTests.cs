/*
 * Drives the main menu through the Game harness as a player would, then checks the results. Each
 * test starts the app, usually skipping the tutorial and waiting out the carousel's start
 * animation. It then feeds touches, clicks and key presses, waits simulated seconds, and checks
 * the active controllers, AppModel fields, the analytics log and the quit flag. Menu() re-reads
 * the MainMenuView from the active MainMenuController, so it is only valid once the menu has
 * loaded. Game.Start returns the Documents folder, and some tests pass it back to Prepare, Start
 * or Relaunch to start again over the same saved model. Relaunch can also edit that model first,
 * which is how the launch-count and notification rules are reached.
 */
using System;
using System.Linq;
using BookPainter.Domain.Configs;
using BookPainter.UI.HelperScene;
using BookPainter.UI.MainMenu;
using BookPainter.UI.MainMenu.Components;
using BookPainter.UI.Managers;
using BookPainter.UI.Popups;
using BookPainter.UI.ThemeScene;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BookPainter.Tests
{
    /// <summary>
    /// The carousel, the first-run tutorial, the start-up offers, the background eraser, the back key.
    /// </summary>
    public class MenuTests
    {
        #region Helpers
        private static MainMenuView Menu()
        {
            // Looked up afresh on every call, so no reference taken before a scene change is
            // reused.
            return Game.Active<MainMenuController>().GetComponent<MainMenuView>();
        }

        /// <summary>A first start with the tutorial skipped and the carousel's start animation over.</summary>
        private static string StartPastTutorial()
        {
            // The returned Documents path lets a caller start again over the same saved model.
            string documents = Game.Start();
            Game.Click("Skip");
            // The wait lets the carousel's start animation finish before any touch reaches the
            // cards.
            Game.Wait(3);
            return documents;
        }
        #endregion

        [Fact]
        public void DraggingAndTappingACardOpensItsThemeAndSavesThePosition()
        {
            StartPastTutorial();
            MenuListController list = Menu().MenuListController;

            // A rightward drag of only 32 pixels (568 to 600) does not change card, so the farm
            // card stays active.
            Game.Touch(568, 300);
            Game.Move(590, 300);
            Game.Move(600, 300);
            Game.Release();
            Assert.Equal("MapFarm", list.ActiveItem.Model.ThemeSceneName);

            // A 300-pixel leftward drag moves one card on, to the museum, and the menu background
            // follows to BG2.
            Game.Touch(700, 300);
            Game.Move(600, 300);
            Game.Move(400, 300);
            Game.Release();
            Game.Wait(1);
            Assert.Equal("MapMuseum", list.ActiveItem.Model.ThemeSceneName);
            Assert.Equal("BG2", Menu().BgController.ActiveBg);

            // A touch released where it went down counts as a tap on the centred card and loads
            // its theme scene.
            Game.Touch(568, 300);
            Game.Release();
            Game.Wait(2);
            Assert.Equal("MapMuseum", Game.Active<ThemeSceneController>().Model.Theme.ThemeName);
            // LastMainMenuPosition holds the card index 1 the menu was on when the theme opened;
            // LastOpenedMainMenuPosition is still 0.
            Assert.Equal(1, AppModel.Instance.LastMainMenuPosition);
            Assert.Equal(0, AppModel.Instance.LastOpenedMainMenuPosition);
        }

        [Fact]
        public void ThePageDotGoesToItsPage()
        {
            StartPastTutorial();
            // Dot5 moves the carousel to index 5, whose card is the House theme.
            Game.Click("Dot5");
            Game.Wait(3);
            Assert.Equal(5, Menu().MenuListController.CurrentItemIndex);
            Assert.Equal("House", Menu().MenuListController.ActiveItem.Model.ThemeSceneName);

            // the dot of the page already shown leaves the carousel where it is
            Game.Click("Dot5");
            Game.Wait(3);
            Assert.Equal(5, Menu().MenuListController.CurrentItemIndex);
        }

        [Fact]
        public void ATapOnEmptySpaceOpensNoCardPressedBeforeTheStartSpin()
        {
            // The Documents path is kept so the same saved model can be prepared again below.
            string documents = StartPastTutorial();
            // no offer notification falls due today, whatever the day the first launch scheduled them for
            AppModel.Instance.SendedNotifications = new Notification[0];
            AppModel.Instance.Save();
            // Preparing over that folder and loading Helper brings the menu up again, with its
            // start spin.
            Game.Prepare(documents);
            UIManager.Load(typeof(Helper));
            // the curtain has lifted off the farm card; the start spin turns input off while the finger is down, so its release is lost
            Game.Wait(3.1f);
            // The finger goes down at 3.1 s and stays down for 4 s across the spin. Its release is
            // lost, and the later tap at x 150 lands on empty space, so no theme opens.
            Game.Touch(568, 300);
            Game.Wait(4);
            Game.Release();
            Game.Touch(150, 300);
            Game.Release();
            Game.Wait(3);
            Assert.Null(Game.Active<ThemeSceneController>());
            Assert.NotNull(Game.Active<MainMenuController>());
        }

        [Fact]
        public void TheTutorialShowsOnTheFirstStartOnly()
        {
            string documents = Game.Start();
            // On the first start TutorialNew is active instead of the menu.
            Assert.NotNull(Game.Active<TutorialNew>());
            Game.Click("Next");
            Game.Wait(0.5f);
            // The leftward swipe from 900 to 300 pages on to the second screen, which shows the
            // price text and has no Next button.
            Game.Touch(900, 300);
            Game.Move(600, 300);
            Game.Wait(0.3f);
            Game.Move(300, 300);
            Game.Release();
            Game.Wait(0.5f);
            Assert.Contains("$0.99", Game.Find("Screen2/Text").GetComponent<Text>().text);
            Assert.Null(Game.Find("Next"));

            // OK finishes the tutorial: it sets the TutorialShown pref to 1 and logs the Finished
            // event.
            Game.Click("OK");
            Game.Wait(1);
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialShown"));
            Assert.Contains("event TutorialScreenOpened | Finished", GoogleAnalyticsV3.LoggedEvents);
            Assert.Null(Game.Active<TutorialNew>());

            // Restarting over the same Documents folder goes straight to the menu.
            Game.Start(documents);
            Assert.NotNull(Game.Active<MainMenuController>());
            Assert.Null(Game.Active<TutorialNew>());
        }

        [Fact]
        public void TheStartUpOfferFollowsTheLaunchCount()
        {
            // Static flags keep their values across tests in one process, so they are cleared
            // before the first launch.
            UpgradeOfferingPopup.wasShown = false;
            FeaturedAppPopup.wasShown = false;
            string documents = Game.Start();

            // no offer notification falls due today, whatever the day the first launch scheduled them for
            Game.Relaunch(documents, m => { m.EnterCount = 4; m.SendedNotifications = new Notification[0]; });
            Assert.NotNull(Game.Active<UpgradeOfferingPopup>());

            // An EnterCount of 7 brings up the featured-app popup and records 1 in
            // LastFeaturedAppShoved.
            Game.Relaunch(documents, m => m.EnterCount = 7);
            Assert.NotNull(Game.Active<FeaturedAppPopup>());
            Assert.Equal(1, AppModel.Instance.LastFeaturedAppShoved);

            // A SuperUpgradeOffering notification dated now falls due on this launch, so its popup
            // opens and today's day of year is stored.
            Game.Relaunch(documents, m => m.SendedNotifications = m.SendedNotifications
                .Concat(new[] { new Notification(9, "SuperUpgradeOffering", DateTime.Now) }).ToArray());
            Assert.NotNull(Game.Active<SuperUpgradeOfferingPopup>());
            Assert.Equal(DateTime.Now.DayOfYear, AppModel.Instance.LastSuperOfferPopupShownDate);

            // the start animation is once a session: the last session's flag does not stop it
            Game.Relaunch(documents, m => m.IsItemsAnimationPlayed = true);
            Assert.Null(Game.Active<PopUpWindowController>());
            Assert.Contains(MusicManager.Instance.GetComponents<AudioSource>(), s => s.clip.name == "map_page_spin");
        }

        [Fact]
        public void TheRedCrayonPulsesAgainOnceItHasSpunAndWobbledTheCard()
        {
            StartPastTutorial();
            // After the three-second wait the crayon's ButtonPulsar has scaling switched back on.
            Game.Click("RedCrayon");
            Game.Wait(3);
            Assert.True(Game.Find("RedCrayon").GetComponent<ButtonPulsar>().enableScaling);
        }

        [Fact]
        public void ATouchOnTheCentredShopCardsBuyButtonOpensTheGate()
        {
            StartPastTutorial();
            // the Shop card, left of the farm, to the centre
            Game.Touch(400, 300);
            Game.Move(500, 300);
            Game.Move(700, 300);
            Game.Release();
            Game.Wait(1);
            // A tap at y 160 on the centred Shop card hits its buy button and opens the age gate
            // rather than buying.
            Game.Touch(568, 160);
            Game.Release();
            Assert.NotNull(Game.Active<AgeVerifyingPopup>());
        }

        [Fact]
        public void TheEraserStrokeRevealsTheBackgroundAlongItsPath()
        {
            StartPastTutorial();
            // The stroke at y 40 runs from x 400 to 700 and is not released; the mask texture is
            // read mid-stroke.
            Game.Touch(400, 40);
            Game.Move(500, 40);
            Game.Move(600, 40);
            Game.Move(700, 40);
            Texture2D mask = Game.Find("MaskImage").GetComponent<Image>().sprite.texture;
            // the stroke's circles overlap there: the pixel stays fully revealed
            Assert.Equal(1f, mask.GetPixel(550, 40).a);
            // A pixel far off the stroke's path stays unrevealed.
            Assert.Equal(0f, mask.GetPixel(550, 300).a);
            Assert.Null(Game.Find("SaveRect1"));

            // On release the mask image goes away and a SaveRect1 object appears.
            Game.Release();
            Game.Wait(1);
            Assert.Null(Game.Find("MaskImage"));
            Assert.NotNull(Game.Find("SaveRect1"));
        }

        [Fact]
        public void EscapeAsksToRateWhenTheRuleHoldsAndQuitsOtherwise()
        {
            StartPastTutorial();
            // Straight after the first start the rate rule does not hold, so Escape requests a
            // quit with no popup.
            Game.Key(KeyCode.Escape);
            Assert.True(Application.QuitRequested);
            Assert.Null(Game.Active<SeeYouSoonPopup>());

            // Three launches and an install two days back meet the rule: Escape shows
            // SeeYouSoonPopup and does not quit.
            Application.QuitRequested = false;
            AppModel.Instance.EnterCount = 3;
            AppModel.Instance.InstallDate = DateTime.Now.AddDays(-2);
            Game.Key(KeyCode.Escape);
            Game.Wait(0.5f);
            Assert.NotNull(Game.Active<SeeYouSoonPopup>());
            Assert.False(Application.QuitRequested);

            // Remind later stores the current launch count 3, logs the choice, then quits.
            Game.Click("_remindLaterButton");
            Game.Wait(1);
            Assert.Equal(3, AppModel.Instance.RateUsLastShownAppLaunch);
            Assert.Contains(GoogleAnalyticsV3.LoggedEvents, e => e.Contains("Remind later"));
            Assert.True(Application.QuitRequested);
        }
    }
}

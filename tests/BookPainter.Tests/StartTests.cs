/*
 * Checks what a start leaves behind: the saved model at Game.ModelPath and its launch count, the
 * local notifications, the loading curtain and the main menu's ready state. Game.Start returns the
 * documents folder so that a later start can reuse it, while Game.Prepare sets up without that
 * start. A private Config subclass round-trips the XML save format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BookPainter.UI;
using BookPainter.UI.MainMenu;
using BookPainter.UI.MainMenu.States;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.UI;
using UnityEngine.UI;
using Xunit;

namespace BookPainter.Tests
{
    /// <summary>
    /// The start, the saved model, the notifications, the menu reached.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FirstStartCreatesTheModelAndALaterStartCountsTheLaunch()
        {
            // A first start writes the model with EnterCount 1 and MapFarm among the menu items
            // that are not Locked. Starting again on the returned folder counts 2.
            string documents = Game.Start();
            Assert.True(File.Exists(Game.ModelPath));
            Assert.Equal(1, AppModel.Instance.EnterCount);
            Assert.Contains("MapFarm", AppModel.Instance.MainMenuItems.Where(i => i.State != MainMenuItemState.Locked).Select(i => i.ThemeSceneName));

            Game.Start(documents);
            Assert.Equal(2, AppModel.Instance.EnterCount);
        }

        [Fact]
        public void AnUnreadableModelGivesAFreshModel()
        {
            string documents = Game.NewDocuments();
            // The truncated XML cannot be read, so the start falls back to a fresh model.
            // EnterCount stays 0, there are eight menu items, and the menu still reaches
            // MenuReadyState.
            File.WriteAllText(Path.Combine(documents, "model.xml"), "<AppModel><EnterCount>not a number");
            Game.Start(documents);
            Assert.Equal(0, AppModel.Instance.EnterCount);
            Assert.Equal(8, AppModel.Instance.MainMenuItems.Length);
            Assert.NotNull(Game.Active<MainMenuController>().GetComponent<MenuReadyState>());
        }

        [Fact]
        public void TwoDelayedCallsMadeTogetherEachRunOnce()
        {
            Game.Prepare();
            int first = 0;
            int second = 0;
            // One call is delayed 0.5 s and the other uses the default delay. After 1 s each has
            // run exactly once, so neither call is lost or repeated.
            DelayCallManager.Instance.DelayMethodCall(() => first++, 0.5f);
            DelayCallManager.Instance.DelayMethodCall(() => second++);
            Game.Wait(1f);
            Assert.Equal(1, first);
            Assert.Equal(1, second);
        }

        [Fact]
        public void TheSaveFormatKeepsListsNullablesFlagsAndDecimals()
        {
            Game.Prepare();
            // Save writes saved.xml to the documents storage. Loading it back keeps the list, the
            // nullable 3, the combined flags value 3 and the decimal 1.5.
            new Saved { Names = new List<string> { "farm" }, Count = 3, Sides = Side.Left | Side.Right, Price = 1.5m }.Save();
            Saved loaded = Saved.Load(StorageType.Documents, "saved.xml");
            Assert.Equal(new[] { "farm" }, loaded.Names);
            Assert.Equal(3, loaded.Count);
            Assert.Equal(Side.Left | Side.Right, loaded.Sides);
            Assert.Equal(1.5m, loaded.Price);
        }

        [Flags]
        private enum Side
        {
            Left = 1,
            Right = 2
        }

        /// <summary>
        /// The base constructor takes the file name that the test later passes to Load.
        /// </summary>
        private sealed class Saved : Config<Saved, XmlSerializationPolicy>
        {
            public List<string> Names;
            public int? Count;
            public Side Sides;
            public decimal Price;

            public Saved() : base("saved.xml")
            {
            }
        }

        [Fact]
        public void FirstLaunchSchedulesTheOfferAndRetentionNotifications()
        {
            Game.Start();
            // The first two notifications in the model carry UpgradeOffering and
            // SuperUpgradeOffering. The model holds as many notifications as
            // LocalNotificationManager has scheduled.
            Assert.Equal(new[] { "UpgradeOffering", "SuperUpgradeOffering" }, AppModel.Instance.SendedNotifications.Take(2).Select(n => n.ExtraData));
            Assert.Equal(AppModel.Instance.SendedNotifications.Length, LocalNotificationManager.Scheduled.Count);
        }

        [Fact]
        public void TheLoadingCurtainShowsItsProgressAndCallsBackWhenItFades()
        {
            Game.Start();
            bool covered = false;
            bool uncovered = false;
            // FadeOut calls back within 2 s. With 4 loading pieces, two increases show 2 of 4 as
            // "50%". FadeIn calls back within 3 s.
            ScreenFaderController.Instance.FadeOut(() => covered = true);
            Game.Wait(2);
            Assert.True(covered);

            ScreenFaderController.Instance.SetLoadingPiecesCount(4);
            ScreenFaderController.Instance.IncreaseLoadBar();
            ScreenFaderController.Instance.IncreaseLoadBar();
            Assert.Equal("50%", Game.Find("ProgressBar/Percent").GetComponent<Text>().text);

            ScreenFaderController.Instance.FadeIn(() => uncovered = true);
            Game.Wait(3);
            Assert.True(uncovered);
        }

        [Fact]
        public void TheMenuRunsItsReadyStateOnlyAfterTheAppIsReady()
        {
            Game.Prepare();
            // Loading the menu before the app is ready adds no MenuReadyState. After 3 s
            // AppController reports ready, the state has been added and the model file has been
            // written.
            UIManager.Load(typeof(MainMenuController));
            MainMenuController menu = Game.Active<MainMenuController>();
            Assert.False(AppController.Instance.IsReady);
            Assert.Null(menu.GetComponent<MenuReadyState>());

            Game.Wait(3);
            Assert.True(AppController.Instance.IsReady);
            Assert.NotNull(menu.GetComponent<MenuReadyState>());
            Assert.True(File.Exists(Game.ModelPath));
        }
    }
}

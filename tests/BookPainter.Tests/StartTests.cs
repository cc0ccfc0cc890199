using System.IO;
using System.Linq;
using BookPainter.UI;
using BookPainter.UI.MainMenu;
using BookPainter.UI.MainMenu.States;
using SyroLio.UI;
using Xunit;

namespace BookPainter.Tests
{
    /// <summary>
    /// J1-J4, J53: the start, the saved model, the notifications, the menu reached.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FirstStartCreatesTheModelAndALaterStartCountsTheLaunch()
        {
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
            File.WriteAllText(Path.Combine(documents, "model.xml"), "<AppModel><EnterCount>not a number");
            Game.Start(documents);
            Assert.Equal(0, AppModel.Instance.EnterCount);
            Assert.Equal(8, AppModel.Instance.MainMenuItems.Length);
            Assert.NotNull(Game.Active<MainMenuController>().GetComponent<MenuReadyState>());
        }

        [Fact]
        public void FirstLaunchSchedulesTheOfferAndRetentionNotifications()
        {
            Game.Start();
            Assert.NotEmpty(AppModel.Instance.SendedNotifications);
            Assert.True(LocalNotificationManager.Scheduled.Count >= AppModel.Instance.SendedNotifications.Length);
        }

        [Fact]
        public void TheMenuRunsItsReadyStateOnlyAfterTheAppIsReady()
        {
            Game.Prepare();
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

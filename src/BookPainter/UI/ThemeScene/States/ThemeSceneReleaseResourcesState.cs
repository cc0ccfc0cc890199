using System.Linq;
using BookPainter.States;
using BookPainter.UI.Game;
using BookPainter.UI.MainMenu;
using BookPainter.UI.ThemeScene.Commands;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter.UI.ThemeScene.States
{
    /// <summary>
    /// Leaves the theme map: saves the painted pieces, fades out, then opens the painting scene (args[0] = its name,
    /// the theme stays cached for the way back), the main menu (args[0] empty) or this theme again (args[1] = true);
    /// the last two clear the cached theme first. Leaving an owned theme for the menu saves the map's picture as its card background.
    /// </summary>
    public sealed class ThemeSceneReleaseResourcesState : ThemeSceneState
    {
        private static readonly Vector2 CardBackgroundSize = new Vector2(560f, 400f);

        private string _sceneName;
        private bool _reload;
        private string _themeName;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _sceneName = args.Length > 0 ? args[0] as string : null;
            _reload = args.Length > 1 && (bool)args[1];
            _themeName = Controller.Model.Theme.ThemeName;

            if (string.IsNullOrEmpty(_sceneName) && !_reload && !ThemeSceneInitState.IsTrial(_themeName))
            {
                SaveCardBackground();
            }
            SaveChangedPieces();
            ScreenFaderController.Instance.FadeOut(LoadNextScene);
        }

        private void SaveCardBackground()
        {
            var screenShot = Controller.StateMachine.Execute<TakeScreenShotCommand>(Controller, CardBackgroundSize).SreenShotTexture;
            AppModel.Instance.MainMenuItems.First(x => x.Info.ThemeSceneName == _themeName).BGUrl =
                SaveTexturesCommand.SaveTexture(screenShot, StorageType.Documents, _themeName + "1", _themeName + "BG");
            Object.Destroy(screenShot);
            AppModel.Instance.Save();
        }

        private void SaveChangedPieces()
        {
            var changed = AppModel.Instance.ThemeSpritePieces.Where(x => x.IsChanged).ToList();
            if (changed.Count == 0)
            {
                return;
            }
            Controller.StateMachine.Execute<SaveThemeSceneCommand>();
            foreach (var piece in changed)
            {
                piece.Commit();
            }
            AppModel.Instance.MainMenuItems.First(x => x.Info.ThemeSceneName == _themeName).State = MainMenuItemState.Opened;
            AppModel.Instance.Save();
        }

        private void LoadNextScene()
        {
            if (!string.IsNullOrEmpty(_sceneName))
            {
                UIManager.LoadLevelImmidiatly(typeof(GameSceneController), _sceneName, _themeName);
                return;
            }
            TaskManager.Instance.Add<ClearCachedScene>();
            if (_reload)
            {
                UIManager.LoadLevelImmidiatly(typeof(ThemeSceneController), _themeName);
            }
            else
            {
                UIManager.Load(typeof(MainMenuController));
            }
        }
    }
}

/*
 * On start it fades the screen out, and once the fade is done it loads the main menu scene.
 */
using BookPainter.Triggers;
using BookPainter.UI.MainMenu;
using SyroLio.UI;
using UnityEngine;
namespace BookPainter.UI.HelperScene
{
    [UISceneName("HelperScene")]
    public class Helper : UISceneController
    {
        protected override void OnStart()
        {
            ScreenFaderController.Instance.FadeOut(GoToMainMenu);
        }

        void GoToMainMenu()
        {

            UIManager.Load(typeof (MainMenuController));
        }

    }
}

using UnityEngine;

namespace BookPainter.UI.MainMenu.Commands
{
    /// <summary>What the menu's popup command needs: the canvas to open popups on and the menu controller.</summary>
    public class PopupControllArgs
    {
        public GameObject Canvas;
        public MainMenuController controller;

        public PopupControllArgs(GameObject canvas, MainMenuController controller)
        {
            Canvas = canvas;
            this.controller = controller;
        }
    }
}

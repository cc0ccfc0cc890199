/*
 * Holds the scene references the menu states use, such as the item list, the item scroll
 * controller and the helper canvas that popups and the tutorial are parented to.
 */
using BookPainter.UI.MainMenu.Components;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter.UI.MainMenu
{
    public sealed class MainMenuView : MGComponent
    {
        public MainMenuBgController BgController;
        
        public RectTransform ScrollRectTransform;
        public Camera MainCamera;
        public Camera HelperCam;
        public MenuListController MenuListController;
        public MenuItemsScrollController MenuItemsScrollController;
        public RectTransform ScreenArea;
        
        public Canvas MainCanvas;
        public Canvas HelperCanvas;
    }
}

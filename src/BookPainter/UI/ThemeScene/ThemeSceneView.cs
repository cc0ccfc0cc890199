/*
 * Holds inspector-set references to the theme map's canvas, camera, scroll parts and holders, plus
 * three runtime lists of built pieces, borders and menu items. The lists are filled as the map is
 * built and are emptied by ClearCachedScene after it destroys their objects.
 * AnimationSequenceControllCommand reads MenuItems and skips null entries.
 */
using System.Collections.Generic;
using BookPainter.UI.ThemeScene.Components;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.ThemeScene
{
    /// <summary>The theme map's scene objects (on the "Controller" object) and the pieces, borders and items built into it.</summary>
    public sealed class ThemeSceneView : MGComponent
    {
        public Canvas Canvas;
        public Camera MainCamera;
        public ScrollRect ScrollRect;
        public RectTransform ContentHolderRect;
        public RectTransform BorderHolderRect;
        public RectTransform SpritesHolderRect;
        public RectTransform ItemsHolderRect;
        public ExtendedScrollBar NavigationScroll;
        public Button HomeButton;
        public PalletPanel Pallet;
        public PaintingListContoller PaintingListController;

        public List<ThemeSceneMenuItemController> MenuItems = new List<ThemeSceneMenuItemController>();
        public List<Image> BorderImages = new List<Image>();
        public List<ThemeImageController> ThemeImagePeaces = new List<ThemeImageController>();
    }
}

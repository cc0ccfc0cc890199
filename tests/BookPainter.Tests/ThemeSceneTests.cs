/*
 * Opens theme maps through Game.OpenTheme or UIManager.LoadLevelImmidiatly and drives them with
 * screen touches at fixed points of MapFarm's start layout. Painting is checked on the piece
 * textures in AppModel.Instance.ThemeSpritePieces, on the PNG files under
 * Application.persistentDataPath and in the saved model; the palette is checked through the
 * children of the Pallet object. OpenTheme is passed false for a first visit, which scrolls the
 * map and activates the theme, and true in tests that paint at once on a map already at its
 * centre. The trial tests open a theme that is not owned and follow it through the buy popups, the
 * gate and StandInStore approvals back to a reopened scene.
 */
using System.IO;
using System.Linq;
using BookPainter.UI.Game;
using BookPainter.UI.MainMenu;
using BookPainter.UI.Popups;
using BookPainter.UI.ThemeScene;
using BookPainter.UI.ThemeScene.Behaviours;
using BookPainter.UI.ThemeScene.Commands;
using BookPainter.UI.ThemeScene.Components;
using BookPainter.UI.ThemeScene.Domain;
using BookPainter.UI.ThemeScene.States;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace BookPainter.Tests
{
    /// <summary>
    /// The theme map opened as the menu opens it, painted with the palette, left with its picture as the card background,
    /// its pictures picked, a locked theme in trial.
    /// </summary>
    public class ThemeSceneTests
    {
        /// <summary>
        /// Premium pack id; approving it unlocks the trial theme.
        /// </summary>
        private const string Premium = "unlock_all_tools_themes_drawings";
        // MapFarm at its start position: piece 1 (solid colours, transparent top-right quarter) at 136..200 x 200..264,
        // piece 2 (patterns) at 236..300 x 200..264, the Tractor item centred on 636,300.
        private static readonly Vector2 SolidPiece = new Vector2(150, 210);
        /// <summary>
        /// Lies inside piece 1's transparent top-right quarter, which spans x 168..200 and y
        /// 232..264, so strokes here must paint nothing.
        /// </summary>
        private static readonly Vector2 TransparentCorner = new Vector2(190, 255);
        /// <summary>
        /// The centre of piece 2, which spans 236..300 x 200..264.
        /// </summary>
        private static readonly Vector2 PatternPiece = new Vector2(268, 232);
        private static readonly Vector2 Item = new Vector2(636, 300);

        #region Helpers
        /// <summary>
        /// A touch and a release at one point, with no wait between them.
        /// </summary>
        private static void Tap(Vector2 point)
        {
            Game.Touch(point.x, point.y);
            Game.Release();
        }

        /// <summary>
        /// A short drag that stays inside the piece: starting from SolidPiece at 150,210 it ends at
        /// 160,212, still within 136..200 x 200..264.
        /// </summary>
        private static void Stroke(Vector2 point)
        {
            Game.Touch(point.x, point.y);
            Game.Move(point.x + 6, point.y + 4);
            Game.Move(point.x + 10, point.y + 2);
            Game.Release();
        }

        /// <summary>
        /// Counts opaque pixels that are not pure white, so transparent pixels and untouched white
        /// pixels don't count; a result of 0 means the texture is unpainted.
        /// </summary>
        private static int Painted(Texture2D texture)
        {
            return texture.GetPixels32().Count(c => c.a == 255 && (c.r != 255 || c.g != 255 || c.b != 255));
        }

        private static ThemeSpriteInfo Piece(string name)
        {
            // First throws if no piece texture has that name.
            return AppModel.Instance.ThemeSpritePieces.First(p => p.Texture.name == name);
        }

        /// <summary>
        /// Closes the trial popup, taps the map at 568,400 to bring up PremiumPopup, presses its
        /// buy button and passes the gate while the purchase is pending.
        /// </summary>
        private static void OpenPremiumPopupAndPassGate()
        {
            Game.Click("_closePopupButton");
            Tap(new Vector2(568, 400));
            Game.Click("PremiumPopup/_buyButton");
            Game.PassGateBeforeTheStoreAnswers();
        }
        #endregion

        [Fact]
        public void OpeningTheFarmLoadsItsMapAndTheFirstVisitScrollsItAndActivatesIt()
        {
            // A first visit lists two groups with one image each, one border image and five map
            // items in this order. It reaches ThemeSceneReadyState and records MapFarm as both
            // activated and cached.
            ThemeSceneController scene = Game.OpenTheme("MapFarm", false);

            Assert.Equal("MapFarm", scene.Model.Theme.ThemeName);
            Assert.Equal(new[] { "MapFarmGroup1", "MapFarmGroup2" }, scene.GroupControllers.Select(g => g.name));
            Assert.All(scene.GroupControllers, g => Assert.Single(g.GroupImages));
            Assert.Single(scene.View.BorderImages);
            Assert.Equal(new[] { "Tractor(Clone)", "Barn(Clone)", "Chickens(Clone)", "Farmer(Clone)", "Plane(Clone)" }, scene.View.MenuItems.Select(i => i.name));
            Assert.NotNull(scene.GetComponent<ThemeSceneReadyState>());
            Assert.Contains("MapFarm", AppModel.Instance.ActivatedThemes);
            Assert.Equal("MapFarm", AppModel.Instance.CachedThemeScene);

            // The first-visit scroll is past 0.6 at 4.5 s and has settled on 0.5, to two decimals,
            // 3 s later, by which time ScrollThemeCommand has been removed.
            Scrollbar scroll = scene.View.NavigationScroll;
            Game.Wait(4.5f);
            Assert.True(scroll.value > 0.6f);
            Game.Wait(3);
            Assert.Equal(0.5f, scroll.value, 2);
            Assert.Null(scene.GetComponent<ScrollThemeCommand>());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AThemeWithNoMapItemsStillFinishesLoading(bool returning)
        {
            // The theme's map items are removed from the model. On both a first visit and a
            // return, the scene still reaches ThemeSceneReadyState with an empty item list.
            Game.Start();
            AppModel.Instance.ActivatedThemes = returning ? new[] { "MapFarm" } : new string[0];
            AppModel.Instance.ThemeSceneMenuItems = AppModel.Instance.ThemeSceneMenuItems.Where(i => i.ThemeName != "MapFarm").ToArray();
            UIManager.LoadLevelImmidiatly(typeof(ThemeSceneController), "MapFarm");
            Game.Wait(3);

            ThemeSceneController scene = Game.Active<ThemeSceneController>();
            Assert.Empty(scene.View.MenuItems);
            Assert.NotNull(scene.GetComponent<ThemeSceneReadyState>());
        }

        [Fact]
        public void ATouchPaintsOnlyTheTouchedGroupAndItsSaveOpensTheCardAndLastsToTheNextVisit()
        {
            ThemeSceneController scene = Game.OpenTheme("MapFarm", true);
            Assert.Equal(0.5f, scene.View.NavigationScroll.value, 2);

            // A stroke on the transparent corner paints nothing and creates no MapFarm1 folder, so
            // nothing is saved.
            Stroke(TransparentCorner);
            Game.Wait(1);
            Assert.Equal(0, Painted(Piece("MapFarmPiece1").Texture));
            Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "MapFarm1")));

            // A stroke on piece 1 opens a palette with six swatches among _palletItems0 to 9. It
            // paints piece 1 only, and within 1 s the piece is saved.
            Stroke(SolidPiece);
            Assert.Equal(6, Enumerable.Range(0, 10).Count(i => Game.Find("Pallet/_palletItems" + i) != null));
            Game.Wait(1);
            Assert.True(Painted(Piece("MapFarmPiece1").Texture) > 0);
            Assert.Equal(0, Painted(Piece("MapFarmPiece2").Texture));

            // LoadImage resizes the 2 by 2 texture to the file's size. The file must hold painted
            // pixels, the piece must be marked saved, the MapFarm card must be Opened and the
            // model must name the file.
            string saved = Path.Combine(Application.persistentDataPath, "MapFarm1", "MapFarmPiece1.png");
            Texture2D file = new Texture2D(2, 2);
            file.LoadImage(File.ReadAllBytes(saved));
            Assert.True(Painted(file) > 0);
            Assert.True(Piece("MapFarmPiece1").Info.IsSaved);
            Assert.Equal(MainMenuItemState.Opened, AppModel.Instance.MainMenuItems.First(i => i.ThemeSceneName == "MapFarm").State);
            Assert.Contains("MapFarm1/MapFarmPiece1.png", File.ReadAllText(Game.ModelPath));

            // Reopening with persistentDataPath as the documents folder loads the saved PNG, so
            // piece 1 shows painted again.
            Game.OpenTheme("MapFarm", true, Application.persistentDataPath);
            Assert.True(Painted(Piece("MapFarmPiece1").Texture) > 0);
        }

        [Fact]
        public void ATapWhileTheMapIsSavingStillOpensTheCardAndSavesTheModel()
        {
            Game.OpenTheme("MapFarm", true);
            // The tap comes 0.3 s after the stroke, while the map is saving. After 1 s the card is
            // still Opened and the model still names the piece file.
            Stroke(SolidPiece);
            Game.Wait(0.3f);
            Tap(TransparentCorner);
            Game.Wait(1);

            Assert.Equal(MainMenuItemState.Opened, AppModel.Instance.MainMenuItems.First(i => i.ThemeSceneName == "MapFarm").State);
            Assert.Contains("MapFarm1/MapFarmPiece1.png", File.ReadAllText(Game.ModelPath));
        }

        [Fact]
        public void TwoFingersLandingTogetherOnAGroupBothPaint()
        {
            Game.OpenTheme("MapFarm", true);
            // the piece's opaque top-left and bottom-right corners, far apart for the brush
            Input.SimulateTouchDown(new Vector2(138, 262), 0);
            Input.SimulateTouchDown(new Vector2(198, 202), 1);
            Game.Wait(0.2f);
            Input.SimulateTouchUp(0);
            Input.SimulateTouchUp(1);
            Game.Wait(0.5f);

            // Each touch maps to texture coordinates by subtracting the piece's corner at 136,200:
            // 198,202 gives 62,2 and 138,262 gives 2,62. GetPixel counts rows from the bottom.
            Texture2D piece = Piece("MapFarmPiece1").Texture;
            Assert.NotEqual(Color.white, piece.GetPixel(62, 2));
            Assert.NotEqual(Color.white, piece.GetPixel(2, 62));
        }

        [Fact]
        public void HomeFromAPaintedMapSavesItsPictureAsTheCardBackgroundAndTheCardShowsItsAnimations()
        {
            // After painting, HomeButton saves the map picture as MapFarmBG.png under the model's
            // BGUrl. The FarmItem card shows it as a 560 by 400 texture, together with its
            // animation holder.
            Game.OpenTheme("MapFarm", true);
            Stroke(SolidPiece);
            Game.Wait(1);
            Game.Click("HomeButton");
            Game.Wait(3);

            Assert.Contains("MapFarm1/MapFarmBG.png</BGUrl>", File.ReadAllText(Game.ModelPath));
            Texture2D card = Game.Find("FarmItem(Clone)/_backGround").GetComponent<SpriteRenderer>().sprite.texture;
            Assert.Equal(new Vector2(560, 400), new Vector2(card.width, card.height));
            Assert.NotNull(Game.Find("FarmItem(Clone)/_animationHolder"));
            // its animations found on the map: the carousel goes on building the cards after it
            Assert.NotNull(Game.Find("MuseumItem(Clone)"));
        }

        [Fact]
        public void PaletteSwatchesSetTheGroupToolAndAPatternGroupPaintsItsPattern()
        {
            ThemeSceneController scene = Game.OpenTheme("MapFarm", true);
            ThemeGroupController solid = scene.GroupControllers[0];

            // Swatch 2 sets DrawToolIndex 2 on the solid group. Its stroke leaves pixels matching
            // that brush colour in red, green and blue, with alpha ignored.
            Game.Click("Pallet/_startDrawingButton");
            Assert.NotNull(Game.Find("Pallet/_palletItems5"));
            Game.Click("Pallet/_palletItems2");
            Assert.Equal(2, solid.DrawToolIndex);
            Stroke(SolidPiece);
            Color32 red = solid.Model.Info.BrushColors[2];
            Assert.Contains(Piece("MapFarmPiece1").Texture.GetPixels32(), c => c.r == red.r && c.g == red.g && c.b == red.b);

            // Touching the pattern group reopens the palette with _palletItems1 but no
            // _palletItems2, and the first entry shows a pattern sprite.
            Stroke(PatternPiece);
            Assert.NotNull(Game.Find("Pallet/_palletItems1"));
            Assert.Null(Game.Find("Pallet/_palletItems2"));
            Assert.NotNull(Game.Find("Pallet/_palletItems0/_colorImage").GetComponent<Image>().sprite);
            // the palette keeps its index (2), clamped to the group's last pattern: Pattern2's blue and green stripes
            Assert.Equal(1, scene.GroupControllers[1].DrawToolIndex);
            Color32[] pattern = Piece("MapFarmPiece2").Texture.GetPixels32();
            Assert.Contains(pattern, c => c.r == 0x5e && c.g == 0xc0 && c.b == 0xff);
            Assert.Contains(pattern, c => c.r == 0x36 && c.g == 0x9c && c.b == 0x74);
        }

        [Fact]
        public void AGroupWithMoreColoursThanSwatchesReopensItsPalette()
        {
            ThemeSceneController scene = Game.OpenTheme("MapFarm", true);
            ThemeGroup group = scene.GroupControllers[0].Model.Info;
            // Twelve copies of the first colour give the group more colours than the swatches
            // probed. After the stroke, the start drawing button closes the palette. A second
            // press reopens it with _palletItems9 and its background, and a press 1 s later closes
            // it again.
            group.BrushColors = Enumerable.Repeat(group.BrushColors[0], 12).ToArray();
            Stroke(SolidPiece);
            Game.Click("Pallet/_startDrawingButton");
            Assert.Null(Game.Find("Pallet/_palletItems0"));

            Game.Click("Pallet/_startDrawingButton");
            Assert.NotNull(Game.Find("Pallet/_palletItems9"));
            Assert.NotNull(Game.Find("Pallet/_bgImage"));
            Game.Wait(1);
            Game.Click("Pallet/_startDrawingButton");
            Assert.Null(Game.Find("Pallet/_palletItems0"));
        }

        [Fact]
        public void ASecondTapOnAnItemOpensItsListAndATileOpensThePaintingScene()
        {
            ThemeSceneController scene = Game.OpenTheme("MapFarm", true);
            ThemeSceneMenuItemController item = scene.View.MenuItems[0];

            // The first tap activates the item and shows its animation's play button, and a tap
            // away at 900,500 deactivates it. Tapping the item twice opens its list of two
            // painting tiles.
            Tap(Item);
            Assert.True(item.IsActive);
            Assert.True(item.AttachedAnimation.PlayButton.activeSelf);
            Tap(new Vector2(900, 500));
            Assert.False(item.IsActive);

            Tap(Item);
            Tap(Item);
            PaintingSceneItem[] tiles = UnityEngine.Object.FindObjectsOfType<PaintingSceneItem>();
            Assert.Equal(new[] { "LocationFarm_27", "LocationFarm_28" }, tiles.Select(t => t.Model.SceneName));
            // The clicked tile opens the painting scene for LocationFarm_28, records it as the
            // last painting scene and keeps MapFarm as the scene's theme.
            Game.Click("PaintingSceneItem");
            Game.Wait(2);

            Assert.Equal("LocationFarm_28", AppModel.Instance.LastPaintingScene);
            GameSceneController game = Game.Active<GameSceneController>();
            Assert.NotNull(game);
            Assert.Equal("LocationFarm_28", game.Model.CurrentSceneName);
            Assert.Equal("MapFarm", game.Model.ThemeSceneName);
        }

        [Fact]
        public void ComingBackFromAPictureReopensItsListAndEscapeClosesItBeforeLeavingForTheMenu()
        {
            Game.Start();
            AppModel.Instance.ActivatedThemes = new[] { "MapFarm" };
            // LocationFarm_27 is marked as used and given a preview image, and LocationFarm_28 is
            // set as the last painting scene, as on a return from that picture.
            AppModel.Instance.PaintSceneItems.First(p => p.SceneName == "LocationFarm_27").IsFirstUse = false;
            string preview = Path.Combine(Application.persistentDataPath, "preview.png");
            File.WriteAllBytes(preview, new Texture2D(8, 8).EncodeToPNG());
            AppModel.Instance.PaintSceneItems.First(p => p.SceneName == "LocationFarm_27").ImageUrl = preview;
            AppModel.Instance.LastPaintingScene = "LocationFarm_28";
            UIManager.LoadLevelImmidiatly(typeof(ThemeSceneController), "MapFarm");
            Game.Wait(3);

            // The list reopens by itself and LastPaintingScene is cleared to empty. Only the used
            // tile shows its check image.
            Assert.NotNull(Game.Find("PaintingListController"));
            Assert.Equal(string.Empty, AppModel.Instance.LastPaintingScene);
            PaintingSceneItem[] tiles = UnityEngine.Object.FindObjectsOfType<PaintingSceneItem>();
            Assert.True(tiles[0].transform.Find("_checkedImage").gameObject.activeSelf);
            Assert.False(tiles[1].transform.Find("_checkedImage").gameObject.activeSelf);

            // The first Escape closes the list and keeps the scene. The second leaves for the main
            // menu and clears CachedThemeScene.
            Game.Key(KeyCode.Escape);
            Assert.Null(Game.Find("PaintingListController"));
            Assert.NotNull(Game.Active<ThemeSceneController>());
            Game.Key(KeyCode.Escape);
            Game.Wait(3);
            Assert.NotNull(Game.Active<MainMenuController>());
            Assert.Null(AppModel.Instance.CachedThemeScene);
        }

        [Fact]
        public void ALockedThemeOpensInTrialAndAnUnpaidPurchaseLeavesItLocked()
        {
            // MapBeach is not owned, so it opens in TrialState with the trial popup, the wide buy
            // popup and a single group.
            ThemeSceneController scene = Game.OpenTheme("MapBeach", false);
            Assert.NotNull(scene.GetComponent<TrialState>());
            Assert.NotNull(Game.Active<TrialStatePopup>());
            Assert.NotNull(Game.Active<ThemeBuyPopupWide>());
            Assert.Single(scene.GroupControllers);

            // No approval follows, so after 1 s PremiumPopup is still shown and the theme stays
            // undownloaded and in trial.
            OpenPremiumPopupAndPassGate();
            Game.Wait(1);

            Assert.NotNull(Game.Active<PremiumPopup>());
            Assert.DoesNotContain("MapBeach", AppModel.Instance.DownloadedThemes);
            Assert.NotNull(scene.GetComponent<TrialState>());
        }

        [Fact]
        public void AnApprovedPurchaseUnlocksTheTrialThemeAndReopensIt()
        {
            ThemeSceneController scene = Game.OpenTheme("MapBeach", false);
            OpenPremiumPopupAndPassGate();
            // With the premium approved and the thanks popup closed, the scene reloads within 4 s.
            // The ThemeSceneController is fetched again and found owned, activated, out of trial
            // and in ThemeSceneReadyState.
            StandInStore.ApprovePurchaseForTest(Premium);
            Game.Wait(0.5f);
            Game.Click("ThanksForPurchasePopup/_closeButton");
            Game.Wait(4);

            scene = Game.Active<ThemeSceneController>();
            Assert.Contains("MapBeach", AppModel.Instance.DownloadedThemes);
            Assert.Contains("MapBeach", AppModel.Instance.ActivatedThemes);
            Assert.Null(scene.GetComponent<TrialState>());
            Assert.NotNull(scene.GetComponent<ThemeSceneReadyState>());
            Assert.Null(Game.Active<TrialStatePopup>());
        }

        [Fact]
        public void AThemePurchaseApprovedFromTheTrialBuyOfferUnlocksAndReopensTheTheme()
        {
            Game.OpenTheme("MapBeach", false);
            // The trial's single-theme offer shows $0.99, and buying through the gate is approved
            // for unlock_theme_mapbeach.
            Assert.Equal("$0.99", Game.Find("_singleThemePrice").GetComponent<Text>().text);
            Game.Click("_buyThemeButton");
            Game.PassGateBeforeTheStoreAnswers();
            StandInStore.ApprovePurchaseForTest("unlock_theme_mapbeach");
            Game.Wait(0.5f);
            Game.Click("ThanksForPurchasePopup/_closeButton");
            Game.Wait(4);

            ThemeSceneController scene = Game.Active<ThemeSceneController>();
            Assert.Contains("MapBeach", AppModel.Instance.ActivatedThemes);
            Assert.Null(scene.GetComponent<TrialState>());
            Assert.NotNull(scene.GetComponent<ThemeSceneReadyState>());
            Assert.Null(Game.Active<ThemeBuyPopup>());
            Assert.Null(Game.Active<TrialStatePopup>());

            // now owned, its map becomes its card's background, and the card finds its animations on the map
            Game.Click("HomeButton");
            Game.Wait(3);
            Assert.NotNull(Game.Find("BeachItem(Clone)/_animationHolder"));
            // Unlike the premium pack, a single theme leaves the shop card in the menu.
            Assert.NotNull(Game.Find("ShopItem(Clone)"));
        }

        [Fact]
        public void OnTheTrialMapEscapeClosesTheBuyOfferAndHomeLeavesForTheMenu()
        {
            ThemeSceneController scene = Game.OpenTheme("MapMuseum", false);
            // Escape closes only the buy popup, and the scene stays in TrialState. HomeButton then
            // returns to the main menu within 3 s.
            Game.Key(KeyCode.Escape);
            Game.Wait(1);
            Assert.Null(Game.Active<ThemeBuyPopup>());
            Assert.NotNull(scene.GetComponent<TrialState>());

            Game.Click("HomeButton");
            Game.Wait(3);
            Assert.NotNull(Game.Active<MainMenuController>());
        }

        [Fact]
        public void WhilePurchasesAreLockedTrialTapsShowTheBlockNoticeTwiceThenLeaveForTheMenu()
        {
            Game.Start();
            // With purchases locked the trial shows no buy popup. Each of the first two taps on
            // the map shows PurchaseBlockPopup instead of PremiumPopup.
            AppModel.Instance.PurchasesLocked = true;
            UIManager.LoadLevelImmidiatly(typeof(ThemeSceneController), "MapBeach");
            Game.Wait(3);
            Assert.NotNull(Game.Active<TrialStatePopup>());
            Assert.Null(Game.Active<ThemeBuyPopup>());

            for (int i = 0; i < 2; i++)
            {
                Tap(new Vector2(568, 400));
                Assert.NotNull(Game.Active<PurchaseBlockPopup>());
                Assert.Null(Game.Active<PremiumPopup>());
                Game.Active<PurchaseBlockPopup>().Close();
                Game.Wait(0.5f);
            }
            // The third tap leaves for the main menu.
            Tap(new Vector2(568, 400));
            Game.Wait(3);
            Assert.NotNull(Game.Active<MainMenuController>());
        }
    }
}

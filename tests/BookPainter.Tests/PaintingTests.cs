/*
 * Opens the LocationFarm_27 picture in the painting scene and checks what strokes do to its piece
 * textures, the stats and the current tool, and what OK and Escape write and restore. Open starts
 * the app unless a session is already running, then loads the picture directly. Stroke turns a
 * list of x,y screen pairs into a touch, moves and a release. Pixel reads a piece's texture in
 * that piece's own coordinates, so a screen point maps to a pixel by subtracting Piece0 or Piece1.
 * Current reads the non-public CurrentDrawController by reflection, and ToolColor takes expected
 * colours from AppConfig, so expectations follow the configs.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using BookPainter.Domain.Configs;
using BookPainter.UI.Components;
using BookPainter.UI.Game;
using BookPainter.UI.Game.Components;
using BookPainter.UI.Game.States;
using BookPainter.UI.ThemeScene;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BookPainter.Tests
{
    /// <summary>
    /// The painting scene "Game" with LocationFarm_27 (a 320x240 picture centred in the 880x640 paint
    /// area: piece 0 at screen 280,200 is 176x240 with its last 16 columns transparent, piece 1 at 440,200 is 160x240).
    /// </summary>
    public class PaintingTests
    {
        private const string Scene = "LocationFarm_27";
        /// <summary>
        /// Screen positions of the pieces' lower-left corners; for example screen 380,320 is pixel
        /// 100,120 of piece 0.
        /// </summary>
        private static readonly Vector2 Piece0 = new Vector2(280, 200);
        private static readonly Vector2 Piece1 = new Vector2(440, 200);
        /// <summary>
        /// Opaque white, the colour of an unpainted pixel.
        /// </summary>
        private static readonly Color32 White = new Color32(255, 255, 255, 255);

        #region Helpers
        /// <summary>Starts the game as the player does (the menu builds the app model's lists), then loads the picture as the theme scene does.</summary>
        private static GameSceneController Open(bool start = true)
        {
            // Open(false) reuses the running session, which is how the reopen tests see saved
            // paint and stats from the same session.
            if (start)
            {
                Game.Start();
            }
            UIManager.LoadLevelImmidiatly(typeof(GameSceneController), Scene, "MapFarm");
            // The two-second wait lets the scene build its pieces before the controller is
            // returned.
            Game.Wait(2);
            return Game.Active<GameSceneController>();
        }

        private static void Stroke(params float[] xy)
        {
            Game.Touch(xy[0], xy[1]);
            // Every value after the first pair is a move, so callers must pass whole x,y pairs;
            // with an odd count xy[i + 1] is out of range.
            for (int i = 2; i < xy.Length; i += 2)
            {
                Game.Move(xy[i], xy[i + 1]);
            }
            Game.Release();
        }

        private static void Tap(float x, float y)
        {
            // A tap is a stroke with no moves.
            Stroke(x, y);
        }

        /// <summary>
        /// OK sends the game back to the map and writes the picture's files on a worker thread meanwhile, piece 0's statistic map
        /// after its picture; waits for both.
        /// </summary>
        private static void SaveAndReturnToTheMap()
        {
            // Piece 0's statistic map is written after its picture, so a new write time on it
            // means both are on disk.
            string statisticMap = Path.Combine(Application.persistentDataPath, Scene, Scene + "_stat_0.png");
            // File.GetLastWriteTimeUtc returns a fixed early time rather than throwing for a
            // missing file, so the first save also shows as a change.
            System.DateTime written = File.GetLastWriteTimeUtc(statisticMap);
            Game.Click("OkButton");
            Game.WaitUntil(() => Game.Active<ThemeSceneController>() != null && File.GetLastWriteTimeUtc(statisticMap) != written);
        }

        private static Color32 Pixel(GameSceneController game, int piece, int x, int y)
        {
            // x and y are texture pixels with the origin at the bottom-left, as Texture2D.GetPixel
            // uses them.
            return game.Model.ImageControllers[piece].Image.sprite.texture.GetPixel(x, y);
        }

        private static GameDrawToolController Current(GameSceneController game)
        {
            // The property is non-public, so it is read by reflection.
            PropertyInfo current = typeof(GameSceneController).GetProperty("CurrentDrawController", BindingFlags.Instance | BindingFlags.NonPublic);
            return (GameDrawToolController)current.GetValue(game);
        }

        private static Color32 ToolColor(int tool, int index)
        {
            return AppConfig.DrawToolsConfig.Models[tool].ToolColors[index];
        }

        /// <summary>Touches a tool-set button (right column) and then the crayon at that row of the slid-in set.</summary>
        private static void ChooseTool(int set, int crayon)
        {
            // Set buttons form a column at x 1108, 60 pixels apart from y 608 downwards; set 3 is
            // at 608 - 180 = 428.
            Tap(1108, 608 - 60 * set);
            Game.Wait(1);
            // Crayon rows are 70 pixels tall from y 640 down and are touched mid-row: crayon 2 is
            // at 640 - 175 = 465.
            Tap(1008, 640 - 70 * (crayon + 0.5f));
            Game.Wait(0.2f);
        }
        #endregion

        [Fact]
        public void ANewPictureOpensWithItsPiecesBorderAndToolPanel()
        {
            GameSceneController game = Open();

            Assert.NotNull(game.GetComponent<GameReadyState>());
            Assert.Equal(2, game.Model.ImageControllers.Count);
            Assert.Equal(new[] { 176, 160 }, game.Model.SceneTextures.Select(t => t.SpriteTexture.width));
            var corners = new Vector3[4];
            game.Model.ImageControllers[1].Image.rectTransform.GetWorldCorners(corners);
            Assert.Equal((Vector3)Piece1, corners[0]);
            Assert.Equal(White, Pixel(game, 0, 10, 10));
            Assert.Equal(0, Pixel(game, 0, 170, 10).a);

            Image border = game.View.BorderImage;
            Assert.Equal(Color.black, border.color);
            // The border is the paint area's last child, and the UI draws later siblings on top,
            // so it covers the pieces' edges.
            Assert.Same(border.transform, game.View.PaintArea.GetChild(game.View.PaintArea.childCount - 1));
            Assert.Equal(new[] { "PencilController", "PatternPencilController", "GrafityController", "BrushController", "PurpurinaController", "EreaserController" },
                game.DrawToolControllers.Select(c => c.GetType().Name));
            Assert.IsType<PencilController>(Current(game));
            // 15 is the crayon count of the pencil set.
            Assert.Equal(15, Current(game).Tools.Count);
        }

        [Fact]
        public void APencilStrokeColoursTheTouchedPieceOnlyAndCountsTheStroke()
        {
            GameSceneController game = Open();
            long strokes = AppModel.Instance.TotalStats.StrokesNum;

            // The stroke runs along screen y 320, pixels 100 to 150 on row 120 of piece 0, and
            // stays clear of piece 1.
            Stroke(Piece0.x + 100, 320, Piece0.x + 120, 320, Piece0.x + 150, 320);
            Game.Wait(0.3f);

            // The starting crayon is FirstToolIndex of tool set 0.
            Color32 blue = ToolColor(0, DrawToolPanelBehaviour.FirstToolIndex);
            Assert.Equal(blue, Pixel(game, 0, 100, 120));
            Assert.Equal(blue, Pixel(game, 0, 150, 120));
            Assert.Equal(White, Pixel(game, 0, 100, 200));
            Assert.Equal(0, Pixel(game, 0, 165, 120).a);
            Assert.Equal(White, Pixel(game, 1, 5, 120));
            Assert.Equal(strokes + 1, AppModel.Instance.TotalStats.StrokesNum);
            // The coloured area is counted by that crayon index's colour indicator, not by its
            // paint colour.
            Color indicator = AppConfig.ColorConfig.ColorIndicators[DrawToolPanelBehaviour.FirstToolIndex];
            Assert.True(game.Model.ImageControllers[0].GetColoredAreaBy(indicator) > 0);
            Assert.True(game.Model.SceneTextures[0].IsChanged);

            // a finger on the transparent columns of piece 0 paints piece 1, the first piece opaque there
            Tap(Piece1.x + 8, 300);
            Assert.Equal(blue, Pixel(game, 1, 8, 100));
            Assert.Equal(blue, Pixel(game, 0, 100, 120));
        }

        [Fact]
        public void ASetButtonAndACrayonChangeTheCurrentToolAndColour()
        {
            GameSceneController game = Open();

            // Set 3 is the brush, fourth in the panel's controller order; crayon 2 is its third
            // colour.
            ChooseTool(3, 2);
            Assert.IsType<BrushController>(Current(game));
            Tap(Piece0.x + 60, 320);
            Game.Wait(0.3f);

            Color32 red = ToolColor(3, 2);
            Assert.Equal(red, Pixel(game, 0, 60, 120));
            // the brush stamps the square alpha of BrushGradient at radius 42
            Assert.Equal(red, Pixel(game, 0, 60 + 40, 120 + 40));
            // Pixel 104 is 44 along x, past the radius, so it stays white.
            Assert.Equal(White, Pixel(game, 0, 60 + 44, 120));
        }

        [Fact]
        public void ThePatternPencilGraffitiAndPurpurinaPaintAsTheirControllersCompute()
        {
            GameSceneController game = Open();

            // Set 1 is the pattern pencil. Its paint comes from Patterns-03, and no colour
            // indicator counts it, so piece 0's coloured areas all stay 0.
            ChooseTool(1, 2);
            Tap(Piece0.x + 40, 280);
            Color32 pattern = Resources.Load<Texture2D>("DrawPatterns/Patterns-03").GetPixel(0, 0);
            Assert.Equal(pattern, Pixel(game, 0, 40, 80));
            Assert.All(AppConfig.ColorConfig.ColorIndicators, c => Assert.Equal(0, game.Model.ImageControllers[0].GetColoredAreaBy(c)));

            // The graffiti spray gives full colour at its centre and a lighter pixel 8 off, with a
            // green channel between the crayon's and 254.
            ChooseTool(2, 2);
            Tap(Piece0.x + 40, 380);
            Color32 spray = ToolColor(2, 2);
            Assert.Equal(spray, Pixel(game, 0, 40, 180));
            Color32 edge = Pixel(game, 0, 48, 180);
            Assert.InRange(edge.g, spray.g + 1, 254);

            // Purpurina stamps a square: 20 off on both axes is coloured, while 24 along x alone
            // is not.
            ChooseTool(4, 2);
            Tap(Piece0.x + 120, 320);
            Color32 glitter = ToolColor(4, 2);
            Assert.Equal(glitter, Pixel(game, 0, 120 + 20, 120 + 20));
            Assert.Equal(White, Pixel(game, 0, 120 + 24, 120));
        }

        [Fact]
        public void TheEraserDragWipesThePiecesWhiteAndATapMakesItTheTool()
        {
            GameSceneController game = Open();
            // The first stroke ends at screen x 400, still inside piece 0; the second paints piece
            // 1.
            Stroke(Piece0.x + 40, 260, Piece0.x + 100, 300, Piece1.x - 40, 400);
            Stroke(Piece1.x + 40, 260, Piece1.x + 100, 300);
            Game.Wait(0.3f);
            Assert.NotEqual(White, Pixel(game, 0, 100, 100));
            Assert.NotEqual(White, Pixel(game, 1, 40, 60));

            // drag the eraser (at 910,530) down to y 100: every piece is wiped white from the top to the finger
            Stroke(910, 530, 910, 515, 910, 300, 910, 100);
            Game.Wait(0.3f);
            Assert.Equal(White, Pixel(game, 0, 100, 100));
            Assert.Equal(White, Pixel(game, 1, 40, 60));
            // The drag wipes the pieces but leaves the pencil as the current tool.
            Assert.IsType<PencilController>(Current(game));

            // paint again, then a tap on the eraser makes it the current tool, painting white
            Stroke(Piece0.x + 100, 300, Piece0.x + 120, 300);
            // A tap on the eraser, with no drag, selects it.
            Tap(910, 530);
            Assert.IsType<EreaserController>(Current(game));
            Stroke(Piece0.x + 100, 300, Piece0.x + 120, 300);
            Game.Wait(0.3f);
            Assert.Equal(White, Pixel(game, 0, 110, 100));
        }

        [Fact]
        public void TheSetButtonAfterTheEraserPaintsWithTheSetsFirstCrayon()
        {
            GameSceneController game = Open();
            // The eraser is chosen, then the first set button is tapped without picking a crayon;
            // the stroke then paints with set 0's FirstToolIndex colour.
            Tap(910, 530);
            Tap(1108, 608);
            Game.Wait(1);

            Stroke(Piece0.x + 100, 320, Piece0.x + 120, 320);
            Game.Wait(0.3f);
            Assert.Equal(ToolColor(0, DrawToolPanelBehaviour.FirstToolIndex), Pixel(game, 0, 110, 120));
        }

        [Fact]
        public void PaintingMostOfTheAnimationPiecePlaysItsEffectsAndPulsesOk()
        {
            GameSceneController game = Open();

            // The finger snakes over piece 1 in nine rows 30 pixels apart, with five points 40
            // apart on each, reversing direction every row, to cover most of the piece.
            Game.Touch(Piece1.x, Piece1.y);
            for (int row = 0; row <= 8; row++)
            {
                for (int step = 0; step <= 4; step++)
                {
                    Game.Move(Piece1.x + (row % 2 == 0 ? step : 4 - step) * 40, Piece1.y + row * 30);
                }
            }
            Game.Release();
            Game.Wait(0.2f);
            // Effects are found by their prefab clone names.
            Assert.NotNull(Game.Find("PaintingPieceFinishedEffectMedium(Clone)"));
            Assert.NotNull(Game.Find("AnimationMilestonePassedEffect(Clone)"));
            Assert.NotNull(Game.Find("AnimationFinishedEffect(Clone)"));

            // The OK button pulses: its scale is polled every 0.2 s, for up to 8 s, until it
            // passes 1.05.
            bool pulsed = false;
            for (int i = 0; i < 40 && !pulsed; i++)
            {
                Game.Wait(0.2f);
                pulsed = game.View.OkButton.transform.localScale.x > 1.05f;
            }
            Assert.True(pulsed);
        }

        [Fact]
        public void OkSavesThePictureAndReopeningShowsTheSavedPaint()
        {
            GameSceneController game = Open();
            string documents = Application.persistentDataPath;
            Stroke(Piece0.x + 40, 300, Piece0.x + 80, 300);
            Tap(Piece1.x + 100, 300);
            // The blue at pixel 60,100 is kept to compare with the screenshot and with the
            // reopened piece.
            Color32 blue = Pixel(game, 0, 60, 100);
            Assert.NotEqual(White, blue);

            // OK saves and returns to the map; six seconds lets the worker-thread writes finish.
            Game.Click("OkButton");
            Game.Wait(6);

            string folder = Path.Combine(documents, Scene);
            // One file per piece (_0 and _1), piece 0's statistic map, a screenshot, a preview and
            // an atlas.
            foreach (string file in new[] { "_screenshot.png", "_preview.png", "_0.png", "_stat_0.png", "_1.png", "_atlas.png" })
            {
                Assert.True(File.Exists(Path.Combine(folder, Scene + file)), file);
            }
            Assert.EndsWith(Scene + "_atlas.png", AppModel.Instance.ThemeSceneMenuItems.Single(i => i.Info.PaintingScenes[0] == Scene).AtlasUrl);
            Assert.True(File.Exists(Path.Combine(documents, Scene + ".xml")));
            var screenshot = new Texture2D(2, 2);
            screenshot.LoadImage(File.ReadAllBytes(Path.Combine(folder, Scene + "_screenshot.png")));
            // The screenshot is 319 by 239, one less than the 320 by 240 picture each way; pixel
            // 60,100 keeps the paint and column 0 is black.
            Assert.Equal(new Vector2(319, 239), new Vector2(screenshot.width, screenshot.height));
            Assert.Equal(blue, (Color32)screenshot.GetPixel(60, 100));
            Assert.Equal(Color.black, screenshot.GetPixel(0, 100));
            Assert.NotNull(Game.Active<ThemeSceneController>());
            Assert.Contains(AppModel.Instance.TotalStats.PaintedImages, p => p.ImageName == Scene);
            Assert.True(AppModel.Instance.TotalStats.TotalPaintedArea > 0);
            Assert.Contains(Scene + "_screenshot", File.ReadAllText(Game.ModelPath));

            // reopened in the same session: the saved pieces, and their areas taken off the stats until saved again
            game = Open(false);
            Assert.Equal(blue, Pixel(game, 0, 60, 100));
            Assert.Equal(blue, Pixel(game, 1, 100, 100));
            Assert.Equal(White, Pixel(game, 1, 20, 20));
            Assert.Equal(0, AppModel.Instance.TotalStats.TotalPaintedArea);

            // Escape leaves the reopened picture and returns to the theme scene.
            Game.Key(KeyCode.Escape);
            Game.Wait(5);
            Assert.Null(Game.Active<GameSceneController>());
            Assert.NotNull(Game.Active<ThemeSceneController>());
        }

        [Fact]
        public void EscapeTwiceLeavesThePictureOnce()
        {
            Open();
            // The second Escape, while the first is leaving, must not log a second
            // ImagePaintedPercentage event.
            Game.Key(KeyCode.Escape);
            Game.Key(KeyCode.Escape);
            Game.Wait(5);

            Assert.Single(GoogleAnalyticsV3.LoggedEvents, e => e.StartsWith("event ImagePaintedPercentage"));
            Assert.NotNull(Game.Active<ThemeSceneController>());
        }

        [Fact]
        public void SavingAWipedPictureOverItsPaintedFileLeavesNoStaleBytes()
        {
            Open();
            // A zigzag over piece 0 makes a detailed PNG, larger than a plain white one.
            Stroke(Piece0.x + 20, 240, Piece0.x + 150, 280, Piece0.x + 20, 320, Piece0.x + 150, 360, Piece0.x + 20, 400);
            SaveAndReturnToTheMap();
            string file = Path.Combine(Application.persistentDataPath, Scene, Scene + "_0.png");
            long painted = new FileInfo(file).Length;

            Open(false);
            // The eraser drag wipes the reopened picture white, so its PNG compresses smaller.
            Stroke(910, 530, 910, 515, 910, 300, 910, 100);
            SaveAndReturnToTheMap();

            byte[] png = File.ReadAllBytes(file);
            // In PNG the IEND chunk type ends 8 bytes from the end, before its 4-byte CRC. So a
            // shorter file ending there proves no bytes of the longer old file were left behind.
            Assert.True(png.Length < painted);
            Assert.Equal("IEND", System.Text.Encoding.ASCII.GetString(png, png.Length - 8, 4));
        }

        [Fact]
        public void LeavingAReopenedPictureKeepsTheAreasItsStatisticMapsHold()
        {
            GameSceneController game = Open();
            // piece 1 is painted, then the eraser drag wipes both pieces; only piece 0 is painted again
            Stroke(Piece1.x + 40, 260, Piece1.x + 100, 300);
            Stroke(910, 530, 910, 515, 910, 300, 910, 100);
            Stroke(Piece0.x + 40, 300, Piece0.x + 80, 300);
            Game.Wait(0.3f);
            // The area under the starting crayon's indicator on piece 0 is read before saving.
            int area = game.Model.ImageControllers[0].GetColoredAreaBy(AppConfig.ColorConfig.ColorIndicators[DrawToolPanelBehaviour.FirstToolIndex]);
            Game.Click("OkButton");
            Game.Wait(6);

            // Reopening takes the saved areas off the stats; leaving without painting puts back
            // what the statistic maps hold, which is only piece 0's area, since piece 1 was wiped.
            Open(false);
            Game.Key(KeyCode.Escape);
            Game.Wait(5);
            Assert.Equal(area, AppModel.Instance.TotalStats.TotalPaintedArea);
            Assert.Equal(area, AppModel.Instance.TotalStats.PaintedAreaByColor[DrawToolPanelBehaviour.FirstToolIndex]);
        }
    }
}

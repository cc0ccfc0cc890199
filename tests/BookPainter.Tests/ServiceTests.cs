using System;
using System.IO;
using System.Linq;
using BookPainter.Domain.Configs;
using BookPainter.States;
using BookPainter.UI;
using BookPainter.UI.Debugs;
using BookPainter.UI.Game.Behaviours;
using BookPainter.UI.Managers;
using BookPainter.UI.ThemeScene;
using BookPainter.UI.ThemeScene.Commands;
using Ionic.Zip;
using SyroLio.Core;
using SyroLio.Data;
using UnityEngine;
using Xunit;

namespace BookPainter.Tests
{
    /// <summary>
    /// Sound and music, analytics, theme content download, theme-scene screenshot and save, debug panel, PictureCutter.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Play takes this member and the assertions look for a clip named "sfx_ui_3", so the
        /// member name has to match the clip.
        /// </summary>
        private enum Effect
        {
            sfx_ui_3
        }

        [Fact]
        public void AMenuStartPlaysTheMenuMusicAndTheOptionsSwitchMutesIt()
        {
            Game.Start();
            // The music plays on the first AudioSource of the manager.
            AudioSource music = MusicManager.Instance.GetComponents<AudioSource>()[0];
            Assert.Equal("music_menu", music.clip.name);
            Assert.True(music.isPlaying);
            Assert.False(music.mute);

            Game.OpenParentsHub(1);
            Game.Click("_musicToggle");
            Assert.True(music.mute);

            FMODWrapper.Instance.PlaySound("event:/SFX/sfx_ui_3", true);
            AudioSource sound = MusicManager.Instance.GetComponents<AudioSource>().Single(s => s.clip.name == "sfx_ui_3");
            Game.Wait(1f);
            Assert.True(sound.isPlaying);
            // The music switch mutes effects as well, so the effect still plays but is muted.
            Assert.True(sound.mute);
            FMODWrapper.Instance.StopSound("event:/SFX/sfx_ui_3");
            Assert.False(sound.isPlaying);
        }

        [Fact]
        public void SoundManagerPlaysEffectsFromItsPoolsUntilTheyAreFullOrOff()
        {
            Game.Prepare();
            SoundManager sounds = SoundManager.Instance;
            SFXToken first = sounds.Play(SoundChannel.UIPrimary, Effect.sfx_ui_3);
            Assert.NotNull(first);
            Assert.NotNull(sounds.Play(SoundChannel.UIPrimary, Effect.sfx_ui_3));
            // UIPrimary has room for two effects here, so a third Play while both still play gives
            // null.
            Assert.Null(sounds.Play(SoundChannel.UIPrimary, Effect.sfx_ui_3));
            Assert.Contains(sounds.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "sfx_ui_3");

            // Releasing one frees a slot, so the null below can only come from effects being
            // switched off.
            first.Release();
            sounds.IsSoundEffectEnabled = false;
            Assert.Null(sounds.Play(SoundChannel.UIPrimary, Effect.sfx_ui_3));
            // The first source is left out; every source after it must be muted.
            Assert.All(sounds.GetComponents<AudioSource>().Skip(1), s => Assert.True(s.mute));
        }

        [Fact]
        public void ALogCallReachesEveryAnalyticsService()
        {
            Game.Prepare();
            AnalyticsConrtoller.Instance.LogDrawingTime("LocationFarm_27", TimeSpan.FromSeconds(90));
            Assert.NotNull(AnalyticsConrtoller.Instance.GetComponentInChildren<GoogleAnalyticsV3>());
            // 90 seconds falls under the "1 - 3 minutes" label and the raw seconds go in as 90.
            // The scene LocationFarm_27 is reported by its drawing name, Farm_sheep.
            Assert.Equal(new[] { "event PaintingTime | Farm_sheep | 1 - 3 minutes | 90" }, GoogleAnalyticsV3.LoggedEvents);
            Assert.Equal(new[] { "PaintingTime {drawingName=Farm_sheep, eventLabel=1 - 3 minutes, time=90}" }, AppsFlyer.TrackedEvents);
            // Flurry must receive exactly what AppsFlyer received.
            Assert.Equal(AppsFlyer.TrackedEvents, Analytics.Flurry.LoggedEvents);
        }

        [Fact]
        public void DownloadingALocalZipUnzipsItAndAMissingFileFaults()
        {
            string documents = Game.Start(null, 3f);
            // The zip is built in a different folder, so finding ExtraTheme.zip in documents shows
            // that the download copied it.
            string zip = Zip(Game.NewDocuments(), "ExtraTheme");
            try
            {
                AppConfig.ThemesUrl["ExtraTheme"] = "file://" + zip;
                DownloadContentManager.Instance.DownloadContent();
                WaitForTheme("ExtraTheme");
                Assert.True(File.Exists(Path.Combine(documents, "ExtraTheme.zip")));
                Assert.Equal("piece", File.ReadAllText(Path.Combine(documents, "ExtraTheme", "piece.txt")));
                Assert.Contains("ExtraTheme", File.ReadAllText(Game.ModelPath));

                Game.Start(documents, 3f);
                AppConfig.ThemesUrl["Missing"] = "file://" + Path.Combine(documents, "Missing.zip");
                bool fault = false;
                // The handler is subscribed before the download starts, so a fault raised early is
                // not missed.
                DownloadContentManager.Instance.DownloadingFault += () => fault = true;
                DownloadContentManager.Instance.DownloadContent();
                Game.Wait(0.5f);
                Assert.True(fault);
                Assert.DoesNotContain("Missing", AppModel.Instance.DownloadedThemes);
            }
            finally
            {
                // ThemesUrl is static, so the added addresses are removed even when an assertion
                // fails.
                AppConfig.ThemesUrl.Clear();
            }
        }

        [Fact]
        public void AFaultBesideAnotherDownloadIsReportedAndCanBeRetried()
        {
            string documents = Game.Start(null, 3f);
            string source = Game.NewDocuments();
            try
            {
                AppConfig.ThemesUrl["Missing"] = "file://" + Path.Combine(source, "Missing.zip");
                AppConfig.ThemesUrl["ExtraTheme"] = "file://" + Zip(source, "ExtraTheme");
                DownloadContentManager.Instance.DownloadContent();
                WaitForTheme("ExtraTheme");
                Assert.Equal("piece", File.ReadAllText(Path.Combine(documents, "ExtraTheme", "piece.txt")));
                // One failed theme keeps DownloadSucceed false even though the other theme
                // finished.
                Assert.False(DownloadContentManager.Instance.DownloadSucceed);

                // Writing the zip where the failed address points lets the second run succeed.
                Zip(source, "Missing");
                DownloadContentManager.Instance.DownloadContent();
                WaitForTheme("Missing");
                Assert.True(DownloadContentManager.Instance.DownloadSucceed);
            }
            finally
            {
                AppConfig.ThemesUrl.Clear();
            }
        }

        private static string Zip(string folder, string theme)
        {
            string zip = Path.Combine(folder, theme + ".zip");
            using (ZipFile file = new ZipFile())
            {
                // The entry sits under a folder named after the theme, so it unzips to
                // documents/theme/piece.txt.
                file.AddEntry(theme + "/piece.txt", "piece");
                file.Save(zip);
            }
            return zip;
        }

        private static void WaitForTheme(string theme)
        {
            Game.WaitUntil(() => AppModel.Instance.DownloadedThemes.Contains(theme));
        }

        [Fact]
        public void TheThemeScreenshotIsScaledAndTheThemeSaveWritesTheChangedPiece()
        {
            ThemeSceneController theme = Game.OpenTheme("MapFarm", true);
            string documents = Application.persistentDataPath;

            TakeScreenShotCommand shot = MonoCommand.Execute<TakeScreenShotCommand>(theme, new Vector2(284, 160));
            Assert.Equal(284, shot.SreenShotTexture.width);
            Assert.Equal(160, shot.SreenShotTexture.height);
            Game.Wait(0.1f);
            // Unity's == reports a destroyed object as null and Assert.Null would not, because the
            // command is gone once the shot is taken.
            Assert.True(shot == null);

            var piece = AppModel.Instance.ThemeSpritePieces[0];
            piece.SetChanged();
            MonoCommand.Execute<SaveThemeSceneCommand>();
            Assert.True(piece.Info.IsSaved);
            // Pieces are saved under the cached theme name plus "1", for example
            // MapFarm1/<texture>.png.
            Assert.True(File.Exists(Path.Combine(documents, AppModel.Instance.CachedThemeScene + "1", piece.Texture.name + ".png")));
        }

        [Fact]
        public void AnErrorInTheLogMakesTheDebugPanelSaveItsLogFile()
        {
            string documents = Game.Start(null, 3f);
            DebugPanel panel = DebugPanel.Instance;
            FPSDisplayScript fps = panel.gameObject.AddComponent<FPSDisplayScript>();
            Game.Wait(2.1f);
            Assert.InRange(fps.lastFPS, 30, 31);
            Assert.Contains(fps.lastFPS.ToString(), GUI.FrameLabels);

            GUI.SimulateButtonClick("...");
            Game.Wait(0.1f);
            // One click is not enough; the second click brings the panel to Activate.
            GUI.SimulateButtonClick("...");
            Game.Wait(0.1f);
            Assert.Equal(DebugPanel.DebugPanelState.Activate, panel.State);
            Assert.Contains("Debug Panel", GUI.FrameLabels);

            Debug.LogError("paint failed");
            // The error reaches the log file straight away, without a wait.
            Assert.Contains("paint failed", File.ReadAllText(Directory.GetFiles(documents, "log*.txt").Single()));
            GUI.SimulateButtonClick("Copy");
            Game.Wait(0.1f);
            Assert.Contains(GUI.FrameLabels, l => l.EndsWith("Copy success"));
        }

        [Fact]
        public void PictureCutterCutsATwoRegionImageIntoTwoRegionTextures()
        {
            Game.Prepare();
            Texture2D image = new Texture2D(12, 8, TextureFormat.ARGB32, false) { name = "TwoRegions" };
            // 12 x 8 = 96 pixels. i % 12 == 6 makes column 6 black and leaves the rest clear, so
            // the image splits into columns 0..5 and 7..11.
            image.SetPixels(Enumerable.Range(0, 96).Select(i => i % 12 == 6 ? Color.black : Color.clear).ToArray());
            image.Apply();
            // The markers at x 2 and x 9 fall one in each region.
            new ImageMarkerConfig { Images = new[] { Markers(Marker(2, Color.red), Marker(9, Color.green)) } }
                .Save(StorageType.Documents, "MarkersConfig.xml");
            // Only the marker at x 9 is listed for animation, so exactly one region is flagged.
            new ImageMarkerConfig { Images = new[] { Markers(Marker(9, Color.green)) } }
                .Save(StorageType.Documents, "AnimationMarkersConfig.xml");

            Texture2D atlas;
            var regions = PictureCutter.CutTexture(image, out atlas);

            Assert.Equal(2, regions.Count);
            Assert.Single(regions, r => r.IsUsedForAnimation);
            Assert.NotNull(atlas);
            Assert.All(regions, r => Assert.Contains(r.SpriteTexture.GetPixels(), c => c.a == 1f));
        }

        private static ImageInfo Markers(params ImageMarker[] markers)
        {
            return new ImageInfo { ImageName = "TwoRegions", Markers = markers };
        }

        private static ImageMarker Marker(int x, Color color)
        {
            // Y = 4 is the middle row of the 8-pixel-high image.
            return new ImageMarker { X = x, Y = 4, Col = color };
        }
    }
}

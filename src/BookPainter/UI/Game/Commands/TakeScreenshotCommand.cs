/*
 * Captures the painted picture framed by the border image and stores it as the scene's screenshot
 * and preview. SaveScreenshot converts the border image's rect to screen pixels through
 * Camera.main, renders the Camera on this GameObject into a temporary RenderTexture, reads that
 * rect back, and saves it twice to Documents. The saved URLs are then written to AppModel's
 * painted images, to the scene item on first use, and to the scene config, and only after that
 * does the command finish.
 */
using System.Collections;
using System.Linq;
using BookPainter.Domain.Configs;
using BookPainter.UI.Components;
using BookPainter.UI.ThemeScene.Domain;
using BookPainter.States;
using SyroLio.Core;
using SyroLio.Data;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Game.Commands
{
    public sealed class TakeScreenshotCommand : StateCommand
    {
        private GameSceneController _controller;

        #region MainMetods

        private static readonly Vector2 previevSize = new Vector2(768f, 558f);
        private static readonly Vector2 maxScreenSize = new Vector2(880f, 640f);

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _controller = args[ 0 ] as GameSceneController;

            StartCoroutine(SaveScreenshot());
        }

        private IEnumerator SaveScreenshot()
        {
            // Bottom-left corner of the border image in screen pixels. The top-right corner comes
            // from adding the rect size, scaled by the canvas scale, in world space.
            var startPos = ( Vector2 ) Camera.main.WorldToScreenPoint(_controller.View.BorderImage.rectTransform.position);
            var screenSize = new Vector2(_controller.View.BorderImage.rectTransform.rect.width * _controller.View.Canvas.transform.localScale.x, _controller.View.BorderImage.rectTransform.rect.height * _controller.View.Canvas.transform.localScale.y);
            var endPos = ( Vector2 ) Camera.main.WorldToScreenPoint(new Vector2(
                _controller.View.BorderImage.rectTransform.position.x + screenSize.x,
                _controller.View.BorderImage.rectTransform.position.y + screenSize.y));


            var size = endPos - startPos;
            // This GameObject must have a Camera component. Its pixel size sets the render target
            // size.
            var cam = GetComponent<Camera>();

            var width = cam.pixelWidth;
            var height = cam.pixelHeight;
            var renderTexture = new RenderTexture(width, height, 32);
            cam.targetTexture = renderTexture;
            cam.Render();

            // A 0.1 s pause lies between rendering and reading the pixels back.
            yield return new WaitForSeconds(0.1f);
            RenderTexture.active = renderTexture;

            // Floored corner and size, shrunk by one pixel each way. For example, start (100, 50)
            // and end (980, 690) give a size of (880, 640) and an area of 879x639 at (100, 50).
            var area = new Rect(Mathf.Floor(startPos.x), Mathf.Floor(startPos.y), Mathf.Floor(size.x) - 1, Mathf.Floor(size.y) - 1);
            var screenshot = new Texture2D((int)area.width, (int)area.height, TextureFormat.RGB24, false);
            screenshot.name = "screenshot_texture_" + Random.Range(0, 10000);

            // ReadPixels copies from the active RenderTexture set just above, so it must run after
            // RenderTexture.active is assigned.
            screenshot.ReadPixels(area, 0, 0);
            screenshot.Apply();

            // Detaches the camera and clears the active target before destroying the
            // RenderTexture.
            cam.targetTexture = null;
            RenderTexture.active = null;
            Destroy(renderTexture);

            // The same texture is saved under two names, "<scene>_screenshot" and
            // "<scene>_preview", in a folder named after the scene.
            var screenshotUrl = SaveTexturesCommand.SaveTexture(screenshot, StorageType.Documents, _controller.Model.CurrentSceneName, _controller.Model.CurrentSceneName + "_screenshot");

            var previewUrl = SaveTexturesCommand.SaveTexture(screenshot, StorageType.Documents, _controller.Model.CurrentSceneName, _controller.Model.CurrentSceneName + "_preview");
            Destroy(screenshot);
            screenshot = null;

            SaveToPaintedImages(_controller.Model.CurrentSceneName, screenshotUrl, previewUrl);
            SaveToPaintingSceneItems(_controller.Model.CurrentSceneName, previewUrl);

            SaveScreenToSceneData(screenshotUrl);

            FinishCommand(true);
        }
        #endregion

        private void SaveScreenToSceneData(string imageUrl)
        {
            _controller.Model.SceneConfig.Scenes[ 0 ].ScreenUrl = imageUrl;
        }

        /// <summary>
        /// Only updates the scene item the first time. After IsFirstUse is cleared, later
        /// screenshots leave ImageUrl unchanged.
        /// </summary>
        private void SaveToPaintingSceneItems(string imageName, string imageUrl)
        {
            var item = AppModel.Instance.PaintSceneItems.FirstOrDefault(x => x.SceneName.Equals(imageName));
            if (item == null || !item.IsFirstUse)
            {
                return;
            }
            item.ImageUrl = imageUrl;
            item.IsFirstUse = false;
        }

        private void SaveToPaintedImages(string imageName, string imageUrl, string previewUrl)
        {
            // The record is stamped with the local time when it is saved.
            var paintedImage = new PaintedImage(imageName, imageUrl, previewUrl, System.DateTime.Now);
            AppModel.Instance.AddPaintedImage(paintedImage);
        }
    }
}

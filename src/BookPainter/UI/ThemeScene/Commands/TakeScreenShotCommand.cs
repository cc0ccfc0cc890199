/*
 * Captures the main camera to a texture scaled to the size given in args[1], exposes it in
 * SreenShotTexture, then finishes at once.
 */
using BookPainter.States;
using SyroLio.Core;
using UnityEngine;

namespace BookPainter.UI.ThemeScene.Commands
{
    public class TakeScreenShotCommand : StateCommand
    {
        public Texture2D SreenShotTexture { get; private set; }

        Vector2 size;
        private ThemeSceneController _controller;


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _controller = args[0] as ThemeSceneController;
            size = (Vector2) args[1];
            GrabScreen();
        }

        private void GrabScreen()
        {
            // Scale per axis is target size over camera pixels: 540 by 960 from a 1080 by 1920
            // camera gives (0.5, 0.5).
            Vector2 coeff = new Vector2(size.x/_controller.View.MainCamera.pixelWidth,size.y/_controller.View.MainCamera.pixelHeight);
            SreenShotTexture = UnityUIUtil.TakeScreenshotFromCam(_controller.View.MainCamera,coeff);
            FinishCommand();
        }

    }
}

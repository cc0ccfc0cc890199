/*
 * Offers saving or sharing a captured screen texture that is passed as its first argument. The
 * popup owns that texture and destroys it when unsubscribing, so callers must not use it after the
 * popup goes away.
 */
using System;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using BookPainter.States;
using BookPainter.UI.Components;

namespace BookPainter.UI.Popups
{
    public class SharePopUp : PopUpWindowController
    {

        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _saveButton;
        [SerializeField] private Button _shareButton;

        private Texture2D _screenTexture;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            // A non-texture argument leaves _screenTexture null, since "as" yields null instead of
            // throwing.
            _screenTexture = args[0] as Texture2D;

            _closeButton.onClick.AddListener(Close);
            _saveButton.onClick.AddListener(Save);
            _shareButton.onClick.AddListener(Share);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            _closeButton.onClick.RemoveListener(Close);
            _saveButton.onClick.RemoveListener(Save);
            _shareButton.onClick.RemoveListener(Share);
            Destroy(_screenTexture);
        }

        private void Save()
        {
            // The current time as a Windows file time gives each save its own title after the
            // fixed prefix.
            var imageTitle = "PaintingBook_" + DateTime.Now.ToFileTime();
            SaveTexturesCommand.SaveTextureToGalery(_screenTexture, imageTitle);
        }

        private void Share()
        {
            SaveTexturesCommand.ShareImage(_screenTexture);
        }
    }
}

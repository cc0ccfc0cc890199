/*
 * A full-screen viewer for saved painted images in TotalStats.PaintedImages, opened at the index
 * passed in args[0]. It keeps three preview textures loaded, for the previous, current and next
 * image, with indices wrapping around both ends of the list. A step shifts the textures along by
 * one, destroys the one leaving the window, loads the new neighbour and rebuilds the displayed
 * sprite. Buttons and horizontal swipes both step, download saves the current texture to the
 * gallery, share passes it on, and Unsubscribe destroys the textures.
 */
using BookPainter.States;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BookPainter.UI.Components;

namespace BookPainter.UI.Popups
{
    public class PaintedImagesPopupController : PopUpWindowController, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private Image _paintedImage;
        [SerializeField]
        private Button _nextButton;
        [SerializeField]
        private Button _prevButton;
        [SerializeField]
        private Button _closeButton;
        [SerializeField]
        private Text _dateText;
        [SerializeField]
        private Button _downloadButton;
        [SerializeField]
        private Button _shareButton;
        [SerializeField]
        private Button _background;
        private int _prevIndex;
        private int _currentIndex;
        private int _nextIndex;
        /// <summary>
        /// Recorded on pointer down and compared on pointer up to detect a swipe.
        /// </summary>
        private Vector2 _pointerStartPosition;
        private Texture2D _prevTexture;
        private Texture2D _currentTexture;
        private Texture2D _nextTexture;

        /// <summary>
        /// Any value below 0 becomes the last index and any value past the end becomes 0. With 5
        /// images, −1 becomes 4 and 5 becomes 0.
        /// </summary>
        private int PrevIndex
        {
            get
            {
                return _prevIndex;
            }
            set
            {
                _prevIndex = value < 0 ? AppModel.Instance.TotalStats.PaintedImages.Length - 1 :
                value > AppModel.Instance.TotalStats.PaintedImages.Length - 1 ? 0 : value;
            }
        }

        private int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
            set
            {
                _currentIndex = value < 0 ? AppModel.Instance.TotalStats.PaintedImages.Length - 1 :
                value > AppModel.Instance.TotalStats.PaintedImages.Length - 1 ? 0 : value;
            }
        }

        private int NextIndex
        {
            get
            {
                return _nextIndex;
            }
            set
            {
                _nextIndex = value < 0 ? AppModel.Instance.TotalStats.PaintedImages.Length - 1 :
                value > AppModel.Instance.TotalStats.PaintedImages.Length - 1 ? 0 : value;
            }
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _closeButton.onClick.AddListener(Close);
            _nextButton.onClick.AddListener(GoToNextPage);
            _prevButton.onClick.AddListener(GoToPreviousPage);
            _downloadButton.onClick.AddListener(SaveToGalery);
            _shareButton.onClick.AddListener(Share);
            _background.onClick.AddListener(Close);

            // With no images, the buttons are wired but no texture or sprite is set, and the step
            // methods return early.
            if (AppModel.Instance.TotalStats.PaintedImages.Length == 0)
            {
                return;
            }
            // args[0] must be a boxed int. The current index is set first because the neighbours
            // are derived from it: with 5 images and index 0, prev is 4 and next is 1.
            CurrentIndex = (int)args[0];
            PrevIndex = CurrentIndex - 1;
            NextIndex = CurrentIndex + 1;

            SaveTexturesCommand.LoadTexture(SyroLio.Data.StorageType.Documents, AppModel.Instance.TotalStats.PaintedImages[CurrentIndex].PreviewUrl, FilterMode.Bilinear, out _currentTexture);
            // With a single image, all three indices are 0, so the same preview is loaded for
            // every slot.
            SaveTexturesCommand.LoadTexture(SyroLio.Data.StorageType.Documents, AppModel.Instance.TotalStats.PaintedImages[PrevIndex].PreviewUrl, FilterMode.Bilinear, out _prevTexture);
            SaveTexturesCommand.LoadTexture(SyroLio.Data.StorageType.Documents, AppModel.Instance.TotalStats.PaintedImages[NextIndex].PreviewUrl, FilterMode.Bilinear, out _nextTexture);

            // The sprite covers the whole texture with its pivot at the bottom-left corner.
            _paintedImage.sprite = Sprite.Create(_currentTexture, new Rect(0, 0, _currentTexture.width, _currentTexture.height), Vector2.zero);

            ShowDate(AppModel.Instance.TotalStats.PaintedImages[_currentIndex].Date);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            _closeButton.onClick.RemoveListener(Close);
            _nextButton.onClick.RemoveListener(GoToNextPage);
            _prevButton.onClick.RemoveListener(GoToPreviousPage);
            _downloadButton.onClick.RemoveListener(SaveToGalery);
            Destroy(_prevTexture);
            Destroy(_currentTexture);
            Destroy(_nextTexture);
        }

        private void GoToNextPage()
        {
            // With fewer than two images there is nothing to step to.
            if (AppModel.Instance.TotalStats.PaintedImages.Length < 2)
                return;
            // The previous texture leaves the window, so it is freed before the slots shift. With
            // 5 images at index 4, prev 3→4, current 4→0 and next 0→1, and only image 1 is loaded.
            Destroy(_prevTexture);
            PrevIndex ++;
            CurrentIndex ++;
            NextIndex ++;
            _prevTexture = _currentTexture;
            _currentTexture = _nextTexture;
            SaveTexturesCommand.LoadTexture(SyroLio.Data.StorageType.Documents, AppModel.Instance.TotalStats.PaintedImages[NextIndex].PreviewUrl, FilterMode.Bilinear, out _nextTexture);
            // The old sprite is destroyed before a new one is built from the shifted current
            // texture.
            Destroy(_paintedImage.sprite);
            _paintedImage.sprite = Sprite.Create(_currentTexture, new Rect(0, 0, _currentTexture.width, _currentTexture.height), Vector2.zero);
            ShowDate(AppModel.Instance.TotalStats.PaintedImages[_currentIndex].Date);
        }

        private void GoToPreviousPage()
        {
            if (AppModel.Instance.TotalStats.PaintedImages.Length < 2)
                return;
            // The mirror of GoToNextPage: the next texture is freed, the slots shift back, and
            // only the new previous image is loaded.
            Destroy(_nextTexture);
            PrevIndex --;
            CurrentIndex --;
            NextIndex --;
            _nextTexture = _currentTexture;
            _currentTexture = _prevTexture;
            SaveTexturesCommand.LoadTexture(SyroLio.Data.StorageType.Documents, AppModel.Instance.TotalStats.PaintedImages[PrevIndex].PreviewUrl, FilterMode.Bilinear, out _prevTexture);
            Destroy(_paintedImage.sprite);
            _paintedImage.sprite = Sprite.Create(_currentTexture, new Rect(0, 0, _currentTexture.width, _currentTexture.height), Vector2.zero);
            ShowDate(AppModel.Instance.TotalStats.PaintedImages[_currentIndex].Date);
        }

        private void ShowDate(System.DateTime time)
        {
            // Day, month and year are joined with slashes and no zero padding, after the
            // translated "colored_on" text.
            _dateText.text = Localizator.Instance.Translate("colored_on") + " " + time.Day + "/" + time.Month + "/" + time.Year;
        }

        private void SaveToGalery()
        {
            // A null current texture means nothing was loaded, as with an empty list.
            if (_currentTexture == null)
                return;
            Texture2D saveTexture;
            SaveTexturesCommand.LoadTexture(SyroLio.Data.StorageType.Documents, AppModel.Instance.TotalStats.PaintedImages[CurrentIndex].PreviewUrl, FilterMode.Bilinear, out saveTexture);
            // The gallery file name is the image name with a fixed prefix.
            SaveTexturesCommand.SaveTextureToGalery(_currentTexture, "ColoringBook_" + AppModel.Instance.TotalStats.PaintedImages[CurrentIndex].ImageName);
            Destroy(saveTexture);
        }
        private void Share()
        {
            if (_currentTexture == null)
                return;
            SaveTexturesCommand.ShareImage(_currentTexture);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _pointerStartPosition = eventData.position;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Vector2 pointerEndPosition = eventData.position;
            // Start x minus end x is negative when the pointer moved right.
            float Xvalue = _pointerStartPosition.x - pointerEndPosition.x;
            // Movements shorter than 100 units count as taps and do nothing.
            if (Vector2.Distance(_pointerStartPosition, pointerEndPosition) < 100)
                return;
            // A rightward drag steps forward and any other drag steps back. For example, start x
            // 500 and end x 700 give −200 and call GoToNextPage, while a purely vertical drag
            // gives 0 and calls GoToPreviousPage.
            if (Xvalue < 0)
                GoToNextPage();
            else
                GoToPreviousPage();
        }
    }
}

/*
 * Eraser tool for the main menu. On press, it loads the active background into the mask image and
 * adds a MainMenuPaintBehaviour to that image, set up with this tool, the touch id and the helper
 * canvas. On release, it ends that touch. The four SaveRect objects, looked up by name after the
 * first frame, are hidden while erasing and shown again on release. The brush is a single solid
 * white matrix sized for the largest radius, returned for every position.
 */
using BookPainter.UI.Managers;
using SyroLio.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.MainMenu.Components
{
    public class MainMenuEreaserDrawController : DrawToolController, IPointerDownHandler, IPointerUpHandler, IEventSystemHandler
    { 
        /// <summary>
        /// Holds SaveRect1 to SaveRect4 in order, filled by LoadSaveRects; ShowSaveRect reads
        /// indices 0 to 3.
        /// </summary>
        List<GameObject> saveRects = new List<GameObject>();
        
        [SerializeField]
        private MainMenuController _sceneController;
        
        [SerializeField]
        private MainMenuImageController _maskImage;

        [SerializeField]
        private Image _eraserImage;

        [SerializeField]
        private MenuListController _listController;

        public Image TransparentImage_1136_640;

        MainMenuPaintBehaviour _paintBehaviour;

        public CopyCameraTexture EraserTexture;

        protected override void OnStart()
        {
            base.OnStart();
            // Radius range for this tool; MaxRadius also sets the size of the colour matrix.
            MinRadius = 10;
            MaxRadius = 60;         

            // Gives the image a new 1136 x 640 ARGB32 sprite whose name ends in a random number.
            if(TransparentImage_1136_640 != null)
            {
                Texture2D tex = new Texture2D(1136, 640, TextureFormat.ARGB32, false);
                tex.name = "eraser_texture_" + UnityEngine.Random.Range(0, 10000);
                tex.Apply();
                TransparentImage_1136_640.sprite = Sprite.Create(tex, new Rect(0, 0, 1136, 640), Vector2.zero);
            }
			StartCoroutine(LoadSaveRects());
		}

		private IEnumerator LoadSaveRects()
		{
			// The lookup waits until the end of the first frame instead of running during OnStart.
			yield return new WaitForEndOfFrame();
			for (int i = 1; i <= 4; i++)
			{
				saveRects.Add(GameObject.Find("SaveRect" + i.ToString()));
			}
		}

		public void OnPointerDown(PointerEventData eventData)
        {
            // Without an eraser texture, both pointer handlers return without doing anything.
            if(EraserTexture == null)
            {
                return;
            }

			ShowSaveRect(false);
			_maskImage.BgImage(_sceneController.View.BgController.ActiveBg);
			_maskImage.gameObject.SetActive(true);
            _maskImage.CalculatePosition();
            // A new behaviour component is added on every press; OnPointerUp calls ReleaseTouch
            // only on the latest one.
            _paintBehaviour = _maskImage.gameObject.AddComponent<MainMenuPaintBehaviour>();
            _paintBehaviour.MainCanvas = _sceneController.View.HelperCanvas;
            _paintBehaviour.TouchController = _sceneController.TouchController;
            _paintBehaviour.TouchId = _sceneController.TouchController.LastID;
            _paintBehaviour.AlphaImage = _maskImage;
            _paintBehaviour.Tool = this;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if(EraserTexture == null)
            {
                return;
            }

			ShowSaveRect(true);
			_paintBehaviour.ReleaseTouch();
        }

        /// <summary>
        /// Builds the colour data once; after that, _isCalculated makes later calls return
        /// immediately.
        /// </summary>
        public override void Calculate()
        {
            if (_isCalculated)
                return;
            _isCalculated = true;

            FillGradients();
            FillColors();
        }

        protected override void FillGradients()
        {
   
        }

        protected override void FillColors()
        {
            _colors = new List<Color32[,]>();
            // The matrix side is MaxRadius * 2, which is 120 with the 60 set in OnStart, so it
            // covers the largest brush.
            _colors.Add(GenerateSolidColorMatrix(new Color32(255,255,255,255), MaxRadius * 2));
        }

        /// <summary>
        /// Ignores position and radius and always returns the one white matrix, so Calculate must
        /// run first.
        /// </summary>
        public override Color32[,] GetPixels(int startx, int starty, int radius)
        {
            return _colors[0];
        }

        public override float[,] GetGradients(int radius)
        {
            return AppModel.Instance.GetGradientMatrix(radius);
        }

        public override int GetID()
        {
            return this.GetHashCode() + _colors[0].GetHashCode();
        }

        /// <summary>
        /// Fixed at 0; the setter discards any value.
        /// </summary>
        public override int MinDistance { 
            get { return 0; } 
            protected set { } 
        }

		private void ShowSaveRect(bool visible)
		{
			for (int i = 0; i <= 3; i++)
			{
				saveRects[i].SetActive(visible);
			}
		}
	}
}

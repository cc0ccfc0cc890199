/*
 * Cross-fades the menu background whenever the menu list reports a background change, using two
 * stacked images. The foreground either fades in over the background, or fades out to reveal it.
 * Materials for a background and for its mask are looked up by name in the serialized arrays, and
 * the mask material goes to the eraser image. ActiveBg keeps the latest background name for other
 * components to read.
 */
using System;
using System.Linq;
using DG.Tweening;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.MainMenu.Components
{
    public sealed class MainMenuBgController : MGComponent
    {
        [SerializeField]
        private MenuListController _menuListController;
        
        [SerializeField]
        private ExtendedImage _bgImages;
      
        [SerializeField]
        private ExtendedImage _fgImage;
        
        [SerializeField]
        private float _transitionTime;

        [SerializeField]
        public Material[] BGMaterials;

        [SerializeField]
        public Material[] BGMaskMaterials;

        public CopyCameraTexture EraserTexture;

        public Image EraseImage;

        public string ActiveBg { get; private set; }

        protected override void OnStart()
        {
            base.OnStart();
            // Subscribed here and removed in OnReleaseResources, so each start must be paired with
            // a release.
            _menuListController.ChangeBgCallback += OnChangeBgCallback;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _menuListController.ChangeBgCallback -= OnChangeBgCallback;
        }

        private void OnChangeBgCallback(MainMenuItemController item)
        {
            SetBackground(item.Model.Info.BgName);
        }

        /// <summary>
        /// Returns the first material whose name equals bgName, or null when the array is
        /// unassigned or has no match.
        /// </summary>
        private Material GetBGMaterial(string bgName)
        {
            if(BGMaterials == null)
            {
                return null;
            }
            return BGMaterials.FirstOrDefault(s => s.name == bgName);
        }

        private Material GetBGMaskMaterial(string bgName)
        {
            if (BGMaskMaterials == null)
            {
                return null;
            }
            return BGMaskMaterials.FirstOrDefault(s => s.name == bgName);
        }

        private void UpdateEraserTexture()
        {
            if (EraserTexture != null)
            {
                EraserTexture.SetDirty();
            }
        }

        private void SetBackground(string bgName)
        {
            ActiveBg = bgName;
            var mat = GetBGMaterial(bgName);
            // Mask materials are named after the background plus a _mask suffix, so a background
            // named forest uses forest_mask.
            var maskMat = GetBGMaskMaterial(bgName + "_mask");

            // If the foreground is fully transparent, the new picture goes on the foreground and
            // fades in. Otherwise it goes on the hidden background layer, and the foreground fades
            // out to show it. Either way the new picture ends up visible.
            if (Math.Abs(_fgImage.Image.color.a) < Mathf.Epsilon)
            {
                _fgImage.SetSpriteMat(bgName, mat);
                DOTween.ToAlpha(() => _fgImage.Image.color, x => _fgImage.Image.color = x, 1, _transitionTime);
                if (EraseImage != null)
                {
                    EraseImage.material = maskMat;
                }
               
            }
            else
            {
                _bgImages.SetSpriteMat(bgName,mat);              
                DOTween.ToAlpha(() => _fgImage.Image.color, x => _fgImage.Image.color = x, 0, _transitionTime);
                if (EraseImage != null)
                {
                    EraseImage.material = maskMat;
                }
            }
        }
    }
}

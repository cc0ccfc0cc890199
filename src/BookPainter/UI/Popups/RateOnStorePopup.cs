/*
 * Follows a high star rating: it relights the stars from the index passed as its first argument
 * and offers to open the store page, while the close and ask-later buttons simply close it.
 */
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using System.Collections.Generic;
using BookPainter.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public sealed class RateOnStorePopup : PopUpWindowController
    {
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _askLaterButton;
        [SerializeField] private Button _sureButton;
        [SerializeField] private List<ExtendedImage> _stars;
    

        #region Controller implementation
        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            
            // args[0] must be the zero-based star index from RateAppPopup; index 3 lights stars 0
            // to 3, so _stars needs more entries than the index.
            int rating = (int)(args[0]);     
            
            for (var i = 0; i <= rating; i++)
            {
                _stars[i].SetSprite("StarOn");
            }

            _closeButton.onClick.AddListener(Close);
            _askLaterButton.onClick.AddListener(Close);
            _sureButton.onClick.AddListener(OnSureClick);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
                    
            _closeButton.onClick.RemoveAllListeners();
            _askLaterButton.onClick.RemoveAllListeners();
            _sureButton.onClick.RemoveAllListeners();
        }
        #endregion

        private void OnSureClick()
        {
            // Opens the app's store page through a market URI, then closes this popup.
            Application.OpenURL("market://details?id=com.Velterel.KidsColoringWorld");
            Close();
        }
    }
}

/*
 * Shows one view at a time from a serialized list, activating the selected view's game object and
 * deactivating all the others. Selection works by index or by view instance, and the initial index
 * is shown on start.
 */
using System.Collections.Generic;
using SyroLio.UI.Controls;
using UnityEngine;
using System;

namespace SyroLio.UI.Controls
{
    public sealed class TabNavigator : MGComponent
    {
        [SerializeField]
        private List<MonoBehaviour> _views;
        private int _selectedIndex;

        public List<MonoBehaviour> Views { get { return _views; } }
        public int SelecedIndex
        {
            get { return _selectedIndex; }
            // Out-of-range values are clamped: with 5 views, 9 selects index 4 and -3 selects 0.
            // The comparison runs before the clamp, so an out-of-range value can still re-show the
            // current view.
            set
            {
                if(_selectedIndex != value)
                {
                    _selectedIndex = Math.Min(value, _views.Count-1);
                    _selectedIndex = Math.Max(0, _selectedIndex);
                    ShowSelectedView();
                }
            }
        }

        #region Public Interface
        /// <summary>
        /// Views that are not in the list are ignored.
        /// </summary>
        public void SelectView (MonoBehaviour view)
        {
            var viewInd = _views.IndexOf(view);
            if (viewInd >= 0)
                SelecedIndex = viewInd;
        }
        #endregion

        #region Private Methods
        protected override void OnStart()
        {
            base.OnStart();
            ShowSelectedView();
        }

        private void ShowSelectedView ()
        {
            // Guards the empty list, where the clamp in SelecedIndex leaves index 0 with nothing
            // to show.
            if (_selectedIndex >= 0 && _selectedIndex < _views.Count)
                ShowView(_views[_selectedIndex]);
        }
        
        private void ShowView (MonoBehaviour selectedView)
        {
            foreach (var view in _views)
                view.gameObject.SetActive(view == selectedView);
        }
        #endregion
    }
}

/*
 * Paged list with one row per page that builds only the rows within two indices of the current
 * one. It asks the assigned MGListController for the row count, row size and each row. Rows
 * leaving the window are deactivated and pooled for DequeueRow. Placement goes through a
 * ScrollRectPageNavigator found on this object or a parent; otherwise rows are positioned
 * directly. ActivePageChanged is deferred to the next OnUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SyroLio.UI.Controls
{
    /// <summary>
    /// Paged list: keeps a window of recycled rows around the current page (two on each side) and reports the
    /// current page through ActivePageChanged on the next frame. Uses a ScrollRectPageNavigator on itself or a parent if there is one.
    /// </summary>
    public class MGList : MGComponent
    {
        #region Fields
        private const int WindowRadius = 2;
        private readonly List<MGComponent> _rows = new List<MGComponent>();
        private readonly Stack<MGComponent> _pool = new Stack<MGComponent>();
        private MGListController _listController;
        private ScrollRectPageNavigator _navigator;
        private int _currentIndex;
        private int _rowCount;
        private float _rowSize;
        private bool _notifyPending;
        #endregion

        public event Action<int> ActivePageChanged;

        #region Properties
        public MGListController ListController
        {
            set { _listController = value; }
        }

        public IList<MGComponent> RowList
        {
            get { return _rows; }
        }

        public int CurrentIndex
        {
            get { return _currentIndex; }
        }
        #endregion

        #region Public Interface
        public void InvalidateData()
        {
            // ListController must be set before this call, because it is dereferenced here.
            _rowCount = _listController.GetListRowCount();
            _rowSize = _listController.GetListRowHeight(this);
            _navigator = GetComponentInParent<ScrollRectPageNavigator>();
            if (_navigator != null)
            {
                // Removing the handler before adding it keeps one subscription when InvalidateData
                // is called repeatedly.
                _navigator.Changed -= OnNavigatorChanged;
                _navigator.Changed += OnNavigatorChanged;
                _navigator.PageSize = _rowSize;
                _navigator.TotalPages = _rowCount;
            }
            // Keeps the page within the new count: index 7 with 5 rows becomes 4, and with 0 rows
            // it becomes 0.
            _currentIndex = Mathf.Clamp(_currentIndex, 0, Mathf.Max(0, _rowCount - 1));
            BuildRows();
            _notifyPending = true;
        }

        public void MoveToPage(int page, bool animated)
        {
            if (_navigator != null)
            {
                // With a navigator, the index changes only through its Changed event, not here.
                _navigator.MoveToPage(page, animated);
                return;
            }
            SetCurrentIndex(page);
        }

        public MGComponent DequeueRow()
        {
            // Destroyed rows in the pool are skipped; a null result means the pool is empty.
            while (_pool.Count > 0)
            {
                var row = _pool.Pop();
                if (row != null)
                {
                    row.gameObject.SetActive(true);
                    return row;
                }
            }
            return null;
        }
        #endregion

        #region Private
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (_notifyPending)
            {
                // The flag is cleared before invoking, so a handler that changes the page queues a
                // fresh notification.
                _notifyPending = false;
                if (ActivePageChanged != null)
                {
                    ActivePageChanged(_currentIndex);
                }
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            if (_navigator != null)
            {
                // Unsubscribing stops the navigator calling back into a released list.
                _navigator.Changed -= OnNavigatorChanged;
            }
        }

        private void OnNavigatorChanged(ScrollRectPageNavigator navigator)
        {
            SetCurrentIndex(navigator.PageNumber);
        }

        private void SetCurrentIndex(int page)
        {
            page = Mathf.Clamp(page, 0, Mathf.Max(0, _rowCount - 1));
            // Rows are rebuilt only when the page changes, but the event is re-sent even for the
            // same page. For example, page 12 with 10 rows clamps to 9.
            if (page != _currentIndex)
            {
                _currentIndex = page;
                BuildRows();
            }
            _notifyPending = true;
        }

        private void BuildRows()
        {
            // Every current row is parked in the pool before the new window is built, so
            // DequeueRow can hand it back.
            foreach (var row in _rows)
            {
                if (row != null)
                {
                    row.gameObject.SetActive(false);
                    _pool.Push(row);
                }
            }
            _rows.Clear();
            var first = Mathf.Max(0, _currentIndex - WindowRadius);
            // Example: with 10 rows, current 5 gives indices 3 to 7, current 0 gives 0 to 2, and
            // current 9 gives 7 to 9. With 0 rows, last is -1 and no row is built.
            var last = Mathf.Min(_rowCount - 1, _currentIndex + WindowRadius);
            for (var i = first; i <= last; i++)
            {
                var row = _listController.GetListRow(this, i);
                row.gameObject.SetActive(true);
                var rect = row.transform as RectTransform;
                if (_navigator != null && rect != null)
                {
                    _navigator.AddPageObjectToScoll(i, rect);
                }
                else
                {
                    row.transform.SetParent(transform, false);
                    if (rect != null)
                    {
                        // Rows are laid out horizontally relative to the current page: with row
                        // size 300 and current page 5, row 7 sits at x 600 and row 3 at x -600.
                        rect.anchoredPosition = new Vector2((i - _currentIndex) * _rowSize, 0f);
                    }
                }
                _rows.Add(row);
            }
        }
        #endregion
    }
}

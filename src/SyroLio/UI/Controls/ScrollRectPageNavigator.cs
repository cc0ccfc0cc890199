/*
 * Turns a ScrollRect into a paged scroller along one axis. The content is sized from the page size
 * and count, pages are placed with AddPageObjectToScoll, and MoveToPage sets the content position
 * directly or tweens it with DOTween. During a drag, from OnBeginDrag to OnEndDrag, LateUpdate
 * keeps PageNumber in step with the live position; OnEndDrag then snaps one page forward or back
 * from the starting page. Changed, PageCountChanged, NavigateStart and NavigateFinish report these
 * steps, and an optional indicator mirrors the page count and the current page.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BookPainter.UI.Controls;

namespace SyroLio.UI.Controls
{
    #region
    [RequireComponent(typeof (UnityEngine.UI.ScrollRect))]
    public sealed class ScrollRectPageNavigator : MGComponent, IEventSystemHandler, IBeginDragHandler, IEndDragHandler
    {
        private enum NavigationType
        {
            Horizontal,
            Vertical
        }

        public event Action<ScrollRectPageNavigator> Changed;
        public event Action<ScrollRectPageNavigator> PageCountChanged;
        public event Action<ScrollRectPageNavigator> NavigateStart;
        public event Action<ScrollRectPageNavigator> NavigateFinish;

        private const float PAGE_SCROLLING_COEFF = 8;
        private bool _needToUpdatePageNumber;


        #region Drag

        private Vector2 _startDragPosition;
        private int _pageNumberInDragStarting;
       
        public bool IsDragging { get; private set; }

        #endregion

        DG.Tweening.Tweener _movingScrollTween;

        public int PageNumber { get; private set; }

        private ScrollRect _area;
        private ScrollRect Area { get { return _area == null ? (_area = GetComponent<ScrollRect>()) : _area; } }

        [SerializeField] private ScrollRectPageIndicator _indicator;
        [SerializeField] private float _movingScrollTime = 0.6f;
        [SerializeField] private NavigationType _navigationType;
        [SerializeField] private float _pageSize;
        [SerializeField] private int _totalPages;
        [SerializeField] private Vector2 _contentOffset;
        [SerializeField] private int _startingPage;

        /// <summary>
        /// Setting PageSize, TotalPages or ContentOffset resizes the content at once and may fire
        /// Changed through UpdatePageNumber.
        /// </summary>
        public float PageSize
        {
            private get { return _pageSize; }
            set
            {
                _pageSize = value;
                CalculateDimenstions();
            }
        }
        public int TotalPages
        {
            get { return _totalPages; }
            set
            {
                _totalPages = value;
                CalculateDimenstions();
                if (PageCountChanged != null)
                    PageCountChanged(this);
            }
        }
        public Vector2 ContentOffset
        {
            get { return _contentOffset; }
            set
            {
                _contentOffset = value;
                CalculateDimenstions();
            }
        }
        #region Helpers 

        /// <summary>
        /// Later pages lie at more negative x when horizontal and at more positive y when vertical,
        /// so this sign turns the scroll position into a positive page distance.
        /// </summary>
        private float _navigationDirection { get { return (_navigationType == NavigationType.Vertical) ? 1 : -1 ; } }
        
        /// <summary>
        /// With page size 500, horizontal navigation and page 2, the target is -1000.
        /// </summary>
        private float _targetScrollPosition{ get { return _pageSize * PageNumber * _navigationDirection; } }

        #endregion

        #region PrivateMethods
        protected override void OnStart()
        {
            base.OnStart();

            Area.horizontal = _navigationType == NavigationType.Horizontal;
            Area.vertical = _navigationType == NavigationType.Vertical;
            // No inertia and no built-in clamping: the content moves only with the drag or the
            // page tween, and the page range is enforced by the clamps in this class.
            Area.inertia = false;
            Area.movementType = ScrollRect.MovementType.Unrestricted;

            CalculateDimenstions();

            // Runs after CalculateDimenstions so that the start page is clamped against the
            // configured page count.
            MoveToPage(_startingPage, false);
        }

        /// <summary>
        /// The content length along the axis is one page more than TotalPages, adjusted by the
        /// offset: 3 pages of 500 with no offset give 2000. The indicator is shown only when there
        /// is more than one page.
        /// </summary>
        private void CalculateDimenstions()
        {
            if (_navigationType == NavigationType.Vertical)
            {
                Area.content.sizeDelta = new Vector2(Area.content.sizeDelta.x, ((TotalPages + 1) * _pageSize) - ContentOffset.y);
            }
            else
            {
                Area.content.sizeDelta = new Vector2(((TotalPages + 1) * _pageSize) + ContentOffset.x, Area.content.sizeDelta.y);
            }

            if (_indicator != null)
            {
                if (_totalPages > 1)
                {
                    _indicator.gameObject.SetActive(true);
                    _indicator.TotalPages = _totalPages;
                }
                else
                {
                    _indicator.gameObject.SetActive(false);
                }
            }
            UpdatePageNumber();
        }

        /// <summary>
        /// The vertical read is measured relative to ContentOffset.y; the horizontal read uses
        /// anchoredPosition.x as is.
        /// </summary>
        private float ScrollPosition
        {
            get {
                if (_navigationType == NavigationType.Vertical)
                    return Area.content.anchoredPosition.y - ContentOffset.y;
                else
                    return Area.content.anchoredPosition.x;
            }
            set {
                if (_navigationType == NavigationType.Vertical)
                    Area.content.anchoredPosition = new Vector2(Area.content.anchoredPosition.x, value);
                else
                    Area.content.anchoredPosition = new Vector2(value, Area.content.anchoredPosition.y);
            }
        }

        private void UpdatePageNumber()
        {
            var prevPageNumber = PageNumber;

            // Rounds to the nearest page: a horizontal position of -1240 with page size 500 gives
            // 2.48, so page 2. The result is clamped to 0..TotalPages-1, and Changed fires only if
            // the page moved.
            PageNumber = Mathf.RoundToInt((_navigationDirection * ScrollPosition) / _pageSize);
            PageNumber = Mathf.Clamp(PageNumber, 0, TotalPages-1);

            if (prevPageNumber != PageNumber && Changed != null)
                Changed(this);
        }

        /// <summary>
        /// The flag is set only between OnBeginDrag and OnEndDrag, so PageNumber follows the finger
        /// while dragging.
        /// </summary>
        void LateUpdate()
        {
            if (_needToUpdatePageNumber)
                UpdatePageNumber();
        }

        private void OnUpdateValue (float value)
        {
            ScrollPosition = value;
        } 

        /// <summary>
        /// Horizontal x starts at minus half the content width: width 2000, page size 500, page 1
        /// and no offset give -1000 + 500 = -500. Vertical pages step downward from plus half the
        /// content height.
        /// </summary>
        private Vector2 GetPagePosition(int pageNumber)
        {
            if (_navigationType == NavigationType.Horizontal)
                return new Vector2(-Area.content.sizeDelta.x / 2 + _pageSize * pageNumber + ContentOffset.x, ContentOffset.y);
            else
                return new Vector2 (ContentOffset.x, Area.content.sizeDelta.y / 2 - _pageSize * pageNumber + ContentOffset.y);
        }

        /// <summary>
        /// A drag shorter than 50 pixels returns to the starting page. A longer one moves exactly
        /// one page from where the drag began, whatever its length: leftward (horizontal) or upward
        /// (vertical) goes to the next page, the opposite way to the previous one. MoveToPage
        /// clamps at the ends.
        /// </summary>
        private void CalculateTargetPageNumberByDragLength(Vector2 endDragPoint)
        {
            var targetPage = _pageNumberInDragStarting;

            if (Mathf.Abs(Vector2.Distance(_startDragPosition, endDragPoint)) < 50)
            {
                MoveToPage(targetPage, true);
                return;
            }

            if (_navigationType == NavigationType.Horizontal)
            {
                targetPage = endDragPoint.x - _startDragPosition.x < 0 ? targetPage + 1 : targetPage - 1;
            }
            else if (_navigationType == NavigationType.Vertical)
            {
                targetPage = endDragPoint.y - _startDragPosition.y > 0 ? targetPage + 1 : targetPage - 1;
            }
            MoveToPage(targetPage, true);

        }
        #endregion

        #region Public Interface

        public void AddPageObjectToScoll (int pageNumber, RectTransform row)
        {
            // Passing false keeps the row's local layout values rather than its world position, so
            // the anchored position set next is relative to the content.
            row.SetParent(Area.content, false);
            row.anchoredPosition = GetPagePosition(pageNumber);
        }

        public void MoveToPage (int pageNumber, bool withAnim)
        {
            // Clamping first makes out-of-range requests land on the first or last page.
            pageNumber = Mathf.Clamp(pageNumber, 0, TotalPages - 1);

            // Stops any running scroll tween, with complete set to true, so two tweens never drive
            // the position at once.
            DOTween.Kill(_movingScrollTween, true);

            // PageNumber takes the target before the tween runs, so listeners see the destination
            // page immediately.
            PageNumber = pageNumber;

            if (withAnim)
            {
                _movingScrollTween = DOTween.To(() => { return ScrollPosition; }, x => { ScrollPosition = x; }, _targetScrollPosition, _movingScrollTime);
            }
            else
            {
                ScrollPosition = _targetScrollPosition;
            }

            if (_indicator != null)
            {
                _indicator.CurrentPage = pageNumber;
            }
            // Fires on every call, even when the page did not change.
            ActionUtils.SafeInvoke(Changed, this);
        }
        // interface IEndDragHandler

        public void OnEndDrag(PointerEventData eventData)
        {
            IsDragging = false;
            // Live tracking stops before snapping; otherwise LateUpdate would recompute PageNumber
            // from the position in the middle of the tween.
            _needToUpdatePageNumber = false;
            CalculateTargetPageNumberByDragLength(eventData.position);
            if (NavigateFinish != null)
                NavigateFinish(this);
        }
        // interface IBeginDragHandler

        public void OnBeginDrag(PointerEventData eventData)
        {
            IsDragging = true;
            // Ends any page tween before the drag takes over, then records where and on which page
            // the drag began for CalculateTargetPageNumberByDragLength.
            DOTween.Kill(_movingScrollTween, true);
            _needToUpdatePageNumber = true;
            _startDragPosition = eventData.position;
            _pageNumberInDragStarting = PageNumber;
            if (NavigateStart != null)
                NavigateStart(this);
        }
        #endregion
    } 
    #endregion
}

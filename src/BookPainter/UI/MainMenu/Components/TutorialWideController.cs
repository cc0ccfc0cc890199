/*
 * Runs a paged tutorial overlay. On start it sizes the page indicator, wires the four buttons,
 * lays out the pages and shows page 0, then raises TutorialShown. Buttons and horizontal swipes
 * both go through GoToPreviousPage and GoToNextPage into GoToPage, which clamps the target,
 * toggles the buttons and tweens the pages in and out. Moving past the last page, the start button
 * and the skip button each log an analytics result and end in Close, which hides and destroys the
 * object and raises TutorialClosed. _currentPage is the only page state, and the buttons and the
 * swipe handler share it.
 */
using System;
using System.Collections.Generic;
using BookPainter.UI.Controls;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace BookPainter.UI.MainMenu.Components
{
    public class TutorialWideController : MGComponent, IPointerDownHandler, IPointerUpHandler
    {
        public System.Action TutorialClosed;
        public System.Action TutorialShown;
        
        private const string TutorialShownKey = "TutorialShown";

        private const int TutorialShowsMaxNum = 1;

        [SerializeField]
        private ScrollRectPageIndicator _pageIndicator;
        [SerializeField]
        private List<RectTransform> _pages;
        [SerializeField]
        private Button _leftButton;
        [SerializeField]
        private Button _rightButton;
        [SerializeField]
        private Button _skipButton;
        [SerializeField]
        private Button _startButton;
        
        /// <summary>
        /// Screen position recorded on pointer down; OnPointerUp compares it with the release
        /// position to choose a swipe direction.
        /// </summary>
        private Vector2 _touchStartPosition;

        /// <summary>
        /// Index of the page on screen; GoToPage keeps it within 0 to _pages.Count - 1.
        /// </summary>
        private int _currentPage = 0;
       
        protected override void OnStart()
        {
            base.OnStart();
            
            _pageIndicator.TotalPages = _pages.Count;
            _pageIndicator.CurrentPage = 0;
            
            _leftButton.onClick.AddListener(GoToPreviousPage);
            _rightButton.onClick.AddListener(GoToNextPage);
            _skipButton.onClick.AddListener(Skip);
            _startButton.onClick.AddListener(Pass);

            PLacePages();
            
            GoToPage(0);
            ActionUtils.SafeInvoke(TutorialShown);
        }

        /// <summary>
        /// Places every page after the first off to the right, the i-th page at i widths, and
        /// raises it by its own height; page 0 stays where it is. Example: with 1080-wide pages,
        /// page 2 starts at x = 2160.
        /// </summary>
        private void PLacePages()
        {
            for (int i = 1; i < _pages.Count; i++)
            {
                _pages[i].anchoredPosition = new Vector2(_pages[i].rect.width * i, _pages[i].rect.height);
            }
        }

        /// <summary>
        /// Removes the same listeners that OnStart added, so a released component no longer reacts
        /// to clicks.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            
            _leftButton.onClick.RemoveListener(GoToPreviousPage);
            _rightButton.onClick.RemoveListener(GoToNextPage);
            _skipButton.onClick.RemoveListener(Skip);
            _startButton.onClick.RemoveListener(Pass);
        }


        private void GoToPreviousPage()
        {
            GoToPage(_currentPage - 1);
        }

        /// <summary>
        /// On the last page, next means finish, so it calls Pass instead of moving.
        /// </summary>
        private void GoToNextPage()
        {
            if (_currentPage == _pages.Count - 1)
            {
                Pass();
            }
            else
            {
                GoToPage(_currentPage + 1);                
            }
        }

        /// <summary>
        /// The analytics event carries the requested index before clamping, so going back from page
        /// 0 logs -1. Clamping then lands out-of-range requests on the first or last page. When the
        /// clamped index equals _currentPage, no tween starts and only the buttons and the
        /// indicator are refreshed.
        /// </summary>
        private void GoToPage(int index)
        {
            AnalyticsConrtoller.Instance.LogEvent("TutorialScreenOpened", index.ToString());
            index = Mathf.Clamp(index, 0, _pages.Count - 1);
            
            // The left button is hidden on the first page; on the last page the skip and right
            // buttons give way to the start button.
            _leftButton.gameObject.SetActive(index != 0);
            _rightButton.gameObject.SetActive(index != _pages.Count - 1);
            _skipButton.gameObject.SetActive(index != _pages.Count - 1);
            _startButton.gameObject.SetActive(index == _pages.Count - 1);
            
            float time = 0.2f;
            // Going forward, the old page slides out to the left; going back, it slides out to the
            // right. In both cases it rises to its own height, and the new page moves to the
            // origin over 0.2 s.
            if (index > _currentPage)
            {
                _pages[_currentPage].DOLocalMoveX(-_pages[_currentPage].rect.width,  time);
                _pages[_currentPage].DOLocalMoveY(_pages[_currentPage].rect.height, time);
                _pages[index].DOLocalMoveX(0, time);
                _pages[index].DOLocalMoveY(0, time);
            }
            else if (index < _currentPage)
            {
                _pages[_currentPage].DOLocalMoveX(_pages[_currentPage].rect.width,  time);
                _pages[_currentPage].DOLocalMoveY(_pages[_currentPage].rect.height, time);
                _pages[index].DOLocalMoveX(0, time);
                _pages[index].DOLocalMoveY(0, time);
            }

            _currentPage = index;
            
            _pageIndicator.CurrentPage = _currentPage;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _touchStartPosition = eventData.position;
        }

        /// <summary>
        /// Distance is start x minus release x. A release to the right of the start (negative
        /// distance) goes back; anything else goes forward, including a tap with no movement, and
        /// on the last page that finishes the tutorial. Example: press at x 500 and release at x
        /// 300 gives a distance of 200, so the next page opens.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (_currentPage == _pages.Count)
            {
                Pass();
            }
            else
            {
                float distance = _touchStartPosition.x - eventData.position.x;
                if( distance < 0)
                {
                    GoToPreviousPage();
                }
                else
                {
                    GoToNextPage();                
                }                
            }
        }

        /// <summary>
        /// Skip and Pass differ only in the analytics label they log before closing.
        /// </summary>
        private void Skip()
        {
            AnalyticsConrtoller.Instance.LogEvent("TutorialScreenOpened", "Skipped");
            Close();
            SetTutorialAsCompleted();
        }

        private void Pass()
        {
            AnalyticsConrtoller.Instance.LogEvent("TutorialScreenOpened", "Finished");
            Close();
            SetTutorialAsCompleted();
        }

        private void SetTutorialAsCompleted()
        {
        }

        /// <summary>
        /// Deactivates at once so the overlay disappears this frame, destroys it 0.1 s later, and
        /// then notifies TutorialClosed subscribers.
        /// </summary>
        private void Close()
        {
            gameObject.SetActive(false);
            Destroy(gameObject, 0.1f);
            ActionUtils.SafeInvoke(TutorialClosed);
        }
    }
}

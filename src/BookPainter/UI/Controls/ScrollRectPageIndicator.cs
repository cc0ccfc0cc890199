/*
 * Builds and restyles page dots from code. Setting TotalPages adds or removes dots at the end,
 * re-centres all of them around the middle and restyles them; setting CurrentPage only restyles.
 * Each dot gets a Button whose click raises IndicatorClicked with that dot's index.
 */
using System;
using System.Collections.Generic;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Controls
{
    /// <summary>A row of page dots: one per page, the current one highlighted; a tapped dot reports its index.</summary>
    public sealed class ScrollRectPageIndicator : MGComponent
    {
        [SerializeField]
        private Sprite _activeSprite;
        [SerializeField]
        private Sprite _inactiveSprite;
        [SerializeField]
        private Color _activeColor = Color.white;
        [SerializeField]
        private Color _inactiveColor = new Color(1f, 1f, 1f, 0.4f);
        [SerializeField]
        private float _dotSize = 20f;
        [SerializeField]
        private float _spacing = 30f;

        private readonly List<Image> _dots = new List<Image>();
        /// <summary>
        /// Starts at 0, so the first dot is highlighted until set.
        /// </summary>
        private int _currentPage;

        public event Action<int> IndicatorClicked;

        public int TotalPages
        {
            set
            {
                // Surplus dots are destroyed from the end; existing ones are kept and reused.
                while (_dots.Count > value)
                {
                    Destroy(_dots[_dots.Count - 1].gameObject);
                    _dots.RemoveAt(_dots.Count - 1);
                }
                while (_dots.Count < value)
                {
                    _dots.Add(CreateDot(_dots.Count));
                }
                for (var i = 0; i < _dots.Count; i++)
                {
                    // Centres the row on zero: 3 dots at spacing 30 sit at -30, 0, 30; 2 dots at
                    // -15, 15.
                    _dots[i].rectTransform.anchoredPosition = new Vector2((i - (_dots.Count - 1) / 2f) * _spacing, 0f);
                }
                Refresh();
            }
        }

        public int CurrentPage
        {
            set
            {
                // No range check: a page outside 0..count-1 leaves every dot inactive.
                _currentPage = value;
                Refresh();
            }
        }

        private Image CreateDot(int index)
        {
            var dot = UnityUIUtil.CreateImage(transform, "Dot" + index);
            var rect = dot.rectTransform;
            rect.anchorMin = rect.anchorMax = new Vector2(0.5f, 0.5f);
            rect.sizeDelta = new Vector2(_dotSize, _dotSize);
            // The lambda captures this dot's own index parameter, so each dot reports its own
            // position.
            dot.gameObject.AddComponent<Button>().onClick.AddListener(() => ActionUtils.SafeInvoke(IndicatorClicked, index));
            return dot;
        }

        private void Refresh()
        {
            for (var i = 0; i < _dots.Count; i++)
            {
                _dots[i].sprite = i == _currentPage ? _activeSprite : _inactiveSprite;
                _dots[i].color = i == _currentPage ? _activeColor : _inactiveColor;
            }
        }
    }
}

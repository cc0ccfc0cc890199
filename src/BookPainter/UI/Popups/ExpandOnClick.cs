/*
 * Gives a UI element press feedback and a click event. On press it shows an optional outline,
 * grows to the scale factor and shifts by the offset from the position it had at start. On release
 * it returns to scale 1 and that position, and it hides the outline once shrinking ends.
 */
using SyroLio.UI;
using System;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace BookPainter.UI.Popups
{
    public class ExpandOnClick : MGComponent, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public event Action Clicked;
        [SerializeField] private Image _outline;
        [SerializeField] private Vector3 _deltaPos;
        [SerializeField] private float _scaleFactor = 1.1f;
        private Vector3 _startPos;

        protected override void OnStart()
        {
            _startPos = transform.localPosition;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Stops any release tweens still running on this transform, so they don't fight the
            // new press animation.
            DG.Tweening.DOTween.Kill(transform);
            if(_outline != null)
            {
                _outline.gameObject.SetActive(true);
            }
            transform.DOScale(_scaleFactor, 0.2f);
            transform.DOLocalMove(_startPos - _deltaPos, 0.2f);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            var tween = transform.DOScale(1f, 0.2f);
            transform.DOLocalMove(_startPos, 0.2f);
            tween.OnComplete(OnScaleDown);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ActionUtils.SafeInvoke(Clicked);
        }

        private void OnScaleDown()
        {
            if(_outline != null)
            {
                _outline.gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Plays an intro scroll of a Scrollbar: the value is reset to 0, and after 2 s a DOTween sequence
 * waits 0.2 s, moves linearly to 1, then goes back to the end value from args[1], finishing the
 * command on completion.
 */
using BookPainter.UI.ThemeScene.Behaviours;
using DG.Tweening;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace BookPainter.UI.ThemeScene.Commands
{
    public sealed class ScrollThemeCommand : StateCommand
    {

        private const float TransitionTime = 4.67f;

        private float _endValue;
        private Scrollbar _scroll;
        private EventSystem _eventSystem;
        private Sequence sequence;
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _scroll = args[0] as Scrollbar;
            // args[1] must be a boxed float, since the unboxing cast accepts no other type.
            _endValue = (float)args[1];
            _eventSystem = EventSystem.current;
            _scroll.value = 0;
            Invoke("Scroll", 2f);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
        }

        private void Scroll()
        {
            sequence = DOTween.Sequence();
            sequence.Append(DOTween.To(() => _scroll.value, x => _scroll.value = x, 1, TransitionTime).SetEase(Ease.Linear));
            // Return duration scales with distance: with an end value of 0.25 it lasts 4.67 × 0.75
            // = 3.5025 s.
            sequence.Append(DOTween.To(() => _scroll.value, x => _scroll.value = x, _endValue, TransitionTime*(1-_endValue)).SetEase(Ease.Linear));
            sequence.PrependInterval(0.2f);
            sequence.OnComplete(OnComplete);
        }

        public void StopScrolling()
        {
            if (sequence != null)
            {

                // Kill without arguments does not run OnComplete, so stopping here leaves the
                // command unfinished.
                sequence.Kill();
            }
        }

        private void OnDestroy()
        {
            if (sequence != null)
            {
                sequence.OnComplete(null);
                sequence.Kill();
            }
        }

        private void OnComplete()
        {
            if (gameObject != null)
            {
                FinishCommand();
            }
        }
    }
}

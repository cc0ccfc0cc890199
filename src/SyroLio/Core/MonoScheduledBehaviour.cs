/*
 * Unity base behaviour with one frame-driven timer. Each frame, Update first calls OnFrameUpdate
 * and then advances the timer if one is scheduled, calling OnScheduledUpdate when the interval is
 * reached. Subclasses put per-frame work in OnFrameUpdate and cleanup in OnReleaseResources.
 */
using UnityEngine;

namespace SyroLio.Core
{
    /// <summary>
    /// Behaviour with a timer: ScheduleUpdate calls OnScheduledUpdate after an interval, once or repeatedly.
    /// </summary>
    public abstract class MonoScheduledBehaviour : MonoBehaviour
    {
        #region Fields
        private float _interval;
        private float _elapsed;
        private bool _repeat;
        private bool _scheduled;
        #endregion

        #region Scheduling
        protected void ScheduleUpdate(float interval, bool repeat)
        {
            _interval = interval;
            _repeat = repeat;
            // Rescheduling restarts the count from zero, even while a timer is already running.
            _elapsed = 0f;
            _scheduled = true;
        }

        protected void UnscheduleUpdate()
        {
            _scheduled = false;
        }

        protected virtual void OnScheduledUpdate()
        {
        }

        protected virtual void OnReleaseResources()
        {
        }
        #endregion

        #region Frame
        private void Update()
        {
            OnFrameUpdate();
            if (!_scheduled)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            if (_elapsed < _interval)
            {
                return;
            }
            // Overshoot is dropped: with interval 0.5 and frames of 0.2s, the callback fires on
            // the third frame (elapsed 0.6) and counting restarts at 0, not 0.1. An interval of 0
            // or less fires every frame.
            _elapsed = 0f;
            // For a one-shot timer the flag is cleared before the callback, so OnScheduledUpdate
            // may schedule again.
            _scheduled = _repeat;
            OnScheduledUpdate();
        }

        internal virtual void OnFrameUpdate()
        {
        }
        #endregion
    }
}

// Stand-in for DOTween's DG.Tweening.Tween (plug-in not available here): time, ease, target and completion of a tween.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract partial class Tween
    {
        #region State

        internal object Target;
        internal Ease EaseType = Ease.OutQuad;
        internal TweenCallback OnCompleteCallback;
        internal float Duration;
        internal float Elapsed;
        internal bool IsPlaying = true;
        internal bool IsActive = true;
        internal bool IsNested;
        private bool _startupDone;

        protected Tween(float duration)
        {
            Duration = Math.Max(0f, duration);
        }

        #endregion

        #region Running

        // Moves the tween to the given time of its own (clamped), applying its values; at the end it completes.
        internal void Goto(float time)
        {
            if (!IsActive)
            {
                return;
            }
            if (!_startupDone)
            {
                _startupDone = true;
                Startup();
            }
            Elapsed = Math.Min(Math.Max(0f, time), Duration);
            ApplyAt(Elapsed);
            if (Elapsed >= Duration)
            {
                IsActive = false;
                RunCallback(OnCompleteCallback);
            }
        }

        internal bool IsTargetDestroyed()
        {
            return Target is UnityEngine.Object o && o == null;
        }

        internal virtual void Kill()
        {
            IsActive = false;
        }

        protected virtual void Startup()
        {
        }

        protected abstract void ApplyAt(float time);

        protected float EasedProgress(float time)
        {
            float t = Duration <= 0f ? 1f : time / Duration;
            switch (EaseType)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic: return t * t * t;
                // Eases not listed here run linearly in this stub, whereas DOTween gives each ease
                // its own curve.
                default: return t;
            }
        }

        private static void RunCallback(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError("[DOTween] error inside a tween callback: " + e);
            }
        }

        #endregion
    }
}

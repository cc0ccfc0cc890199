// Stand-in for DOTween's DG.Tweening.DOTween (plug-in not available here): creates tweens and runs them on the player loop's time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class DOTween
    {
        #region Runner

        private static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.OnUpdate += Update;
            EngineLoop.OnReset += () => _tweens.Clear();
        }

        internal static T Register<T>(T tween, object target) where T : Tween
        {
            tween.Target = target;
            _tweens.Add(tween);
            return tween;
        }

        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (var tween in _tweens.ToArray())
            {
                if (!tween.IsActive || tween.IsNested || !tween.IsPlaying)
                {
                    continue;
                }
                if (tween.IsTargetDestroyed())
                {
                    tween.Kill();
                    continue;
                }
                try
                {
                    tween.Goto(tween.Elapsed + deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("[DOTween] tween killed after an error while updating it: " + e.Message);
                    tween.Kill();
                }
            }
            _tweens.RemoveAll(t => !t.IsActive || t.IsNested);
        }

        #endregion

        #region Creating

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Register(Tweener.Create(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p), null);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Register(Tweener.Create(getter, setter, endValue, duration, Vector2.LerpUnclamped), null);
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            Color start = default(Color);
            return Register(new Tweener(duration, () => start = getter(),
                p => setter(new Color(start.r, start.g, start.b, start.a + (endValue - start.a) * p))), null);
        }

        public static Sequence Sequence()
        {
            return Register(new Sequence(), null);
        }

        #endregion

        #region Killing

        // Kills the tweens whose target is targetOrTween, or that tween itself; complete first brings them to their end (callbacks run).
        public static int Kill(object targetOrTween, bool complete = false)
        {
            if (targetOrTween == null)
            {
                return 0;
            }
            int count = 0;
            foreach (var tween in _tweens.ToArray())
            {
                // Tweens are matched here only by reference, to the tween itself or to its target.
                // DOTween's Kill also finds tweens by the id given with SetId, and this stub has
                // no way to set one.
                if (tween.IsActive && !tween.IsNested && (ReferenceEquals(tween, targetOrTween) || ReferenceEquals(tween.Target, targetOrTween)))
                {
                    Finish(tween, complete);
                    count++;
                }
            }
            return count;
        }

        public static int KillAll(bool complete = false)
        {
            int count = 0;
            foreach (var tween in _tweens.ToArray())
            {
                if (tween.IsActive && !tween.IsNested)
                {
                    Finish(tween, complete);
                    count++;
                }
            }
            return count;
        }

        internal static void Finish(Tween tween, bool complete)
        {
            if (complete)
            {
                tween.Goto(tween.Duration);
            }
            tween.Kill();
        }

        #endregion
    }
}

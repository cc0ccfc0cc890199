// Stand-in for DOTween's DG.Tweening.Tweener (plug-in not available here): one value driven from its start (read when it starts) to an end.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public partial class Tweener : Tween
    {
        private readonly Action _startup;
        private readonly Action<float> _apply;

        internal Tweener(float duration, Action startup, Action<float> apply) : base(duration)
        {
            _startup = startup;
            _apply = apply;
        }

        internal static Tweener Create<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            return new Tweener(duration, () => start = getter(), p => setter(lerp(start, endValue, p)));
        }

        protected override void Startup()
        {
            _startup();
        }

        protected override void ApplyAt(float time)
        {
            _apply(EasedProgress(time));
        }
    }
}

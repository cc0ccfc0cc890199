// Stand-in for DOTween's DG.Tweening.Sequence (plug-in not available here): tweens played one after another on one timeline.
using System.Collections.Generic;

namespace DG.Tweening
{
    public partial class Sequence : Tween
    {
        private readonly List<Tween> _tweens = new List<Tween>();
        private readonly List<float> _starts = new List<float>();

        internal Sequence() : base(0f)
        {
        }

        internal void AppendInternal(Tween tween)
        {
            tween.IsNested = true;
            _tweens.Add(tween);
            _starts.Add(Duration);
            Duration += tween.Duration;
        }

        internal void PrependIntervalInternal(float interval)
        {
            for (int i = 0; i < _starts.Count; i++)
            {
                _starts[i] += interval;
            }
            Duration += interval;
        }

        protected override void ApplyAt(float time)
        {
            for (int i = 0; i < _tweens.Count; i++)
            {
                if (time >= _starts[i])
                {
                    _tweens[i].Goto(time - _starts[i]);
                }
            }
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (var tween in _tweens)
            {
                tween.Kill();
            }
        }
    }
}

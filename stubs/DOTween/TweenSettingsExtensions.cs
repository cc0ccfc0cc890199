// Stand-in for DOTween's DG.Tweening.TweenSettingsExtensions (plug-in not available here): chained settings of tweens and sequences.
namespace DG.Tweening
{
    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.EaseType = ease;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.Target = target;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            // As DOTween, a call on a tween that was never made does nothing.
            if (t == null)
            {
                return t;
            }
            t.OnCompleteCallback = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AppendInternal(t);
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            s.PrependIntervalInternal(interval);
            return s;
        }
    }
}

// Stand-in for DOTween's DG.Tweening.TweenExtensions (plug-in not available here): controls on a created tween.
namespace DG.Tweening
{
    public static partial class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                DOTween.Finish(t, complete);
            }
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.IsPlaying = false;
            return t;
        }
    }
}

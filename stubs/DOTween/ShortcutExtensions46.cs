// Stand-in for DOTween's DG.Tweening.ShortcutExtensions46 (plug-in not available here): DO* tweens on UI components.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions46
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Register(Tweener.Create(() => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped), target);
        }
    }
}

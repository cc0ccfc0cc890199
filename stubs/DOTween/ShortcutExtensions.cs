// Stand-in for DOTween's DG.Tweening.ShortcutExtensions (plug-in not available here): DO* tweens on Transform and DOKill on components.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        #region Move

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            // Unlike DOTween, whose single-axis tweens change only that axis on each update and
            // leave the others as they currently are, this stub writes the whole vector, so the
            // other two axes are held at the values read at startup. Two single-axis tweens on one
            // transform, such as DOLocalMoveX and DOLocalMoveY running together, therefore
            // overwrite each other. The same holds for DOLocalMoveY, DOMoveY, DOScaleX and
            // DOScaleY.
            return Make(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping),
                e => new Vector3(endValue, e.y, e.z), duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping),
                e => new Vector3(e.x, endValue, e.z), duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position, v => target.position = Snap(v, snapping),
                e => new Vector3(e.x, endValue, e.z), duration);
        }

        #endregion

        #region Scale

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, e => new Vector3(endValue, e.y, e.z), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, e => new Vector3(e.x, endValue, e.z), duration);
        }

        #endregion

        #region Rotate

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make(target, () => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v),
                start => RotationEnd(start, endValue, mode), duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make(target, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v),
                start => RotationEnd(start, endValue, mode), duration);
        }

        // Fast takes the shortest way to the end angles; FastBeyond360 turns through the given angles as they are.
        private static Vector3 RotationEnd(Vector3 start, Vector3 end, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360)
            {
                return end;
            }
            return new Vector3(start.x + Shortest(end.x - start.x), start.y + Shortest(end.y - start.y), start.z + Shortest(end.z - start.z));
        }

        private static float Shortest(float delta)
        {
            delta %= 360f;
            return delta > 180f ? delta - 360f : delta < -180f ? delta + 360f : delta;
        }

        #endregion

        #region Kill

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        #endregion

        #region Helpers

        private static Tweener Make(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(target, getter, setter, start => endValue, duration);
        }

        // The end value is worked out from the start value when the tween starts (DOTween reads start values then).
        internal static Tweener Make(object target, Func<Vector3> getter, Action<Vector3> setter, Func<Vector3, Vector3> end, float duration)
        {
            Vector3 from = Vector3.zero;
            Vector3 to = Vector3.zero;
            return DOTween.Register(new Tweener(duration, () => { from = getter(); to = end(from); },
                p => setter(Vector3.LerpUnclamped(from, to, p))), target);
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        #endregion
    }
}

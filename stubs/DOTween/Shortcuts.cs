// Stand-in for DOTween's shortcuts on Transform (DG.Tweening.ShortcutExtensions): moves and
// scales, tweens whose target is the transform, so they stop when it is destroyed.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3, Vector3, VectorOptions> V3(Component target, DOGetter<Vector3> getter, DOSetter<Vector3> setter,
            Vector3 endValue, float duration, AxisConstraint axis)
        {
            var t = DOTween.Make(getter, setter, endValue, duration, Vector3Plug.Instance, target);
            t.plugOptions.axisConstraint = axis;
            return t;
        }

        /// <summary>
        /// DOTween's DOMove, DOMoveX, DOMoveY, DOLocalMoveX and DOLocalMoveY take an optional
        /// snapping flag that rounds the values to integers. These stubs have no such flag, so
        /// values are never snapped.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.position, v => target.position = v, endValue, duration, AxisConstraint.None);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration)
        {
            return V3(target, () => target.position, v => target.position = v, new Vector3(endValue, 0, 0), duration, AxisConstraint.X);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
        {
            return V3(target, () => target.position, v => target.position = v, new Vector3(0, endValue, 0), duration, AxisConstraint.Y);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, 0, 0), duration, AxisConstraint.X);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, new Vector3(0, endValue, 0), duration, AxisConstraint.Y);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration, AxisConstraint.None);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
    }
}

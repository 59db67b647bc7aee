// Stand-in for DOTween's shortcuts on Transform and RectTransform (DG.Tweening.ShortcutExtensions):
// tweens whose target is the transform, so they stop when it is destroyed.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3, Vector3, VectorOptions> V3(Component target, DOGetter<Vector3> getter, DOSetter<Vector3> setter,
            Vector3 endValue, float duration, AxisConstraint axis, bool snapping)
        {
            var t = DOTween.Make(getter, setter, endValue, duration, Vector3Plug.Instance, target);
            t.plugOptions.axisConstraint = axis;
            t.plugOptions.snapping = snapping;
            return t;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.position, v => target.position = v, endValue, duration, AxisConstraint.None, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.position, v => target.position = v, new Vector3(endValue, 0, 0), duration, AxisConstraint.X, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.position, v => target.position = v, new Vector3(0, endValue, 0), duration, AxisConstraint.Y, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.position, v => target.position = v, new Vector3(0, 0, endValue), duration, AxisConstraint.Z, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, AxisConstraint.None, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, 0, 0), duration, AxisConstraint.X, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, new Vector3(0, endValue, 0), duration, AxisConstraint.Y, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, new Vector3(0, 0, endValue), duration, AxisConstraint.Z, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration, AxisConstraint.None, false);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.Make(() => target.rotation, q => target.rotation = q, endValue, duration, new QuaternionPlug(), target);
            t.plugOptions.rotateMode = mode;
            return t;
        }
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.Make(() => target.localRotation, q => target.localRotation = q, endValue, duration, new QuaternionPlug(), target);
            t.plugOptions.rotateMode = mode;
            return t;
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return V2(target, endValue, duration, AxisConstraint.None, snapping);
        }
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return V2(target, new Vector2(endValue, 0), duration, AxisConstraint.X, snapping);
        }
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return V2(target, new Vector2(0, endValue), duration, AxisConstraint.Y, snapping);
        }
        static TweenerCore<Vector2, Vector2, VectorOptions> V2(RectTransform target, Vector2 endValue, float duration, AxisConstraint axis, bool snapping)
        {
            var t = DOTween.Make(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Vector2Plug.Instance, target);
            t.plugOptions.axisConstraint = axis;
            t.plugOptions.snapping = snapping;
            return t;
        }

        // Kills the tweens on this transform (or component).
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}

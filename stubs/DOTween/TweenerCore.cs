// Stand-in for DOTween's TweenerCore (DG.Tweening.Core) and its value plugins (float, Vector3,
// Color alpha): a tweener that reads its start value through a getter when it starts, and writes
// eased values through a setter.
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue, endValue, changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal readonly Plug<T1, T2, TPlugOptions> plug;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Plug<T1, T2, TPlugOptions> plug)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0, duration);
            this.plug = plug;
        }

        internal override void Startup()
        {
            startValue = plug.Capture(this, getter());
            changeValue = plug.Sub(endValue, startValue);
        }

        void Apply(float time)
        {
            setter(plug.Evaluate(this, startValue, changeValue, Eased(time)));
        }

        internal override void Render(float from, float to, bool fresh, bool cb) { Apply(to); }
        internal override void RenderStart() { Apply(0); }
    }

    // How one kind of value is captured, differenced and interpolated.
    internal abstract class Plug<T1, T2, TOpt> where TOpt : struct
    {
        internal abstract T2 Capture(TweenerCore<T1, T2, TOpt> t, T1 value);
        internal abstract T2 Sub(T2 a, T2 b);
        internal abstract T1 Evaluate(TweenerCore<T1, T2, TOpt> t, T2 start, T2 change, float e);
    }

    internal sealed class FloatPlug : Plug<float, float, FloatOptions>
    {
        internal static readonly FloatPlug Instance = new FloatPlug();
        internal override float Capture(TweenerCore<float, float, FloatOptions> t, float value) { return value; }
        internal override float Sub(float a, float b) { return a - b; }
        internal override float Evaluate(TweenerCore<float, float, FloatOptions> t, float start, float change, float e)
        {
            return start + change * e;
        }
    }

    // A Vector3 on all axes, or (axisConstraint X or Y) on one axis, the others left as they are.
    internal sealed class Vector3Plug : Plug<Vector3, Vector3, VectorOptions>
    {
        internal static readonly Vector3Plug Instance = new Vector3Plug();
        internal override Vector3 Capture(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value) { return value; }
        internal override Vector3 Sub(Vector3 a, Vector3 b) { return a - b; }
        internal override Vector3 Evaluate(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 start, Vector3 change, float e)
        {
            Vector3 v = start + change * e;
            AxisConstraint c = t.plugOptions.axisConstraint;
            if (c == AxisConstraint.None) return v;
            Vector3 cur = t.getter();
            if ((c & AxisConstraint.X) != 0) cur.x = v.x;
            if ((c & AxisConstraint.Y) != 0) cur.y = v.y;
            return cur;
        }
    }

    // A color's alpha (DOFade), the other channels left as they are.
    internal sealed class ColorPlug : Plug<Color, Color, ColorOptions>
    {
        internal static readonly ColorPlug Instance = new ColorPlug();
        internal override Color Capture(TweenerCore<Color, Color, ColorOptions> t, Color value) { return value; }
        internal override Color Sub(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
        internal override Color Evaluate(TweenerCore<Color, Color, ColorOptions> t, Color start, Color change, float e)
        {
            Color cur = t.getter();
            cur.a = start.a + change.a * e;
            return cur;
        }
    }
}

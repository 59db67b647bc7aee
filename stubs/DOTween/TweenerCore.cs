// Stand-in for DOTween's TweenerCore (DG.Tweening.Core) and its value plugins: a tweener that reads
// its start value through a getter when it starts, and writes eased values through a setter.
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
            T2 current = plug.Capture(this, getter());
            if (isFrom)
            {
                T2 from = isRelative ? plug.Add(current, endValue) : endValue;
                endValue = current;
                startValue = from;
            }
            else
            {
                startValue = current;
                if (isRelative) endValue = plug.Add(current, endValue);
            }
            changeValue = plug.Change(this);
        }

        void Apply(float time)
        {
            T2 start = startValue;
            if (loopType == LoopType.Incremental && loopIndex > 0) start = plug.Add(start, plug.Mul(changeValue, loopIndex));
            setter(plug.Evaluate(this, start, changeValue, Eased(time)));
        }

        internal override void Render(float from, float to, bool fresh, bool cb) { Apply(to); }
        internal override void RenderStart() { Apply(0); }
    }

    // How one kind of value is captured, offset and interpolated.
    internal abstract class Plug<T1, T2, TOpt> where TOpt : struct
    {
        internal abstract T2 Capture(TweenerCore<T1, T2, TOpt> t, T1 value);
        internal abstract T2 Add(T2 a, T2 b);
        internal abstract T2 Sub(T2 a, T2 b);
        internal abstract T2 Mul(T2 a, float k);
        internal virtual T2 Change(TweenerCore<T1, T2, TOpt> t) { return Sub(t.endValue, t.startValue); }
        internal abstract T1 Evaluate(TweenerCore<T1, T2, TOpt> t, T2 start, T2 change, float e);
    }

    internal sealed class FloatPlug : Plug<float, float, FloatOptions>
    {
        internal static readonly FloatPlug Instance = new FloatPlug();
        internal override float Capture(TweenerCore<float, float, FloatOptions> t, float value) { return value; }
        internal override float Add(float a, float b) { return a + b; }
        internal override float Sub(float a, float b) { return a - b; }
        internal override float Mul(float a, float k) { return a * k; }
        internal override float Evaluate(TweenerCore<float, float, FloatOptions> t, float start, float change, float e)
        {
            float v = start + change * e;
            return t.plugOptions.snapping ? (float)Math.Round(v) : v;
        }
    }

    internal sealed class IntPlug : Plug<int, int, NoOptions>
    {
        internal static readonly IntPlug Instance = new IntPlug();
        internal override int Capture(TweenerCore<int, int, NoOptions> t, int value) { return value; }
        internal override int Add(int a, int b) { return a + b; }
        internal override int Sub(int a, int b) { return a - b; }
        internal override int Mul(int a, float k) { return (int)Math.Round(a * k); }
        internal override int Evaluate(TweenerCore<int, int, NoOptions> t, int start, int change, float e)
        {
            return (int)Math.Round(start + change * e);
        }
    }

    internal sealed class Vector2Plug : Plug<Vector2, Vector2, VectorOptions>
    {
        internal static readonly Vector2Plug Instance = new Vector2Plug();
        internal override Vector2 Capture(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 value) { return value; }
        internal override Vector2 Add(Vector2 a, Vector2 b) { return a + b; }
        internal override Vector2 Sub(Vector2 a, Vector2 b) { return a - b; }
        internal override Vector2 Mul(Vector2 a, float k) { return a * k; }
        internal override Vector2 Evaluate(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 start, Vector2 change, float e)
        {
            Vector2 v = start + change * e;
            if (t.plugOptions.snapping) v = new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y));
            AxisConstraint c = t.plugOptions.axisConstraint;
            if (c == AxisConstraint.None) return v;
            Vector2 cur = t.getter();
            if ((c & AxisConstraint.X) != 0) cur.x = v.x;
            if ((c & AxisConstraint.Y) != 0) cur.y = v.y;
            return cur;
        }
    }

    internal sealed class Vector3Plug : Plug<Vector3, Vector3, VectorOptions>
    {
        internal static readonly Vector3Plug Instance = new Vector3Plug();
        internal override Vector3 Capture(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value) { return value; }
        internal override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        internal override Vector3 Sub(Vector3 a, Vector3 b) { return a - b; }
        internal override Vector3 Mul(Vector3 a, float k) { return a * k; }
        internal override Vector3 Evaluate(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 start, Vector3 change, float e)
        {
            Vector3 v = start + change * e;
            if (t.plugOptions.snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            AxisConstraint c = t.plugOptions.axisConstraint;
            if (c == AxisConstraint.None) return v;
            Vector3 cur = t.getter();
            if ((c & AxisConstraint.X) != 0) cur.x = v.x;
            if ((c & AxisConstraint.Y) != 0) cur.y = v.y;
            if ((c & AxisConstraint.Z) != 0) cur.z = v.z;
            return cur;
        }
    }

    internal sealed class ColorPlug : Plug<Color, Color, ColorOptions>
    {
        internal static readonly ColorPlug Instance = new ColorPlug();
        internal override Color Capture(TweenerCore<Color, Color, ColorOptions> t, Color value) { return value; }
        internal override Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
        internal override Color Sub(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
        internal override Color Mul(Color a, float k) { return new Color(a.r * k, a.g * k, a.b * k, a.a * k); }
        internal override Color Evaluate(TweenerCore<Color, Color, ColorOptions> t, Color start, Color change, float e)
        {
            if (t.plugOptions.alphaOnly)
            {
                Color cur = t.getter();
                cur.a = start.a + change.a * e;
                return cur;
            }
            return Add(start, Mul(change, e));
        }
    }

    // Rotations tween Euler angles; Fast takes the short way round on each axis, FastBeyond360
    // turns the full difference, the AxisAdd modes add the end value to the start rotation.
    internal sealed class QuaternionPlug : Plug<Quaternion, Vector3, QuaternionOptions>
    {
        Quaternion startRotation;
        internal override Vector3 Capture(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Quaternion value)
        {
            startRotation = value;
            return value.eulerAngles;
        }
        internal override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        internal override Vector3 Sub(Vector3 a, Vector3 b) { return a - b; }
        internal override Vector3 Mul(Vector3 a, float k) { return a * k; }
        internal override Vector3 Change(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
        {
            RotateMode mode = t.plugOptions.rotateMode;
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
                return t.isRelative && !t.isFrom ? t.endValue - t.startValue : t.endValue;
            Vector3 d = t.endValue - t.startValue;
            if (mode == RotateMode.Fast && !t.isRelative) d = new Vector3(Short(d.x), Short(d.y), Short(d.z));
            return d;
        }
        static float Short(float a)
        {
            a %= 360;
            if (a > 180) a -= 360;
            else if (a < -180) a += 360;
            return a;
        }
        internal override Quaternion Evaluate(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Vector3 start, Vector3 change, float e)
        {
            switch (t.plugOptions.rotateMode)
            {
                case RotateMode.LocalAxisAdd: return startRotation * Quaternion.Euler(change * e);
                case RotateMode.WorldAxisAdd: return Quaternion.Euler(change * e) * startRotation;
                default: return Quaternion.Euler(start + change * e);
            }
        }
    }
}

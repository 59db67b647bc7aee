// Stand-in for DOTween (DG.Tweening): the enums, delegates and option structs that the tweens use.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    [Flags]
    public enum AxisConstraint { None = 0, X = 2, Y = 4 }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { public AxisConstraint axisConstraint; }
    public struct ColorOptions { }
}

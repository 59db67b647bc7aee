// Stand-in for DOTween's static class (DG.Tweening.DOTween): the list of playing tweens, advanced
// once a frame by the engine's frame step (Tick), the Sequence factory, and KillAll for the engine's
// reset.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        // The top-level tweens (nested ones are moved by their Sequence), in creation order.
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Register(Tween t)
        {
            tweens.Add(t);
        }

        // Advances every top-level tween by one frame. Tweens made during this call start on the next.
        // No tween here runs on unscaled time.
        public static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            Tween[] now = tweens.ToArray();
            foreach (Tween t in now)
            {
                if (!t.active || t.parent != null || !t.playing) continue;
                if (t.TargetDestroyed()) { t.KillInternal(); continue; }
                float dt = deltaTime * t.timeScale;
                if (dt < 0) dt = 0;
                try { t.Update(dt); }
                catch (Exception e)
                {
                    // A setter that fails (a target gone bad) stops its tween; the frame goes on.
                    Debug.LogException(e);
                    t.KillInternal();
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        public static Sequence Sequence()
        {
            var s = new DG.Tweening.Sequence();
            Register(s);
            return s;
        }

        internal static TweenerCore<T1, T2, TOpt> Make<T1, T2, TOpt>(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Plug<T1, T2, TOpt> plug, object target) where TOpt : struct
        {
            var t = new TweenerCore<T1, T2, TOpt>(getter, setter, endValue, duration, plug);
            t.target = target;
            Register(t);
            return t;
        }

        // Kills every tween, with no OnComplete.
        public static void KillAll()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                t.KillInternal();
            }
            tweens.Clear();
        }
    }
}

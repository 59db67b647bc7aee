// Stand-in for DOTween's static class (DG.Tweening.DOTween): the list of playing tweens, advanced
// once a frame by the engine's frame step (Tick), and the factories (Sequence, To).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static float timeScale = 1;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod = 0;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool defaultAutoKill = true;
        public static bool defaultAutoPlay = true;
        public static bool useSafeMode = true;

        // The top-level tweens (nested ones are moved by their Sequence), in creation order.
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Register(Tween t)
        {
            if (!defaultAutoPlay) t.playing = false;
            tweens.Add(t);
        }

        // Advances every top-level tween by one frame. Tweens made during this call start on the next.
        public static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            Tween[] now = tweens.ToArray();
            foreach (Tween t in now)
            {
                if (!t.active || t.parent != null || !t.playing) continue;
                if (t.TargetDestroyed()) { t.KillInternal(); continue; }
                float dt = (t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * timeScale * t.timeScale;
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

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, FloatPlug.Instance, null);
        }
        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, IntPlug.Instance, null);
        }
        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, Vector2Plug.Instance, null);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, Vector3Plug.Instance, null);
        }
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, ColorPlug.Instance, null);
        }
        // Kills every tween (no OnComplete unless complete is true). Returns how many were killed.
        public static int KillAll() { return KillAll(false); }
        public static int KillAll(bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                n++;
                if (complete) t.Complete();
                t.KillInternal();
            }
            tweens.Clear();
            return n;
        }

        // Kills the tweens with this target or id.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || !Matches(t, targetOrId)) continue;
                n++;
                t.Kill(complete);
            }
            return n;
        }

        public static int Pause(object targetOrId) { return Each(targetOrId, t => t.Pause()); }
        public static int Play(object targetOrId) { return Each(targetOrId, t => t.Play()); }
        public static int Restart(object targetOrId) { return Each(targetOrId, t => t.Restart()); }
        public static int Rewind(object targetOrId) { return Each(targetOrId, t => t.Rewind()); }
        public static int Complete(object targetOrId) { return Each(targetOrId, t => t.Complete()); }

        public static bool IsTweening(object targetOrId)
        {
            foreach (Tween t in tweens) if (t.active && t.parent == null && t.playing && !t.complete && Matches(t, targetOrId)) return true;
            return false;
        }

        // The top-level tweens alive (playing or paused).
        public static int TotalActiveTweens()
        {
            int n = 0;
            foreach (Tween t in tweens) if (t.active && t.parent == null) n++;
            return n;
        }
        public static int TotalPlayingTweens()
        {
            int n = 0;
            foreach (Tween t in tweens) if (t.active && t.parent == null && t.playing && !t.complete) n++;
            return n;
        }

        static bool Matches(Tween t, object targetOrId)
        {
            if (targetOrId == null) return false;
            return Equals(t.target, targetOrId) || Equals(t.id, targetOrId);
        }

        static int Each(object targetOrId, Action<Tween> a)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || !Matches(t, targetOrId)) continue;
                n++;
                a(t);
            }
            return n;
        }
    }
}

// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DG.Tweening): the chained
// settings (SetEase, SetLoops, SetDelay, OnComplete, ...), the Sequence builders (Append, Join,
// Insert, AppendInterval, AppendCallback, Prepend...) and the controls (Play, Pause, Rewind, Kill,
// ...). As in DOTween they are extension methods, so calling them on a null tween does nothing; a
// tween nested in a Sequence is driven by the Sequence and ignores the controls.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        static bool Editable(Tween t) { return t != null && t.active; }

        public static T SetAutoKill<T>(this T t) where T : Tween { return t.SetAutoKill(true); }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (Editable(t)) t.autoKill = autoKillOnCompletion;
            return t;
        }
        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (Editable(t)) t.id = id;
            return t;
        }
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (Editable(t)) t.target = target;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (Editable(t) && !t.startupDone) t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (Editable(t) && !t.startupDone) { t.SetLoops(loops); t.loopType = loopType; }
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (Editable(t)) t.ease = ease;
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (Editable(t)) { t.ease = ease; t.overshootOrAmplitude = overshoot; }
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (Editable(t)) { t.ease = ease; t.overshootOrAmplitude = amplitude; t.period = period; }
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (Editable(t) && !t.startupDone) t.delay = delay < 0 ? 0 : delay;
            return t;
        }
        public static T SetRelative<T>(this T t) where T : Tween { return t.SetRelative(true); }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            if (Editable(t) && !t.startupDone) t.isRelative = isRelative;
            return t;
        }
        // Unscaled time (true) or Time.timeScale'd time (false).
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (Editable(t)) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            return t.SetUpdate(isIndependentUpdate);
        }

        // Tweens from the given value to the current one.
        public static T From<T>(this T t) where T : Tweener { return t.From(false); }
        public static T From<T>(this T t, bool isRelative) where T : Tweener
        {
            if (Editable(t) && !t.startupDone) { t.isFrom = true; if (isRelative) t.isRelative = true; }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (Editable(t)) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (Editable(t)) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (Editable(t)) t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (Editable(t)) t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (Editable(t)) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (Editable(t)) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Editable(t)) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (Editable(t)) t.onKill = action; return t; }

        public static TweenerCore<Vector3, Vector3, VectorOptions> SetOptions(this TweenerCore<Vector3, Vector3, VectorOptions> t, bool snapping)
        {
            if (Editable(t)) t.plugOptions.snapping = snapping;
            return t;
        }
        public static TweenerCore<float, float, FloatOptions> SetOptions(this TweenerCore<float, float, FloatOptions> t, bool snapping)
        {
            if (Editable(t)) t.plugOptions.snapping = snapping;
            return t;
        }

        // ---- Sequence building ----

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (Editable(s)) s.InsertTween(s.duration, t);
            return s;
        }
        public static Sequence Prepend(this Sequence s, Tween t)
        {
            if (Editable(s)) s.PrependTween(t);
            return s;
        }
        // Inserts at the same time as the last tween appended, inserted or prepended.
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (Editable(s)) s.InsertTween(s.lastTweenInsertTime, t);
            return s;
        }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (Editable(s)) s.InsertTween(atPosition < 0 ? 0 : atPosition, t);
            return s;
        }
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (Editable(s) && interval > 0) s.duration += interval;
            return s;
        }
        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            if (Editable(s) && interval > 0) s.Shift(interval);
            return s;
        }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (Editable(s)) s.InsertCallback(s.duration, callback, false);
            return s;
        }
        public static Sequence PrependCallback(this Sequence s, TweenCallback callback)
        {
            if (Editable(s)) s.InsertCallback(0, callback, true);
            return s;
        }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (Editable(s)) s.InsertCallback(atPosition < 0 ? 0 : atPosition, callback, false);
            return s;
        }
    }

    public static class TweenExtensions
    {
        static bool Controllable(Tween t) { return t != null && t.active && t.parent == null; }

        public static T Play<T>(this T t) where T : Tween
        {
            if (Controllable(t) && !t.playing && !t.complete)
            {
                t.playing = true;
                t.version++;
                Tween.Fire(t.onPlay);
            }
            return t;
        }
        public static T Pause<T>(this T t) where T : Tween
        {
            if (Controllable(t) && t.playing)
            {
                t.playing = false;
                t.version++;
                Tween.Fire(t.onPause);
            }
            return t;
        }
        public static void TogglePause(this Tween t)
        {
            if (!Controllable(t)) return;
            if (t.playing) t.Pause(); else t.Play();
        }
        public static void PlayForward(this Tween t)
        {
            if (!Controllable(t)) return;
            t.backwards = false;
            t.Play();
        }
        public static void PlayBackwards(this Tween t)
        {
            if (!Controllable(t)) return;
            t.backwards = true;
            t.complete = false;
            t.Play();
        }
        // Back to the start (start values shown again) and paused; no callbacks.
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (!Controllable(t)) return;
            t.Bump();
            t.ResetToStart(includeDelay);
            t.backwards = false;
            t.playing = false;
            Tween.Fire(t.onRewind);
        }
        // Back to the start and playing.
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (!Controllable(t)) return;
            t.Bump();
            if (changeDelayTo >= 0) t.delay = changeDelayTo;
            t.ResetToStart(includeDelay);
            t.backwards = false;
            t.playing = true;
        }
        // Straight to the end (an endless tween: the end of its current loop), firing OnComplete
        // but not the Sequence's own callbacks on the way.
        public static void Complete(this Tween t) { t.Complete(false); }
        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (!Controllable(t) || t.complete) return;
            t.Bump();
            t.backwards = false;
            t.MoveForward(float.PositiveInfinity, withCallbacks, t.loops < 0);
        }
        // Goes to a time of the tween (delay excluded, loops included) without callbacks.
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (!Controllable(t)) return;
            t.Bump();
            t.ResetToStart(true);
            t.elapsedDelay = t.delay;
            t.MoveForward(to < 0 ? 0 : to, false);
            if (t.active) t.playing = andPlay && !t.complete;
        }
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Controllable(t)) return;
            if (complete) t.Complete();
            t.KillInternal();
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.playing && !t.complete; }
        public static bool IsComplete(this Tween t) { return t != null && t.active && t.complete; }
        public static bool IsBackwards(this Tween t) { return t != null && t.backwards; }
        public static int CompletedLoops(this Tween t) { return t == null ? 0 : t.loopIndex + (t.complete ? 1 : 0); }
        public static int Loops(this Tween t) { return t == null ? 0 : t.loops; }
        public static float Delay(this Tween t) { return t == null ? 0 : t.delay; }
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0;
            if (!includeLoops) return t.LoopDuration();
            return t.loops < 0 ? float.PositiveInfinity : t.LoopDuration() * t.loops;
        }
        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0;
            return includeLoops ? t.loopIndex * t.LoopDuration() + t.position : t.position;
        }
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            float d = t.Duration(includeLoops);
            return d <= 0 || float.IsInfinity(d) ? (t != null && t.complete ? 1 : 0) : t.Elapsed(includeLoops) / d;
        }
    }
}

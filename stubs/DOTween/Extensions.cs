// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DG.Tweening): the chained
// settings (SetLoops, OnComplete), the Sequence builders (Append, AppendInterval, AppendCallback,
// PrependCallback, InsertCallback) and the controls (Play, Pause, TogglePause, Rewind, Kill,
// IsPlaying). As in DOTween they are extension methods, so calling them on a null tween does
// nothing; a tween nested in a Sequence is driven by the Sequence and ignores the controls.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        static bool Editable(Tween t) { return t != null && t.active; }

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

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Editable(t)) t.onComplete = action; return t; }

        // ---- Sequence building ----

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (Editable(s)) s.InsertTween(s.duration, t);
            return s;
        }
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (Editable(s) && interval > 0) s.duration += interval;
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
            }
            return t;
        }
        public static T Pause<T>(this T t) where T : Tween
        {
            if (Controllable(t) && t.playing)
            {
                t.playing = false;
                t.version++;
            }
            return t;
        }
        public static void TogglePause(this Tween t)
        {
            if (!Controllable(t)) return;
            if (t.playing) t.Pause(); else t.Play();
        }
        // Back to the start (start values shown again) and paused; no callbacks. No tween here has
        // a delay, so includeDelay changes nothing.
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (!Controllable(t)) return;
            t.Bump();
            t.ResetToStart();
            t.playing = false;
        }
        // Straight to the end (an endless tween: the end of its current loop), firing OnComplete
        // but not the Sequence's own callbacks on the way.
        public static void Complete(this Tween t)
        {
            if (!Controllable(t) || t.complete) return;
            t.Bump();
            t.MoveForward(float.PositiveInfinity, false, t.loops < 0);
        }
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Controllable(t)) return;
            if (complete) t.Complete();
            t.KillInternal();
        }

        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.playing && !t.complete; }
    }
}

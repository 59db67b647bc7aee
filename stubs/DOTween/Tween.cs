// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening): the time line of one tween.
// A tween's time runs through its loops; each loop runs from 0 to the loop's duration (Yoyo loops
// play every other loop backwards). A Sequence owns its children and moves them by its own time
// line, firing its callbacks as its playhead passes them.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Multiplies the time this tween advances by each frame (0 freezes it).
        public float timeScale = 1;
        internal object target;

        internal bool active = true;        // not killed
        internal bool playing = true;       // not paused (tweens play on their own by default)
        internal Sequence parent;           // set when nested in a Sequence
        internal int loops = 1;             // -1: endless
        internal LoopType loopType = LoopType.Restart;

        internal bool startupDone;
        internal int loopIndex;             // the loop being played (0-based)
        internal float position;            // time within that loop
        internal bool complete;
        internal bool fresh = true;         // at the start of a loop not yet rendered (callbacks at 0 pending)
        internal int version;               // bumped by every outside change, to stop a move in progress

        internal TweenCallback onComplete;

        // The length of one loop.
        internal abstract float LoopDuration();
        // Called once, when the tween first starts: captures start values.
        internal abstract void Startup();
        // Shows the tween at the given time of its loop, having come from another time of it.
        // fresh: the loop has just (re)started at 'from'. cb: fire the callbacks passed on the way.
        internal abstract void Render(float from, float to, bool fresh, bool cb);
        // Puts every started part back at its start, without callbacks.
        internal abstract void RenderStart();
        internal abstract bool TargetDestroyed();

        internal bool IsRoot { get { return parent == null; } }
        internal Tween Root() { Tween t = this; while (t.parent != null) t = t.parent; return t; }
        internal int EffectiveLoops { get { return parent != null && loops < 0 ? 1 : loops; } }

        // All loops (infinity for endless loops).
        internal float FullDuration()
        {
            int l = EffectiveLoops;
            return l < 0 ? float.PositiveInfinity : LoopDuration() * Math.Max(1, l);
        }

        // Where the tween is on its full time line.
        internal float FullPosition() { return loopIndex * LoopDuration() + position; }

        float Visual(float p)
        {
            return loopType == LoopType.Yoyo && (loopIndex & 1) == 1 ? LoopDuration() - p : p;
        }

        internal static void Fire(TweenCallback c)
        {
            if (c != null) PlayerLoop.Guard(() => c());
        }

        internal virtual void Bump() { version++; }

        void DoRender(float from, float to, bool fresh, bool cb)
        {
            if (TargetDestroyed()) { Root().KillInternal(); return; }
            Render(Visual(from), Visual(to), fresh, cb);
        }

        // Moves forward by d seconds. stopAtLoopEnd: complete at the end of the current loop.
        internal void MoveForward(float d, bool cb, bool stopAtLoopEnd = false)
        {
            int v = version;
            if (complete || !active) return;
            if (float.IsPositiveInfinity(d) && EffectiveLoops < 0) stopAtLoopEnd = true;
            if (!startupDone)
            {
                startupDone = true;
                if (TargetDestroyed()) { Root().KillInternal(); return; }
                Startup();
            }
            float D = LoopDuration();
            int passes = 0;
            while (true)
            {
                if (D > 0 && position + d < D && !stopAtLoopEnd)
                {
                    float from = position;
                    position += d;
                    bool f = fresh;
                    fresh = false;
                    DoRender(from, position, f, cb);
                    return;
                }
                float from2 = position;
                d = float.IsPositiveInfinity(d) ? d : Math.Max(0, d - (D - position));
                position = D;
                bool f2 = fresh;
                fresh = false;
                DoRender(from2, D, f2, cb);
                if (v != version) return;
                int l = EffectiveLoops;
                bool last = stopAtLoopEnd || (l >= 0 && loopIndex + 1 >= l);
                if (last)
                {
                    complete = true;
                    if (IsRoot) playing = false;
                    Fire(onComplete);
                    if (v != version) return;
                    if (IsRoot) KillInternal();
                    return;
                }
                loopIndex++;
                position = 0;
                if (loopType != LoopType.Yoyo)
                {
                    fresh = true;
                    RestartLoop();
                    if (v != version) return;
                }
                if (D <= 0 && l < 0) return;            // an endless zero-length loop runs once a frame
                if (++passes > 10000 && l < 0 && D > 0) d %= D;
                if (d <= 0 && !fresh && D > 0) return;
            }
        }

        // Called when a Restart or Incremental loop begins again.
        internal virtual void RestartLoop() { }

        // Moves backward by d seconds (toward the start).
        internal void MoveBackward(float d, bool cb)
        {
            int v = version;
            if (!startupDone || !active) return;
            complete = false;
            float D = LoopDuration();
            while (true)
            {
                if (position - d > 0)
                {
                    float from = position;
                    position -= d;
                    DoRender(from, position, false, cb);
                    return;
                }
                float from2 = position;
                d = float.IsPositiveInfinity(d) ? d : d - position;
                position = 0;
                DoRender(from2, 0, false, cb);
                if (v != version) return;
                if (loopIndex == 0) return;
                loopIndex--;
                position = D;
                // A Restart loop jumps back to the end of the previous loop.
                if (loopType != LoopType.Yoyo) { DoRender(0, D, false, false); if (v != version) return; }
            }
        }

        // Goes to a time of the full time line (used for nested tweens).
        internal void GotoFull(float t, bool cb)
        {
            float full = FullDuration();
            float cur = FullPosition();
            if (t >= full) { if (!complete) MoveForward(float.PositiveInfinity, cb); return; }
            if (t <= 0 && cur > 0) { MoveBackward(float.PositiveInfinity, cb); return; }
            if (t > cur) MoveForward(t - cur, cb);
            else if (t < cur) MoveBackward(cur - t, cb);
            else if (!startupDone || fresh) MoveForward(0, cb);
        }

        // Back to the very start, without callbacks.
        internal void ResetToStart()
        {
            if (startupDone && (loopIndex != 0 || position != 0 || complete || !fresh))
            {
                loopIndex = 0;
                position = 0;
                if (!TargetDestroyed()) RenderStart();
            }
            loopIndex = 0;
            position = 0;
            complete = false;
            fresh = true;
        }

        internal void KillInternal()
        {
            if (!active) return;
            active = false;
            playing = false;
            Bump();
            OnKilled();
        }

        internal virtual void OnKilled() { }

        // One frame of the tween's own play.
        internal void Update(float dt)
        {
            MoveForward(dt, true);
        }

        internal static bool IsDestroyed(object target)
        {
            return target is UnityEngine.Object o && o == null;
        }
    }

    // A tween that changes one value.
    public abstract class Tweener : Tween
    {
        internal float duration;
        internal override float LoopDuration() { return duration; }
        internal override bool TargetDestroyed() { return IsDestroyed(target); }

        internal float Eased(float time)
        {
            return EaseManager.Evaluate(time, duration);
        }
    }

    // A time line of tweens, intervals and callbacks.
    public sealed class Sequence : Tween
    {
        internal sealed class Item
        {
            internal float time;
            internal double order;
            internal Tween tween;
            internal TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        Item[] sorted;
        internal float duration;
        double firstOrder, lastOrder;

        internal Sequence() { }

        internal override float LoopDuration() { return duration; }
        internal override void Startup() { }

        internal override bool TargetDestroyed() { return IsDestroyed(target); }

        Item[] Sorted()
        {
            if (sorted == null)
            {
                var list = new List<Item>(items);
                list.Sort((a, b) => a.time != b.time ? a.time.CompareTo(b.time) : a.order.CompareTo(b.order));
                sorted = list.ToArray();
            }
            return sorted;
        }

        internal void AddItem(Item item, bool prepend)
        {
            item.order = prepend ? --firstOrder : ++lastOrder;
            items.Add(item);
            sorted = null;
        }

        internal bool Adopt(Tween t)
        {
            if (t == null) { Debug.LogWarning("DOTween: a null tween can't be added to a Sequence"); return false; }
            if (!t.active) { Debug.LogWarning("DOTween: a killed tween can't be added to a Sequence"); return false; }
            if (t.parent != null || t == this) { Debug.LogWarning("DOTween: this tween is already nested in a Sequence"); return false; }
            t.parent = this;
            t.playing = true;
            if (t.loops < 0) t.loops = 1;
            return true;
        }

        internal void InsertTween(float at, Tween t)
        {
            if (!Adopt(t)) return;
            AddItem(new Item { time = at, tween = t }, false);
            duration = Math.Max(duration, at + t.FullDuration());
        }

        internal void InsertCallback(float at, TweenCallback c, bool prepend)
        {
            if (c == null) return;
            AddItem(new Item { time = at, callback = c }, prepend);
            duration = Math.Max(duration, at);
        }

        internal override void Render(float from, float to, bool fresh, bool cb)
        {
            int v = version;
            Item[] list = Sorted();
            if (to > from || (to == from && fresh))
            {
                foreach (Item i in list)
                {
                    if (i.callback != null)
                    {
                        if (cb && ((from < i.time && i.time <= to) || (fresh && i.time == from))) Fire(i.callback);
                    }
                    else
                    {
                        if (to < i.time || !i.tween.active) continue;
                        i.tween.GotoFull(to - i.time, cb);
                    }
                    if (v != version) return;
                }
            }
            else if (to < from)
            {
                for (int k = list.Length - 1; k >= 0; k--)
                {
                    Item i = list[k];
                    if (i.callback != null)
                    {
                        if (cb && to <= i.time && i.time < from) Fire(i.callback);
                    }
                    else
                    {
                        if (!i.tween.startupDone || !i.tween.active) continue;
                        i.tween.GotoFull(Math.Max(0, to - i.time), cb);
                    }
                    if (v != version) return;
                }
            }
        }

        internal override void RenderStart()
        {
            Item[] list = Sorted();
            for (int k = list.Length - 1; k >= 0; k--)
                if (list[k].tween != null && list[k].tween.active) list[k].tween.ResetToStart();
        }

        internal override void RestartLoop() { RenderStart(); }

        internal override void Bump()
        {
            base.Bump();
            foreach (Item i in items) if (i.tween != null) i.tween.Bump();
        }

        internal override void OnKilled()
        {
            foreach (Item i in items)
                if (i.tween != null && i.tween.active)
                {
                    i.tween.active = false;
                    i.tween.playing = false;
                    i.tween.OnKilled();
                }
        }
    }
}

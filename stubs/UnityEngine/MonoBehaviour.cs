// Stand-in for UnityEngine's Behaviour and MonoBehaviour: the messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy) called by reflection as Unity does, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Behaviour and MonoBehaviour. Messages are looked up by reflection as
    /// parameterless methods, cached per type, and run through PlayerLoop.Guard. Changing enabled
    /// on an awake behaviour in an active object fires OnEnable or OnDisable. Coroutines advance in
    /// Coroutine.Step over a stack of nested enumerators until they yield WaitForSeconds, another
    /// Coroutine, an AsyncOperation, WaitForEndOfFrame or a waiting CustomYieldInstruction.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool enabled0 = true;
        public bool enabled
        {
            get { return enabled0; }
            set
            {
                if (enabled0 == value) return;
                enabled0 = value;
                if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy && mb.awoken)
                {
                    if (value) mb.Call("OnEnable"); else mb.Call("OnDisable");
                }
            }
        }
        public bool isActiveAndEnabled { get { return enabled0 && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<PlayerLoop.Invocation> invokes = new List<PlayerLoop.Invocation>();

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal MethodInfo Method(string n)
        {
            var key = (GetType(), n);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = GetType(); t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            return m;
        }

        internal void Call(string n)
        {
            MethodInfo m = Method(n);
            if (m == null) return;
            if (m.ReturnType == typeof(IEnumerator))
                PlayerLoop.Guard(() => StartCoroutine((IEnumerator)m.Invoke(this, null)));
            else
                PlayerLoop.Guard(() => m.Invoke(this, null));
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                PlayerLoop.behaviours.Add(this);
                Call("Awake");
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabled) Call("OnEnable");
        }

        internal void Deactivate()
        {
            coroutines.Clear();
            if (awoken && enabled) Call("OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Method(methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; coroutines.Clear(); }

        public void Invoke(string methodName, float time) { invokes.Add(new PlayerLoop.Invocation(methodName, Time.time + time)); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waiting;
        float resumeAt;
        internal bool atEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // True when the coroutine may move on this frame.
        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (endOfFrame != atEndOfFrame) return false;
            switch (waiting)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= resumeAt;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Step()
        {
            waiting = null;
            atEndOfFrame = false;
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    PlayerLoop.LogException(e);
                    Finish();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is CustomYieldInstruction cy)
                {
                    if (!cy.keepWaiting) continue;
                    stack.Push(new WaitFor(cy));
                    waiting = null;
                    return;
                }
                waiting = y;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                if (y is WaitForEndOfFrame) atEndOfFrame = true;
                return;
            }
            Finish();
        }

        void Finish()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        // Resumes the frame after the instruction stops waiting.
        class WaitFor : IEnumerator
        {
            readonly CustomYieldInstruction instruction;
            public WaitFor(CustomYieldInstruction i) { instruction = i; }
            public object Current { get { return null; } }
            public bool MoveNext() { return instruction.keepWaiting; }
            public void Reset() { }
        }
    }

    public class AsyncOperation
    {
        internal bool done;
        internal float progress0;
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1 : progress0; } }
        /// <summary>
        /// Nothing in this stub reads this flag. In Unity, setting it to false holds a scene load
        /// at progress 0.9, with isDone false, until it is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        internal void Complete() { done = true; progress0 = 1; }
    }
}

// Stand-in for the Unity player's frame loop: the one static frame step that the host and the
// tests call. It runs Start, FixedUpdate (on fixed steps of game time), Update, Invoke, coroutines,
// DOTween, LateUpdate, end-of-frame coroutines and the end-of-frame destroys. An exception in a
// script is logged and the frame goes on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<GameObject> registered = new List<GameObject>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly List<Action> posted = new List<Action>();
        public static int frameCount { get; private set; }
        static float fixedTime;

        internal class Invocation
        {
            internal readonly string method;
            internal readonly float at;
            internal Invocation(string method, float at) { this.method = method; this.at = at; }
        }

        // Runs an action at the start of the next frame (used by the SDK stand-ins to answer later).
        public static void Post(Action action) { lock (posted) posted.Add(action); }

        // Advances the game by one frame of the given length in seconds.
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            frameCount++;
            Action[] actions;
            lock (posted) { actions = posted.ToArray(); posted.Clear(); }
            foreach (Action a in actions) Guard(a);
            SceneManagement.SceneManager.Tick();

            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started || !mb.isActiveAndEnabled || mb.destroyed) continue;
                mb.started = true;
                mb.Call("Start");
            }
            // FixedUpdate once for each whole fixed step of game time gone by, before Update.
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
                foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) mb.Call("FixedUpdate");
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) mb.Call("Update");
            foreach (MonoBehaviour mb in Live()) RunInvokes(mb);
            foreach (MonoBehaviour mb in Live()) RunCoroutines(mb, false);
            DG.Tweening.DOTween.Tick(Time.deltaTime, Time.unscaledDeltaTime);
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) mb.Call("LateUpdate");
            foreach (MonoBehaviour mb in Live()) RunCoroutines(mb, true);

            foreach (var p in pendingDestroy.ToArray())
            {
                if (p.at > Time.time) continue;
                pendingDestroy.Remove(p);
                DestroyNow(p.obj);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static MonoBehaviour[] Live() { return behaviours.ToArray(); }

        static void RunInvokes(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.invokes.Count == 0) return;
            foreach (Invocation inv in mb.invokes.ToArray())
            {
                if (inv.at > Time.time || !mb.invokes.Contains(inv)) continue;
                mb.invokes.Remove(inv);
                MethodInfo m = mb.Method(inv.method);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
                Guard(() => m.Invoke(mb, null));
            }
        }

        static void RunCoroutines(MonoBehaviour mb, bool endOfFrame)
        {
            if (mb.destroyed || mb.coroutines.Count == 0) return;
            foreach (Coroutine c in mb.coroutines.ToArray()) if (c.Ready(endOfFrame)) c.Step();
        }

        public static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogException(e);
        }

        internal static void Register(GameObject go) { registered.Add(go); }

        internal static IEnumerable<GameObject> Roots()
        {
            registered.RemoveAll(g => g.destroyed);
            foreach (GameObject g in registered.ToArray()) if (g.transform.parent == null && !g.isAsset) yield return g;
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (GameObject root in Roots()) foreach (GameObject g in Walk(root)) yield return g;
        }
        static IEnumerable<GameObject> Walk(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToArray()) foreach (GameObject d in Walk(c.gameObject)) yield return d;
        }

        internal static IEnumerable<Object> AllOfType(Type type, bool includeInactive)
        {
            foreach (GameObject g in AllGameObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) { pendingDestroy.Add((obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // Destroying a Transform is silently ignored here. Unity refuses it too but logs an
            // error telling to destroy the GameObject instead.
            if (obj is Transform) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.OnHierarchyDeactivation();
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                return;
            }
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.isActiveAndEnabled) mb.Call("OnDisable");
                DestroyComponent(c);
                c.gameObject?.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) mb.Call("OnDestroy");
                mb.coroutines.Clear();
                mb.invokes.Clear();
            }
            c.destroyed = true;
        }

        // Destroys every root object not kept by DontDestroyOnLoad (a scene change).
        internal static void UnloadScene()
        {
            foreach (GameObject root in new List<GameObject>(Roots())) if (!root.keepOnLoad) DestroyNow(root);
        }

        // Forgets every object and pending call (a fresh player, used between tests).
        public static void Reset()
        {
            foreach (GameObject root in new List<GameObject>(Roots())) DestroyNow(root);
            registered.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            lock (posted) posted.Clear();
            DG.Tweening.DOTween.KillAll();
            Time.Reset();
            fixedTime = 0;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        /// <summary>
        /// Inside FixedUpdate this still gives the frame's scaled step, whereas Unity returns
        /// fixedDeltaTime there.
        /// </summary>
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // This grows by the frame lengths passed to Step, not by real elapsed time as in
            // Unity.
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { timeScale = 1; }
    }
}

// Stand-in for UnityEngine's object model: Object, GameObject, Component, Transform, RectTransform.
// Hierarchy, activation, components, Instantiate (copies the tree and serialized fields) and
// placeholders for missing art: on a placeholder, Transform.Find makes the missing child and
// GetComponent<T> adds a missing T.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string m) { } }

    public class Object
    {
        static int nextId = 1;
        readonly int instanceId = nextId++;
        string objectName = "";
        internal bool destroyed;

        public string name { get { return objectName; } set { objectName = value ?? ""; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, position, rotation); }
        public static Object Instantiate(Object original) { return Clone(original, null, null, null); }

        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component comes back as the same
            // instance here. Unity's Instantiate would return a new copy, of a ScriptableObject
            // for example.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.CopyLocal(source.transform);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position != null) copy.transform.position = position.Value;
            if (rotation != null) copy.transform.rotation = rotation.Value;
            foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            copy.isAsset = false;
            copy.MarkLive();
            copy.OnHierarchyActivation();
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.placeholder);
            copy.activeSelf0 = source.activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.isAsset = true;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.CopyLocal(child);
                cc.transform.parentT = copy.transform;
                copy.transform.children.Add(cc.transform);
                cc.isAsset = false;
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            if (from is Behaviour fb) ((Behaviour)to).enabled0 = fb.enabled0;
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour)) continue;
                    // For script types only public fields are copied. A private field marked
                    // SerializeField therefore keeps its initial value in the clone, while Unity
                    // copies it.
                    if (!engine && !f.IsPublic) continue;
                    object v = f.GetValue(from);
                    if (v is Object) f.SetValue(to, Remap(v, map));
                    else if (v is Array a)
                    {
                        Array na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                        f.SetValue(to, na);
                    }
                    else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in l) nl.Add(Remap(e, map));
                        f.SetValue(to, nl);
                    }
                    else if (v == null || f.FieldType.IsValueType || v is string || (!engine && !(v is Delegate))) f.SetValue(to, v);
                }
            }
        }

        // A reference into the copied tree points at its copy; anything else stays.
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            return v is Object o && o != null && map.TryGetValue(o, out Object m) ? m : v;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in PlayerLoop.AllOfType(type, false)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in PlayerLoop.AllOfType(typeof(T), false)) list.Add((T)o);
            return list.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf0 = true;
        internal bool placeholder;
        internal bool isAsset;
        internal bool keepOnLoad;
        internal bool live;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { MarkLive(); }
        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (Type t in types) AddComponent(t);
        }
        internal GameObject(string name, bool placeholder)
        {
            this.name = name;
            this.placeholder = placeholder;
            // Every GameObject here gets a RectTransform as its first component. Unity gives a
            // plain Transform to objects that are not UI elements.
            Attach(new RectTransform());
        }

        // A blank stand-in for missing art or a missing prefab.
        public static GameObject Placeholder(string name)
        {
            GameObject go = new GameObject(name, true);
            go.MarkLive();
            return go;
        }
        // A blank prefab asset (its scripts wake only in the copies Instantiate makes).
        public static GameObject Asset(string name)
        {
            GameObject go = new GameObject(name, true);
            go.isAsset = true;
            return go;
        }

        internal void MarkLive()
        {
            if (isAsset || live) return;
            live = true;
            PlayerLoop.Register(this);
        }
        internal bool IsAssetTree { get { return transform.root.gameObject.isAsset; } }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelf0; } }
        public bool activeInHierarchy
        {
            get { return activeSelf0 && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // Whether SetActive was called on it (the host lists what the scripts show and hide).
        public bool switched { get; private set; }

        public void SetActive(bool value)
        {
            switched = true;
            if (activeSelf0 == value) return;
            if (value)
            {
                bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
                activeSelf0 = true;
                if (parentActive) OnHierarchyActivation();
            }
            else
            {
                bool wasActive = activeInHierarchy;
                if (wasActive) OnHierarchyDeactivation();
                activeSelf0 = false;
            }
        }

        internal void OnHierarchyActivation()
        {
            if (!activeInHierarchy || IsAssetTree) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) mb.Activate();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.OnHierarchyActivation();
        }

        internal void OnHierarchyDeactivation()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) mb.Deactivate();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.OnHierarchyDeactivation();
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.name = name;
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !IsAssetTree) mb.Activate();
            return c;
        }

        internal Component Find(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            Component c = Find(type);
            // On a placeholder, a missing non-abstract component type is added and returned
            // instead of the null that Unity gives.
            if (c == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !destroyed)
                c = AddComponent(type);
            return c;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            if (all.Length > 0) return all[0];
            // When nothing in the tree matches, an active placeholder tries to add a T to itself
            // rather than give null as Unity does.
            return placeholder && activeInHierarchy ? GetComponent<T>() : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components) if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.components) if (!c.destroyed && c is T r) return r;
            return default(T);
        }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                found = true;
                PlayerLoop.Guard(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }));
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in PlayerLoop.Roots())
            {
                if (!root.activeInHierarchy) continue;
                Transform t = name.Contains("/") ? root.transform.FindPath(name.TrimStart('/'), true) : root.transform.FindDeep(name);
                if (t != null) return t.gameObject;
            }
            string last = name.Substring(name.LastIndexOf('/') + 1);
            // When no active object matches, a new placeholder named after the last path segment
            // is returned, whereas Unity's GameObject.Find returns null.
            return Placeholder(last);
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in PlayerLoop.AllGameObjects()) if (go.activeInHierarchy && go.tag == tag) list.Add(go);
            return list.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public new string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal void CopyLocal(Transform t)
        {
            localPos = t.localPos; localRot = t.localRot; localScl = t.localScl;
            if (this is RectTransform a && t is RectTransform b) a.sizeDelta = b.sizeDelta;
        }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public void SetAsLastSibling()
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (p != null && p.gameObject.IsAssetTree) return;
            gameObject.MarkLive();
            bool nowActive = gameObject.activeInHierarchy;
            if (nowActive && !wasActive) gameObject.OnHierarchyActivation();
            else if (!nowActive && wasActive) gameObject.OnHierarchyDeactivation();
        }
        static float Div(float a, float b) { return Math.Abs(b) < 1e-9f ? a : a / b; }

        public Transform Find(string n)
        {
            Transform t = FindPath(n, false);
            // On a placeholder, each missing path segment is created as a new placeholder child,
            // so the lookup gives a Transform where Unity's Find returns null.
            if (t == null && gameObject.placeholder && !gameObject.destroyed)
            {
                t = this;
                foreach (string part in n.Split('/'))
                {
                    Transform next = t.FindPath(part, false);
                    if (next == null)
                    {
                        GameObject go = new GameObject(part, true);
                        go.transform.parentT = t;
                        t.children.Add(go.transform);
                        next = go.transform;
                    }
                    t = next;
                }
            }
            return t;
        }
        internal Transform FindPath(string path, bool matchSelf)
        {
            Transform t = this;
            string[] parts = path.Split('/');
            int start = 0;
            if (matchSelf) { if (name != parts[0]) return null; start = 1; }
            for (int i = start; i < parts.Length && t != null; i++)
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == parts[i] && !c.gameObject.destroyed) { next = c; break; }
                t = next;
            }
            return t;
        }
        internal Transform FindDeep(string n)
        {
            if (name == n) return this;
            foreach (Transform c in children)
            {
                if (!c.gameObject.activeSelf) continue;
                Transform r = c.FindDeep(n);
                if (r != null) return r;
            }
            return null;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }

        public void Translate(Vector3 d) { position += rotation * d; }
        public void Rotate(Vector3 euler) { localRot = localRot * Quaternion.Euler(euler); }
        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            if (d.sqrMagnitude > 1e-9f) rotation = Quaternion.LookRotation(d);
        }
        /// <summary>
        /// The up argument is ignored in this stub, unlike Unity, which uses it to roll the
        /// transform about the look direction.
        /// </summary>
        public void LookAt(Vector3 target, Vector3 up) { LookAt(target); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector2 sizeDelta = new Vector2(100, 100);
        // The pivot is at the centre.
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public class UnityException : Exception
    {
        public UnityException(string m) : base(m) { }
    }
}

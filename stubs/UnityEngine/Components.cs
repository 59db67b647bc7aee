// Stand-in for UnityEngine's built-in components and assets: Camera, Light, AudioSource, Animation,
// ParticleSystem, colliders, renderers, sprites and curves. They keep their state (playing, clip,
// enabled) and do nothing else; nothing is rendered or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth;
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public static Camera main
        {
            get
            {
                foreach (GameObject g in PlayerLoop.AllGameObjects())
                    if (g.activeInHierarchy && g.tag == "MainCamera" && g.Find(typeof(Camera)) is Camera c) return c;
                return null;
            }
        }
        // A plain pinhole camera looking down its forward axis, on a Screen-sized viewport.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3(Screen.width / 2f + l.x * f / z, Screen.height / 2f + l.y * f / z, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 l = new Vector3((s.x - Screen.width / 2f) * s.z / f, (s.y - Screen.height / 2f) * s.z / f, s.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 far = ScreenToWorldPoint(new Vector3(s.x, s.y, 1));
            return new Ray(transform.position, far - transform.position);
        }
    }

    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
        public LightType type = LightType.Directional;
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        public bool mute;
        public bool playOnAwake = true;
        bool playing;
        float endsAt;
        public bool isPlaying { get { return playing && (loop || Time.time < endsAt); } }
        public void Play()
        {
            playing = clip != null;
            endsAt = Time.time + (clip != null ? clip.length : 0);
        }
        public void Pause() { playing = false; }
        public void UnPause() { playing = clip != null; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1;
        public float time;
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
        public float length { get { return clip.length; } }
        public WrapMode wrapMode;
        public static implicit operator bool(AnimationState s) { return s != null; }
    }

    // Keeps which clip plays; clips are added by AddClip (art is missing, so none come with a model).
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string current;
        float startedAt;
        public string playingClip { get { return current; } }
        public bool isPlaying
        {
            get { return current != null && (State(current).wrapMode == WrapMode.Loop || Time.time < startedAt + State(current).length); }
        }
        AnimationState State(string n)
        {
            if (!states.TryGetValue(n, out AnimationState s)) s = states[n] = new AnimationState { name = n, clip = new AnimationClip { name = n } };
            return s;
        }
        public AnimationState this[string n] { get { return State(n); } }
        public void AddClip(AnimationClip c, string n) { State(n).clip = c; }
        public AnimationClip GetClip(string n) { return states.TryGetValue(n, out AnimationState s) ? s.clip : null; }
        public bool IsPlaying(string n) { return current == n && isPlaying; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string n) { current = n; startedAt = Time.time; State(n); return true; }
        public void CrossFade(string n) { Play(n); }
        public void CrossFade(string n, float fade) { Play(n); }
        public void Stop() { current = null; }
        public void Stop(string n) { if (current == n) current = null; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        public void Play(string state) { parameters["state"] = state; }
        public void SetTrigger(string n) { parameters[n] = true; }
        public void SetBool(string n, bool v) { parameters[n] = v; }
        public bool GetBool(string n) { return parameters.TryGetValue(n, out object v) && (bool)v; }
        public void SetFloat(string n, float v) { parameters[n] = v; }
        public void SetInteger(string n, int v) { parameters[n] = v; }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public float startLifetime = 1;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { playing = false; }
        public void Pause() { playing = false; }
        public void Clear() { }
        public void Simulate(float t) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    // A box in the object's local space: the world box comes from position, rotation, lossyScale, center and size.
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
    }

    public class CharacterController : Collider
    {
        public bool SimpleMove(Vector3 speed) { transform.position += speed * Time.deltaTime; return true; }
        public void Move(Vector3 motion) { transform.position += motion; }
    }

    public class Texture : Object
    {
        public int width = 1;
        public int height = 1;
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int w, int h) { width = w; height = h; }
    }

    public class Material : Object
    {
        public int renderQueue = 2000;
        public Color color = Color.white;
        public Material() { }
        public Material(Material m) { renderQueue = m.renderQueue; color = m.color; name = m.name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public int sortingOrder;
    }

    // Missing art: a plane's unit square.
    public class Mesh : Object
    {
        public Vector3[] vertices = { new Vector3(-0.5f, 0, -0.5f), new Vector3(0.5f, 0, -0.5f), new Vector3(-0.5f, 0, 0.5f), new Vector3(0.5f, 0, 0.5f) };
    }
    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Linear between keys; with no keys it is the line from (0,0) to (1,1).
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0) return t;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (t - a.time) / Math.Max(1e-6f, b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string n) { return 0; }
        public static int GetMask(params string[] names) { return -1; }
    }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
        public Vector3 GetPoint(float d) { return origin + dir * d; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.Length > 0 ? all[0] : default(RaycastHit);
            return all.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hit, maxDistance);
        }
        // Every active box that the ray meets, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask = -1)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Object o in PlayerLoop.AllOfType(typeof(BoxCollider), false))
            {
                BoxCollider box = (BoxCollider)o;
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                if (Intersect(ray, box, out float d, out Vector3 n) && d <= maxDistance)
                    hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = box });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Intersect(Ray ray, BoxCollider box, out float distance, out Vector3 normal)
        {
            Transform t = box.transform;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 scale = t.lossyScale;
            Vector3 half = new Vector3(Math.Abs(box.size.x * scale.x), Math.Abs(box.size.y * scale.y), Math.Abs(box.size.z * scale.z)) / 2;
            Vector3 centre = t.position + t.rotation * Vector3.Scale(box.center, scale);
            Vector3 o = inv * (ray.origin - centre), d = inv * ray.direction;
            float tMin = 0, tMax = float.PositiveInfinity;
            int axis = -1;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -half[i] || o[i] > half[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tMin) { tMin = t1; axis = i; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) { distance = 0; return false; }
            }
            distance = tMin;
            if (axis >= 0)
            {
                Vector3 n = Vector3.zero;
                n[axis] = d[axis] > 0 ? -1 : 1;
                normal = t.rotation * n;
            }
            return true;
        }
    }
}

namespace UnityEngine.AI
{
    // Moves its transform straight toward its destination at its speed each frame.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool updateRotation = true;
        public float radius = 0.5f;
        Vector3 target;
        bool hasTarget;
        public Vector3 destination { get { return target; } set { SetDestination(value); } }
        public float remainingDistance { get { return hasTarget ? Vector3.Distance(transform.position, target) : 0; } }
        public bool SetDestination(Vector3 p)
        {
            target = p;
            hasTarget = true;
            if (!mover) { mover = true; NavMeshMover.Add(this); }
            return true;
        }
        bool mover;
        internal void Move()
        {
            if (!hasTarget || isStopped || !isActiveAndEnabled) return;
            Vector3 next = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (updateRotation && (next - transform.position).sqrMagnitude > 1e-9f)
            {
                Vector3 dir = next - transform.position;
                dir.y = 0;
                if (dir.sqrMagnitude > 1e-9f) transform.rotation = Quaternion.LookRotation(dir);
            }
            transform.position = next;
        }
    }

    // Moves every agent once a frame.
    class NavMeshMover : MonoBehaviour
    {
        static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();
        static NavMeshMover instance;
        internal static void Add(NavMeshAgent a)
        {
            agents.Add(a);
            if (instance == null)
            {
                GameObject go = new GameObject("NavMeshMover");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<NavMeshMover>();
            }
        }
        void Update()
        {
            agents.RemoveAll(a => a == null);
            foreach (NavMeshAgent a in agents.ToArray()) a.Move();
        }
    }
}

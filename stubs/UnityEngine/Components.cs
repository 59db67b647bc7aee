// Stand-in for UnityEngine's built-in components and assets: Camera, Light, AudioSource, Animation,
// ParticleSystem, colliders, renderers, sprites and curves. They keep what the scripts read back (a
// sound playing, a material) and do nothing else; nothing is rendered or heard. Physics.Raycast meets
// box colliders; a NavMeshAgent walks straight to its destination.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth;
        /// <summary>
        /// Fixed at 60 degrees, whereas Unity's fieldOfView is a settable property that defaults to
        /// 60.
        /// </summary>
        const float fieldOfView = 60;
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
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        bool playing;
        float endsAt;
        public bool isPlaying { get { return playing && (loop || Time.time < endsAt); } }
        public void Play()
        {
            playing = clip != null;
            // A placeholder clip lasts a second.
            endsAt = Time.time + (clip != null ? 1 : 0);
        }
        /// <summary>
        /// Pause acts like Stop here, while Unity's Pause keeps the playback position for UnPause.
        /// </summary>
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip c) { }
    }

    public class AnimationClip : Object { }

    // A placeholder clip lasts a second, and nothing moves its time on.
    public class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1;
        public float normalizedTime { get { return 0; } }
        public float length { get { return 1; } }
        public static implicit operator bool(AnimationState s) { return s != null; }
    }

    // A clip's state is made when a clip is first named (art is missing, so none come with a model).
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState State(string n)
        {
            if (!states.TryGetValue(n, out AnimationState s)) s = states[n] = new AnimationState { clip = new AnimationClip { name = n } };
            return s;
        }
        public AnimationState this[string n] { get { return State(n); } }
        public AnimationClip GetClip(string n) { return states.TryGetValue(n, out AnimationState s) ? s.clip : null; }
        /// <summary>
        /// Always returns true, since any name gets a state; Unity returns false when the clip is
        /// missing.
        /// </summary>
        public bool Play(string n) { State(n); return true; }
        public void CrossFade(string n) { Play(n); }
        public void Stop() { }
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 1;
        public void Play() { }
        public void Stop() { }
        public void Simulate(float t) { }
    }

    public class Collider : Component { }

    // A box in the object's local space, centred on it: the world box comes from position, rotation, lossyScale and size.
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Moves along all three axes with no gravity or collision, and always returns true; Unity
        /// ignores the y speed, applies gravity and returns whether the controller is grounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed) { transform.position += speed * Time.deltaTime; return true; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Material : Object
    {
        public int renderQueue = 2000;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        /// <summary>
        /// Only one material is kept: the getter gives a one-element array and the setter keeps
        /// just the first, whereas Unity handles every material slot.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
    }

    // Missing art: a plane's unit square.
    public class Mesh : Object
    {
        public Vector3[] vertices = { new Vector3(-0.5f, 0, -0.5f), new Vector3(0.5f, 0, -0.5f), new Vector3(-0.5f, 0, 0.5f), new Vector3(0.5f, 0, 0.5f) };
    }
    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    // With no keys (the data is missing) it is the line from (0,0) to (1,1).
    public class AnimationCurve
    {
        public float Evaluate(float t) { return t; }
    }

    // The scripts only store a mask; nothing reads it back.
    public struct LayerMask
    {
        /// <summary>
        /// The int is dropped, unlike Unity, where the mask keeps it as its value.
        /// </summary>
        public static implicit operator LayerMask(int v) { return new LayerMask(); }
    }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 direction { get { return dir; } }
        public Vector3 GetPoint(float d) { return origin + dir * d; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance);
            hit = all.Length > 0 ? all[0] : default(RaycastHit);
            return all.Length > 0;
        }
        // Every active box that the ray meets, nearest first.
        static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            // Only box colliders are hit; Unity also tests the other collider kinds.
            foreach (Object o in PlayerLoop.AllOfType(typeof(BoxCollider), false))
            {
                BoxCollider box = (BoxCollider)o;
                if (Intersect(ray, box, out float d) && d <= maxDistance)
                    hits.Add(new RaycastHit { point = ray.GetPoint(d), distance = d, collider = box });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Intersect(Ray ray, BoxCollider box, out float distance)
        {
            Transform t = box.transform;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 scale = t.lossyScale;
            Vector3 half = new Vector3(Math.Abs(box.size.x * scale.x), Math.Abs(box.size.y * scale.y), Math.Abs(box.size.z * scale.z)) / 2;
            Vector3 o = inv * (ray.origin - t.position), d = inv * ray.direction;
            float tMin = 0, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -half[i] || o[i] > half[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tMin) tMin = t1;
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) { distance = 0; return false; }
            }
            // A ray that starts inside a box hits it at distance 0, whereas Unity does not detect
            // a collider that contains the ray's origin.
            distance = tMin;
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
        public bool isStopped;
        Vector3 target;
        bool hasTarget;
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
            if ((next - transform.position).sqrMagnitude > 1e-9f)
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

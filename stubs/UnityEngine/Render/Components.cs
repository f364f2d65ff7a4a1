// Stand-in for the Unity engine: renderers, camera, light, animation, particles, audio, colliders and
// physics, navigation, and the immediate drawing APIs. Nothing renders, sounds, collides or moves by
// itself: each is a plain no-op that keeps the values set on it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;
        /// <summary>
        /// isVisible here is true whenever the renderer is enabled and its object is active, while
        /// Unity's is true only when some camera actually renders it.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        /// <summary>
        /// bounds here is a box at the transform's position sized by its lossy scale, not the
        /// world-space bounds of the drawn mesh or sprite, as it is in Unity.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, lossySize());
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;

        Vector3 lossySize() => transform.lossyScale;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set => m_Materials = value != null ? new[] { value } : new Material[0];
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
        }

        // the engine makes the renderer's own copy on first access to .material(s)
        bool m_Instanced;

        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        public Material[] materials
        {
            get { Instance(); return sharedMaterials; }
            set { sharedMaterials = value; m_Instanced = true; }
        }

        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, Math.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public void SetVertexCount(int count) => positionCount = count;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;
        /// <summary>
        /// pixelWidth and pixelHeight are private here, though public in Unity.
        /// </summary>
        int pixelWidth => (int)(Screen.width * rect.width);
        int pixelHeight => (int)(Screen.height * rect.height);

        void OnEnable() => s_All.Add(this);
        void OnDisable() => s_All.Remove(this);

        // the enabled camera tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (Camera c in s_All)
                    if (c != null && c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public static Camera current { get; internal set; }

        Matrix4x4 Projection()
        {
            var m = new Matrix4x4();
            float n = nearClipPlane, f = farClipPlane;
            if (orthographic)
            {
                float h = orthographicSize, w = h * aspect;
                m.m00 = 1f / w; m.m11 = 1f / h; m.m22 = -2f / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1f;
            }
            else
            {
                float t = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
                m.m00 = t / aspect; m.m11 = t; m.m22 = -(f + n) / (f - n); m.m23 = -2f * f * n / (f - n); m.m32 = -1f;
            }
            return m;
        }

        // camera space looks down -z, the transform looks down +z
        Matrix4x4 View() => Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 cam = View().MultiplyPoint3x4(position);
            Matrix4x4 p = Projection();
            float x = p.m00 * cam.x + p.m01 * cam.y + p.m02 * cam.z + p.m03;
            float y = p.m10 * cam.x + p.m11 * cam.y + p.m12 * cam.z + p.m13;
            float w = p.m30 * cam.x + p.m31 * cam.y + p.m32 * cam.z + p.m33;
            if (w == 0f) w = 1e-6f;
            return new Vector3((x / w + 1f) * 0.5f, (y / w + 1f) * 0.5f, -cam.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Matrix4x4 inv = (Projection() * View()).inverse;
            // a point at distance v.z in front of the camera
            float n = nearClipPlane;
            Vector3 ndc = new Vector3(v.x * 2f - 1f, v.y * 2f - 1f, 0f);
            Vector3 near = inv.MultiplyPoint(new Vector3(ndc.x, ndc.y, -1f));
            Vector3 far = inv.MultiplyPoint(new Vector3(ndc.x, ndc.y, 1f));
            Vector3 dir = (far - near).normalized;
            Vector3 fwd = transform.forward;
            float along = Vector3.Dot(dir, fwd);
            Vector3 origin = orthographic ? near - fwd * n : transform.position;
            return origin + dir * (along != 0f ? v.z / along : v.z);
        }

        /// <summary>
        /// ScreenToWorldPoint is private in this stub, unlike Unity's public method; it is reached
        /// only through ScreenPointToRay.
        /// </summary>
        Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Math.Max(1, pixelWidth), p.y / Math.Max(1, pixelHeight), p.z));

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 a = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            Vector3 b = ScreenToWorldPoint(new Vector3(p.x, p.y, farClipPlane));
            return new Ray(a, b - a);
        }

        /// <summary>
        /// Render draws nothing, so a camera's targetTexture is never written.
        /// </summary>
        public void Render() { }
    }

    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2
    }

    public enum LightRenderMode
    {
        Auto = 0,
        ForcePixel = 1,
        ForceVertex = 2
    }

    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2
    }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public int cullingMask { get; set; } = -1;
        public LightRenderMode renderMode { get; set; }
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public float shadowBias { get; set; } = 0.05f;
        public float shadowNormalBias { get; set; } = 0.4f;
        public float shadowNearPlane { get; set; } = 0.2f;
        public float bounceIntensity { get; set; } = 1f;
        public Texture cookie { get; set; }
    }

    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length => clip?.length ?? 0f;
        public WrapMode wrapMode { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
    }

    // keeps the clips and which one plays; a played clip counts as playing until its length has passed
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        AnimationState m_Playing;
        float m_StartedAt;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public AnimationCullingType cullingType { get; set; }
        readonly Queue<string> m_Queued = new Queue<string>();

        // plays after the current clip ends
        public AnimationState PlayQueued(string animation)
        {
            if (!isPlaying) { Play(animation); return m_Playing; }
            m_Queued.Enqueue(animation);
            return this[animation];
        }

        void Update()
        {
            if (m_Queued.Count > 0 && !isPlaying) Play(m_Queued.Dequeue());
        }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] => m_States.Find(s => s.name == name);

        public void AddClip(AnimationClip c, string newName)
        {
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState { name = newName, clip = c, wrapMode = c.wrapMode });
        }

        public AnimationClip GetClip(string name) => this[name]?.clip;

        public bool Play() => clip != null ? Play(clip.name) : m_States.Count > 0 && Play(m_States[0].name);

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null && clip != null && clip.name == animation) { AddClip(clip, animation); s = this[animation]; }
            if (s == null) return false;
            if (m_Playing != null) m_Playing.enabled = false;
            m_Playing = s; s.enabled = true; s.time = 0f; s.weight = 1f;
            m_StartedAt = Time.time;
            return true;
        }

        /// <summary>
        /// Both CrossFade overloads switch at once with no blend, and fadeLength is ignored.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);

        public void Stop()
        {
            if (m_Playing != null) m_Playing.enabled = false;
            m_Playing = null;
        }

        public void Stop(string name)
        {
            if (m_Playing != null && m_Playing.name == name) Stop();
        }

        /// <summary>
        /// Sample applies no pose here.
        /// </summary>
        public void Sample() { }

        public bool isPlaying
        {
            get
            {
                if (m_Playing == null) return false;
                WrapMode w = m_Playing.wrapMode != WrapMode.Default ? m_Playing.wrapMode : wrapMode;
                if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
                // Play sets AnimationState.time to zero and nothing advances it here, unlike
                // Unity. The end of a clip is judged from Time.time since Play, scaled by speed: a
                // clip of length 2 played at time 10 with speed 2 stops counting as playing at
                // time 11.
                return (Time.time - m_StartedAt) * m_Playing.speed < m_Playing.length;
            }
        }

        public bool IsPlaying(string name) => isPlaying && m_Playing.name == name;

        public IEnumerator GetEnumerator() => m_States.ToArray().GetEnumerator();
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public int intParameter { get; set; }
        public float time { get; set; }
    }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // piecewise linear between keys
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys { get; set; }
        public WrapMode postWrapMode { get; set; }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float t = b.time > a.time ? (time - a.time) / (b.time - a.time) : 1f;
                    return a.value + (b.value - a.value) * t;
                }
            // postWrapMode is ignored: past the last key the last value is held, whatever wrap
            // mode is set, and Keyframe has no tangents for Unity's curved blending.
            return keys[keys.Length - 1].value;
        }
    }

    public enum ParticleSystemScalingMode
    {
        Hierarchy = 0,
        Local = 1,
        Shape = 2
    }

    public enum ParticleRenderMode
    {
        Billboard = 0,
        Stretch = 3,
        SortedBillboard = 2,
        HorizontalBillboard = 4,
        VerticalBillboard = 5
    }

    public sealed class ParticleSystem : Component
    {
        public struct ShapeModule
        {
            internal ParticleSystem m_System;
            public bool enabled
            {
                get => m_System != null && m_System.m_ShapeEnabled;
                set { if (m_System != null) m_System.m_ShapeEnabled = value; }
            }
        }

        internal bool m_ShapeEnabled = true;
        bool m_Playing;
        float m_Time;

        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float gravityModifier { get; set; }
        public ParticleSystemScalingMode scalingMode { get; set; } = ParticleSystemScalingMode.Local;
        public bool enableEmission { get; set; } = true;
        public ShapeModule shape => new ShapeModule { m_System = this };
        public bool isPlaying => m_Playing;
        public float time => m_Time;

        /// <summary>
        /// Play, Stop and Clear called without an argument touch only this system here, whereas
        /// Unity's versions include the children by default. No particles are emitted or simulated.
        /// </summary>
        public void Play() => m_Playing = true;
        public void Play(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.m_Playing = true; }
        public void Stop() => m_Playing = false;
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.m_Playing = false; }
        public void Clear() => m_Time = 0f;
        public void Clear(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.m_Time = 0f; }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem p in Family(withChildren))
                p.m_Time = restart ? t : p.m_Time + t;
        }

        IEnumerable<ParticleSystem> Family(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }

    public sealed class AudioSource : Behaviour
    {
        float m_PlayedAt = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float time { get; set; }

        // playing until the clip's length has passed (always, when looping)
        public bool isPlaying => m_PlayedAt >= 0f && (loop || clip == null || Time.unscaledTime - m_PlayedAt < clip.length);

        /// <summary>
        /// Play ignores pitch and time, so isPlaying ends after clip.length seconds of unscaled
        /// time whatever the pitch is.
        /// </summary>
        public void Play() => m_PlayedAt = Time.unscaledTime;
        public void Stop() => m_PlayedAt = -1f;
        /// <summary>
        /// Pause is the same as Stop here: UnPause starts counting the clip's length over from the
        /// moment it is called, while Unity resumes from where it paused.
        /// </summary>
        public void Pause() => m_PlayedAt = -1f;
        public void UnPause() { if (m_PlayedAt < 0f) m_PlayedAt = Time.unscaledTime; }
        /// <summary>
        /// Neither PlayClipAtPoint overload plays anything.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>
        /// bounds ignores the center, size and radius of the subclasses and gives a box at the
        /// transform's position sized by its lossy scale, so Raycast tests that same box for every
        /// collider shape.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);

        // the ray against the collider's bounds (slab test)
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!enabled) return false;
            Bounds b = bounds;
            float tMin = 0f, tMax = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tMin = Math.Max(tMin, t1); tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            hitInfo = new RaycastHit { point = ray.GetPoint(tMin), distance = tMin, collider = this };
            return true;
        }
    }

    public sealed class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    // no colliders are simulated: rays hit nothing
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            int i = Array.IndexOf(s_Names, layerName);
            if (i >= 0) return i;
            lock (s_User)
            {
                // Unity's NameToLayer gives -1 for a name with no layer. Here each new name gets
                // the next number from 8 up and keeps it for later calls, so "Enemy" followed by
                // "Props" gives 8 and then 9.
                if (!s_User.TryGetValue(layerName, out int l)) s_User[layerName] = l = 8 + s_User.Count;
                return l;
            }
        }

        static readonly Dictionary<string, int> s_User = new Dictionary<string, int>();
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static bool fog { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        /// <summary>
        /// Gizmos, GL and Graphics draw nothing here, and Blit leaves dest unchanged.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public static class GL
    {
        public const int LINES = 1;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix() { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public enum FullScreenMovieScalingMode
    {
        None = 0,
        AspectFit = 1,
        AspectFill = 2,
        Fill = 3
    }

    public static class Handheld
    {
        /// <summary>
        /// No movie is played; each overload returns true at once.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) => true;
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => true;
        public static bool PlayFullScreenMovie(string path) => true;
        public static void Vibrate() { }
    }

    public static class Caching
    {
        public static bool enabled { get; set; } = true;
        public static int expirationDelay { get; set; } = 150 * 24 * 3600;
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
    }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        LowQualityObstacleAvoidance = 1,
        MedQualityObstacleAvoidance = 2,
        GoodQualityObstacleAvoidance = 3,
        HighQualityObstacleAvoidance = 4
    }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    // there is no baked mesh: every path is the straight line between the points
    public static class NavMesh
    {
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    // moves its transform toward the destination in a straight line at its speed each frame
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        bool m_HasPath;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float acceleration { get; set; } = 8f;
        public int areaMask { get; set; } = -1;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;
        public bool hasPath => m_HasPath;
        public Vector3 velocity { get; private set; }

        public Vector3 destination
        {
            get => m_Destination;
            set { m_Destination = value; m_HasPath = true; }
        }

        void Update()
        {
            if (!m_HasPath || isStopped) { velocity = Vector3.zero; return; }
            Vector3 p = transform.position;
            Vector3 d = m_Destination - p;
            if (d.magnitude <= Math.Max(stoppingDistance, 1e-3f)) { velocity = Vector3.zero; m_HasPath = false; return; }
            // acceleration, angularSpeed, radius and obstacleAvoidanceType are unused here. The
            // agent moves at full speed from the first frame and turns to face the destination at
            // once: at speed 3.5 and a deltaTime of 0.02 it moves 0.07 units a frame.
            Vector3 next = Vector3.MoveTowards(p, m_Destination, speed * Time.deltaTime);
            velocity = Time.deltaTime > 0f ? (next - p) / Time.deltaTime : Vector3.zero;
            if (updateRotation && d.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(new Vector3(d.x, 0f, d.z).sqrMagnitude > 1e-6f ? new Vector3(d.x, 0f, d.z) : d);
            if (updatePosition) transform.position = next;
        }
    }
}

namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    // Android's Java bridge: there is no Java here; every Call/CallStatic goes to the host's
    // EngineLoop.AndroidCall (unset: logged, no answer). An object-typed call with no answer gives an
    // empty object named className.method, so calls on it go on.
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// The constructor drops args, so constructor arguments never reach EngineLoop.AndroidCall.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        internal string className { get; }
        public void Call(string methodName, params object[] args) => Native(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Native(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);

        object Native(string methodName, object[] args)
        {
            if (EngineLoop.AndroidCall != null) return EngineLoop.AndroidCall(className, methodName, args);
            Debug.Log("Android call " + className + "." + methodName + " (no Android: ignored)");
            return null;
        }

        T Answer<T>(string methodName, object[] args)
        {
            object answer = Native(methodName, args);
            if (answer is T t) return t;
            if (answer == null && typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(className + "." + methodName);
            return default(T);
        }

        /// <summary>
        /// Dispose frees nothing, since no Java object stands behind this one.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

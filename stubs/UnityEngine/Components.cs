// Stand-ins for Unity's built-in components: cameras (with their projection maths), renderers,
// colliders, the animator, audio sources and particle systems. They keep their state; nothing is
// drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed partial class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public RenderTexture targetTexture { get; set; }

        public int pixelWidth { get { return Mathf.RoundToInt(Screen.width * rect.width); } }

        public int pixelHeight { get { return Mathf.RoundToInt(Screen.height * rect.height); } }

        private float fixedAspect;

        /// <summary>The screen's aspect, unless one was set.</summary>
        public float aspect
        {
            get { return fixedAspect > 0f ? fixedAspect : pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
            set { fixedAspect = value; }
        }

        private Matrix4x4? customProjection;

        /// <summary>The projection from the camera's settings, unless one was set.</summary>
        public Matrix4x4 projectionMatrix
        {
            get { return customProjection ?? Matrix4x4.Projection(this); }
            set { customProjection = value; }
        }

        public void ResetProjectionMatrix() { customProjection = null; }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public static Camera[] allCameras
        {
            get { return Object.FindObjectsOfType<Camera>().OrderBy(c => c.depth).ToArray(); }
        }

        private float HalfHeightAt(float distance)
        {
            return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float half = HalfHeightAt(p.z);
            // These conversions take the size from fieldOfView or orthographicSize and ignore a
            // projectionMatrix that was set, unlike Unity, which uses the camera's matrix.
            float vx = ((p.x - Screen.width * rect.x) / Math.Max(pixelWidth, 1) - 0.5f) * 2f;
            float vy = ((p.y - Screen.height * rect.y) / Math.Max(pixelHeight, 1) - 0.5f) * 2f;
            Transform t = transform;
            return t.position + t.right * (vx * half * aspect) + t.up * (vy * half) + t.forward * p.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float half = HalfHeightAt(local.z);
            if (Math.Abs(half) < 1e-8f) half = 1e-8f;
            float vx = local.x / (half * aspect);
            float vy = local.y / half;
            return new Vector3(Screen.width * rect.x + (vx * 0.5f + 0.5f) * pixelWidth,
                Screen.height * rect.y + (vy * 0.5f + 0.5f) * pixelHeight, local.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic)
            {
                return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
            }
            Vector3 through = ScreenToWorldPoint(new Vector3(p.x, p.y, 1f));
            return new Ray(transform.position, through - transform.position);
        }
    }

    public partial class Renderer : Component
    {
        private Material ownMaterial;

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        /// <summary>The world box around the object's mesh (a point at its position without one).</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = gameObject.GetComponentNoAdd(typeof(MeshFilter)) as MeshFilter;
                Bounds local = filter == null ? new Bounds(Vector3.zero, Vector3.zero) : filter.mesh.bounds;
                // The box is moved and scaled but not turned with the object, unlike Unity, whose
                // box grows to enclose the rotated mesh.
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale));
            }
        }

        public Material sharedMaterial { get; set; }

        public Material material
        {
            get
            {
                if (ownMaterial == null)
                {
                    ownMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    ownMaterial.name = name;
                }
                return ownMaterial;
            }
            set { ownMaterial = value; }
        }

        /// <summary>
        /// Holds only the one material, unlike Unity, which gives one per material slot.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } }

        public Material[] sharedMaterials { get { return sharedMaterial == null ? new Material[0] : new[] { sharedMaterial }; } }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class SkinnedMeshRenderer : Renderer
    {
    }

    public partial class LineRenderer : Renderer
    {
        private readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        /// <summary>
        /// The widths are dropped, unlike Unity, which sets the line's width.
        /// </summary>
        public void SetWidth(float start, float end) { }
    }

    public sealed partial class MeshFilter : Component
    {
        private Mesh ownMesh;

        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            // Gives the shared mesh itself when one is set, so edits reach every user of it,
            // unlike Unity, which first makes a copy for this filter.
            get { return ownMesh ?? (ownMesh = sharedMesh ?? new Mesh()); }
            set { ownMesh = value; }
        }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds WorldBounds
        {
            // Like Renderer.bounds, this box ignores the object's rotation.
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public sealed partial class MeshCollider : Collider
    {
        internal override Bounds WorldBounds
        {
            get
            {
                var r = gameObject.GetComponentNoAdd(typeof(MeshRenderer)) as MeshRenderer;
                return r == null ? base.WorldBounds : r.bounds;
            }
        }
    }

    /// <summary>A 2D polygon in the object's plane; Physics2D tests points against it.</summary>
    public sealed partial class PolygonCollider2D : Collider
    {
        private Vector2[] path = new Vector2[0];

        public Vector2 offset { get; set; }

        /// <summary>
        /// The index is ignored and each call replaces the only path, unlike Unity, which keeps a
        /// separate path per index.
        /// </summary>
        public void SetPath(int index, Vector2[] points) { path = points ?? new Vector2[0]; }

        /// <summary>Whether a world point, seen along the z axis, lies inside the polygon.</summary>
        internal bool OverlapPoint(Vector2 world)
        {
            bool inside = false;
            for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
            {
                Vector3 a = transform.TransformPoint(path[i] + offset), b = transform.TransformPoint(path[j] + offset);
                if ((a.y > world.y) != (b.y > world.y) && world.x < (b.x - a.x) * (world.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    public partial struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Transform transform { get { return collider == null ? null : collider.transform; } }

        public Vector3 point { get; internal set; }

        public float distance { get; internal set; }
    }

    public partial struct RaycastHit2D
    {
        public Collider collider { get; internal set; }

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public partial struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask m) { return m.mask; }

        /// <summary>
        /// NameToLayer adds a layer for an unknown name, unlike Unity, which returns -1 for a layer
        /// that is not defined.
        /// </summary>
        public static implicit operator LayerMask(int m) { return new LayerMask { mask = m }; }

        private static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", string.Empty, "Water", "UI" };

        /// <summary>Layers past Unity's built-in ones are numbered in the order the game first names them.</summary>
        public static int NameToLayer(string layerName)
        {
            lock (layers)
            {
                int i = layers.IndexOf(layerName);
                if (i >= 0) return i;
                layers.Add(layerName);
                return layers.Count - 1;
            }
        }
    }

    /// <summary>Rays against the enabled colliders of active objects, by their bounds.</summary>
    public static partial class Physics
    {
        /// <summary>
        /// The default mask of -1 includes the Ignore Raycast layer, unlike Unity, whose default
        /// mask leaves it out. Hits are also tested against bounding boxes, not the colliders'
        /// shapes.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, -1); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                float d;
                if (!c.enabled || c is PolygonCollider2D || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.WorldBounds.IntersectRay(ray, out d) && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>2D rays: the enabled 2D colliders of active objects that contain the ray's origin.</summary>
    public static partial class Physics2D
    {
        /// <summary>
        /// The direction and distance are ignored and only the origin is tested, unlike Unity,
        /// which casts along the direction.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            foreach (PolygonCollider2D c in Object.FindObjectsOfType<PolygonCollider2D>())
            {
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(origin))
                {
                    return new RaycastHit2D { collider = c };
                }
            }
            return new RaycastHit2D();
        }
    }

    public partial struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public partial class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    /// <summary>Plays states by name; the battle's clips run as Animator.Battle.cs says.</summary>
    public sealed partial class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        public string CurrentState { get; private set; } = string.Empty;

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        /// <summary>
        /// The layer and normalizedTime are ignored, so the state always starts from its beginning.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); }

        /// <summary>
        /// The state changes at once, with no blend over transitionDuration, unlike Unity.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Enter(stateName); }

        public void CrossFade(string stateName, float transitionDuration, int layer) { Enter(stateName); }

        public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Enter(stateName); }

        /// <summary>Starts a state from its beginning (the clip's time and events: Animator.Battle.cs).</summary>
        private void Enter(string stateName)
        {
            CurrentState = stateName;
            Started();
        }

        partial void Started();

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = CurrentState } } };
        }

        /// <summary>
        /// These hashes are not the values Unity gives for the same names.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }
    }

    public sealed partial class AudioSource : Behaviour
    {
        private float playedAt = -1f;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool playOnAwake { get; set; } = true;

        /// <summary>True from Play until the clip's length has passed (always, when looping).</summary>
        public bool isPlaying
        {
            get { return playedAt >= 0f && clip != null && (loop || Time.time - playedAt < clip.length); }
        }

        public void Play() { playedAt = Time.time; }

        public void Stop() { playedAt = -1f; }

        /// <summary>
        /// Does nothing and leaves isPlaying unchanged, unlike Unity, which plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public sealed partial class ParticleSystem : Component
    {
        public float duration { get; set; } = 1f;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        public void Pause() { isPlaying = false; }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    /// <summary>The device's movie player: the stand-in has no screen, so a movie ends at once.</summary>
    public static partial class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie " + path);
            return true;
        }
    }

    /// <summary>Editor gizmos: nothing is drawn outside the editor.</summary>
    public static partial class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }

        public static void DrawRay(Ray r) { }
    }

    public static partial class RenderSettings
    {
        public static float ambientIntensity { get; set; } = 1f;
    }
}
namespace UnityEngine
{
    public sealed partial class Terrain : Behaviour
    {
        public enum MaterialType { BuiltInStandard, BuiltInLegacyDiffuse, BuiltInLegacySpecular, Custom }

        public MaterialType materialType { get; set; }

        public Material materialTemplate { get; set; }

        public TerrainData terrainData { get; set; } = new TerrainData();
    }

    public sealed partial class TerrainData : Object
    {
        public DetailPrototype[] detailPrototypes { get; set; } = new DetailPrototype[0];
    }

    public sealed partial class DetailPrototype
    {
        public Color healthyColor { get; set; } = Color.white;

        public Color dryColor { get; set; } = Color.white;
    }

    public sealed partial class LightmapData
    {
    }

    public static partial class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }

    /// <summary>The sound output: its volume and pause switch (nothing is heard).</summary>
    public static partial class AudioListener
    {
        public static float volume { get; set; } = 1f;

        public static bool pause { get; set; }
    }

    /// <summary>The on-screen keyboard, which a console has not.</summary>
    public static partial class TouchScreenKeyboard
    {
        public static bool isSupported { get { return false; } }

        public static bool visible { get { return false; } }
    }
}

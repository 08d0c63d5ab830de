// Stand-in for the Unity engine (UnityEngine.dll), which does not run here: rendering, physics and
// audio components. They draw, simulate and play nothing; they keep the values the scripts set
// and read back. A camera projects points and rays as a perspective camera would, and
// Physics.Raycast hits the colliders' spheres and boxes, so that pointing at an object can hit it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum LightType { Spot, Directional, Point }
    public enum TextAlignment { Left, Center, Right }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { shader = source.shader; name = source.name; foreach (var p in source.props) props[p.Key] = p.Value; }
        internal Material() { }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => props.TryGetValue(n, out object v) ? (Color)v : Color.white;
        public void SetFloat(string n, float f) => props[n] = f;
        public float GetFloat(string n) => props.TryGetValue(n, out object v) ? (float)v : 0;
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => props.TryGetValue(n, out object v) ? (Texture)v : null;
        /// <summary>
        /// Always true in this stub; Unity returns false when the material's shader has no property
        /// of that name.
        /// </summary>
        public bool HasProperty(string n) => true;
        public bool SetPass(int pass) => true;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>Keeps its pixels; a placeholder (missing art) is blank: 1×1 white.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D() : this(1, 1) { pixels[0] = Color.white; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[Math.Max(1, width * height)]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// Coordinates are always clamped here, whatever wrapMode says; Unity repeats out-of-range
        /// coordinates when wrapMode is Repeat.
        /// </summary>
        int Index(int x, int y) => Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1);
        public Color GetPixel(int x, int y) => width * height == 0 ? Color.white : pixels[Index(x, y)];
        /// <summary>
        /// Reads the single nearest pixel with no filtering; Unity blends the four surrounding
        /// pixels bilinearly.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * width), (int)(v * height));
        public void SetPixel(int x, int y, Color c) => pixels[Index(x, y)] = c;
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        /// <summary>
        /// Does nothing in this stub; Unity uploads the changed pixels to the GPU here.
        /// </summary>
        public void Apply() { }
        public bool Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object { public Texture2D texture { get; set; } }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; private set; } = new Bounds(Vector3.zero, Vector3.one);
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
        /// <summary>
        /// Each normal is the vertex position normalized, as if the mesh were centred on the
        /// origin; Unity computes normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { normals = vertices.Select(v => v.normalized).ToArray(); }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var min = new Vector3(vertices.Min(v => v.x), vertices.Min(v => v.y), vertices.Min(v => v.z));
            var max = new Vector3(vertices.Max(v => v.x), vertices.Max(v => v.y), vertices.Max(v => v.z));
            bounds = new Bounds((min + max) / 2, max - min);
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Renderer : Component
    {
        Material mat = new Material(Shader.Find("Standard"));
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Returns the shared instance; in Unity, reading material copies it for this renderer
        /// alone.
        /// </summary>
        public Material material { get => mat; set => mat = value; }
        public Material sharedMaterial { get => mat; set => mat = value; }
        /// <summary>
        /// Only the first material is kept; Unity keeps every slot.
        /// </summary>
        public Material[] materials { get => new[] { mat }; set => mat = value.FirstOrDefault(); }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public bool receiveShadows { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public int sortingOrder { get; set; }
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        /// <summary>
        /// Built from the transform's position and scale, not from any mesh; Unity gives the world
        /// bounds of the rendered geometry.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] points = new Vector3[2];
        public bool useWorldSpace { get; set; } = true;
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetVertexCount(int n) => positionCount = n;
        public void SetPosition(int i, Vector3 p) => points[i] = p;
        public Vector3 GetPosition(int i) => points[i];
        public void SetPositions(Vector3[] p) => points = (Vector3[])p.Clone();
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public void Clear() { }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public bool richText { get; set; } = true;
    }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public float range { get; set; } = 10;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
    }
    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = Color.gray;
        public Rect pixelInset { get; set; }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public Color32 startColor { get; set; }
            public Color32 color { get => startColor; set => startColor = value; }
            public float startSize { get; set; }
            public float size { get => startSize; set => startSize = value; }
            public float remainingLifetime { get; set; }
            public float lifetime { get => remainingLifetime; set => remainingLifetime = value; }
            public float startLifetime { get; set; }
        }
        Particle[] particles = new Particle[0];
        public int particleCount => particles.Length;
        public bool isPlaying { get; private set; }
        public void SetParticles(Particle[] p, int size) => particles = p.Take(size).ToArray();
        public int GetParticles(Particle[] p) { Array.Copy(particles, p, Math.Min(p.Length, particles.Length)); return Math.Min(p.Length, particles.Length); }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() => particles = new Particle[0];
        /// <summary>
        /// Adds zeroed particles; Unity emits them with the system's start settings.
        /// </summary>
        public void Emit(int count) => particles = particles.Concat(new Particle[count]).ToArray();
    }

    /// <summary>Low-level drawing: accepted and discarded.</summary>
    public static class GL
    {
        public const int LINES = 1, TRIANGLES = 4, QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void MultMatrix(Matrix4x4 m) { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Color(Color c) { }
    }

    public static class ScreenCapture
    {
        /// <summary>Nothing is rendered here, so the shot is a blank (black) PNG of the screen's size.</summary>
        public static void CaptureScreenshot(string filename)
        {
            int w = Screen.width, h = Screen.height;
            var raw = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.DeflateStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + w * 3];
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            uint adler = (uint)((long)h * (1 + 3 * w) % 65521) << 16 | 1; // the adler-32 of that many zero bytes
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(png, "IHDR", BigEndian((uint)w).Concat(BigEndian((uint)h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", new byte[] { 0x78, 0x01 }.Concat(raw.ToArray()).Concat(BigEndian(adler)).ToArray());
            Chunk(png, "IEND", new byte[0]);
            System.IO.File.WriteAllBytes(filename, png.ToArray());
        }

        static byte[] BigEndian(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            byte[] head = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xffffffff;
            foreach (byte b in head)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(BigEndian((uint)data.Length), 0, 4);
            s.Write(head, 0, head.Length);
            s.Write(BigEndian(~crc), 0, 4);
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Falls back to any active camera when none is tagged MainCamera; Unity returns null in
        /// that case.
        /// </summary>
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? allCameras.FirstOrDefault();
        /// <summary>
        /// Always the main camera here; Unity gives the camera that is rendering at that moment,
        /// and null otherwise.
        /// </summary>
        public static Camera current => main;
        static readonly List<Camera> made = new List<Camera>();
        public Camera() { made.Add(this); }
        public static Camera[] allCameras
        {
            get { made.RemoveAll(c => c.destroyed); return made.Where(c => c.isActiveAndEnabled).ToArray(); }
        }
        public static int allCamerasCount => allCameras.Length;
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int targetDisplay { get; set; }
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public float aspect => pixelRect.width / pixelRect.height;
        float TanHalf => Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Ray ScreenPointToRay(Vector3 p)
        {
            Rect r = pixelRect;
            float nx = (p.x - r.x) / r.width * 2 - 1, ny = (p.y - r.y) / r.height * 2 - 1;
            if (orthographic)
                return new Ray(transform.TransformPoint(Vector3.zero) + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0), transform.forward);
            return new Ray(transform.position, transform.rotation * new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Rect r = pixelRect;
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float sx = orthographic ? l.x / (orthographicSize * aspect) : l.x / (l.z * TanHalf * aspect);
            float sy = orthographic ? l.y / orthographicSize : l.y / (l.z * TanHalf);
            return new Vector3(r.x + (sx + 1) / 2 * r.width, r.y + (sy + 1) / 2 * r.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Ray ray = ScreenPointToRay(p);
            return transform.position + (ray.direction / Vector3.Dot(ray.direction, transform.forward)) * p.z;
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(ViewportToScreenPoint(p));
        public Ray ViewportPointToRay(Vector3 p) => ScreenPointToRay(ViewportToScreenPoint(p));
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag and logs a line; nothing is heard, and isPlaying never turns false
        /// when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; Debug.Log("[audio] " + gameObject.name + " plays " + clip?.name); }
        public void Stop() { if (isPlaying) Debug.Log("[audio] " + gameObject.name + " stops"); isPlaying = false; }
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => Debug.Log("[audio] " + gameObject.name + " plays " + c?.name);
    }
    public class AudioLowPassFilter : Behaviour { public float cutoffFrequency { get; set; } = 5000; }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1; }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1;
        /// <summary>
        /// Changes velocity at once as if one fixed step had passed, and ignores isKinematic; Unity
        /// applies the force at the next physics step.
        /// </summary>
        public void AddForce(Vector3 f) => velocity += f / mass * Time.fixedDeltaTime;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        /// <summary>
        /// CapsuleCollider and MeshCollider use this default, a unit box in local space; Unity
        /// tests their real capsule or mesh shape.
        /// </summary>
        internal virtual bool Intersect(Ray ray, out float distance) { return BoxHit(ray, Vector3.zero, Vector3.one, out distance); }

        protected bool BoxHit(Ray ray, Vector3 center, Vector3 size, out float distance)
        {
            // Slab test in the collider's local space.
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float h = size[i] / 2;
                if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > h) { distance = 0; return false; } continue; }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            distance = tmin >= 0 ? tmin : tmax;
            return tmax >= Math.Max(tmin, 0);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * r); } }
        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
        internal override bool Intersect(Ray ray, out float distance)
        {
            Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
            float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
            distance = 0;
            if (disc < 0) return false;
            float s = Mathf.Sqrt(disc);
            distance = -b - s >= 0 ? -b - s : -b + s;
            return distance >= 0;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        internal override bool Intersect(Ray ray, out float distance) => BoxHit(ray, center, size, out distance);
    }

    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Engine.AllComponents().OfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Intersect(ray, out float d) && d <= maxDistance)
                {
                    Vector3 p = ray.GetPoint(d);
                    // The normal points from the collider's origin to the hit point; Unity gives
                    // the surface normal at the hit.
                    hits.Add(new RaycastHit { point = p, distance = d, collider = c, normal = (p - c.transform.position).normalized });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity) => RaycastAll(ray, maxDistance).Length > 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) =>
            RaycastAll(new Ray(origin, direction), maxDistance).Length > 0;
    }
}

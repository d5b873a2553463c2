// Stand-ins for UnityEngine's render-side types: they keep state only, nothing is drawn.
// Renderer.localBounds (set by whoever knows the art's size; empty for blank art) gives the
// world-space Renderer.bounds through the object's transform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Bounds localBounds;
        Material[] m_materials = new Material[0];

        /// <summary>The world-space box around localBounds as the transform places it.</summary>
        public Bounds bounds
        {
            get
            {
                var t = transform;
                Vector3 lo = localBounds.min, hi = localBounds.max;
                var b = new Bounds(t.TransformPoint(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
                return b;
            }
        }

        public Material material
        {
            // Unity's Renderer.material clones the shared material the first time it is read and
            // returns that copy. Here the stored material itself is returned, and a blank one is
            // made only when none is set.
            get { if (m_materials.Length == 0 || m_materials[0] == null) materials = new[] { new Material() }; return m_materials[0]; }
            set { m_materials = new[] { value }; }
        }
        public Material[] materials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }
    }

    public class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class Mesh : Object { }
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    public enum RenderTextureFormat { Default }
    public sealed class RenderTexture : Texture
    {
        /// <summary>
        /// Depth and format are dropped in this stub, while Unity builds the texture with them.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
    }
    public sealed class Font : Object
    {
        public Material material { get; } = new Material();
    }

    public sealed class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        /// <summary>
        /// The value is discarded in this stub, unlike Unity, where the material keeps it for its
        /// shader.
        /// </summary>
        public void SetFloat(string name, float value) { }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out var v) ? v : null; }
    }

    public enum FontStyle { Normal }
    public enum TextAlignment { Left, Center, Right }
    public enum TextAnchor { LowerLeft = 6 }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>An orthographic camera over the whole screen (or its target texture).</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture { get; set; }
        public int eventMask { get; set; }
        public Rendering.OpaqueSortMode opaqueSortMode { get; set; }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        /// <summary>
        /// Draws nothing and leaves targetTexture as it was, unlike Unity, which renders the view
        /// into it.
        /// </summary>
        public void Render() { }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            // The camera's rotation is ignored, so this matches Unity only for an unrotated
            // orthographic camera.
            return new Vector3(p.x + (v.x * 2f - 1f) * orthographicSize * aspect, p.y + (v.y * 2f - 1f) * orthographicSize, p.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var p = transform.position;
            float vx = ((w.x - p.x) / (orthographicSize * aspect) + 1f) * 0.5f;
            float vy = ((w.y - p.y) / orthographicSize + 1f) * 0.5f;
            return new Vector3(vx * pixelWidth, vy * pixelHeight, w.z - p.z);
        }
    }

    public enum RenderMode { WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
    }

    public class Collider2D : Behaviour { }

    /// <summary>Alive for a second after it starts playing (when its object becomes active); nothing is simulated.</summary>
    public sealed class ParticleSystem : Component
    {
        const float duration = 1f;
        [System.NonSerialized] float playedAt = Time.time;
        bool emitting = true;

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }

        /// <summary>
        /// Only the time since playedAt counts here, while Unity's IsAlive reports whether the
        /// system still emits or has live particles.
        /// </summary>
        public bool IsAlive() { return Time.time < playedAt + duration; }
        /// <summary>
        /// The body is empty, so IsAlive is unchanged, unlike Unity, where Clear removes every live
        /// particle.
        /// </summary>
        public void Clear() { }
        internal void Restart() { playedAt = Time.time; }
    }
}

namespace UnityEngine.Rendering
{
    public enum OpaqueSortMode { FrontToBack = 1 }
}

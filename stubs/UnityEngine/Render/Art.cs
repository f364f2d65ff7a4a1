// Stand-in for the Unity engine: art assets (Texture, Texture2D, RenderTexture, Sprite, Material, Shader,
// Font, Mesh, AudioClip, AnimationClip). There is no art: each is a blank placeholder that keeps what is set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 4;
        public virtual int height { get; set; } = 4;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            this.width = width; this.height = height;
            m_Pixels = new Color[Math.Max(0, width * height)];
        }

        /// <summary>
        /// The format and mipChain arguments are ignored here: this stub has no format property,
        /// and every pixel is kept as a Color.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>
        /// SetPixel is private in this stub, unlike Unity's public SetPixel, and it silently drops
        /// coordinates that fall outside the texture.
        /// </summary>
        void SetPixel(int x, int y, Color c) { if (InRange(x, y)) m_Pixels[y * width + x] = c; }
        /// <summary>
        /// Apply does nothing here, where Unity uploads the pixels to the GPU; EncodeToPNG reads
        /// the pixel array directly, so it needs no Apply first.
        /// </summary>
        public void Apply() { }

        // nothing is rendered: the pixels read from the screen are black
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        // a real PNG (8-bit RGBA, no filtering) of the pixels
        public byte[] EncodeToPNG()
        {
            var raw = new System.IO.MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = m_Pixels[y * width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new System.IO.MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true))
                raw.WriteTo(zs);
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)width); WriteBE(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBE(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBE(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var c = new byte[4];
            WriteBE(c, 0, ~crc);
            s.Write(c, 0, 4);
        }
        bool InRange(int x, int y) => x >= 0 && y >= 0 && x < width && y < height;

        // image bytes are not decoded; the texture keeps its size
        internal bool LoadImage(byte[] data) => data != null && data.Length > 0;
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public RenderTextureFormat format { get; set; }
        public static RenderTexture active { get; set; }
        /// <summary>
        /// Create allocates nothing and always reports success, and Release frees nothing, where
        /// Unity creates and frees the texture on the GPU.
        /// </summary>
        public bool Create() => true;
        public void Release() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };

        internal static Sprite Placeholder(string name)
        {
            var t = new Texture2D(4, 4) { name = name };
            return new Sprite { texture = t, rect = new Rect(0f, 0f, 4f, 4f), pivot = new Vector2(2f, 2f), name = name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; color = source.color; mainTexture = source.mainTexture;
            foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
        }
        internal Material(string shaderName) : this(Shader.Find(shaderName)) { }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

        public void SetTextureOffset(string name, Vector2 value) => m_Props[name + "_ST.offset"] = value;
        Vector2 GetTextureOffset(string name) => m_Props.TryGetValue(name + "_ST.offset", out object v) ? (Vector2)v : Vector2.zero;
        public void SetTextureScale(string name, Vector2 value) => m_Props[name + "_ST.scale"] = value;
        Vector2 GetTextureScale(string name) => m_Props.TryGetValue(name + "_ST.scale", out object v) ? (Vector2)v : Vector2.one;

        public void CopyPropertiesFromMaterial(Material mat)
        {
            color = mat.color; mainTexture = mat.mainTexture;
            foreach (var kv in mat.m_Props) m_Props[kv.Key] = kv.Value;
        }

        public void SetFloat(string name, float value) => m_Props[name] = value;
        public float GetFloat(string name) => m_Props.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetInt(string name, int value) => m_Props[name] = (float)value;
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetColor(string name, Color value) { if (name == "_Color") color = value; else m_Props[name] = value; }
        public Color GetColor(string name) => name == "_Color" ? color : m_Props.TryGetValue(name, out object v) && v is Color c ? c : Color.clear;
        public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; else m_Props[name] = value; }
        public Texture GetTexture(string name) => name == "_MainTex" ? mainTexture : m_Props.TryGetValue(name, out object v) ? v as Texture : null;
        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public void SetPass(int pass) { }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        // every shader name finds a placeholder shader of that name
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (s_Shaders)
            {
                // Unlike Unity's Shader.Find, which gives null for a shader it doesn't have, an
                // unknown name here makes a new shader and caches it for later calls.
                if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    public sealed class Font : Object
    {
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Bounds bounds { get; set; }
        public int vertexCount => vertices.Length;

        /// <summary>
        /// Clear here keeps tangents, boneWeights, bindposes and bounds as they were, while Unity's
        /// Mesh.Clear drops all vertex data along with the triangles.
        /// </summary>
        public void Clear()
        {
            vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; normals = new Vector3[0];
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 lo = vertices[0], hi = vertices[0];
            foreach (Vector3 v in vertices) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public struct BoneWeight
    {
        public int boneIndex0 { get; set; }
        public int boneIndex1 { get; set; }
        public float weight0 { get; set; }
        public float weight1 { get; set; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public AnimationEvent[] events => m_Events.ToArray();
        public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }
}

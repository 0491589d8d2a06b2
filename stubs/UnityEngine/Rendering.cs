// Stand-in of the Unity engine (not Unity itself): rendering, camera, textures, audio and the
// immediate GUI. Nothing is drawn or played: these hold what is set. The camera's rays and points
// follow its transform and field of view, and EncodeToPNG writes a real PNG of the texture's pixels.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Unity gives null for a shader it cannot find. Here every name gives a new Shader with
        /// that name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Material(Shader shader) { name = shader == null ? "" : shader.name; }

        /// <summary>
        /// Unity's copy constructor for Material is public. Here only this assembly can call it.
        /// </summary>
        internal Material(Material source)
        {
            name = source.name + " (Instance)";
            foreach (var pair in source._colors) _colors[pair.Key] = pair.Value;
        }

        public Color color { get { return _colors.TryGetValue("_Color", out var c) ? c : Color.white; } set { _colors["_Color"] = value; } }

        public void SetColor(string name, Color value) { _colors[name] = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        bool _instanced;
        public int sortingOrder;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>The first read makes this renderer's own copy of its material, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!_instanced) m_Material = m_Material == null ? new Material((Shader)null) : new Material(m_Material);
                _instanced = true;
                return m_Material;
            }
            set { m_Material = value; _instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float widthMultiplier = 1;
        internal readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];

        /// <summary>Setting the vertices recalculates the bounds, as in Unity.</summary>
        public Vector3[] vertices { get { return _vertices; } set { _vertices = value; RecalculateBounds(); } }

        public Bounds bounds { get; private set; }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(_vertices[0], Vector3.zero);
            foreach (var v in _vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Light : Behaviour { }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float farClipPlane = 1000;
        const float NearClipPlane = 0.3f;

        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

        /// <summary>The view direction through a viewport point (0..1), in camera space, at depth 1.</summary>
        Vector3 ViewDirection(float x, float y)
        {
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
            return new Vector3((2 * x - 1) * tan * aspect, (2 * y - 1) * tan, 1);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var view = ViewDirection(position.x / Screen.width, position.y / Screen.height);
            var rotation = transform.rotation;
            return new Ray(transform.position + rotation * (view * NearClipPlane), rotation * view);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * (ViewDirection(position.x, position.y) * position.z);
        }
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        readonly byte[] _pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            // The format and mipChain arguments are ignored. Each pixel always takes three bytes,
            // and no mipmaps are kept.
            _pixels = new byte[width * height * 3];
        }

        public int width { get; }
        public int height { get; }

        /// <summary>The screen is blank: the pixels read are black. As in Unity, a rectangle past the
        /// screen or the texture is an error, and only the part inside is read.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (source.x < 0 || source.y < 0 || source.x + source.width > Screen.width || source.y + source.height > Screen.height
                || destX + source.width > width || destY + source.height > height)
                Debug.LogError("Trying to read pixel out of bounds");
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                Array.Clear(_pixels, (y * width + destX) * 3, Math.Max(0, Math.Min(width - destX, (int)source.width)) * 3);
        }

        /// <summary>
        /// Unity uploads the pixels to the GPU here. Nothing is drawn in this stub, so the call
        /// does nothing.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    z.Write(_pixels, y * width * 3, width * 3);
                }
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var field = new byte[4];
            WriteInt(field, 0, data.Length);
            s.Write(field);
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(field, 0, (int)~crc);
            s.Write(field);
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Every argument is ignored, and the sprite returned holds no texture, rect or pivot,
        /// unlike Unity.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite(); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// In Unity isPlaying turns false when the clip ends. Here it stays true until Play is
        /// called again with no clip.
        /// </summary>
        public void Play() { isPlaying = clip != null; }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Unity draws the text. Here the position and style are ignored, and only the text is
        /// added to Host.guiLabels, which Frame clears before each OnGUI pass.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Host.guiLabels.Add(text); }
    }

    /// <summary>Editor drawing: never called in a player.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

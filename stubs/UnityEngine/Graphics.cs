// Stand-in for Unity's rendering types (textures, sprites, materials, renderers, cameras): state only, nothing drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public struct LayerMask
    {
        static readonly List<string> _layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>
        /// A name that is not in the list is added as a new layer and its index is returned, unlike
        /// Unity, which returns -1 for an unknown layer name. So GetMask sets a bit for such names
        /// too. For example, "Enemy" first gets 6 and then keeps giving 6. Only null or an empty
        /// name returns -1 here.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            int i = _layers.IndexOf(layerName);
            if (i >= 0 || string.IsNullOrEmpty(layerName)) return i;
            _layers.Add(layerName);
            return _layers.Count - 1;
        }

        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | (1 << l));
    }

    public class Texture : Object
    {
        [SerializeField] protected int _width;
        [SerializeField] protected int _height;

        public virtual int width { get => _width; set => _width = value; }
        public virtual int height { get => _height; set => _height = value; }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _width = width;
            _height = height;
            format = textureFormat;
            _pixels = new Color32[width * height];
        }

        public TextureFormat format { get; }

        public void Apply() { }

        // Nothing is rendered, so the pixels read back stay blank.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = _height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < _width; x++)
                {
                    Color32 p = _pixels[y * _width + x];
                    raw.WriteByte(p.r);
                    raw.WriteByte(p.g);
                    raw.WriteByte(p.b);
                    raw.WriteByte(p.a);
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, _width);
            WriteInt(header, 4, _height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[12 + data.Length];
            WriteInt(buf, 0, data.Length);
            for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
            Array.Copy(data, 0, buf, 8, data.Length);
            uint crc = 0xFFFFFFFFu;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= buf[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(buf, 8 + data.Length, (int)~crc);
            s.Write(buf, 0, buf.Length);
        }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            _width = width;
            _height = height;
            this.depth = depth;
        }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        /// <summary>
        /// The box is always centred on zero and ignores the pivot, unlike Unity, whose sprite
        /// bounds are offset by the pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit, name = texture ? texture.name : "" };

    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// A new shader with the asked-for name is returned for any name, unlike Unity, which
        /// returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            foreach (var p in source._colors) _colors[p.Key] = p.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public Color GetColor(string name) => _colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetColor(string name, Color value) => _colors[name] = value;
    }

    public class Renderer : Component
    {
        [SerializeField] bool _enabled = true;
        [SerializeField] Material _sharedMaterial;
        bool _ownMaterial;

        public bool enabled { get => _enabled; set => _enabled = value; }
        /// <summary>
        /// Visibility here is only the enabled flag plus an active object. Unity reports whether
        /// any camera actually sees the renderer.
        /// </summary>
        public bool isVisible => _enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        /// <summary>
        /// The box here is the position with the lossy scale as its size, and it ignores rotation
        /// and any mesh. Unity computes renderer bounds from the rendered geometry.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, lossySize);
        protected virtual Vector3 lossySize => transform.lossyScale;

        public Material sharedMaterial { get => _sharedMaterial; set { _sharedMaterial = value; _ownMaterial = false; } }

        // Like Unity, the first read gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (!_ownMaterial && _sharedMaterial != null) _sharedMaterial = new Material(_sharedMaterial);
                _ownMaterial = true;
                return _sharedMaterial;
            }
            set => sharedMaterial = value;
        }

    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite _sprite;
        [SerializeField] Color _color = Color.white;

        public Sprite sprite { get => _sprite; set => _sprite = value; }
        public Color color { get => _color; set => _color = value; }
        protected override Vector3 lossySize => _sprite ? Vector3.Scale(_sprite.bounds.size, transform.lossyScale) : Vector3.zero;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float _fieldOfView = 60f;
        [SerializeField] float _orthographicSize = 5f;
        [SerializeField] bool _orthographic;
        [SerializeField] float _nearClipPlane = 0.3f;
        [SerializeField] int _cullingMask = -1;
        [SerializeField] CameraClearFlags _clearFlags = CameraClearFlags.Skybox;
        float _aspect = -1f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera"));

        public float fieldOfView { get => _fieldOfView; set => _fieldOfView = value; }
        public float orthographicSize { get => _orthographicSize; set => _orthographicSize = value; }
        public bool orthographic { get => _orthographic; set => _orthographic = value; }
        public float nearClipPlane { get => _nearClipPlane; set => _nearClipPlane = value; }
        public int cullingMask { get => _cullingMask; set => _cullingMask = value; }
        public CameraClearFlags clearFlags { get => _clearFlags; set => _clearFlags = value; }
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth => targetTexture ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture ? targetTexture.height : Screen.height;
        public float aspect { get => _aspect > 0f ? _aspect : (float)pixelWidth / pixelHeight; set => _aspect = value; }

        public void ResetAspect() => _aspect = -1f;
        public void Render() { }

        // Half extents of the view at distance z (1 for perspective direction, constant for orthographic).
        Vector2 HalfView(float z) => _orthographic
            ? new Vector2(_orthographicSize * aspect, _orthographicSize)
            : new Vector2(Tan * aspect, Tan) * z;

        float Tan => (float)Math.Tan(_fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 half = HalfView(local.z);
            return new Vector3(Half(local.x, half.x), Half(local.y, half.y), local.z);
        }

        static float Half(float v, float half) => half == 0f ? 0.5f : (v / half + 1f) * 0.5f;

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 half = HalfView(v.z);
            var local = new Vector3((v.x * 2f - 1f) * half.x, (v.y * 2f - 1f) * half.y, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);

        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, _nearClipPlane));
            Vector3 dir = _orthographic ? transform.forward : near - transform.position;
            return new Ray(near, dir);
        }

        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
    }
}

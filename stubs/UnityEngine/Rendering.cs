// Stand-in for the engine's cameras, canvases, renderers and image assets (Camera, Canvas, Renderer,
// SpriteRenderer, TrailRenderer, Material, Sprite, Texture2D, Font, GUIText, RenderSettings):
// a plain replacement so the game's code runs; no rendering/audio. Cameras are orthographic (rotation
// ignored); textures hold a real pixel array.
// `Canvas.ForceUpdateCanvases()` lays the screen-space root canvases over the screen; the
// EventSystem calls it every frame (a frame loop may call it too, after LateUpdate).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        /// <summary>
        /// Gives the first active, enabled camera of any tag, while Unity gives the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled) return c;
                return null;
            }
        }

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public int pixelHeight => (int)pixelRect.height;
        public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float d = p.z - c.z, h = orthographicSize * 2f;
            return new Vector3((p.x - c.x) / (h * aspect) + 0.5f, (p.y - c.y) / h + 0.5f, d);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            float h = orthographicSize * 2f;
            return new Vector3(c.x + (v.x - 0.5f) * h * aspect, c.y + (v.y - 0.5f) * h, c.z + v.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        /// <summary>
        /// The ray always points along world forward because the camera's rotation is ignored; in
        /// Unity it follows the way the camera faces.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), Vector3.forward);
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;

        public int renderOrder
        {
            get
            {
                var all = new List<Canvas>(FindObjectsOfType<Canvas>());
                all.RemoveAll(c => !c.isActiveAndEnabled);
                all.Sort((a, b) => a.sortingOrder.CompareTo(b.sortingOrder));
                return all.IndexOf(this);
            }
        }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;

        // Lays out every screen-space root canvas over the screen as the engine does before drawing:
        // centred and sized to the screen (a camera's canvas at the default plane distance, 100).
        public static void ForceUpdateCanvases()
        {
            foreach (var c in FindObjectsOfType<Canvas>())
                if (c.enabled && c.isRootCanvas) c.DriveRoot();
        }
        void DriveRoot()
        {
            var rt = transform as RectTransform;
            if (rt == null || renderMode == RenderMode.WorldSpace) return;
            Camera cam = renderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;
            float unit = 1f;
            Vector3 pos = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            if (cam != null)
            {
                unit = cam.orthographicSize * 2f / Math.Max(cam.pixelHeight, 1);
                pos = cam.transform.position + Vector3.forward * 100f;
            }
            rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.localScale = Vector3.one * unit;
            rt.position = pos;
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null) return false;
            Vector3 world = cam == null
                ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z)
                : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
            Vector3 local = rect.InverseTransformPoint(world);
            return rect.rect.Contains(new Vector2(local.x, local.y));
        }
    }

    public class Renderer : Component
    {
        bool m_Enabled = true;
        [SerializeField] Material m_Material;
        [NonSerialized] bool m_Own;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material sharedMaterial { get => m_Material; set { m_Material = value; m_Own = false; } }
        // The first read gives this renderer its own copy of the material, as in the engine.
        public Material material
        {
            get
            {
                if (!m_Own) { m_Material = new Material(m_Material); m_Own = true; }
                return m_Material;
            }
            set => sharedMaterial = value;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class TrailRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        public Texture mainTexture;
        public Material(Material source)
        {
            if (source == null) { name = "Default-Material"; return; }
            name = source.name;
            mainTexture = source.mainTexture;
            foreach (var kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string prop, Color c) => m_Colors[prop] = c;
        public Color GetColor(string prop) => m_Colors.TryGetValue(prop, out var c) ? c : Color.white;
    }

    public class Texture : Object
    {
        protected int m_Width, m_Height;
        public int width => m_Width;
        public int height => m_Height;
        public TextureWrapMode wrapMode;
        public FilterMode filterMode = FilterMode.Bilinear;
        protected Texture() { }
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipmap argument is ignored here, while Unity builds mip levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = Math.Max(width, 0);
            m_Height = Math.Max(height, 0);
            this.format = format;
            m_Pixels = new Color[m_Width * m_Height];
        }

        int Coord(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Repeat) { v %= size; return v < 0 ? v + size : v; }
            return v < 0 ? 0 : v >= size ? size - 1 : v;
        }
        public Color GetPixel(int x, int y)
        {
            if (m_Pixels.Length == 0) return Color.clear;
            return m_Pixels[Coord(y, m_Height) * m_Width + Coord(x, m_Width)];
        }
        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = c;
        }
        public Color32[] GetPixels32()
        {
            var r = new Color32[m_Pixels.Length];
            for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i];
            return r;
        }
        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = colors[i];
        }
        /// <summary>
        /// The body is empty in this stub because the pixel array is read directly; in Unity this
        /// uploads pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        Vector2 m_Pivot;
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector2 pivot => new Vector2(m_Pivot.x * rect.width, m_Pivot.y * rect.height);
        Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, m_Pivot = pivot, pixelsPerUnit = pixelsPerUnit > 0 ? pixelsPerUnit : 100f, name = texture != null ? texture.name : "" };
        }
    }

    public sealed class Font : Object { }

    public sealed class GUIText : Behaviour
    {
        public string text = "";
        public TextAnchor anchor;
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
    }
}

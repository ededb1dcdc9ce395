// Stand-in for the engine's drawing and sound: textures, sprites, materials, renderers, cameras,
// animators, audio and particles keep their data and draw or play nothing. GUI records the text
// it is given each frame for the host to show.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { ARGB32 = 5, RGBA32 = 4, RGB24 = 3 }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public Texture2D(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; }
        public Texture2D(int w, int h, TextureFormat f, bool mip) : this(w, h) { }
        internal Texture2D(int w, int h, Color32[] data) { width = w; height = h; pixels = data; }
        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        public Color32[] GetPixels32(int mipLevel) { return GetPixels32(); }
        public Color[] GetPixels()
        {
            Color[] r = new Color[pixels.Length];
            for (int i = 0; i < r.Length; i++) r[i] = pixels[i];
            return r;
        }
        public Color GetPixel(int x, int y) { return InRange(x, y) ? (Color)pixels[y * width + x] : Color.clear; }
        public void SetPixel(int x, int y, Color c) { if (InRange(x, y)) pixels[y * width + x] = c; }
        public void SetPixels32(Color32[] c) { pixels = (Color32[])c.Clone(); }
        public void SetPixels(Color[] c) { for (int i = 0; i < c.Length && i < pixels.Length; i++) pixels[i] = c[i]; }
        public void Apply() { }
        public bool LoadImage(byte[] data) { Texture2D t = AssetLoader.Decode(data, name); if (t == null) return false; width = t.width; height = t.height; pixels = t.pixels; return true; }
        public byte[] EncodeToPNG() { return new byte[0]; }
        bool InRange(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) { return Create(t, r, pivot, 100f); }
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float ppu)
        {
            Sprite s = new Sprite();
            s.texture = t; s.rect = r; s.pivot = pivot; s.pixelsPerUnit = ppu;
            if (t != null) s.name = t.name;
            return s;
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 c, Vector3 s) { center = c; size = s; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public class Shader : Object
    {
        public static Shader Find(string n) { Shader s = new Shader(); s.name = n; return s; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Material(Shader s) { shader = s; }
        public Material(Material m) { shader = m.shader; color = m.color; mainTexture = m.mainTexture; }
        public void SetFloat(string n, float v) { values[n] = v; }
        public float GetFloat(string n) { object v; return values.TryGetValue(n, out v) ? (float)v : 0f; }
        public void SetColor(string n, Color c) { values[n] = c; }
        public Color GetColor(string n) { object v; return values.TryGetValue(n, out v) ? (Color)v : Color.clear; }
        public void SetTexture(string n, Texture t) { values[n] = t; }
        public Texture GetTexture(string n) { object v; return values.TryGetValue(n, out v) ? (Texture)v : null; }
        public void SetVector(string n, Vector4 v) { values[n] = v; }
        public void SetInt(string n, int v) { values[n] = (float)v; }
        public void SetTextureOffset(string n, Vector2 o) { values[n + "_ST"] = o; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int w, int h, int depth) { width = w; height = h; }
        public static RenderTexture GetTemporary(int w, int h) { return new RenderTexture(w, h, 0); }
        public static void ReleaseTemporary(RenderTexture t) { }
    }

    public class Font : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material((Shader)null);
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public int sortingLayerID;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Color backgroundColor;
        public RenderTexture targetTexture;
        public float depth;
        public static Camera main { get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go != null ? go.GetComponent<Camera>() : null; } }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public DepthTextureMode depthTextureMode;
        public void Render() { }
    }

    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

    public static class Graphics
    {
        public static void DrawTexture(Rect r, Texture t, Rect source, int left, int right, int top, int bottom) { }
        public static void DrawTexture(Rect r, Texture t, Rect source, int left, int right, int top, int bottom, Material m) { }
        public static void DrawTexture(Rect r, Texture t) { }
        public static void DrawTexture(Rect r, Texture t, Material m) { }
        public static void Blit(Texture src, RenderTexture dst) { }
        public static void Blit(Texture src, RenderTexture dst, Material m) { }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The state last asked for by Play, kept as data.</summary>
        public string currentState = "";
        [NonSerialized] float stateStart = Time.time;
        public void Play(string state) { Play(state, 0); }
        public void Play(string state, int layer) { currentState = state; stateStart = Time.time; }
        public void Play(string state, int layer, float time) { Play(state, layer); }
        public void Play(int stateHash, int layer) { Play(stateHash.ToString(), layer); }
        // With nothing animated, a state's clip is taken to last one second from when it was played.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(Time.time - stateStart); }
        public void SetTrigger(string n) { parameters[n] = true; }
        public void ResetTrigger(string n) { parameters.Remove(n); }
        public void SetBool(string n, bool v) { parameters[n] = v; }
        public bool GetBool(string n) { object v; return parameters.TryGetValue(n, out v) && (bool)v; }
        public void SetInteger(string n, int v) { parameters[n] = v; }
        public int GetInteger(string n) { object v; return parameters.TryGetValue(n, out v) ? (int)v : 0; }
        public void SetFloat(string n, float v) { parameters[n] = v; }
        public float GetFloat(string n) { object v; return parameters.TryGetValue(n, out v) ? (float)v : 0f; }
    }

    public struct AnimatorStateInfo
    {
        public readonly float normalizedTime;
        public AnimatorStateInfo(float t) { normalizedTime = t; }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool isPlaying;
        public bool Play() { return true; }
        public bool Play(string n) { return true; }
        public void Stop() { }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public float time;
        public bool playOnAwake = true;
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = clip != null; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = clip != null; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float v) { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
        public void Emit(int n) { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum TextClipping { Overflow, Clip }

    public class GUIStyleState
    {
        public Color textColor = Color.white;
        public Texture2D background;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int l, int r, int t, int b) { left = l; right = r; top = t; bottom = b; }
    }

    public class GUIStyle
    {
        public int fontSize;
        public Font font;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public bool richText = true;
        public TextClipping clipping;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public RectOffset padding = new RectOffset();
        public RectOffset margin = new RectOffset();
        public GUIStyle() { }
        public GUIStyle(GUIStyle o)
        {
            fontSize = o.fontSize; font = o.font; fontStyle = o.fontStyle; alignment = o.alignment; wordWrap = o.wordWrap;
            richText = o.richText; clipping = o.clipping;
            normal = new GUIStyleState { textColor = o.normal.textColor, background = o.normal.background };
        }
        public static implicit operator GUIStyle(string n) { return new GUIStyle(); }
        public Vector2 CalcSize(GUIContent c) { return new Vector2(c.text.Length * Math.Max(fontSize, 1) * 0.6f, Math.Max(fontSize, 1)); }
        public float CalcHeight(GUIContent c, float width) { return Math.Max(fontSize, 1); }
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public GUIContent() { }
        public GUIContent(string t) { text = t ?? ""; }
        public GUIContent(Texture i) { image = i; }
    }

    public class GUISkin : Object
    {
        public Font font;
        public GUIStyle label = new GUIStyle();
        public GUIStyle box = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle textArea = new GUIStyle();
        public GUIStyle textField = new GUIStyle();
        public GUIStyle[] customStyles = new GUIStyle[0];
    }

    public static class GUI
    {
        static readonly List<string> frameText = new List<string>();
        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        public static Color contentColor = Color.white;
        public static Color backgroundColor = Color.white;
        public static int depth;
        public static bool enabled = true;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        /// <summary>The text drawn in the last OnGUI pass, in drawing order.</summary>
        public static List<string> FrameText { get { return frameText; } }
        internal static void BeginFrame() { frameText.Clear(); }
        static void Record(string t) { if (!string.IsNullOrEmpty(t)) frameText.Add(t); }

        public static void Label(Rect r, string text) { Record(text); }
        public static void Label(Rect r, string text, GUIStyle s) { Record(text); }
        public static void Label(Rect r, GUIContent c) { Record(c.text); }
        public static void Label(Rect r, GUIContent c, GUIStyle s) { Record(c.text); }
        public static void Label(Rect r, Texture t) { }
        public static void Label(Rect r, Texture t, GUIStyle s) { }
        public static void Box(Rect r, string text) { Record(text); }
        public static void Box(Rect r, string text, GUIStyle s) { Record(text); }
        public static void Box(Rect r, Texture t) { }
        public static bool Button(Rect r, string text) { Record(text); return false; }
        public static bool Button(Rect r, string text, GUIStyle s) { Record(text); return false; }
        public static bool Button(Rect r, Texture t) { return false; }
        public static string TextArea(Rect r, string text) { Record(text); return text; }
        public static string TextArea(Rect r, string text, GUIStyle s) { Record(text); return text; }
        public static string TextArea(Rect r, string text, int max, GUIStyle s) { Record(text); return text; }
        public static string TextField(Rect r, string text) { Record(text); return text; }
        public static string TextField(Rect r, string text, GUIStyle s) { Record(text); return text; }
        public static void DrawTexture(Rect r, Texture t) { }
        public static void DrawTexture(Rect r, Texture t, ScaleMode m) { }
        public static void DrawTexture(Rect r, Texture t, ScaleMode m, bool alpha) { }
        public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect coords) { }
        public static void BeginGroup(Rect r) { }
        public static void EndGroup() { }
    }

    public struct Matrix4x4
    {
        public static Matrix4x4 identity { get { return new Matrix4x4(); } }
        public static Matrix4x4 TRS(Vector3 p, Quaternion q, Vector3 s) { return new Matrix4x4(); }
    }
}

// Stand-in for the engine's drawing and sound: textures, sprites, materials, renderers, cameras,
// animators, audio and particles keep their data and draw or play nothing. GUI records the text
// it is given each frame for the host to show, and takes the host's clicks and typed text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public Texture2D(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; }
        internal Texture2D(int w, int h, Color32[] data) { width = w; height = h; pixels = data; }
        /// <summary>
        /// The mip level is ignored and the full-size pixels are returned. Unity returns the pixels
        /// of the mip level asked for.
        /// </summary>
        public Color32[] GetPixels32(int mipLevel) { return (Color32[])pixels.Clone(); }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float ppu)
        {
            Sprite s = new Sprite();
            s.texture = t;
            if (t != null) s.name = t.name;
            return s;
        }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Material(Shader s) { shader = s; }
        public void SetFloat(string n, float v) { values[n] = v; }
        public float GetFloat(string n) { object v; return values.TryGetValue(n, out v) ? (float)v : 0f; }
        public void SetColor(string n, Color c) { values[n] = c; }
        public void SetTexture(string n, Texture t) { values[n] = t; }
        public Texture GetTexture(string n) { object v; return values.TryGetValue(n, out v) ? (Texture)v : null; }
        public void SetInt(string n, int v) { values[n] = (float)v; }
        public void SetTextureOffset(string n, Vector2 o) { values[n + "_ST"] = o; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int w, int h, int depth) { width = w; height = h; }
    }

    public class Font : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material((Shader)null);
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public int sortingLayerID;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// The point comes back unchanged, with no projection to screen pixels as Unity's camera
        /// does.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public DepthTextureMode depthTextureMode;
    }

    public enum DepthTextureMode { None = 0, Depth = 1 }

    public static class Graphics
    {
        public static void DrawTexture(Rect r, Texture t, Rect source, int left, int right, int top, int bottom) { }
        public static void DrawTexture(Rect r, Texture t, Rect source, int left, int right, int top, int bottom, Material m) { }
        public static void DrawTexture(Rect r, Texture t) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last asked for by Play, kept as data.</summary>
        public string currentState = "";
        [NonSerialized] float stateStart = Time.time;
        public void Play(string state) { Play(state, 0); }
        public void Play(string state, int layer) { currentState = state; stateStart = Time.time; }
        public void Play(int stateHash, int layer) { Play(stateHash.ToString(), layer); }
        // With nothing animated, a state's clip is taken to last one second from when it was played.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(Time.time - stateStart); }
    }

    public struct AnimatorStateInfo
    {
        public readonly float normalizedTime;
        public AnimatorStateInfo(float t) { normalizedTime = t; }
    }

    public class AnimationClip : Object { }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        /// <summary>
        /// Both Play overloads report success even with no clip, while Unity returns false when
        /// there is nothing to play.
        /// </summary>
        public bool Play() { return true; }
        public bool Play(string n) { return true; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public void Play() { }
        public void PlayOneShot(AudioClip c, float v) { }
    }

    public class ParticleSystem : Component { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleCenter }

    public class GUIStyleState
    {
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public int fontSize;
        public Font font;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(GUIStyle o)
        {
            fontSize = o.fontSize; font = o.font; alignment = o.alignment;
            normal = new GUIStyleState { textColor = o.normal.textColor };
        }
    }

    public class GUISkin : Object
    {
        public Font font;
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        static readonly List<string> frameText = new List<string>();
        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        public static Color contentColor = Color.white;
        public static int depth;

        /// <summary>The text drawn in the last OnGUI pass, in drawing order.</summary>
        public static List<string> FrameText { get { return frameText; } }
        internal static void BeginFrame() { frameText.Clear(); drawnAreas = 0; }
        static void Record(string t) { if (!string.IsNullOrEmpty(t)) frameText.Add(t); }

        // The host's mouse: the button clicked and the text areas filled for the next frame only.
        static string clicked;
        static readonly Dictionary<int, string> filled = new Dictionary<int, string>();
        static int drawnAreas;
        public static void Click(string text) { clicked = text; }
        public static void Fill(int area, string text) { filled[area] = text; }
        internal static void EndFrame() { clicked = null; filled.Clear(); }

        public static void Label(Rect r, string text) { Record(text); }
        public static void Label(Rect r, string text, GUIStyle s) { Record(text); }
        public static void Box(Rect r, string text) { Record(text); }
        /// <summary>
        /// A button reports a click when its label equals the text the host clicked, so every
        /// button drawn with that label in the frame returns true. Unity tests the mouse against
        /// the button's rectangle.
        /// </summary>
        public static bool Button(Rect r, string text) { Record(text); return text == clicked; }

        public static string TextArea(Rect r, string text)
        {
            string typed;
            if (filled.TryGetValue(drawnAreas++, out typed)) text = typed;
            Record(text);
            return text;
        }
        public static void DrawTexture(Rect r, Texture t) { }
    }
}

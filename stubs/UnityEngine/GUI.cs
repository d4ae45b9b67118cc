// Stand-in for the Unity engine (not the engine itself): immediate-mode GUI recorded each frame
// (kind, rect, text, style name and its background), clicks and typing from the Host; GUITexture,
// GUIText, textures.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Records each frame's GUI calls as GUIControl entries, shifted by enclosing windows and
    /// scroll views, and moves them into drawn at EndFrame. A button reports a click only when the
    /// Host's pending click matches its kind, text, style name and rect to within half a unit.
    /// TextField takes any pending typed text.
    /// </summary>
    public class RectOffset { public int left, right; }

    public class GUIStyleState { public Texture2D background; }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public float fixedWidth;
        public RectOffset overflow = new RectOffset();
        public GUIStyle(string name) { this.name = name; }
        public static GUIStyle none { get { return new GUIStyle("none"); } }
        public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle("label"), button = new GUIStyle("button"), box = new GUIStyle("box"), textField = new GUIStyle("textfield"),
            window = new GUIStyle("window"), verticalScrollbar = new GUIStyle("verticalscrollbar"), verticalScrollbarThumb = new GUIStyle("verticalscrollbarthumb");
        /// <summary>Blank custom styles, enough for the indices the scripts use; the Host names them.</summary>
        public GUIStyle[] customStyles = Enumerable.Range(0, 64).Select(i => new GUIStyle("custom" + i)).ToArray();
        public GUIStyle GetStyle(string name)
        {
            var all = new[] { label, button, box, textField, window }.Concat(customStyles);
            // A name that matches none of the five built-in styles searched here, or the custom
            // ones, gives a new blank style in this stub; Unity logs a warning and returns its
            // error style.
            return all.FirstOrDefault(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase)) ?? new GUIStyle(name);
        }
    }

    /// <summary>One control drawn in a frame, as the Host prints it.</summary>
    public class GUIControl
    {
        public string kind, text, style; public Rect rect;
        /// <summary>The style's background, printed once an image is loaded into it.</summary>
        public Texture2D image;
        public override string ToString() { return kind + " \"" + text + "\" [" + style + "] " + rect + (image != null && image.data != null ? " image " + image.name + " " + image.width + "x" + image.height : ""); }
    }

    public static class GUI
    {
        static GUISkin defaultSkin = new GUISkin();
        static GUISkin current = defaultSkin;
        public static GUISkin skin { get { return current; } set { current = value ?? defaultSkin; } }
        public static int depth;
        public static bool enabled = true;

        /// <summary>What was drawn in the last whole frame, in drawing order.</summary>
        public static List<GUIControl> drawn = new List<GUIControl>();
        static List<GUIControl> recording = new List<GUIControl>();
        static Stack<Vector2> offsets = new Stack<Vector2>();
        static GUIControl pendingClick;
        static string pendingText;

        public static void ClickControl(GUIControl c) { pendingClick = c; }
        public static void TypeText(string text) { pendingText = text; }
        internal static void BeginFrame() { recording = new List<GUIControl>(); offsets.Clear(); offsets.Push(Vector2.zero); current = defaultSkin; }
        internal static void EndFrame() { drawn = recording; pendingClick = null; pendingText = null; }
        internal static void Reset() { drawn.Clear(); pendingClick = null; pendingText = null; current = defaultSkin; }

        static GUIControl Record(string kind, Rect r, string text, GUIStyle style)
        {
            var o = offsets.Count > 0 ? offsets.Peek() : Vector2.zero;
            var c = new GUIControl { kind = kind, text = text ?? "", style = style == null ? "" : style.name, image = style == null ? null : style.normal.background, rect = new Rect(r.x + o.x, r.y + o.y, r.width, r.height) };
            recording.Add(c);
            return c;
        }
        static bool Clicked(GUIControl c)
        {
            if (pendingClick == null || !enabled || pendingClick.kind != c.kind || pendingClick.text != c.text || pendingClick.style != c.style || !Same(pendingClick.rect, c.rect)) return false;
            pendingClick = null;
            return true;
        }
        static bool Same(Rect a, Rect b) { return Mathf.Abs(a.x - b.x) < 0.5f && Mathf.Abs(a.y - b.y) < 0.5f && Mathf.Abs(a.width - b.width) < 0.5f && Mathf.Abs(a.height - b.height) < 0.5f; }

        public static void Label(Rect r, string text) { Record("Label", r, text, skin.label); }
        public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, text, style); }
        public static void Box(Rect r, string text) { Record("Box", r, text, skin.box); }
        public static void Box(Rect r, string text, GUIStyle style) { Record("Box", r, text, style); }
        public static bool Button(Rect r, string text) { return Clicked(Record("Button", r, text, skin.button)); }
        public static bool Button(Rect r, string text, GUIStyle style) { return Clicked(Record("Button", r, text, style)); }

        public static string TextField(Rect r, string text, int maxLength) { return TextField(r, text, maxLength, skin.textField); }
        public static string TextField(Rect r, string text, int maxLength, GUIStyle style)
        {
            if (pendingText != null && enabled) { text = pendingText; pendingText = null; }
            if (maxLength >= 0 && text != null && text.Length > maxLength) text = text.Substring(0, maxLength);
            Record("TextField", r, text, style);
            return text;
        }

        public delegate void WindowFunction(int id);
        public static Rect Window(int id, Rect r, WindowFunction func, string title) { return Window(id, r, func, title, skin.window); }
        public static Rect Window(int id, Rect r, WindowFunction func, string title, GUIStyle style)
        {
            Record("Window", r, title, style);
            offsets.Push(offsets.Peek() + new Vector2(r.x, r.y));
            // The window function runs at once and the rect is returned unchanged here, whereas
            // Unity calls window functions later in the frame.
            try { func(id); } finally { offsets.Pop(); }
            return r;
        }

        public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view) { return BeginScrollView(r, scroll, view, false, false); }
        /// <summary>
        /// The two scrollbar styles are ignored in this stub; Unity draws the scrollbars with them.
        /// </summary>
        public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view, GUIStyle h, GUIStyle v) { return BeginScrollView(r, scroll, view, false, false); }
        public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view, bool alwaysH, bool alwaysV)
        {
            Record("ScrollView", r, "", null);
            scroll = new Vector2(Mathf.Clamp(scroll.x, 0, Mathf.Max(0, view.width - r.width)), Mathf.Clamp(scroll.y, 0, Mathf.Max(0, view.height - r.height)));
            offsets.Push(offsets.Peek() + new Vector2(r.x - scroll.x, r.y - scroll.y));
            return scroll;
        }
        public static void EndScrollView() { offsets.Pop(); }
    }

    public class Texture : Object { public int width = 4, height = 4; }
    public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32 }
    public class Texture2D : Texture
    {
        public byte[] data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; name = "texture"; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public bool LoadImage(byte[] bytes)
        {
            data = bytes;
            // Only a PNG header is read for width and height, and no pixels are decoded; JPG data
            // returns false here, though Unity loads it.
            if (bytes != null && bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
                return true;
            }
            return false;
        }
    }

    public class GUIElement : Behaviour { }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
        public bool HitTest(Vector3 screenPosition)
        {
            var p = transform.position;
            var r = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
            return r.Contains(screenPosition);
        }
        public Rect GetScreenRect() { var p = transform.position; return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height); }
    }

    public class GUIText : GUIElement
    {
        public string text = "";
        public int fontSize;
    }
}

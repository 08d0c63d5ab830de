// Stand-in for the Unity engine (UnityEngine.dll), which does not run here: immediate-mode GUI.
// Nothing is drawn: each call in the repaint pass is recorded as a line (kind, rect, text) that
// the start program prints, and a Button, Toggle or SelectionGrid item whose text the start's
// `click <text>` command named answers as clicked in the next frame.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Records immediate-mode GUI calls as text. After BeginPass hands over a list, each control
    /// adds a line through Record, shifted by the offset that BeginGroup and BeginScrollView push
    /// and their End calls pop. Outside a pass nothing is recorded and no control answers a click
    /// or takes typed text. A matched click stays pending until EndFrame sees it was used, and
    /// every control with that text answers in that frame.
    /// </summary>
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum TextClipping { Overflow, Clip }
    public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; } = new Material(Shader.Find("GUI/Text Shader"));
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Copies only the normal state, font, font size and style, alignment, word wrap and rich
        /// text, whereas Unity's copy constructor copies every property; here name, hover, padding,
        /// margin, clipping and the fixed sizes keep their defaults.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
            fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; font = other.font;
            wordWrap = other.wordWrap; richText = other.richText;
        }
        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; set; } = new GUIStyleState();
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public TextClipping clipping { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; }
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset border { get; set; } = new RectOffset();
        public static GUIStyle none => new GUIStyle();
        /// <summary>A rough size: 0.6 of the font size a character, one line high.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            float size = fontSize > 0 ? fontSize : 13;
            return new Vector2((content.text ?? "").Length * size * 0.6f, size * 1.3f);
        }
        public float CalcHeight(GUIContent content, float width) => CalcSize(content).y;
        public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
    }

    public class GUISkin : Object
    {
        public Font font { get; set; }
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
        public GUIStyle horizontalSlider { get; set; } = new GUIStyle();
        public GUIStyle horizontalSliderThumb { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
    }

    public class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public static GUIContent none => new GUIContent();
    }

    public static class GUI
    {
        static List<string> draws;
        static string click;
        static Vector2 offset;
        static readonly Stack<Vector2> offsets = new Stack<Vector2>();

        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static int depth { get; set; }
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        /// <summary>The start's `click <text>` command: the control with that text answers as clicked.</summary>
        public static void Click(string text) { click = text; }
        /// <summary>The start's `text <text>` command: the next text field drawn takes the text, as typed into it.</summary>
        public static void Type(string text) { typed = text; }
        static string typed;
        internal static void BeginPass(List<string> record) { draws = record; offset = Vector2.zero; offsets.Clear(); }
        internal static void EndFrame() { if (clickUsed) click = null; clickUsed = false; }
        static bool clickUsed;

        static bool Clicked(string text)
        {
            if (draws == null || click == null || text == null || text.Trim() != click.Trim()) return false;
            clickUsed = true;
            return true;
        }

        static string F(float f) => f.ToString("0.#", CultureInfo.InvariantCulture);
        internal static void Record(string kind, Rect r, string text)
        {
            if (draws == null) return;
            r.x += offset.x; r.y += offset.y;
            draws.Add(kind + " (" + F(r.x) + "," + F(r.y) + "," + F(r.width) + "," + F(r.height) + ")" + (text == null ? "" : " " + text));
        }
        static string Q(string s) => "\"" + (s ?? "") + "\"";
        static string Q(GUIContent c) => c.image != null && string.IsNullOrEmpty(c.text) ? "[" + c.image.name + "]" : Q(c.text);

        public static void Label(Rect r, string text) => Record("Label", r, Q(text));
        /// <summary>
        /// The style argument is ignored here and in the other drawing overloads, whereas Unity
        /// draws with it.
        /// </summary>
        public static void Label(Rect r, string text, GUIStyle style) => Record("Label", r, Q(text));
        public static void Label(Rect r, GUIContent c) => Record("Label", r, Q(c));
        public static void Label(Rect r, GUIContent c, GUIStyle style) => Record("Label", r, Q(c));
        public static void Label(Rect r, Texture image) => Record("Label", r, "[" + image?.name + "]");
        public static void Box(Rect r, string text) => Record("Box", r, Q(text));
        public static void Box(Rect r, string text, GUIStyle style) => Record("Box", r, Q(text));
        public static void Box(Rect r, GUIContent c) => Record("Box", r, Q(c));
        public static void Box(Rect r, GUIContent c, GUIStyle style) => Record("Box", r, Q(c));
        public static void Box(Rect r, Texture image) => Record("Box", r, "[" + image?.name + "]");
        public static void DrawTexture(Rect r, Texture image) => Record("DrawTexture", r, "[" + image?.name + "]");
        public static void DrawTexture(Rect r, Texture image, ScaleMode mode) => DrawTexture(r, image);
        public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) => DrawTexture(r, image);
        public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend, float aspect) => DrawTexture(r, image);

        public static bool Button(Rect r, string text) => Button(r, new GUIContent(text), null);
        public static bool Button(Rect r, string text, GUIStyle style) => Button(r, new GUIContent(text), style);
        public static bool Button(Rect r, Texture image) => Button(r, new GUIContent(image), null);
        public static bool Button(Rect r, Texture image, GUIStyle style) => Button(r, new GUIContent(image), style);
        public static bool Button(Rect r, GUIContent c) => Button(r, c, null);
        /// <summary>
        /// Unlike Unity, a disabled GUI (enabled false) still records the button and answers a
        /// named click.
        /// </summary>
        public static bool Button(Rect r, GUIContent c, GUIStyle style)
        {
            Record("Button", r, Q(c));
            return Clicked(c.text);
        }
        public static bool Toggle(Rect r, bool value, string text) => Toggle(r, value, text, null);
        public static bool Toggle(Rect r, bool value, string text, GUIStyle style)
        {
            Record("Toggle", r, (value ? "[x] " : "[ ] ") + Q(text));
            return Clicked(text) ? !value : value;
        }
        public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount) => SelectionGrid(r, selected, texts, xCount, null);
        public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount, GUIStyle style)
        {
            Record("SelectionGrid", r, selected + " " + string.Join("|", texts ?? new string[0]));
            if (texts != null) for (int i = 0; i < texts.Length; i++) if (Clicked(texts[i])) return i;
            return selected;
        }
        public static string TextField(Rect r, string text) => TextField(r, text, null);
        public static string TextField(Rect r, string text, GUIStyle style)
        {
            if (draws != null && typed != null) { text = typed; typed = null; }
            Record("TextField", r, Q(text));
            return text;
        }
        /// <summary>
        /// maxLength is ignored, whereas Unity cuts the text to that length.
        /// </summary>
        public static string TextField(Rect r, string text, int maxLength) => TextField(r, text, null);
        public static string TextArea(Rect r, string text) { Record("TextArea", r, Q(text)); return text; }
        /// <summary>
        /// Returns the value unchanged, with no clamping to min and max, whereas Unity clamps it
        /// and lets the thumb be dragged.
        /// </summary>
        public static float HorizontalSlider(Rect r, float value, float min, float max) { Record("Slider", r, F(value)); return value; }
        public static float VerticalSlider(Rect r, float value, float min, float max) { Record("Slider", r, F(value)); return value; }

        public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view) => BeginScrollView(r, scroll, view, false, false);
        /// <summary>
        /// No scrollbars are drawn, nothing is clipped, and scroll comes back unchanged, whereas
        /// Unity returns the position the user scrolled to.
        /// </summary>
        public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view, bool h, bool v)
        {
            offsets.Push(offset);
            offset += new Vector2(r.x - scroll.x, r.y - scroll.y);
            return scroll;
        }
        public static void EndScrollView() { if (offsets.Count > 0) offset = offsets.Pop(); }
        public static void BeginGroup(Rect r) { offsets.Push(offset); offset += new Vector2(r.x, r.y); }
        public static void EndGroup() => EndScrollView();
        public static void FocusControl(string name) { }
        public static void SetNextControlName(string name) { }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Every layout control gets this same rect, whereas Unity places each one after the
        /// previous one in the current layout group.
        /// </summary>
        static Rect Next() => new Rect(0, 0, 100, 20);
        public static void Label(string text, params GUILayoutOption[] o) => GUI.Label(Next(), text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] o) => GUI.Label(Next(), text);
        public static bool Button(string text, params GUILayoutOption[] o) => GUI.Button(Next(), text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o) => GUI.Button(Next(), text);
        public static void BeginArea(Rect r) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] o) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] o) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        public static GUILayoutOption Width(float w) => new GUILayoutOption();
        public static GUILayoutOption Height(float h) => new GUILayoutOption();
    }

    public sealed class GUILayoutOption { }

    public static class GUIUtility
    {
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
        public static Vector2 ScreenToGUIPoint(Vector2 p) => p;
        public static Vector2 GUIToScreenPoint(Vector2 p) => p;
    }
}

// Stand-in of the Unity engine API (UnityEngine.GUI, GUIUtility, GUIStyle, GUIStyleState, GUIContent, GUISkin, RectOffset,
// Graphics, Event and their enums). Nothing is rendered: every draw call is recorded in EngineHost.Drawn with its
// screen rect after GUI.matrix and groups; GUI.Button is true when the touch is released inside it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextClipping { Overflow, Clip }
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
		DragUpdated = 9, DragPerform = 10, DragExited = 15, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, ContextClick = 16
	}
	public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }

	public sealed class Event
	{
		internal static Event s_Current;
		public static Event current { get { return s_Current; } set { s_Current = value; } }
		public EventType type { get; set; }
		public EventType rawType { get { return type; } }
		public Vector2 mousePosition { get; set; }
		public Vector2 delta { get; set; }
		public int button { get; set; }
		public int clickCount { get; set; }
		public KeyCode keyCode { get; set; }
		public char character { get; set; }
		public EventModifiers modifiers { get; set; }
		public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
		public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
		public bool alt { get { return (modifiers & EventModifiers.Alt) != 0; } }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; } }
		public string commandName { get; set; } = "";
		public void Use() { type = EventType.Used; }
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
		public Rect Add(Rect r) { return new Rect(r.x - left, r.y - top, r.width + horizontal, r.height + vertical); }
		public Rect Remove(Rect r) { return new Rect(r.x + left, r.y + top, r.width - horizontal, r.height - vertical); }
		internal RectOffset Copy() { return new RectOffset(left, right, top, bottom); }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
		public Texture2D background { get; set; }
		internal GUIStyleState Copy() { return new GUIStyleState { textColor = textColor, background = background }; }
	}

	public class GUIContent
	{
		public string text { get; set; } = "";
		public Texture image { get; set; }
		public string tooltip { get; set; } = "";
		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip ?? ""; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text ?? ""; this.image = image; this.tooltip = tooltip ?? ""; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
		public static GUIContent none { get { return new GUIContent(""); } }
	}

	public class GUIStyle
	{
		public string name { get; set; } = "";
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
		public GUIStyleState focused { get; set; } = new GUIStyleState();
		public GUIStyleState onNormal { get; set; } = new GUIStyleState();
		public GUIStyleState onHover { get; set; } = new GUIStyleState();
		public GUIStyleState onActive { get; set; } = new GUIStyleState();
		public GUIStyleState onFocused { get; set; } = new GUIStyleState();
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public bool richText { get; set; } = true;
		public TextClipping clipping { get; set; }
		public ImagePosition imagePosition { get; set; }
		public Vector2 contentOffset { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public bool stretchWidth { get; set; } = true;
		public bool stretchHeight { get; set; }
		public RectOffset border { get; set; } = new RectOffset();
		public RectOffset margin { get; set; } = new RectOffset();
		public RectOffset padding { get; set; } = new RectOffset();
		public RectOffset overflow { get; set; } = new RectOffset();
		public float lineHeight { get { return fontSize > 0 ? fontSize * 1.2f : 16f; } }
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name; normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy(); focused = other.focused.Copy();
			onNormal = other.onNormal.Copy(); onHover = other.onHover.Copy(); onActive = other.onActive.Copy(); onFocused = other.onFocused.Copy();
			font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap;
			richText = other.richText; clipping = other.clipping; imagePosition = other.imagePosition; contentOffset = other.contentOffset;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
			border = other.border.Copy(); margin = other.margin.Copy(); padding = other.padding.Copy(); overflow = other.overflow.Copy();
		}
		public static GUIStyle none { get { return new GUIStyle(); } }
		// Rough metrics: each character is half the font size wide (a full size for wide characters).
		public Vector2 CalcSize(GUIContent content)
		{
			float fs = fontSize > 0 ? fontSize : 13f, w = 0f, maxW = 0f;
			int lines = 1;
			foreach (char c in content?.text ?? "")
			{
				if (c == '\n') { lines++; maxW = Math.Max(maxW, w); w = 0; continue; }
				w += c < 0x2E80 ? fs * 0.5f : fs;
			}
			return new Vector2(Math.Max(maxW, w) + padding.horizontal, lines * fs * 1.2f + padding.vertical);
		}
		public float CalcHeight(GUIContent content, float width) { return CalcSize(content).y; }
		public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { GUI.Record("text", content?.text, position); }
		public void Draw(Rect position, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
		public override string ToString() { return name; }
	}

	public static class GUI
	{
		static readonly List<Vector2> s_Groups = new List<Vector2>();
		static readonly List<Rect> s_Clips = new List<Rect>();   // each open group's screen rect (within its parent's): what lies wholly outside is not drawn
		static List<DrawRecord> s_Batch = new List<DrawRecord>();

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static int depth { get; set; }
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static string tooltip { get; set; } = "";

		internal static void ResetState()
		{
			matrix = Matrix4x4.identity; color = backgroundColor = contentColor = Color.white; depth = 0; enabled = true; changed = false;
s_Groups.Clear(); s_Clips.Clear(); s_Batch = new List<DrawRecord>();
			Event.s_Current = null;
		}
		internal static void BeginFrame() { EngineHost.Drawn = new List<DrawRecord>(); }
		// before each script's OnGUI: the GUI state starts fresh, as in Unity
		internal static void BeginCall()
		{
			matrix = Matrix4x4.identity; color = backgroundColor = contentColor = Color.white; depth = 0; enabled = true; changed = false;
s_Groups.Clear(); s_Clips.Clear(); s_Batch = new List<DrawRecord>();
			Event.s_Current = new Event { type = EventType.Repaint, mousePosition = Input.touchCount > 0 ? new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) : Vector2.zero };
		}
		internal static List<DrawRecord> EndCall() { Event.s_Current = null; List<DrawRecord> b = s_Batch; s_Batch = new List<DrawRecord>(); return b; }

		internal static Vector2 GroupOffset { get { Vector2 o = Vector2.zero; foreach (Vector2 g in s_Groups) o += g; return o; } }
		internal static Rect ToScreen(Rect r)
		{
			Vector2 off = GroupOffset;
			Matrix4x4 m = matrix;
			Vector3[] pts =
			{
				m.MultiplyPoint3x4(new Vector3(r.xMin + off.x, r.yMin + off.y, 0)), m.MultiplyPoint3x4(new Vector3(r.xMax + off.x, r.yMin + off.y, 0)),
				m.MultiplyPoint3x4(new Vector3(r.xMin + off.x, r.yMax + off.y, 0)), m.MultiplyPoint3x4(new Vector3(r.xMax + off.x, r.yMax + off.y, 0)),
			};
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			foreach (Vector3 p in pts) { x0 = Math.Min(x0, p.x); y0 = Math.Min(y0, p.y); x1 = Math.Max(x1, p.x); y1 = Math.Max(y1, p.y); }
			return Rect.MinMaxRect(x0, y0, x1, y1);
		}
		internal static void Record(string kind, string content, Rect r) { Record(kind, content, r, color); }
		internal static void Record(string kind, string content, Rect r, Color c)
		{
			if (!EngineCore.s_InOnGUI) return;
			Rect screen = ToScreen(r);
			if (s_Clips.Count > 0 && !s_Clips[s_Clips.Count - 1].Overlaps(screen)) return;
			s_Batch.Add(new DrawRecord { Kind = kind, Content = content ?? "", Rect = screen, Color = c });
		}
		static void RecordContent(GUIContent c, Rect r)
		{
			if (c == null) return;
			if (c.image != null) Record("texture", c.image.name, r);
			if (!string.IsNullOrEmpty(c.text)) Record("text", c.text, r);
		}
		static bool Released(Rect r)
		{
			if (!enabled || !Input.ReleasedAt(out Vector2 p)) return false;
			return ToScreen(r).Contains(p);
		}

		public static void Label(Rect position, string text) { Record("text", text, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("text", text, position); }
		public static void Label(Rect position, Texture image) { if (image != null) Record("texture", image.name, position); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, image); }
		public static void Label(Rect position, GUIContent content) { RecordContent(content, position); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { RecordContent(content, position); }
		public static void Box(Rect position, string text) { Record("text", text, position); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("text", text, position); }
		public static void Box(Rect position, Texture image) { if (image != null) Record("texture", image.name, position); }
		public static void Box(Rect position, GUIContent content) { RecordContent(content, position); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { RecordContent(content, position); }

		public static bool Button(Rect position, string text) { Record("button", text, position); return Released(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static bool Button(Rect position, Texture image) { Record("button", image != null ? image.name : "", position); return Released(position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, image); }
		public static bool Button(Rect position, GUIContent content) { Record("button", content == null ? "" : content.image != null && string.IsNullOrEmpty(content.text) ? content.image.name : content.text, position); return Released(position); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Button(position, content); }

		public static string TextArea(Rect position, string text) { Record("text", text, position); return text; }
		public static string TextArea(Rect position, string text, int maxLength) { Record("text", text, position); return text; }
		public static string TextArea(Rect position, string text, GUIStyle style) { Record("text", text, position); return text; }
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { Record("text", text, position); return text; }
		public static string TextField(Rect position, string text) { Record("text", text, position); return text; }
		public static string TextField(Rect position, string text, int maxLength) { Record("text", text, position); return text; }
		public static string TextField(Rect position, string text, GUIStyle style) { Record("text", text, position); return text; }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { Record("text", text, position); return text; }

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			if (image == null) return;
			Record("texture", image.name, position, TextureColor(image));
		}
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { DrawTextureWithTexCoords(position, image, texCoords, true); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
		{
			if (image == null) return;
			Record("texture", image.name, position, TextureColor(image));
		}
		// a 1x1 texture (fades) draws in its pixel's colour times GUI.color
		internal static Color TextureColor(Texture t)
		{
			if (t is Texture2D t2 && t2.width == 1 && t2.height == 1) return t2.GetPixel(0, 0) * color;
			return color;
		}

		public static void BeginGroup(Rect position)
		{
			Rect clip = ToScreen(position);
			if (s_Clips.Count > 0)
			{
				Rect p = s_Clips[s_Clips.Count - 1];
				clip = Rect.MinMaxRect(Math.Max(clip.xMin, p.xMin), Math.Max(clip.yMin, p.yMin), Math.Max(Math.Max(clip.xMin, p.xMin), Math.Min(clip.xMax, p.xMax)), Math.Max(Math.Max(clip.yMin, p.yMin), Math.Min(clip.yMax, p.yMax)));
			}
			s_Clips.Add(clip);
			s_Groups.Add(new Vector2(position.x, position.y));
		}
		public static void BeginGroup(Rect position, string text) { Record("text", text, position); BeginGroup(position); }
		public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position); }
		public static void BeginGroup(Rect position, GUIContent content) { BeginGroup(position); }
		public static void BeginGroup(Rect position, string text, GUIStyle style) { BeginGroup(position, text); }
		public static void BeginGroup(Rect position, GUIContent content, GUIStyle style) { BeginGroup(position); }
		public static void EndGroup() { if (s_Groups.Count > 0) s_Groups.RemoveAt(s_Groups.Count - 1); if (s_Clips.Count > 0) s_Clips.RemoveAt(s_Clips.Count - 1); }
		public static void BeginClip(Rect position) { BeginGroup(position); }
		public static void EndClip() { EndGroup(); }

		public static void SetNextControlName(string name) { }
		public static string GetNameOfFocusedControl() { return ""; }
		public static void FocusControl(string name) { }
		public static void UnfocusWindow() { }
	}

	public static class GUIUtility
	{
		public static int hotControl { get; set; }
		public static int keyboardControl { get; set; }
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector2 p = pivotPoint + GUI.GroupOffset;
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector2 p = pivotPoint + GUI.GroupOffset;
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static Vector2 GUIToScreenPoint(Vector2 p) { return GUI.matrix.MultiplyPoint3x4(p + GUI.GroupOffset); }
		public static Vector2 ScreenToGUIPoint(Vector2 p) { return (Vector2)GUI.matrix.inverse.MultiplyPoint3x4(p) - GUI.GroupOffset; }
		public static void ExitGUI() { }
		public static int GetControlID(FocusType focus) { return 0; }
	}
	public enum FocusType { Native, Keyboard, Passive }

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture) { DrawTexture(screenRect, texture, (Material)null); }
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
		{
			if (texture != null) GUI.Record("texture", texture.name, screenRect, GUI.TextureColor(texture));
		}
		public static void DrawTexture(Rect screenRect, Texture texture, int l, int r, int t, int b) { DrawTexture(screenRect, texture); }
		public static void DrawTexture(Rect screenRect, Texture texture, int l, int r, int t, int b, Material mat) { DrawTexture(screenRect, texture, mat); }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int l, int r, int t, int b) { DrawTexture(screenRect, texture); }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int l, int r, int t, int b, Material mat) { DrawTexture(screenRect, texture, mat); }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int l, int r, int t, int b, Color color)
		{
			if (texture != null) GUI.Record("texture", texture.name, screenRect, color);
		}
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int l, int r, int t, int b, Color color, Material mat)
		{
			if (texture != null) GUI.Record("texture", texture.name, screenRect, color);
		}
	}
}

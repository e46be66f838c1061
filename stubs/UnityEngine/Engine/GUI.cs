// Stand-in of the Unity engine API (UnityEngine.GUI, GUIUtility, GUIStyle, GUIStyleState,
// Graphics, Event and their enums). Nothing is rendered: every draw call is recorded in EngineHost.Drawn with its
// screen rect after GUI.matrix and groups; GUI.Button is true when the touch is released inside it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
		DragUpdated = 9, DragPerform = 10, DragExited = 15, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, ContextClick = 16
	}

	public sealed class Event
	{
		internal static Event s_Current;
		public static Event current { get { return s_Current; } set { s_Current = value; } }
		public EventType type { get; set; }
		public Vector2 mousePosition { get; set; }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		public string name { get; set; } = "";
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public Font font { get; set; }
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public GUIStyle() { }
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
			// Event.current is always a Repaint event here, with the touch position as its
			// mousePosition, whereas Unity also calls OnGUI with Layout and input events such as
			// MouseDown and MouseUp.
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
		static bool Released(Rect r)
		{
			if (!enabled || !Input.ReleasedAt(out Vector2 p)) return false;
			return ToScreen(r).Contains(p);
		}

		/// <summary>
		/// Unity reports a click only when both press and release land on the button, but this stub
		/// returns true whenever this frame's touch release falls inside the button's screen rect,
		/// wherever the touch began.
		/// </summary>
		public static bool Button(Rect position, string text) { Record("button", text, position); return Released(position); }

		/// <summary>
		/// The text comes back unchanged and the style is ignored, so nothing is ever edited here,
		/// while Unity's TextArea returns the text as the user edited it.
		/// </summary>
		public static string TextArea(Rect position, string text, GUIStyle style) { Record("text", text, position); return text; }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }
		/// <summary>
		/// scaleMode, alphaBlend and imageAspect are ignored, so the whole position rect is
		/// recorded, whereas Unity's ScaleToFit and ScaleAndCrop keep the image's aspect by fitting
		/// or cropping it.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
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
		public static void EndGroup() { if (s_Groups.Count > 0) s_Groups.RemoveAt(s_Groups.Count - 1); if (s_Clips.Count > 0) s_Clips.RemoveAt(s_Clips.Count - 1); }
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector2 p = pivotPoint + GUI.GroupOffset;
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class Graphics
	{
		/// <summary>
		/// The material is ignored and only the texture's name, rect and colour are recorded, while
		/// Unity renders through the given material.
		/// </summary>
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
		{
			if (texture != null) GUI.Record("texture", texture.name, screenRect, GUI.TextureColor(texture));
		}
		/// <summary>
		/// In this overload and the next, sourceRect and the border sizes l, r, t and b are
		/// ignored, whereas Unity samples only the sourceRect part of the texture and keeps the
		/// borders unstretched.
		/// </summary>
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int l, int r, int t, int b, Material mat) { DrawTexture(screenRect, texture, mat); }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int l, int r, int t, int b, Color color)
		{
			if (texture != null) GUI.Record("texture", texture.name, screenRect, color);
		}
	}
}

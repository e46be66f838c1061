// Stand-in of the Unity engine API (UnityEngine.Input, Touch, TouchPhase, KeyCode, Gyroscope, TouchScreenKeyboard):
// a phone's single touch, fed by EngineHost between frames; the mouse mirrors touch 0 as on a phone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
		public float pressure { get; set; }
		public float maximumPossiblePressure { get; set; }
	}

	public sealed class Gyroscope
	{
		public bool enabled { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
		PageUp = 280, PageDown = 281, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		internal enum HostEvent { Down, Move, Up }
		struct Queued { public HostEvent Ev; public Vector2 Pos; }
		static List<Queued> s_Queue = new List<Queued>();
		static List<KeyCode> s_KeyQueue = new List<KeyCode>();
		static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>(), s_KeysHeld = new HashSet<KeyCode>();
		static bool s_HasTouch;
		static Touch s_Touch;
		static Vector3 s_Mouse;
		static readonly Gyroscope s_Gyro = new Gyroscope();

		internal static void Reset()
		{
			s_Queue.Clear(); s_KeyQueue.Clear(); s_KeysDown.Clear(); s_KeysUp.Clear(); s_KeysHeld.Clear();
			s_HasTouch = false; s_Touch = new Touch(); s_Mouse = Vector3.zero;
			s_Gyro.enabled = false; multiTouchEnabled = true;
		}
		internal static void Queue(HostEvent ev, Vector2 guiPos)
		{
			s_Queue.Add(new Queued { Ev = ev, Pos = new Vector2(guiPos.x, Screen.height - guiPos.y) });
		}
		internal static void QueueKey(KeyCode k) { s_KeyQueue.Add(k); }

		// Applies the host's queued input; an event that would hide this frame's Began or Ended waits for the next frame.
		internal static void BeginFrame()
		{
			while (s_Queue.Count > 0)
			{
				Queued q = s_Queue[0];
				if (q.Ev == HostEvent.Down)
				{
					if (s_HasTouch && s_Touch.phase != TouchPhase.Stationary) break;
					if (s_HasTouch && s_Touch.phase == TouchPhase.Stationary)
					{
						// a new touch while one is held: treat as a move of the held one
						Move(q.Pos);
					}
					else
					{
						s_Touch = new Touch { fingerId = 0, position = q.Pos, rawPosition = q.Pos, deltaPosition = Vector2.zero, tapCount = 1, phase = TouchPhase.Began, deltaTime = Time.FrameStep, pressure = 1f, maximumPossiblePressure = 1f };
						s_HasTouch = true;
					}
				}
				else if (q.Ev == HostEvent.Move)
				{
					if (s_HasTouch && (s_Touch.phase == TouchPhase.Began || s_Touch.phase == TouchPhase.Ended)) break;
					if (s_HasTouch) Move(q.Pos);
				}
				else
				{
					if (s_HasTouch && (s_Touch.phase == TouchPhase.Began || s_Touch.phase == TouchPhase.Moved)) break;
					if (s_HasTouch) { s_Touch.phase = TouchPhase.Ended; s_Touch.deltaPosition = Vector2.zero; }
				}
				s_Queue.RemoveAt(0);
			}
			if (s_HasTouch) s_Mouse = new Vector3(s_Touch.position.x, s_Touch.position.y, 0);
			s_KeysUp = new HashSet<KeyCode>(s_KeysHeld);
			s_KeysDown = new HashSet<KeyCode>(s_KeyQueue);
			s_KeysHeld = new HashSet<KeyCode>(s_KeyQueue);
			s_KeysUp.ExceptWith(s_KeysHeld);
			s_KeyQueue.Clear();
		}
		static void Move(Vector2 pos)
		{
			Vector2 d = pos - s_Touch.position;
			s_Touch.deltaPosition = (s_Touch.phase == TouchPhase.Moved ? s_Touch.deltaPosition : Vector2.zero) + d;
			s_Touch.position = pos; s_Touch.rawPosition = pos;
			s_Touch.phase = TouchPhase.Moved;
		}
		internal static void EndFrame()
		{
			if (!s_HasTouch) return;
			if (s_Touch.phase == TouchPhase.Ended || s_Touch.phase == TouchPhase.Canceled) { s_HasTouch = false; return; }
			s_Touch.phase = TouchPhase.Stationary;
			s_Touch.deltaPosition = Vector2.zero;
		}
		// The touch released this frame, in GUI coordinates (for GUI.Button)
		internal static bool ReleasedAt(out Vector2 guiPos)
		{
			guiPos = s_HasTouch ? new Vector2(s_Touch.position.x, Screen.height - s_Touch.position.y) : Vector2.zero;
			return s_HasTouch && s_Touch.phase == TouchPhase.Ended;
		}

		public static bool multiTouchEnabled { get; set; } = true;
		/// <summary>
		/// At most one touch exists and multiTouchEnabled is ignored, unlike Unity, where
		/// touchCount counts every finger on the screen.
		/// </summary>
		public static int touchCount { get { return s_HasTouch ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (!s_HasTouch || index != 0) throw new ArgumentException("Index out of bounds.");
			return s_Touch;
		}
		public static Vector3 mousePosition { get { return s_Mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_HasTouch && s_Touch.phase != TouchPhase.Ended && s_Touch.phase != TouchPhase.Canceled; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_HasTouch && s_Touch.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_HasTouch && s_Touch.phase == TouchPhase.Ended; }
		public static float GetAxis(string axisName)
		{
			// Only Fire1 is mapped, to touch 0 being held, and any other name gives 0; Unity reads
			// the axes set up in its Input Manager and throws an ArgumentException for a name that
			// is not set up.
			if (axisName == "Fire1") return GetMouseButton(0) ? 1f : 0f;
			return 0f;
		}
		/// <summary>
		/// A queued key counts as held only during the frame after it was queued, so GetKey and
		/// GetKeyDown are true together for that one frame, whereas Unity's GetKey stays true as
		/// long as the key is down.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_KeysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static Gyroscope gyro { get { return s_Gyro; } }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public sealed class TouchScreenKeyboard
	{
		static TouchScreenKeyboard s_Open;
		internal static void Reset() { s_Open = null; }
		internal static void HostType(string text) { if (s_Open != null) s_Open.text = text; }
		internal static void HostDone() { if (s_Open != null) { s_Open.m_Done = true; s_Open.m_Active = false; s_Open = null; } }

		string m_Text;
		bool m_Active, m_Done;
		public TouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			// Only text is kept, and the keyboard type, autocorrection, multiline, secure, alert
			// and placeholder arguments are ignored, whereas Unity passes them on to the system
			// keyboard.
			m_Text = text ?? "";
		}
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
			bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			TouchScreenKeyboard k = new TouchScreenKeyboard(text, keyboardType, autocorrection, multiline, secure, alert, textPlaceholder);
			if (s_Open != null) s_Open.m_Active = false;
			k.m_Active = true;
			s_Open = k;
			EngineHost.Report("[keyboard] open");
			return k;
		}
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public bool active
		{
			get { return m_Active; }
			set
			{
				if (value == m_Active) return;
				m_Active = value;
				if (value) s_Open = this;
				else if (s_Open == this) { s_Open = null; EngineHost.Report("[keyboard] close"); }
			}
		}
		public bool done { get { return m_Done; } }
	}
}

// Stand-in of the Unity engine API: the host's side of the engine (what the Unity player does around the game):
// configuration, the frame loop, input feeding, UnitySendMessage and the record of what each frame drew.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct DrawRecord
	{
		public string Kind;      // "text", "texture", "button"
		public string Content;   // the text, texture name or button text
		public Rect Rect;        // GUI coordinates (top-left origin, 480x320) after GUI.matrix and groups
		public Color Color;      // GUI.color at draw time
		public override string ToString() { return Kind + " \"" + Content + "\" " + Rect; }
	}

	public static class EngineHost
	{
		public static string ResourcesPath;
		public static string PersistentDataPath;
		public static SystemLanguage Language = SystemLanguage.English;
		public static bool IsEditor;
		public static bool IsDebugBuild;
		public static Action<string> SceneBuilder;
		public static Action<string> Report = s => Console.WriteLine(s);
		public static bool QuitRequested;
		public static List<DrawRecord> Drawn = new List<DrawRecord>();
		// extra: every exception a script message or coroutine threw (Unity logs them and goes on)
		public static List<Exception> Exceptions = new List<Exception>();
		// extra: every Resources.Load path that gave null (no such file, or not of the type asked)
		public static List<string> NullLoads = new List<string>();
		// extra: seed of UnityEngine.Random after Reset
		public static int RandomSeed = 1;

		public static void Reset()
		{
			EngineCore.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			GUI.ResetState();
			Resources.Reset();
			TouchScreenKeyboard.Reset();
			Camera.Reset();
			Physics.Reset();
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			Application.Reset();
			Random.InitState(RandomSeed);
			Drawn = new List<DrawRecord>();
			Exceptions = new List<Exception>();
			NullLoads = new List<string>();
			QuitRequested = false;
		}

		// extra: load a scene at once (outside a frame), as the player does for the first scene
		public static void LoadScene(string name)
		{
			// the editor's runtime has the code-page encodings (Shift_JIS) that .NET keeps apart
			if (IsEditor) System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
			EngineCore.LoadSceneNow(name);
		}

		public static void Step()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			EngineCore.RunStarts();
			float fixedDt = Time.fixedDeltaTime;
			Time.s_FixedAccum += Time.deltaTime;
			while (Time.s_FixedAccum >= fixedDt - 1e-5f && fixedDt > 0)
			{
				Time.s_FixedAccum -= fixedDt;
				Time.s_FixedTime += fixedDt;
				Time.s_InFixed = true;
				EngineCore.RunMessage("FixedUpdate");
				Physics.Simulate(fixedDt);
				Time.s_InFixed = false;
			}
			EngineCore.RunStarts();
			EngineCore.RunMessage("Update");
			EngineCore.RunCoroutinesAndInvokes();
			EngineCore.RunEngineComponents(Time.deltaTime);
			EngineCore.RunMessage("LateUpdate");
			GUI.BeginFrame();
			EngineCore.s_InOnGUI = true;
			EngineCore.RunOnGUI();
			EngineCore.s_InOnGUI = false;
			EngineCore.ProcessDestroyQueue();
			if (EngineCore.s_PendingScene != null) EngineCore.LoadSceneNow(EngineCore.s_PendingScene);
			Input.EndFrame();
		}

		public static void Quit()
		{
			EngineCore.QuitAll();
			PlayerPrefs.Save();
		}
		// extra: the app goes to the background (true) or comes back (false): OnApplicationPause(paused)
		public static void Pause(bool paused) { EngineCore.PauseAll(paused); }

		public static void SendMessage(string objectName, string method, string arg)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) { Report("[log] SendMessage: object " + objectName + " not found"); return; }
			EngineCore.SendMessageTo(go, method, arg);
		}

		public static void TouchDown(Vector2 guiPos) { Input.Queue(Input.HostEvent.Down, guiPos); }
		public static void TouchMove(Vector2 guiPos) { Input.Queue(Input.HostEvent.Move, guiPos); }
		public static void TouchUp() { Input.Queue(Input.HostEvent.Up, Vector2.zero); }
		public static void PressKey(KeyCode key) { Input.QueueKey(key); }
		public static void KeyboardType(string text) { TouchScreenKeyboard.HostType(text); }
		public static void KeyboardDone() { TouchScreenKeyboard.HostDone(); }
	}
}

// Stand-in of the Unity engine API (UnityEngine.Time, Screen, Application, Debug, SceneManagement.SceneManager,
// enums RuntimePlatform and SystemLanguage): a player with a fixed 1/30 s frame on a 480x320 Android screen.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time, s_Unscaled, s_FixedAccum, s_FixedTime;
		internal static int s_Frame;
		internal static bool s_InFixed;
		public const float FrameStep = 1f / 30f;
		internal static void Reset()
		{
			s_Time = s_Unscaled = s_FixedAccum = s_FixedTime = 0; s_Frame = 0; s_InFixed = false;
			timeScale = 1f; fixedDeltaTime = FrameStep; maximumDeltaTime = 1f / 3f;
		}
		internal static void BeginFrame()
		{
			s_Frame++;
			s_Unscaled += FrameStep;
			s_Time += FrameStep * timeScale;
		}
		public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
		/// <summary>
		/// Always the fixed step times timeScale, and maximumDeltaTime is never applied; Unity
		/// measures each frame's real duration and caps deltaTime at maximumDeltaTime.
		/// </summary>
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : FrameStep * timeScale; } }
		public static float fixedDeltaTime { get; set; } = FrameStep;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		/// <summary>
		/// Grows only by the fixed frame step in BeginFrame and ignores timeScale; in Unity this is
		/// real wall-clock time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_Unscaled; } }
		public static int frameCount { get { return s_Frame; } }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 320;
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, LinuxPlayer = 13,
		WebGLPlayer = 17
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public static class Application
	{
		internal static void Reset() { targetFrameRate = -1; runInBackground = false; }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }
		public static bool isEditor { get { return EngineHost.IsEditor; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string persistentDataPath
		{
			get
			{
				string p = EngineHost.PersistentDataPath;
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-standin-data");
				return p;
			}
		}
		public static string loadedLevelName { get { return EngineCore.s_ActiveScene; } }
		/// <summary>
		/// OpenURL only reports the address and Quit only sets a flag and reports; Unity opens the
		/// address in a browser and closes the player.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.Report("[url] " + url); }
		public static void Quit() { EngineHost.QuitRequested = true; EngineHost.Report("[quit]"); }
		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
		public static void CaptureScreenshot(string filename, int superSize)
		{
			// a 1x1 placeholder PNG (no renderer) under persistentDataPath
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, Texture2D.PlaceholderPng());
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return EngineHost.IsDebugBuild; } }
		public static void Log(object message) { EngineHost.Report("[log] " + message); }
		public static void LogWarning(object message) { EngineHost.Report("[log] " + message); }
	}

}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_Name;
		public string name { get { return m_Name; } }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineCore.s_PendingScene = sceneName; }
		public static Scene GetActiveScene() { return new Scene { m_Name = EngineCore.s_ActiveScene }; }
	}
}

namespace UnityEngine.UI
{
	// the game only imports this namespace; a type makes it exist
	internal static class NamespaceMarker { }
}

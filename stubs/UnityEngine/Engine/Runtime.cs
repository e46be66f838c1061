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
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : FrameStep * timeScale; } }
		public static float unscaledTime { get { return s_Unscaled; } }
		public static float unscaledDeltaTime { get { return FrameStep; } }
		public static float smoothDeltaTime { get { return FrameStep * timeScale; } }
		public static float fixedTime { get { return s_FixedTime; } }
		public static float fixedDeltaTime { get; set; } = FrameStep;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float timeSinceLevelLoad { get { return s_Time; } }
		public static float realtimeSinceStartup { get { return s_Unscaled; } }
		public static int frameCount { get { return s_Frame; } }
		public static int renderedFrameCount { get { return s_Frame; } }
		public static float timeScale { get; set; } = 1f;
		public static int captureFramerate { get; set; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public static class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 320;
		public static float dpi { get { return 160f; } }
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static void SetResolution(int w, int h, bool full) { }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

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

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		internal static void Reset() { targetFrameRate = -1; runInBackground = false; }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }
		public static bool isEditor { get { return EngineHost.IsEditor; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static bool isFocused { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "5.4.0f3"; } }
		public static string identifier { get { return "com.example.game"; } }
		public static string bundleIdentifier { get { return identifier; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
		public static string persistentDataPath
		{
			get
			{
				string p = EngineHost.PersistentDataPath;
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-standin-data");
				return p;
			}
		}
		public static string temporaryCachePath { get { return persistentDataPath; } }
		// the Assets folder: the parent of the Resources folder
		public static string dataPath
		{
			get { return string.IsNullOrEmpty(EngineHost.ResourcesPath) ? "" : (Path.GetDirectoryName(EngineHost.ResourcesPath.TrimEnd('/', '\\')) ?? ""); }
		}
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string loadedLevelName { get { return EngineCore.s_ActiveScene; } }
		public static int loadedLevel { get { return 0; } }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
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

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild { get { return EngineHost.IsDebugBuild; } }
		public static void Log(object message) { EngineHost.Report("[log] " + message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { EngineHost.Report("[log] " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.Report("[log] " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { EngineHost.Report("[log] " + e); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
		public static void DrawRay(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
		public static void Break() { }
	}

}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_Name;
		public string name { get { return m_Name; } }
		public bool isLoaded { get { return m_Name != null; } }
		public bool IsValid() { return !string.IsNullOrEmpty(m_Name); }
		public int buildIndex { get { return SceneManager.BuildIndex(m_Name); } }
	}
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		// extra: the build settings' scene list, for LoadScene(int); the host may fill it
		public static System.Collections.Generic.List<string> BuildScenes = new System.Collections.Generic.List<string>();
		internal static int BuildIndex(string n) { return BuildScenes.IndexOf(n); }
		public static void LoadScene(string sceneName) { EngineCore.s_PendingScene = sceneName; }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }
		public static void LoadScene(int index)
		{
			if (index >= 0 && index < BuildScenes.Count) LoadScene(BuildScenes[index]);
			else Debug.LogError("Scene with build index " + index + " couldn't be loaded");
		}
		public static Scene GetActiveScene() { return new Scene { m_Name = EngineCore.s_ActiveScene }; }
		public static int sceneCount { get { return 1; } }
	}
}

namespace UnityEngine.UI
{
	// the game only imports this namespace; a type makes it exist
	internal static class NamespaceMarker { }
}

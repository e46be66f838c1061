// The host example playing Unity's part: runs the frames and feeds the input of a script, one
// command a line (coordinates: the 480x320 screen, origin top left):
//   frames N            run N frames (30 a second)
//   tap X Y             press one frame, release the next
//   hold X Y N          press, keep it down N frames, release
//   drag X1 Y1 X2 Y2 N  press at 1, N frames of moves to 2, release
//   key back            the phone's back key (one frame)
//   type TEXT / done    the soft keyboard's text / its done key (one frame)
//   dialog yes|no       answer the open Android yes/no dialog (one frame)
//   screen              print what the last frame drew, the ad banner and the open dialog
//   quit                the app is closed (OnApplicationQuit saves)
// Lines starting with # and empty lines are skipped. It prints every report of the engine and
// the Android stand-ins (logs, scene changes, URLs, ads, billing, Twitter, clipboard, dialog).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public class Runner
	{
		public readonly List<string> Output = new List<string>();  // every printed line
		public Action<string> Echo;     // also write each line here (the program: the console)
		public bool Finished { get; private set; }
		public int Frame { get; private set; }

		public Runner(string saveDir, string language = "English", bool debug = false, bool editor = false, Action<string> echo = null)
		{
			Echo = echo;
			EngineHost.Reset();
			AndroidHost.Reset();
			EngineHost.ResourcesPath = FindResources();
			Directory.CreateDirectory(saveDir);
			EngineHost.PersistentDataPath = Path.GetFullPath(saveDir);
			EngineHost.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language);
			EngineHost.IsDebugBuild = debug;
			EngineHost.IsEditor = editor;
			EngineHost.QuitRequested = false;
			EngineHost.SceneBuilder = Scenes.Build;
			EngineHost.Report = Print;
			Guard(() => EngineHost.LoadScene("title"));   // Unity's first scene, loaded at once
		}

		/// <summary>The game's Resources folder: Assembly-CSharp/Assets/Resources under the folder holding Huni.slnx.</summary>
		public static string FindResources()
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "Huni.slnx")))
						return Path.Combine(d.FullName, "Assembly-CSharp", "Assets", "Resources");
			throw new DirectoryNotFoundException("no folder holding Huni.slnx above " + AppContext.BaseDirectory);
		}

		void Print(string line)
		{
			Output.Add(line);
			if (Echo != null)
				Echo(line);
		}

		public void RunScript(string text)
		{
			foreach (string line in text.Split('\n')) {
				if (Finished)
					break;
				Run(line);
			}
		}

		/// <summary>Runs one script command.</summary>
		public void Run(string line)
		{
			line = line.Trim();
			if (Finished || line.Length == 0 || line.StartsWith("#"))
				return;
			string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			try {
				switch (a[0]) {
				case "frames": Frames(Int(a, 1)); break;
				case "tap":
					EngineHost.TouchDown(Pos(a, 1));
					Frames(1);
					EngineHost.TouchUp();
					Frames(1);
					break;
				case "hold":
					EngineHost.TouchDown(Pos(a, 1));
					Frames(Math.Max(1, Int(a, 3)));
					EngineHost.TouchUp();
					Frames(1);
					break;
				case "drag": {
					Vector2 p1 = Pos(a, 1), p2 = Pos(a, 3);
					int n = Math.Max(1, Int(a, 5));
					EngineHost.TouchDown(p1);
					Frames(1);
					for (int i = 1; i <= n; i++) {
						EngineHost.TouchMove(Vector2.Lerp(p1, p2, (float)i / n));
						Frames(1);
					}
					EngineHost.TouchUp();
					Frames(1);
					break;
				}
				case "key":
					if (a.Length < 2 || a[1] != "back")
						throw new FormatException("key back");
					EngineHost.PressKey(KeyCode.Escape);
					Frames(1);
					break;
				case "type":
					EngineHost.KeyboardType(line.Substring(4).Trim());
					Frames(1);
					break;
				case "done":
					EngineHost.KeyboardDone();
					Frames(1);
					break;
				case "dialog":
					if (a.Length < 2 || (a[1] != "yes" && a[1] != "no"))
						throw new FormatException("dialog yes|no");
					if (!AndroidHost.DialogOpen)
						Print("[host] no dialog is open");
					else
						Guard(() => AndroidHost.AnswerDialog(a[1] == "yes"));
					Frames(1);
					break;
				case "screen":
					foreach (string s in Screen().Split('\n'))
						Print(s);
					break;
				case "quit": End(); break;
				default: throw new FormatException("unknown command");
				}
			} catch (FormatException e) {
				Print("[host] bad line '" + line + "': " + e.Message);
			}
		}

		/// <summary>Runs n frames; stops early when the game quits.</summary>
		public void Frames(int n)
		{
			for (int i = 0; i < n && !Finished; i++) {
				Guard(EngineHost.Step);
				Frame++;
				if (EngineHost.QuitRequested)
					End();
			}
		}

		/// <summary>The app ends: OnApplicationQuit on every object (the game saves), once.</summary>
		public void End()
		{
			if (Finished)
				return;
			Finished = true;
			Guard(EngineHost.Quit);
			Print("[host] end after " + Frame + " frames");
		}

		/// <summary>What the last frame drew (rects in the 480x320 top-left coordinates of tap), the ad banner and the open dialog.</summary>
		public string Screen()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("--- screen: scene ").Append(SceneManager.GetActiveScene().name).Append(", frame ").Append(Frame).Append(" ---\n");
			if (EngineHost.Drawn != null)
				foreach (DrawRecord d in EngineHost.Drawn) {
					sb.Append(d.Kind.PadRight(8)).Append('"').Append((d.Content ?? "").Replace("\n", "\\n")).Append('"');
					sb.Append(" at ").Append(N(d.Rect.x)).Append(',').Append(N(d.Rect.y)).Append(' ').Append(N(d.Rect.width)).Append('x').Append(N(d.Rect.height));
					if (d.Color.a < 1f)
						sb.Append(" alpha ").Append(N(d.Color.a));
					// a tint other than none (1) or Graphics.DrawTexture's none (0.5), e.g. a greyed button
					if (!(d.Color.r == d.Color.g && d.Color.g == d.Color.b && (d.Color.r == 1f || d.Color.r == 0.5f)))
						sb.Append(" rgb ").Append(N(d.Color.r)).Append(',').Append(N(d.Color.g)).Append(',').Append(N(d.Color.b));
					sb.Append('\n');
				}
			sb.Append("ad banner: ").Append(NendUnityPlugin.AD.NendAdBanner.Shown ? "shown" : "hidden")
				.Append(", ").Append(NendUnityPlugin.AD.NendAdBanner.Position).Append('\n');
			if (AndroidHost.BannerCreated || AndroidHost.BannerShown || AndroidHost.BannerPosition != null)
				sb.Append("native banner: ").Append(AndroidHost.BannerShown ? "shown" : "hidden").Append(", ").Append(AndroidHost.BannerPosition ?? "default").Append('\n');
			if (AndroidHost.DialogOpen)
				sb.Append("dialog: \"").Append(AndroidHost.DialogTitle).Append("\" \"").Append(AndroidHost.DialogMessage).Append("\" (answer: dialog yes|no)\n");
			sb.Append("---");
			return sb.ToString();
		}

		// Unity logs an exception of the game's code and goes on with the next frame; so does the host.
		void Guard(Action a)
		{
			try {
				a();
			} catch (Exception e) {
				while (e is System.Reflection.TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Print("[exception] " + e.GetType().Name + ": " + e.Message);
				string[] frames = (e.StackTrace ?? "").Split('\n');
				int shown = 0;
				foreach (string s in frames)
					if (s.Contains(" in ") && shown++ < 6)
						Print("    " + s.Trim());
				for (int i = 0; shown == 0 && i < frames.Length && i < 4; i++)
					Print("    " + frames[i].Trim());
			}
		}

		static string N(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

		static int Int(string[] a, int i)
		{
			int v;
			if (a.Length <= i || !int.TryParse(a[i], out v) || v < 0)
				throw new FormatException("expected a number at " + i);
			return v;
		}

		static Vector2 Pos(string[] a, int i)
		{
			float x, y;
			if (a.Length <= i + 1 || !float.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				|| !float.TryParse(a[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				throw new FormatException("expected X Y at " + i);
			return new Vector2(x, y);
		}
	}
}

// Stand-in of the Unity engine API (UnityEngine.PlayerPrefs): int/float/string values kept in one file
// under Application.persistentDataPath, read lazily on first use and written by Save (and on EngineHost.Quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// This stub never throws PlayerPrefsException. Unity throws it when the stored preferences
	/// would exceed the space allowed for them.
	/// </summary>
	public class PlayerPrefsException : Exception { public PlayerPrefsException(string m) : base(m) { } }

	public static class PlayerPrefs
	{
		public const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, object> s_Values;

		internal static void Reset() { s_Values = null; }
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				string path = FilePath;
				if (!File.Exists(path)) return s_Values;
				foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
				{
					string[] f = line.Split('\t');
					if (f.Length != 3) continue;
					string key = Unescape(f[1]), val = Unescape(f[2]);
					switch (f[0])
					{
						case "i": if (int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) s_Values[key] = i; break;
						case "f": if (float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out float fl)) s_Values[key] = fl; break;
						case "s": s_Values[key] = val; break;
					}
				}
				return s_Values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			if (s_Values == null) return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_Values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
		}
	}
}

// Stand-in of the Unity engine API (UnityEngine.Resources, TextAsset, Texture, Texture2D, Material, Shader, Font,
// AudioClip, WWW, AssetBundle): assets read from the host's Resources folder (formats in the shared spec).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;
		internal TextAsset(string name, byte[] bytes) { m_Name = name; m_Bytes = bytes; }
		public string text
		{
			get
			{
				int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
			}
		}
		public override string ToString() { return text; }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width; m_Height = height; this.format = format;
			m_Pixels = new Color[Math.Max(0, width * height)];
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
		}
		internal Texture2D(string name, int width, int height) { m_Name = name; m_Width = width; m_Height = height; format = TextureFormat.RGBA32; }
		Color[] Pixels { get { if (m_Pixels == null) { m_Pixels = new Color[m_Width * m_Height]; for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white; } return m_Pixels; } }
		public void SetPixel(int x, int y, Color c)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			Pixels[y * m_Width + x] = c;
		}
		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0) return Color.clear;
			x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1);
			return Pixels[y * m_Width + x];
		}
		/// <summary>
		/// Does nothing in this stub, while Unity's Apply uploads the pixel changes to the GPU;
		/// pixels set here are read back at once anyway.
		/// </summary>
		public void Apply() { }
		// No renderer: the screen reads back as black.
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
		}
		/// <summary>
		/// Only reads the width and height from a PNG header and resets the pixels to white, unlike
		/// Unity, which decodes PNG and JPEG data into pixels; JPEG data or data under 24 bytes
		/// gives false and leaves the texture unchanged.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (!ReadPngSize(data, out int w, out int h)) return false;
			m_Width = w; m_Height = h; m_Pixels = null; return true;
		}
		internal static bool ReadPngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24 || d[0] != 0x89 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G') return false;
			w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
			h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
			return true;
		}
		// A valid 1x1 black PNG.
		internal static byte[] PlaceholderPng()
		{
			return Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		}
	}

	public class Shader : Object
	{
		internal Shader(string name) { m_Name = name; }
		/// <summary>
		/// Any non-null name gives a new Shader in this stub, unlike Unity, which returns null for
		/// a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return name == null ? null : new Shader(name); }
	}

	public class Material : Object
	{
		internal Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		internal Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		internal Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		public Material(Shader shader) { this.shader = shader; m_Name = ""; }
		public Material(Material source)
		{
			m_Name = source.m_Name;
			shader = source.shader;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			renderQueue = source.renderQueue;
		}
		internal Material() { }
		internal override void OnCloned(Dictionary<Object, Object> map)
		{
			m_Colors = new Dictionary<string, Color>(m_Colors);
			m_Floats = new Dictionary<string, float>(m_Floats);
			m_Textures = new Dictionary<string, Texture>(m_Textures);
		}
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string name, Color c) { m_Colors[name] = c; }
		public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color c) ? c : new Color(0, 0, 0, 0); }
		public void SetFloat(string name, float v) { m_Floats[name] = v; }
		public void SetTexture(string name, Texture t) { m_Textures[name] = t; }
		public Texture GetTexture(string name) { return m_Textures.TryGetValue(name, out Texture t) ? t : null; }
	}

	public class Font : Object
	{
		internal string m_Chars;   // null: every character except control characters
		public Font(string name) { m_Name = name; }
		public bool HasCharacter(char c)
		{
			if (m_Chars == null) return !char.IsControl(c);
			return m_Chars.IndexOf(c) >= 0;
		}
	}

	public class AudioClip : Object
	{
		internal float m_Length = 1f;
		public float length { get { return m_Length; } }
	}

	public sealed class AssetBundle : Object
	{
		public Object mainAsset { get; internal set; }
		/// <summary>
		/// Frees nothing in this stub, unlike Unity's Unload.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	// Only local files are read; any other URL finishes at once with an error (nothing is contacted).
	public class WWW : IDisposable
	{
		readonly byte[] m_Bytes;
		public WWW(string url)
		{
			this.url = url;
			string path = LocalPath(url);
			if (path != null && File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
			else { error = path == null ? "Could not resolve host" : "Couldn't open file " + path; m_Bytes = new byte[0]; }
		}
		static string LocalPath(string url)
		{
			if (string.IsNullOrEmpty(url)) return null;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				try { return new Uri(url).LocalPath; } catch (UriFormatException) { return url.Substring(7); }
			}
			if (url.Contains("://")) return null;
			return Path.IsPathRooted(url) ? url : null;
		}
		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(m_Bytes);
				return t;
			}
		}
		/// <summary>
		/// Gives an empty bundle whose mainAsset is null whenever the file was read, unlike Unity,
		/// which builds the bundle from the downloaded bytes.
		/// </summary>
		public AssetBundle assetBundle { get { return error == null ? new AssetBundle() : null; } }
		public void Dispose() { }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		internal static void Reset() { s_Cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = LoadAny(path);
			if (o == null || systemTypeInstance != null && !systemTypeInstance.IsInstanceOfType(o)) { EngineHost.NullLoads.Add(path); return null; }
			return o;
		}

		static Object LoadAny(string path)
		{
			if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(EngineHost.ResourcesPath)) return null;
			path = path.Replace('\\', '/').Trim('/');
			if (s_Cache.TryGetValue(path, out Object cached))
			{
				if (!Object.IsNull(cached)) return cached;
				s_Cache.Remove(path);
			}
			string file = FindFile(path);
			if (file == null) return null;
			Object o = LoadFile(file, path);
			if (o is TextAsset) return o;            // immutable: no need to keep
			if (o != null) s_Cache[path] = o;
			return o;
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(EngineHost.ResourcesPath, path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir, name + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string f in files)
				if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")) return f;
			return null;
		}

		static Object LoadFile(string file, string path)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt": case ".bytes": case ".csv": case ".json": case ".xml": case ".html": case ".htm": case ".yaml":
					return new TextAsset(name, File.ReadAllBytes(file));
				case ".png": case ".jpg": case ".jpeg":
				{
					byte[] d = File.ReadAllBytes(file);
					// A JPEG fails this PNG header check and leaves the texture at 0x0, unlike
					// Unity, which reports the image's real size.
					Texture2D.ReadPngSize(d, out int w, out int h);
					return new Texture2D(name, w, h);
				}
				case ".prefab":
					return PrefabLoader.Load(name, File.ReadAllLines(file, Encoding.UTF8));
				case ".mat":
					return LoadMaterial(name, File.ReadAllLines(file, Encoding.UTF8));
				case ".font":
				{
					string t = File.ReadAllText(file, Encoding.UTF8).TrimEnd('\r', '\n');
					return new Font(name) { m_Chars = t.Length == 0 ? null : t };
				}
				case ".wav": case ".ogg": case ".mp3":
					// Every clip is one second long in this stub, unlike Unity, where length is
					// the clip's real duration.
					return new AudioClip { m_Name = name, m_Length = 1f };
				case ".shader":
					return Shader.Find(name);
			}
			return null;
		}

		internal static Material LoadMaterial(string name, string[] lines)
		{
			Material m = new Material { m_Name = name };
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				int eq = line.IndexOf('=');
				if (eq <= 0) continue;
				string key = line.Substring(0, eq).Trim(), val = line.Substring(eq + 1).Trim();
				if (key == "shader") { m.shader = Shader.Find(val); continue; }
				if (key == "texture" || key == "_MainTex") { m.mainTexture = Load(val) as Texture; continue; }
				float[] f = ParseFloats(val);
				if (f.Length >= 3) m.SetColor(key, new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f));
				else if (f.Length == 1) m.SetFloat(key, f[0]);
			}
			return m;
		}

		internal static float[] ParseFloats(string s)
		{
			string[] p = s.Split(',');
			List<float> l = new List<float>();
			foreach (string x in p)
				if (float.TryParse(x.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float v)) l.Add(v);
				else return new float[0];
			return l.ToArray();
		}
	}
}

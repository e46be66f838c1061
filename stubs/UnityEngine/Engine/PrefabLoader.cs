// Stand-in of the Unity engine API (the prefab asset reader behind Resources.Load): builds a GameObject template
// (not in the scene) from the text prefab format of the shared spec:
//   <path> [tag=TAG] [layer=N] [pos=x,y,z] [rot=x,y,z] [scale=x,y,z] [active=0] [Component[:key=value;key=value]]...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	internal static class PrefabLoader
	{
		internal static GameObject Load(string name, string[] lines)
		{
			GameObject root = null;
			Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				string[] tok = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				string path = tok[0];
				GameObject go;
				if (path == ".")
				{
					go = root = new GameObject(name, false);
				}
				else
				{
					if (root == null) root = new GameObject(name, false);
					int slash = path.LastIndexOf('/');
					string parentPath = slash < 0 ? "." : path.Substring(0, slash);
					if (!byPath.TryGetValue(parentPath, out GameObject parent)) parent = root;
					go = new GameObject(slash < 0 ? path : path.Substring(slash + 1), false);
					go.transform.m_Parent = parent.transform;
					parent.transform.m_Children.Add(go.transform);
				}
				byPath[path] = go;
				for (int i = 1; i < tok.Length; i++) Apply(go, tok[i]);
			}
			if (root == null) root = new GameObject(name, false);
			return root;
		}

		static void Apply(GameObject go, string t)
		{
			int eq = t.IndexOf('='), colon = t.IndexOf(':');
			if (eq > 0 && (colon < 0 || eq < colon))
			{
				string k = t.Substring(0, eq), v = t.Substring(eq + 1);
				switch (k)
				{
					case "tag": go.tag = v; return;
					case "layer": go.layer = ParseInt(v); return;
					case "pos": go.transform.m_LocalPosition = ParseVector(v); return;
					case "rot": go.transform.m_LocalRotation = Quaternion.Euler(ParseVector(v)); return;
					case "scale": go.transform.m_LocalScale = ParseVector(v); return;
					case "active": go.m_ActiveSelf = v != "0" && v.ToLowerInvariant() != "false"; return;
					case "name": go.name = v; return;
				}
				return;
			}
			string typeName = colon < 0 ? t : t.Substring(0, colon);
			Type type = FindComponentType(typeName);
			// An unknown name only logs a warning here and adds no component, whereas a Unity
			// prefab whose script is gone keeps a Missing Script component on the object.
			if (type == null) { Debug.LogWarning("prefab: unknown component " + typeName); return; }
			Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
			if (colon < 0) return;
			foreach (string kv in t.Substring(colon + 1).Split(';'))
			{
				int e = kv.IndexOf('=');
				if (e <= 0) continue;
				SetValue(c, kv.Substring(0, e).Trim(), kv.Substring(e + 1).Trim());
			}
		}

		static Type FindComponentType(string name)
		{
			Type t = typeof(PrefabLoader).Assembly.GetType("UnityEngine." + name);
			if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a == typeof(PrefabLoader).Assembly) continue;
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types; }
				foreach (Type x in types)
					if (x != null && (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x)) return x;
			}
			foreach (Type x in typeof(PrefabLoader).Assembly.GetTypes())
				if (x.Name == name && typeof(Component).IsAssignableFrom(x)) return x;
			return null;
		}

		static void SetValue(Component c, string key, string value)
		{
			switch (c)
			{
				case Renderer r when key == "material":
					r.sharedMaterial = Resources.Load(value) as Material;
					return;
				case Renderer r when key == "materials":
				{
					List<Material> l = new List<Material>();
					foreach (string p in value.Split(',')) l.Add(Resources.Load(p.Trim()) as Material);
					r.sharedMaterials = l.ToArray();
					return;
				}
				case Animation a when key == "clips":
					a.SetClips(value);
					return;
				case Animation a when key == "clip":
					a.clip = a.GetClip(value);
					return;
				case AudioSource s when key == "clip":
					s.clip = Resources.Load(value) as AudioClip;
					return;
				case Collider col when key == "bounciness":
					col.sharedMaterial = new PhysicMaterial { bounciness = ParseFloat(value) };
					return;
			}
			Type type = c.GetType();
			PropertyInfo pi = null;
			FieldInfo fi = null;
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
				if (string.Equals(p.Name, key, StringComparison.OrdinalIgnoreCase) && (pi == null || p.Name == key)) pi = p;
			if (pi == null)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (string.Equals(f.Name, key, StringComparison.OrdinalIgnoreCase) && (fi == null || f.Name == key)) fi = f;
			if (pi != null && pi.CanWrite)
			{
				object v = Convert(value, pi.PropertyType);
				if (v != null || !pi.PropertyType.IsValueType) pi.SetValue(c, v);
				return;
			}
			if (fi != null && !fi.IsInitOnly)
			{
				object v = Convert(value, fi.FieldType);
				if (v != null || !fi.FieldType.IsValueType) fi.SetValue(c, v);
			}
		}

		static object Convert(string s, Type t)
		{
			try
			{
				if (t == typeof(string)) return s;
				if (t == typeof(float)) return ParseFloat(s);
				if (t == typeof(double)) return (double)ParseFloat(s);
				if (t == typeof(int)) return ParseInt(s);
				if (t == typeof(uint)) return (uint)ParseInt(s);
				if (t == typeof(bool)) return s == "1" || s.ToLowerInvariant() == "true";
				if (t.IsEnum) return int.TryParse(s, out int n) ? Enum.ToObject(t, n) : Enum.Parse(t, s.Replace('|', ','), true);
				if (t == typeof(Vector3)) return ParseVector(s);
				if (t == typeof(Vector2)) { Vector3 v = ParseVector(s); return new Vector2(v.x, v.y); }
				if (t == typeof(Color)) { float[] f = Resources.ParseFloats(s); return f.Length >= 3 ? new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f) : (object)null; }
				if (typeof(Object).IsAssignableFrom(t)) { Object o = Resources.Load(s); return t.IsInstanceOfType(o) ? o : null; }
			}
			catch (Exception) { }
			return null;
		}
		static float ParseFloat(string s) { return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }
		static int ParseInt(string s) { return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture); }
		static Vector3 ParseVector(string s)
		{
			float[] f = Resources.ParseFloats(s);
			return new Vector3(f.Length > 0 ? f[0] : 0, f.Length > 1 ? f[1] : 0, f.Length > 2 ? f[2] : 0);
		}
	}
}

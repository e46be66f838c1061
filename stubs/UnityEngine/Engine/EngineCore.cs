// Stand-in of the Unity engine API (the engine's runtime behind UnityEngine.Object): the live scene objects,
// message dispatch by reflection (private and inherited-private methods, as Unity), destruction, Instantiate,
// scene loading and the frame loop that EngineHost.Step drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineCore
	{
		internal sealed class PendingInvoke { public string Method; public float At; public float Repeat; }
		sealed class PendingDestroy { public Object Obj; public float At; }

		internal static List<GameObject> s_Objects = new List<GameObject>();
		static List<PendingDestroy> s_DestroyQueue = new List<PendingDestroy>();
		internal static string s_PendingScene;
		internal static string s_ActiveScene = "";
		internal static bool s_InOnGUI;
		static readonly Dictionary<(Type, string, int), MethodInfo> s_MethodCache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static void Reset()
		{
			foreach (GameObject go in s_Objects) MarkDestroyed(go);
			s_Objects = new List<GameObject>();
			s_DestroyQueue = new List<PendingDestroy>();
			s_PendingScene = null;
			s_ActiveScene = "";
			s_InOnGUI = false;
		}
		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
		}

		internal static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.activeInHierarchy) yield return go;
		}

		internal static GameObject FindObject(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in ActiveObjects()) if (go.name == name) return go;
				return null;
			}
			bool rootOnly = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in ActiveObjects())
			{
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 1; i >= 0; i--)
				{
					if (t == null || t.gameObject.name != parts[i]) { ok = false; break; }
					if (i > 0) t = t.m_Parent;
				}
				if (ok && (!rootOnly || t.m_Parent == null)) return go;
			}
			return null;
		}

		// ---------- messages ----------
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (s_MethodCache.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo best = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == argCount) { best = m; break; }
					if (n <= 1 && best == null) best = m;
				}
				if (best != null && best.GetParameters().Length == argCount) break;
			}
			s_MethodCache[key] = best;
			return best;
		}

		// Calls a message on one script; returns true when the script has such a method.
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasArg ? 1 : 0);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				object a = arg;
				Type pt = ps[0].ParameterType;
				if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
				else if (a != null && !pt.IsInstanceOfType(a))
				{
					try { a = Convert.ChangeType(a, pt, System.Globalization.CultureInfo.InvariantCulture); }
					catch (Exception) { a = pt.IsValueType ? Activator.CreateInstance(pt) : null; }
				}
				args = new object[] { a };
			}
			try
			{
				object r = m.Invoke(mb, args);
				if (r is IEnumerator e && !mb.IsDead) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { ReportException(e.InnerException ?? e); }
			return true;
		}

		internal static void ReportException(Exception e)
		{
			EngineHost.Exceptions.Add(e);
			EngineHost.Report("[exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static bool SendMessageTo(GameObject go, string method, object value)
		{
			bool found = false;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.IsDead && Call(mb, method, value, true))
					found = true;
			return found;
		}

		// ---------- lifetime ----------
		internal static void AwakeComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.m_Awake) return;
				mb.m_Awake = true;
				Call(mb, "Awake");
				if (mb.m_Enabled && !mb.IsDead && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
			}
			else if (!c.m_EngineAwake)
			{
				c.m_EngineAwake = true;
				c.EngineAwake();
			}
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			List<GameObject> affected = new List<GameObject>();
			CollectAffected(go, affected);
			foreach (GameObject g in affected)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					if (c.IsDead) continue;
					if (nowActive)
					{
						if (c is MonoBehaviour mb)
						{
							if (!mb.m_Awake) AwakeComponent(mb);
							else if (mb.m_Enabled) Call(mb, "OnEnable");
						}
						else AwakeComponent(c);
					}
					else if (c is MonoBehaviour mb)
					{
						if (mb.m_Awake && mb.m_Enabled) Call(mb, "OnDisable");
						mb.StopAllCoroutines();
					}
				}
			}
		}
		static void CollectAffected(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform ch in go.transform.m_Children.ToArray())
				if (ch.gameObject.m_ActiveSelf) CollectAffected(ch.gameObject, list);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (b is MonoBehaviour mb && mb.m_Awake) Call(mb, value ? "OnEnable" : "OnDisable");
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			foreach (PendingDestroy p in s_DestroyQueue) if (ReferenceEquals(p.Obj, obj)) return;
			s_DestroyQueue.Add(new PendingDestroy { Obj = obj, At = Time.time + t });
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform tr) DestroyGameObject(tr.gameObject);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.m_Awake)
				{
					if (mb.m_Enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
					mb.StopAllCoroutines();
				}
				c.EngineDestroy();
				c.m_GameObject.m_Components.RemoveAll(x => ReferenceEquals(x, c));
				c.m_Destroyed = true;
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.m_Awake && !mb.m_Destroyed)
				{
					if (active && mb.m_Enabled) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
					mb.StopAllCoroutines();
				}
				if (!(c is MonoBehaviour)) c.EngineDestroy();
			}
			foreach (Transform ch in go.transform.m_Children.ToArray()) DestroyGameObject(ch.gameObject);
			Transform p = go.transform.m_Parent;
			if ((object)p != null) p.m_Children.RemoveAll(x => ReferenceEquals(x, go.m_Transform));
			s_Objects.RemoveAll(x => ReferenceEquals(x, go));
			MarkDestroyed(go);
		}

		internal static void ProcessDestroyQueue()
		{
			if (s_DestroyQueue.Count == 0) return;
			List<PendingDestroy> due = s_DestroyQueue.FindAll(p => p.At <= Time.time + 1e-5f);
			s_DestroyQueue.RemoveAll(p => p.At <= Time.time + 1e-5f);
			foreach (PendingDestroy p in due) DestroyNow(p.Obj);
		}

		internal static void LoadSceneNow(string name)
		{
			s_PendingScene = null;
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyGameObject(go);
			s_DestroyQueue.RemoveAll(p => Object.IsNull(p.Obj));
			s_ActiveScene = name;
			EngineHost.Report("[scene] " + name);
			EngineHost.SceneBuilder?.Invoke(name);
		}

		// ---------- Instantiate ----------
		internal static Object Instantiate(Object original, Transform parent, bool setPose, Vector3 pos, Quaternion rot)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)srcGo == null)
			{
				Object o = original.ShallowClone();
				o.m_Name = original.name + "(Clone)";
				o.OnCloned(new Dictionary<Object, Object>());
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(srcGo, map);
			clone.m_Name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Value is Component c)
				{
					c.OnCloned(map);
					if (!(c is Transform)) FixReferences(c, map);
				}
			if (parent != null)
			{
				clone.transform.m_Parent = parent;
				parent.m_Children.Add(clone.transform);
			}
			if (setPose) { clone.transform.position = pos; clone.transform.rotation = rot; }
			// register and wake the whole tree
			List<GameObject> all = new List<GameObject>();
			CollectTree(clone, all);
			foreach (GameObject g in all) { g.m_InScene = true; Register(g); }
			foreach (GameObject g in all)
				if (g.activeInHierarchy)
					foreach (Component c in g.m_Components.ToArray()) AwakeComponent(c);
			Object result = original is GameObject ? (Object)clone : map[original];
			return result;
		}
		static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform ch in go.transform.m_Children) CollectTree(ch.gameObject, list);
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.m_Tag = src.m_Tag;
			go.layer = src.layer;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component cc = (Component)c.ShallowClone();
				cc.m_GameObject = go;
				cc.m_EngineAwake = false;
				go.m_Components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform ch in st.m_Children)
			{
				GameObject cg = CloneTree(ch.gameObject, map);
				cg.transform.m_Parent = t;
				t.m_Children.Add(cg.transform);
			}
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] Fields(Type type)
		{
			if (s_FieldCache.TryGetValue(type, out FieldInfo[] f)) return f;
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(EngineCore).Assembly; t = t.BaseType)
				foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!fi.IsInitOnly || !fi.FieldType.IsValueType) l.Add(fi);
			f = l.ToArray();
			s_FieldCache[type] = f;
			return f;
		}

		// Script fields (game classes) point to the clone's own objects; arrays and lists are copied.
		static void FixReferences(Component c, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo fi in Fields(c.GetType()))
			{
				object v = fi.GetValue(c);
				if (v == null) continue;
				object nv = MapValue(v, map);
				if (!ReferenceEquals(nv, v)) fi.SetValue(c, nv);
			}
		}
		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : v;
			if (v is Array arr && arr.Rank == 1)
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					object e = copy.GetValue(i);
					if (e is Object) copy.SetValue(MapValue(e, map), i);
				}
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(e is Object ? MapValue(e, map) : e);
				return copy;
			}
			return v;
		}

		// ---------- frame loop ----------
		static List<MonoBehaviour> LiveScripts()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components) if (c is MonoBehaviour mb && !mb.m_Destroyed) l.Add(mb);
			}
			return l;
		}
		static bool Runs(MonoBehaviour mb) { return !mb.IsDead && mb.m_Enabled && mb.m_Awake && mb.gameObject.activeInHierarchy; }

		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in LiveScripts())
				if (!mb.m_Started && Runs(mb))
				{
					mb.m_Started = true;
					Call(mb, "Start");
				}
		}

		internal static void RunMessage(string name)
		{
			foreach (MonoBehaviour mb in LiveScripts())
				if (mb.m_Started && Runs(mb)) Call(mb, name);
		}

		internal static void RunCoroutinesAndInvokes()
		{
			foreach (MonoBehaviour mb in LiveScripts())
			{
				foreach (Coroutine c in mb.m_Coroutines.ToArray())
				{
					if (mb.IsDead || !mb.gameObject.activeInHierarchy) break;
					if (c.m_Done) { mb.m_Coroutines.Remove(c); continue; }
					if (!c.Ready()) continue;
					c.Advance();
					if (c.m_Done) mb.m_Coroutines.Remove(c);
				}
				// This stub skips pending invokes while the script is disabled. Unity keeps firing
				// Invoke and InvokeRepeating on a disabled script as long as its GameObject stays
				// active.
				if (!Runs(mb) || mb.m_Invokes.Count == 0) continue;
				foreach (PendingInvoke inv in mb.m_Invokes.ToArray())
				{
					if (Time.time + 1e-5f < inv.At || !mb.m_Invokes.Contains(inv)) continue;
					if (inv.Repeat > 0) inv.At += inv.Repeat; else mb.m_Invokes.Remove(inv);
					Call(mb, inv.Method);
				}
			}
		}

		internal static void RunEngineComponents(float dt)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && !(c is MonoBehaviour)) c.EngineUpdate(dt);
			}
		}

		internal static void RunOnGUI()
		{
			List<KeyValuePair<int, List<DrawRecord>>> batches = new List<KeyValuePair<int, List<DrawRecord>>>();
			foreach (MonoBehaviour mb in LiveScripts())
			{
				if (!mb.m_Started || !Runs(mb) || FindMethod(mb.GetType(), "OnGUI", 0) == null) continue;
				GUI.BeginCall();
				Call(mb, "OnGUI");
				int depth = GUI.depth;
				batches.Add(new KeyValuePair<int, List<DrawRecord>>(depth, GUI.EndCall()));
			}
			// higher GUI.depth is drawn first (further back); stable for equal depths
			List<DrawRecord> all = new List<DrawRecord>();
			int[] order = new int[batches.Count];
			for (int i = 0; i < order.Length; i++) order[i] = i;
			Array.Sort(order, (x, y) => batches[x].Key != batches[y].Key ? batches[y].Key.CompareTo(batches[x].Key) : x.CompareTo(y));
			foreach (int i in order) all.AddRange(batches[i].Value);
			EngineHost.Drawn = all;
		}

		internal static void QuitAll()
		{
			foreach (MonoBehaviour mb in LiveScripts()) if (mb.m_Awake) Call(mb, "OnApplicationQuit");
		}
		internal static void PauseAll(bool paused)
		{
			foreach (MonoBehaviour mb in LiveScripts()) if (mb.m_Awake) Call(mb, "OnApplicationPause", paused, true);
		}
	}
}

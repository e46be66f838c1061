// Stand-in of the Unity engine API (UnityEngine.Object, GameObject, Component, Behaviour, enums of the object model):
// the object model with Unity's lifetime rules (destroy at end of frame, == null once destroyed, Instantiate deep copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
	}

	public class Object
	{
		static int s_NextId;
		internal int m_InstanceId = ++s_NextId;
		internal bool m_Destroyed;
		internal string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public int GetInstanceID() { return m_InstanceId; }
		internal virtual bool IsDead { get { return m_Destroyed; } }
		internal static bool IsNull(Object o) { return (object)o == null || o.IsDead; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && IsDead); }
		public override int GetHashCode() { return m_InstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineCore.QueueDestroy(obj, t);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component c) go = c.gameObject;
			if (IsNull(go)) return;
			go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original) { return EngineCore.Instantiate(original, null, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineCore.ActiveObjects())
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c) && !(c is Behaviour b && !b.enabled)) return c;
			return null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> l = new List<Object>();
			foreach (GameObject go in EngineCore.ActiveObjects())
			{
				if (type.IsInstanceOfType(go)) l.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c)) l.Add(c);
			}
			return l.ToArray();
		}

		// Deep-copy hook for engine components (called on the clone after MemberwiseClone).
		internal virtual void OnCloned(Dictionary<Object, Object> map) { }
		internal Object ShallowClone() { Object o = (Object)MemberwiseClone(); o.m_InstanceId = ++s_NextId; o.m_Destroyed = false; return o; }
	}

	public sealed class GameObject : Object
	{
		internal Transform m_Transform;
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_InScene;
		internal bool m_DontDestroyOnLoad;
		internal string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool inScene)
		{
			m_Name = name ?? "";
			m_InScene = inScene;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (inScene) EngineCore.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public int layer { get; set; }
		/// <summary>
		/// Any string is stored, and null becomes "Untagged", unlike Unity, which throws when the
		/// tag is not defined in the project's tag list.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		/// <summary>
		/// A tag that is not defined simply gives false here, whereas Unity also logs an error for
		/// it.
		/// </summary>
		public bool CompareTag(string t) { return m_Tag == t; }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_InScene || m_Destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_Transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			c.OnAdded();
			if (activeInHierarchy) EngineCore.AwakeComponent(c);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}
		public Component GetComponentInChildren(Type t) { return m_Transform.GetComponentInChildren(t); }
		public T[] GetComponentsInChildren<T>() { return m_Transform.GetComponentsInChildren<T>(false); }


		public static GameObject Find(string name) { return EngineCore.FindObject(name); }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal override bool IsDead { get { return m_Destroyed || (object)m_GameObject == null || m_GameObject.m_Destroyed; } }
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }
		public override string name { get { return m_GameObject == null ? m_Name : m_GameObject.name; } set { if (m_GameObject != null) m_GameObject.name = value; else m_Name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }
		internal virtual void OnAdded() { }
		internal bool m_EngineAwake;
		internal virtual void EngineAwake() { }             // engine component woken (playOnAwake...)
		internal virtual void EngineUpdate(float dt) { }    // engine component per-frame work (animation, audio...)
		internal virtual void EngineDestroy() { }


		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponentInChildren(Type t)
		{
			Component[] a = GetComponentsInChildren(t, false);
			return a.Length > 0 ? a[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			Collect(transform, includeInactive, c => { if (c is T t) l.Add(t); });
			return l.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> l = new List<Component>();
			Collect(transform, includeInactive, c => { if (type.IsInstanceOfType(c)) l.Add(c); });
			return l.ToArray();
		}
		static void Collect(Transform t, bool includeInactive, Action<Component> add)
		{
			GameObject go = t.gameObject;
			// templates (not in a scene) count their own active flags
			bool active = go.m_InScene ? go.activeInHierarchy : go.m_ActiveSelf;
			if (!includeInactive && !active) return;
			foreach (Component c in go.m_Components.ToArray()) if (!c.m_Destroyed) add(c);
			foreach (Transform ch in t.m_Children.ToArray()) Collect(ch, includeInactive, add);
		}
		public T GetComponentInParent<T>()
		{
			// Inactive parents are searched too, unlike Unity's GetComponentInParent without
			// arguments, which skips components on inactive GameObjects; for example, a Rigidbody
			// on a deactivated parent is found here.
			for (Transform t = transform; t != null; t = t.m_Parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_GameObject != null && m_GameObject.activeInHierarchy && !m_Destroyed)
					EngineCore.EnabledChanged(this, value);
			}
		}
	}
}

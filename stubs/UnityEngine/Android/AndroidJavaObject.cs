// Stand-in of the Unity engine's Java bridge (UnityEngine.AndroidJavaObject / AndroidJavaClass).
// No Java VM here: a Java class name is mapped to a small C# class in this folder that plays that
// Java class (com.unity3d.player.UnityPlayer, jp.co.teldanor.iab.GoogleIABPlugin), and Call /
// CallStatic / GetStatic reach its members by name through reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// The Java classes this host has, by their Java names.
		static readonly Dictionary<string, Type> s_Classes = new Dictionary<string, Type> {
			{ "com.unity3d.player.UnityPlayer", typeof(com.unity3d.player.UnityPlayer) },
			{ "jp.co.teldanor.iab.GoogleIABPlugin", typeof(jp.co.teldanor.iab.GoogleIABPlugin) },
		};

		internal readonly Type m_Type;     // the class played
		internal readonly object m_Target; // the instance, null for a class

		internal AndroidJavaObject(Type type, object target)
		{
			m_Type = type;
			m_Target = target;
		}

		internal static Type FindClass(string className)
		{
			Type t;
			if (className == null || !s_Classes.TryGetValue(className, out t))
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(m_Target, BindingFlags.Instance, methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Convert<ReturnType>(Invoke(m_Target, BindingFlags.Instance, methodName, args));
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Convert<ReturnType>(Invoke(null, BindingFlags.Static, methodName, args));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
			FieldInfo f = m_Type.GetField(fieldName, flags);
			if (f != null)
				return Convert<FieldType>(f.GetValue(null));
			PropertyInfo p = m_Type.GetProperty(fieldName, flags);
			if (p != null)
				return Convert<FieldType>(p.GetValue(null));
			throw new Exception("java.lang.NoSuchFieldError: no static field with name='" + fieldName + "' in class " + m_Type.FullName);
		}

		public void Dispose()
		{
		}

		object Invoke(object target, BindingFlags kind, string name, object[] args)
		{
			if (args == null)
				args = new object[] { null };
			foreach (MethodInfo m in m_Type.GetMethods(BindingFlags.Public | kind)) {
				if (m.Name != name)
					continue;
				object[] bound = Bind(m.GetParameters(), args);
				if (bound != null)
					return m.Invoke(target, bound);
			}
			throw new Exception("java.lang.NoSuchMethodError: no method with name='" + name + "' and " + args.Length + " argument(s) in class " + m_Type.FullName);
		}

		static object[] Bind(ParameterInfo[] ps, object[] args)
		{
			// A string[] handed to Call(name, params object[] args) arrives as the args array
			// itself (one argument per element), so a method taking one string[] takes them all.
			if (ps.Length == 1 && ps[0].ParameterType == typeof(string[])) {
				if (args.Length == 1 && (args[0] == null || args[0] is string[]))
					return args;
				string[] all = new string[args.Length];
				for (int i = 0; i < args.Length; i++) {
					if (args[i] != null && !(args[i] is string))
						return null;
					all[i] = (string)args[i];
				}
				return new object[] { all };
			}
			if (ps.Length != args.Length)
				return null;
			for (int i = 0; i < ps.Length; i++) {
				Type t = ps[i].ParameterType;
				if (args[i] == null ? t.IsValueType : !t.IsInstanceOfType(args[i]))
					return null;
			}
			return args;
		}

		static T Convert<T>(object value)
		{
			if (value == null)
				return default(T);
			if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(value.GetType(), value);
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(FindClass(className), null)
		{
		}
	}
}

using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

// Runs the game through the host example in an assembly context of its own, so that each run
// starts with fresh static state, as a new start of the app does.
public sealed class Game : IDisposable
{
	sealed class Context : AssemblyLoadContext
	{
		public Context() : base(true) {}
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name is "Host" or "Assembly-CSharp" or "UnityEngine" ? LoadFromAssemblyPath(path) : null;
		}
	}

	readonly Context m_Context = new Context();
	readonly dynamic m_Runner;
	public readonly string SaveDir;

	public Game(string saveDir = null, string language = "English", bool debug = false, bool editor = false)
	{
		SaveDir = saveDir ?? NewSaveDir();
		Assembly host = m_Context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		m_Runner = Activator.CreateInstance(host.GetType("Host.Runner"), SaveDir, language, debug, editor, null);
	}

	public static string NewSaveDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "huni-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// Runs script lines (one command a line) and returns what the host printed meanwhile.
	public string Run(string script)
	{
		int before = ((System.Collections.Generic.List<string>)m_Runner.Output).Count;
		m_Runner.RunScript(script);
		var output = (System.Collections.Generic.List<string>)m_Runner.Output;
		return string.Join("\n", output.GetRange(before, output.Count - before));
	}

	public string Screen() => (string)m_Runner.Screen();

	// Calls a static member of a type inside this run (the game's or a stand-in's).
	public object Call(string typeName, string method, params object[] args) =>
		Type(typeName).GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

	// The game's save data in this run.
	public dynamic SaveData() => Call("SystemManager", "GetSaveData");

	// A value of an enum inside this run, e.g. EnumValue("ItemDef+EId", "TOY_BLOCK_A").
	public object EnumValue(string typeName, string name) => Enum.Parse(Type(typeName), name);

	// A field of a live object, private and inherited ones included.
	public static object Field(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
			if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is FieldInfo f)
				return f.GetValue(o);
		throw new ArgumentException(name);
	}

	// A type inside this run, for reflection on the live objects (e.g. FindObjectsOfType).
	public Type Type(string typeName)
	{
		foreach (Assembly a in m_Context.Assemblies)
			if (a.GetType(typeName) is Type t)
				return t;
		throw new ArgumentException(typeName);
	}

	public void Dispose()
	{
		try { m_Runner.Run("quit"); } catch { }
		m_Context.Unload();
	}
}

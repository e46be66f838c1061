// The host example: it plays Unity's part for the game (not part of the game, not the engine).
// It sets up the engine stand-in (Resources folder, save folder, language, debug/editor flags),
// loads the first scene ("title") and runs the frames from an input script.
//   dotnet run --project stubs/Host -- [--save DIR] [--lang English|Japanese] [--debug] [--editor] [script.txt]
// The script is read from standard input when no file is given; see Runner for the commands.
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string save = Path.Combine(Directory.GetCurrentDirectory(), "save");
			string lang = "English", script = null;
			bool debug = false, editor = false;
			for (int i = 0; i < args.Length; i++) {
				switch (args[i]) {
				case "--save": save = Arg(args, ref i); break;
				case "--lang": lang = Arg(args, ref i); break;
				case "--debug": debug = true; break;
				case "--editor": editor = true; break;
				default:
					if (args[i].StartsWith("--") || script != null)
						return Usage("unknown argument " + args[i]);
					script = args[i];
					break;
				}
			}
			if (lang != "English" && lang != "Japanese")
				return Usage("--lang must be English or Japanese");

			TextReader input = script == null ? Console.In : new StreamReader(script);
			Runner runner = new Runner(save, lang, debug, editor, Console.WriteLine);
			string line;
			while (!runner.Finished && (line = input.ReadLine()) != null)
				runner.Run(line);
			runner.End();
			return 0;
		}

		static string Arg(string[] args, ref int i)
		{
			if (i + 1 >= args.Length)
				throw new ArgumentException(args[i] + " needs a value");
			return args[++i];
		}

		static int Usage(string why)
		{
			Console.Error.WriteLine(why);
			Console.Error.WriteLine("usage: Host [--save DIR] [--lang English|Japanese] [--debug] [--editor] [script.txt]");
			return 2;
		}
	}
}

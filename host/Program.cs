// The example that does the engine's part: a console program that starts the game and reads typed
// commands from standard input, one a line. Options: --data DIR (persistentDataPath, default
// ./save), --seed N (random seed), --system-language English|Japanese. The launch URL's query,
// for a reserve gift, is read from the environment variable LAUNCH_URL_QUERY.
using System;
using System.IO;

namespace Host
{
	static class Program
	{
		static int Main(string[] args)
		{
			string data = Path.Combine(Environment.CurrentDirectory, "save");
			int seed = Environment.TickCount & 0xFFFF;
			var language = UnityEngine.SystemLanguage.Japanese;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--data": data = Path.GetFullPath(args[i + 1]); break;
					case "--seed": seed = int.Parse(args[i + 1]); break;
					case "--system-language": language = Enum.Parse<UnityEngine.SystemLanguage>(args[i + 1]); break;
					default: Console.Error.WriteLine("options: --data DIR --seed N --system-language English|Japanese"); return 2;
				}
			}
			Console.WriteLine("seed " + seed);
			var session = Session.Start(data, seed, language);
			Console.WriteLine(session.Run("show"));
			string line;
			while (!session.Quit && (line = Console.ReadLine()) != null)
			{
				if (Console.IsInputRedirected) Console.WriteLine("> " + line);
				Console.Write(session.Run(line));
			}
			return 0;
		}
	}
}

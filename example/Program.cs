// Ninja Yubi without Unity: starts the high-score server on loopback, builds the game's scenes, loads the first one
// and plays the commands read from standard input (see Session.cs), printing the game's log as it goes.
//   dotnet run --project example [prefs file]      (or NINJAYUBI_PREFS=<file>; default: <temp>/NinjaYubi/prefs)
using System;
using System.IO;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string prefs = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("NINJAYUBI_PREFS");
			if (string.IsNullOrEmpty(prefs))
				prefs = Path.Combine(Path.GetTempPath(), "NinjaYubi", "prefs");
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));

			using (HighScoreServer server = new HighScoreServer())
			{
				server.Start();
				Console.WriteLine("High scores: " + server.Url + " | prefs: " + prefs);

				Start(server.Url, prefs);
				new Session(Console.Out).Run(Console.In);
			}
			return 0;
		}

		// A fresh engine with the game's scenes, the loading scene loaded (the tests start the same way).
		public static void Start(string highScoreUrl, string prefsPath, Action<string> log = null)
		{
			EngineHost.Reset();
			if (log != null)
				EngineHost.Log = log;
			EngineHost.PrefsPath = prefsPath;
			Scenes.Register(highScoreUrl);
			EngineHost.LoadScene(Scenes.Loading);
		}
	}
}

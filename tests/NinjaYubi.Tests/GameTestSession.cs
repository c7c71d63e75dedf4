using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace NinjaYubi.Tests
{
	// The game as the example starts it (its scenes, its high-score server, a prefs file of its own), driven by the
	// example's commands. Dispose leaves a fresh engine.
	public sealed class GameTestSession : IDisposable
	{
		public readonly HighScoreServer Server = new HighScoreServer();
		/// <summary>
		/// Each session has its own prefs file, so saved progress never carries over between
		/// sessions. Dispose deletes it.
		/// </summary>
		public readonly string Prefs = Path.Combine(Path.GetTempPath(), "NinjaYubiTests-" + Guid.NewGuid().ToString("N"));
		public readonly List<string> Log = new List<string>();
		readonly StringWriter m_Out = new StringWriter();
		readonly Session m_Session;

		public GameTestSession()
		{
			Server.Start();
			// As in a fresh process: the game's static spark pool (each Game.Awake adds its sparks) starts empty.
			CombatObject.SparkList.Clear();
			CombatObject.CurrentSpark = 0;
			Example.Program.Start(Server.Url, Prefs, Log.Add);
			m_Session = new Session(m_Out);
		}

		public void Dispose()
		{
			EngineHost.Reset();
			Server.Dispose();
			File.Delete(Prefs);
		}

		// Runs one command line; returns what it printed.
		public string Run(string command)
		{
			// Emptying the writer's buffer makes Run return only this command's output.
			m_Out.GetStringBuilder().Clear();
			m_Session.Execute(command);
			return m_Out.ToString();
		}

		// Into the game scene and past the intro (Back key), to the main menu.
		public void ToMainMenu()
		{
			Run("wait 2");
			Run("key escape");
			Run("wait 1.5");
		}

		// From the start to a run begun by a button of the Play panel (DifficultyEasyButtonClick, MissionContinueButtonClick...).
		public void StartRun(string button)
		{
			ToMainMenu();
			Run("press MenuScript.PlayButtonClick");
			Run("wait 1.5");
			Run("press MenuScript." + button);
		}

		// The one live object of that type in the scene.
		public T Find<T>() where T : Component
		{
			// Single throws when no object or more than one object has T.
			return EngineHost.SceneObjects.Select(go => go.GetComponent<T>()).Single(c => c != null);
		}

		public void NoExceptions()
		{
			// Program.Start was given Log.Add, so errors the game logs land here as lines that
			// start with "Exception".
			Assert.DoesNotContain(Log, line => line.StartsWith("Exception"));
		}
	}
}

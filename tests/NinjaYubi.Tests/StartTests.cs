using System;
using UnityEngine;
using Xunit;

namespace NinjaYubi.Tests
{
	// The start (issue 4), through the example's scenes and commands: the loading screen, the intro ad, the intro
	// cinematic and then the main menu, by waiting and by the Back key during the intro.
	[Collection("Engine")]
	public class StartTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for every test, so each test starts its own session from the
		/// loading screen, and Dispose ends it.
		/// </summary>
		readonly GameTestSession m_Game = new GameTestSession();

		public void Dispose()
		{
			m_Game.Dispose();
		}

		string Run(string command)
		{
			return m_Game.Run(command);
		}

		[Fact]
		public void WaitingGoesFromTheLoadingScreenThroughTheIntroToTheMainMenu()
		{
			Run("wait 0.1");
			string loading = Run("show");
			Assert.Contains("scene PreGameLoading", loading);
			Assert.Contains("\"Version 1.01\"", loading);
			Assert.Contains("\"25\"", loading);

			Run("wait 1");
			// By about 1.1 seconds of game time, all three scenes have loaded, in this order.
			Assert.Equal(new[] { "Scene: PreGameLoading", "Scene: ChartboostIntro", "Scene: Game" }, m_Game.Log.FindAll(l => l.StartsWith("Scene: ")));

			Run("wait 10");
			string intro = Run("show");
			Assert.Contains("\"The Kogashi village has been under siege", intro);
			// At about 11.1 seconds the intro text is still up and the menu is not shown yet.
			Assert.DoesNotContain("\"Play\"", intro);

			Run("wait 25");
			string menu = Run("show");
			Assert.DoesNotContain("Kogashi", menu);
			Assert.Contains("object Play Button [UIButton]", menu);
			Assert.Contains("\"High Scores\"", menu);
			m_Game.NoExceptions();
		}

		[Fact]
		public void TheBackKeySkipsTheIntroAndPlayMovesTheMenuOn()
		{
			Run("wait 2");
			Assert.Equal("Game", EngineHost.CurrentScene);
			Assert.Contains("\"Skip\"", Run("show"));

			Run("key escape");
			// The Back key only starts the skip, so the wait lets the menu appear before it is
			// checked.
			Run("wait 1.5");
			string menu = Run("show");
			Assert.Contains("object Play Button [UIButton]", menu);
			Assert.DoesNotContain("\"Skip\"", menu);

			// No tutorial seen yet: Play opens it.
			Run("press MenuScript.PlayButtonClick");
			Run("wait 1.5");
			string tutorial = Run("show");
			Assert.Contains("\"How to fight\"", tutorial);
			Assert.DoesNotContain("Play Button", tutorial);
			m_Game.NoExceptions();
		}
	}
}

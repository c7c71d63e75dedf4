/*
 * Tests HSController against a HighScoreServer on the local machine: scores are posted, then read
 * back as the raw response text. The server's clock comes from the test's m_Now field, so each
 * post can be given its own timestamp. The constructor and Dispose give each test a new server and
 * a freshly reset engine holding only the controller.
 */
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

namespace NinjaYubi.Tests
{
	// HSController against the high-score server stand-in on 127.0.0.1: the score list it gets back.
	[Collection("Engine")]
	public class HSControllerTests : IDisposable
	{
		readonly HighScoreServer m_Server = new HighScoreServer();
		readonly HSController m_Controller;
		DateTime m_Now = new DateTime(2014, 3, 1, 12, 0, 0, DateTimeKind.Utc);

		public HSControllerTests()
		{
			// The lambda reads m_Now on each call, so moving m_Now later also moves the server's
			// clock.
			m_Server.Now = () => m_Now;
			m_Server.Start();

			EngineHost.Reset();
			HSController controller = null;
			EngineHost.RegisterScene("Game", () =>
			{
				controller = new GameObject("HSController").AddComponent<HSController>();
				controller.m_ServerURL = m_Server.Url;
			});
			EngineHost.LoadScene("Game");
			m_Controller = controller;
		}

		public void Dispose()
		{
			EngineHost.Reset();
			m_Server.Dispose();
		}

		/// <summary>
		/// Steps frames until the request on m_www finishes, with a ten-second cap on real time. It
		/// sleeps a little each turn so the server can answer. It fails on any request error and
		/// returns the response body.
		/// </summary>
		string Wait()
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!m_Controller.m_www.isDone)
			{
				Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "no answer from the high-score server");
				EngineHost.Frame(1f / 30);
				Thread.Sleep(1);
			}
			Assert.Null(m_Controller.m_www.error);
			return m_Controller.m_www.text;
		}

		void Post(string name, int score, int mode)
		{
			m_Controller.postScore(name, score, mode);
			Assert.Equal("OK", Wait());
		}

		string Get(int mode, int timeSpan)
		{
			m_Controller.getScores(mode, timeSpan);
			return Wait();
		}

		[Fact]
		public void ScoresComeBackBestFirstForTheirModeOnly()
		{
			Post("Kenji", 12, 1);
			Post("Aya & Mei", 40, 1);
			Post("Hard one", 99, 2);
			Post("Goro", 25, 1);

			// Scores come back as name~score pairs, highest first, for the requested mode only.
			// Mode 0 has no posts, so its result is empty.
			Assert.Equal("Aya & Mei~40~Goro~25~Kenji~12", Get(1, 0));
			Assert.Equal("Hard one~99", Get(2, 0));
			Assert.Equal("", Get(0, 0));
		}

		[Fact]
		public void ScoresFollowTheTimeSpan()
		{
			DateTime now = m_Now;
			// Posts are back-dated by ten days, three days and two hours.
			m_Now = now.AddDays(-10);
			Post("Old", 50, 0);
			m_Now = now.AddDays(-3);
			Post("This week", 30, 0);
			m_Now = now.AddHours(-2);
			Post("Today", 10, 0);
			m_Now = now;

			Assert.Equal("Old~50~This week~30~Today~10", Get(0, 0));
			// Time span 0 keeps all three scores, span 1 drops the ten-day-old one, and span 2
			// keeps only the two-hour-old one.
			Assert.Equal("This week~30~Today~10", Get(0, 1));
			Assert.Equal("Today~10", Get(0, 2));
		}
	}
}

using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat;
using UnityEngine;
using Xunit;

namespace NinjaYubi.Tests
{
	// A run from the player's side, through the example's scenes and commands: techniques in a fight (J11), leaving a
	// run (J12), the end of a run with its score dialog and ad (J13), missions (J15), challenges (J18) and the mission
	// goal generator (J26). Fights are won by tapping and swiping the attacks that `show` lists, lost by waiting.
	[Collection("Engine")]
	public class RunTests : IDisposable
	{
		/// <summary>
		/// A new session per test, since xUnit builds a new instance each time.
		/// </summary>
		readonly GameTestSession m_Game = new GameTestSession();

		// A saved game: the tutorial seen (Play goes straight to the modes), plus what each test saves.
		public RunTests()
		{
			// Runs before every test body, so the pref is set before any scene loads.
			PlayerPrefs.SetInt("SeenTutorial", 1);
		}

		public void Dispose()
		{
			m_Game.Dispose();
		}

		string Run(string command)
		{
			return m_Game.Run(command);
		}

		Game Game { get { return m_Game.Find<Game>(); } }
		float Sparks { get { return m_Game.Find<ScoreManager>().GetScore(); } }

		void StartRun(string button = "DifficultyEasyButtonClick")
		{
			m_Game.StartRun(button);
		}

		// Runs until the screen shows the text; returns the screen.
		string WaitFor(string text, float seconds = 20)
		{
			// The screen is checked before each wait, so text already shown returns without
			// running frames. The check is repeated at most seconds / 0.2 times.
			for (float t = 0; t < seconds; t += 0.2f)
			{
				string screen = Run("show");
				if (screen.Contains(text))
					return screen;
				Run("wait 0.2");
			}
			// Fails with the last screen attached, to show what was on it instead.
			throw new Xunit.Sdk.XunitException("never shown: " + text + "\n" + Run("show"));
		}

		/// <summary>
		/// Groups: 1 the attack kind, 2 and 3 its x and y (possibly negative), 4 an optional angle
		/// in degrees. Only cloned attack objects match.
		/// </summary>
		static readonly Regex Attack = new Regex(@"object \S+\(Clone\) \[(Poke|Slash|FollowSlash|OneWayFollowSlash)\] at (-?\d+) (-?\d+)(?:, angle (\d+))?");

		// Strikes each attack on screen as a player would: a tap on a poke, a swipe across a slash, a swipe along a
		// follow slash from its start.
		void StrikeAttacks()
		{
			foreach (Match m in Attack.Matches(Run("show")))
			{
				float x = float.Parse(m.Groups[2].Value), y = float.Parse(m.Groups[3].Value);
				// With no angle listed, the attack lies along +x.
				float a = m.Groups[4].Success ? float.Parse(m.Groups[4].Value) * Mathf.Deg2Rad : 0;
				// (dx, dy) is the attack's direction. A slash is swept across it, 90 pixels
				// through the centre. A follow slash is swept along it from its tail: 150 pixels
				// for FollowSlash, 120 for the one-way kind, so the one-way kind is swept its own
				// way.
				float dx = Mathf.Cos(a), dy = Mathf.Sin(a), r = m.Groups[1].Value == "FollowSlash" ? 75 : 60;
				if (m.Groups[1].Value == "Poke")
					Run(Px("tap {0} {1}", x, y));
				else if (m.Groups[1].Value == "Slash")
					Run(Px("swipe {0} {1} {2} {3}", x + dy * 45, y - dx * 45, x - dy * 45, y + dx * 45));
				else
					Run(Px("swipe {0} {1} {2} {3}", x - dx * r, y - dy * r, x + dx * r, y + dy * r));
			}
		}

		// Whole pixels, as a touch screen gives.
		static string Px(string format, params float[] values)
		{
			// Boxed as ints, so string.Format writes whole numbers.
			return string.Format(format, Array.ConvertAll(values, v => (object)Mathf.RoundToInt(v)));
		}

		// Fights (striking every attack seen) until done; a fight that is not struck is lost.
		void FightUntil(Func<bool> done, float seconds = 60)
		{
			// `done` is checked before each step. Each 0.2 s wait is followed by a strike at
			// whatever came on screen.
			for (float t = 0; t < seconds && !done(); t += 0.2f)
			{
				Run("wait 0.2");
				StrikeAttacks();
			}
			Assert.True(done(), "not done after " + seconds + " s of fighting");
		}

		// Kills one ninja, then waits for the next fight to be lost: no armor, so the player dies.
		string KillOneThenDie()
		{
			// The first kill shows "1". Without striking after it, the next fight is lost.
			FightUntil(() => m_Game.Find<ScoreManager>().m_RealScoreDisplay.Text == "1");
			WaitFor("\"Ninjas killed\"");
			Run("wait 0.5"); // the dialog is in
			return Run("show");
		}

		// The server's list for a mode over all time, as the board asks for it.
		string Scores(int mode)
		{
			// Span 0 gives the whole list as text, "name~score" per entry.
			using (HttpClient http = new HttpClient())
				return http.GetStringAsync(m_Game.Server.Url + "?action=get&mode=" + mode + "&span=0").Result;
		}

		// Interstitials asked for since the game scene came (the intro scene asks for one before it).
		int AdsAsked()
		{
			// If the game scene was never logged, IndexOf gives -1 and Skip counts the whole log.
			return m_Game.Log.Skip(m_Game.Log.IndexOf("Scene: Game")).Count(l => l.StartsWith("Chartboost: cacheInterstitial"));
		}

		// J11: a technique bought in the skill tree, used from the power button's panel in a fight: its cost is
		// taken and Whirlwind (Clear2) wins the round at once.
		[Fact]
		public void WhirlwindBoughtInTheSkillTreeWinsTheRoundForItsCost()
		{
			// Whirlwind takes 2000 of these, leaving exactly the 150 its use costs.
			PlayerPrefsObscured.SetFloat("ShardCount", 2150);
			m_Game.ToMainMenu();
			Run("press MenuScript.SkillTreeButtonClick");
			Run("wait 1.5");
			Run("press Whirlwind/SkillDisplay.Onclick");
			Run("press SkillDescriptionDisplay.BuyButtonClick");
			Run("wait 0.5");
			Assert.Equal(150, Sparks);
			Run("press MenuScript.SkillTreeBackButtonClick");
			Run("wait 1.5");
			Run("press MenuScript.PlayButtonClick");
			Run("wait 1.5");
			Run("press MenuScript.DifficultyEasyButtonClick");
			// The first attack's text is kept to check that the technique removed it.
			string attack = Attack.Match(WaitFor("object Power Button")).Value;
			Assert.NotEmpty(attack);

			Run("press GlyphManager.GlyphButtonClick");
			Run("wait 0.2");
			string panel = Run("show");
			Assert.Contains("\"Whirlwind\"", panel);
			Assert.Contains("\"150\"", panel);
			// An open technique panel pauses the fight.
			Assert.True(Game.IsPaused());
			Run("press GlyphManager.OnClear2");
			// The cost is taken on the press, before any frame runs.
			Assert.Equal(0, Sparks);

			string won = WaitFor("\"Perfect\"", 2);
			Assert.DoesNotContain(attack, won);
			Assert.Equal(BaseNinja.State.Fighting, Game.m_Ninja.GetCurrentState());
			Assert.False(Game.IsPaused());
			m_Game.NoExceptions();
		}

		// J11's rules, in one fight: Focus refills the timer; a lasting technique already active is refused at no
		// cost; Smoke Bomb (SkipFight) skips the fight; a technique dearer than the sparks left does nothing.
		[Fact]
		public void TechniquesRefillSkipOrAreRefusedWhenActiveOrTooDear()
		{
			// 500 sparks are spent in turn: Focus 80 (420), Eagle Eye 120 (300), Smoke Bomb 250
			// (50). Focus's 80 is then more than the 50 left.
			PlayerPrefsObscured.SetFloat("ShardCount", 500);
			foreach (string skill in new[] { "Focus", "Eagle Eye", "Smoke Bomb" })
				PlayerPrefsObscured.SetInt(skill, SkillDisplay.Unlocked);
			StartRun();
			WaitFor("object Power Button");
			Run("wait 1");
			// A second into the fight, the timer has run down.
			Assert.True(Game.FightTimer < Game.FightDuration - 0.5f);
			Assert.Contains("error: no control on screen calls GlyphManager.OnFocus", Run("press GlyphManager.OnFocus")); // the panel is closed

			Run("press GlyphManager.GlyphButtonClick");
			Run("wait 0.2");
			Run("press GlyphManager.OnFocus"); // and one frame of the fight
			// The timer is back to the full duration, less at most one frame.
			Assert.InRange(Game.FightTimer, Game.FightDuration - 0.05f, Game.FightDuration);
			Assert.Equal(420, Sparks);

			Run("press GlyphManager.GlyphButtonClick");
			Run("wait 0.2");
			Assert.Contains("object Skill Button KeenEye2", Run("show")); // the panel opens again
			Run("press GlyphManager.OnKeenEye2");
			Assert.Equal(300, Sparks);
			Run("press GlyphManager.GlyphButtonClick");
			Run("wait 0.2");
			Run("press GlyphManager.OnKeenEye2");
			Assert.Contains("\"Eagle Eye\\nalready active!\"", Run("show"));
			// Refused at no cost.
			Assert.Equal(300, Sparks);

			// The refusal leaves the panel open, so Smoke Bomb is pressed without reopening it.
			Run("press GlyphManager.OnSkipFight");
			Assert.Equal(50, Sparks);
			Assert.DoesNotMatch(Attack, Run("show"));
			Assert.Single(Regex.Matches(Run("show"), "object Ninja_Body")); // the player's ninja is gone in smoke

			WaitFor("object Power Button"); // the next fight
			Run("wait 0.5");
			float timer = Game.FightTimer;
			Run("press GlyphManager.GlyphButtonClick");
			Run("wait 0.2");
			Run("press GlyphManager.OnFocus");
			// 80 is more than 50: nothing is taken and the timer stays put, but the panel stays
			// open and paused.
			Assert.Equal(50, Sparks);
			Assert.Equal(timer, Game.FightTimer);
			Assert.True(Game.IsPaused());
			m_Game.NoExceptions();
		}

		// J12: the run's Menu button asks first and pauses; "Fight on" resumes the fight; "Menu" ends the run and puts
		// the world back as it was in the menu, which works again.
		[Fact]
		public void LeavingARunAsksFirstThenResetsTheWorldToTheMenu()
		{
			StartRun();
			WaitFor("object Power Button");
			Run("press MenuScript.BackToMenuButtonClick");
			Assert.Contains("\"Leave this run?\"", Run("show"));
			// The question pauses the fight, so the timer holds for the full second.
			float timer = Game.FightTimer;
			Run("wait 1");
			Assert.Equal(timer, Game.FightTimer);

			Run("press BackToMenuConfirmationDisplay.GameButtonClick");
			Run("wait 0.5");
			Assert.DoesNotContain("Leave this run?", Run("show"));
			// Fight on resumes the fight, and the timer runs down again.
			Assert.True(Game.FightTimer < timer);

			Run("press MenuScript.BackToMenuButtonClick");
			// Pressed with no wait, since the question shows on the same frame.
			Run("press BackToMenuConfirmationDisplay.MenuButtonClick");
			string menu = WaitFor("object Play Button", 5);
			Assert.DoesNotContain("Power Button", menu);
			Assert.DoesNotContain("Menu Button", menu);
			Assert.DoesNotMatch(Attack, menu);
			Assert.Equal(BaseNinja.State.Standing, Game.m_Ninja.GetCurrentState());
			Assert.Equal(Game.MenuCameraPosition, Game.m_Camera.transform.position);
			Run("press MenuScript.PlayButtonClick");
			Run("wait 1.5");
			Assert.Contains("\"Choose your path\"", Run("show"));
			m_Game.NoExceptions();
		}

		// J13: death shows the kills and the best with the new-best banner; a score posted under a typed name reaches
		// the server; Facebook and Twitter fail cleanly (never signed in); Continue gives a usable menu back, with no
		// ad within ten minutes of the last.
		[Fact]
		public void DeathShowsTheScorePostsItAndContinuesToTheMenu()
		{
			StartRun();
			string dialog = KillOneThenDie();
			HSConfirmationDiaplay hs = m_Game.Find<HSConfirmationDiaplay>();
			// A first run, so the one kill is also the best.
			Assert.Equal("1", hs.m_ScoreText.Text);
			Assert.Equal("1", hs.m_BestScoreText.Text);
			Assert.Contains("\"New best!\"", dialog);

			Run("type Kenji");
			Run("press HSConfirmationDiaplay.ConfirmClick");
			WaitFor("\"Score posted!\"", 5);
			// The typed name and the score, as the server stores them.
			Assert.Equal("Kenji~1", Scores(0));
			Assert.Equal("Kenji", PlayerPrefsObscured.GetString(HSConfirmationDiaplay.PlayerNameKey, ""));

			foreach (string social in new[] { "OnPostFacebook", "OnPostTwitter" })
			{
				Run("press HSConfirmationDiaplay." + social);
				WaitFor("\"An error has occured during the login process.\"", 3);
				Run("press HSConfirmationDiaplay.OnCloseMessage");
				Run("wait 0.5");
				Assert.DoesNotContain("An error has occured", Run("show"));
			}

			Run("press HSConfirmationDiaplay.CancelClick");
			WaitFor("object Play Button", 5);
			// The run ends well within ten minutes of the scene's start, so no ad is asked for.
			Assert.Equal(0, AdsAsked());
			Run("press MenuScript.PlayButtonClick");
			Run("wait 1.5");
			Assert.Contains("\"Choose your path\"", Run("show"));
			m_Game.NoExceptions();
		}

		// A kill is saved as it is made: a run that dies in the air, after killing a follow-up enemy (three come in a
		// row here), keeps that kill as its best.
		[Fact]
		public void ARunThatDiesAfterKillingAFollowUpEnemyKeepsThatKillAsItsBest()
		{
			m_Game.ToMainMenu();
			Difficulty difficulty = m_Game.Find<Difficulty>();
			foreach (Weight inARow in new[] { difficulty.MinEnemiesInARow, difficulty.MaxEnemiesInARow })
			{
				// Min and max are pinned to the same value with no increment, so each round's row
				// length stays fixed.
				inARow.BaseValue = inARow.MaxValue = 2;
				inARow.Increment = 0;
			}
			Run("press MenuScript.PlayButtonClick");
			Run("wait 1.5");
			Run("press MenuScript.DifficultyEasyButtonClick");
			FightUntil(() => m_Game.Find<ScoreManager>().m_RealScoreDisplay.Text == "2");
			WaitFor("\"Ninjas killed\"");
			Run("wait 0.5");
			Assert.Equal("2", m_Game.Find<HSConfirmationDiaplay>().m_BestScoreText.Text);
			// The best is saved as a float under the mode's key.
			Assert.Equal(2, PlayerPrefsObscured.GetFloat("HighScore0", 0));
			m_Game.NoExceptions();
		}

		// The score dialog's rules: no new-best banner when the kills only equal the best at the run's start; a blank
		// name is refused (nothing posted, the dialog stays usable); a post that fails leaves the dialog usable to try
		// again; the name is saved trimmed; the Back key closes the dialog like Continue.
		[Fact]
		public void ScoreDialogRefusesABlankNameAndShowsNoBannerForAnEqualBest()
		{
			// A best of 1 already, so one kill only equals it.
			PlayerPrefsObscured.SetFloat("HighScore0", 1);
			StartRun();
			string dialog = KillOneThenDie();
			Assert.Equal("1", m_Game.Find<HSConfirmationDiaplay>().m_BestScoreText.Text);
			Assert.DoesNotContain("New best!", dialog);

			// What the device's keyboard leaves in the field (`type` cannot send bare or edge spaces).
			UITextField name = m_Game.Find<HSConfirmationDiaplay>().m_NameText;
			name.Text = "   ";
			Run("press HSConfirmationDiaplay.ConfirmClick");
			Run("wait 1");
			string refused = Run("show");
			Assert.DoesNotContain("Posting score", refused);
			Assert.Contains("object Post Button", refused);
			// Nothing reached the server.
			Assert.Equal("", Scores(0));

			// The board can't be reached: the error box's OK closes it, and the post is tried again.
			m_Game.Server.Dispose();
			// Spaces around the name, to check it is saved trimmed.
			name.Text = " Aya ";
			Run("press HSConfirmationDiaplay.ConfirmClick");
			WaitFor("\"An error has occured. You may try again.\"", 5);
			Assert.DoesNotContain("error:", Run("press HSConfirmationDiaplay.OnCloseMessage"));
			Run("wait 0.5");
			Assert.DoesNotContain("An error has occured", Run("show"));
			m_Game.Server.Start();
			// The controller is pointed at the restarted server's Url.
			m_Game.Find<HSController>().m_ServerURL = m_Game.Server.Url;
			Run("press HSConfirmationDiaplay.ConfirmClick");
			WaitFor("\"Score posted!\"", 5);
			Assert.Equal("Aya", PlayerPrefsObscured.GetString(HSConfirmationDiaplay.PlayerNameKey, ""));

			Run("key escape");
			WaitFor("object Play Button", 5);
			m_Game.NoExceptions();
		}

		// Game.OnGoBack during a fight, in its order: an open confirmation is answered "Fight on" before anything
		// else; the in-game skill tree goes back to the technique panel; the panel closes; otherwise the Back key asks
		// to leave the run.
		[Fact]
		public void BackKeyInAFightClosesWhatIsOpenInOrder()
		{
			StartRun();
			WaitFor("object Power Button");
			Run("key escape");
			Assert.Contains("\"Leave this run?\"", Run("show"));
			Assert.True(Game.IsPaused());
			Run("key escape");
			Assert.DoesNotContain("Leave this run?", Run("show"));
			Assert.False(Game.IsPaused());

			Run("press GlyphManager.GlyphButtonClick");
			Run("wait 0.2");
			Run("press GlyphManager.TechniquesButtonClick");
			Run("wait 1.5");
			Assert.Contains("\"Skill Tree\"", Run("show"));
			Run("key escape");
			Run("wait 1.5");
			string panel = Run("show");
			Assert.DoesNotContain("Skill Tree Back Button", panel);
			Assert.Contains("object Skill Button Clear2", panel);
			Assert.DoesNotContain("Leave this run?", panel);

			Run("key escape");
			Run("wait 0.5");
			string fight = Run("show");
			Assert.DoesNotContain("Skill Button", fight);
			Assert.DoesNotContain("Leave this run?", fight);
			Assert.False(Game.IsPaused());
			m_Game.NoExceptions();
		}

		// J13's ad rule: once ten minutes have passed since the last ad (or the start), the end of a run asks for an
		// interstitial; none comes (the stand-in has none) and the run still ends in the menu. This run ends with no
		// kill, so no score dialog shows.
		[Fact]
		public void AnAdIsAskedAtARunsEndOnceTenMinutesHavePassed()
		{
			m_Game.ToMainMenu();
			// 600 frames of one second each: 600 s, ten minutes.
			for (int i = 0; i < 600; i++)
				EngineHost.Frame(1); // ten minutes idle in the menu, at a coarse frame rate
			Run("press MenuScript.PlayButtonClick");
			Run("wait 1.5");
			Run("press MenuScript.DifficultyEasyButtonClick");
			WaitFor("object Power Button");
			// No ad is asked for when a run starts, only at its end.
			Assert.Equal(0, AdsAsked());

			// Nothing is struck, so the run ends with no kill and goes back to the menu.
			string menu = WaitFor("object Play Button");
			Assert.DoesNotContain("Ninjas killed", menu);
			Assert.Equal(1, AdsAsked());
			m_Game.NoExceptions();
		}

		// J18: a challenge's progress is saved as it goes; the one that reaches its objective pays its reward and
		// shows the notification.
		[Fact]
		public void StrikingAnAttackProgressesChallengesAndCompletingOnePaysItsReward()
		{
			PlayerPrefsObscured.SetInt("DefeatAttacksProgress", 499); // "Defeat 500 attacks", 1000 sparks
			StartRun();
			WaitFor("object Power Button");
			StrikeAttacks();
			Assert.Equal(500, PlayerPrefsObscured.GetInt("DefeatAttacksProgress"));
			// The first attack struck here is a slash, so that challenge counts from 0 to 1 as
			// well.
			Assert.Equal(1, PlayerPrefsObscured.GetInt("DefeatSlashAttacksProgress"));

			string note = WaitFor("\"Defeat 500 attacks\"", 1);
			Assert.Contains("\"1000 Sparks\"", note);
			Assert.InRange(Sparks, 1000, 1010); // the reward and the strike's own sparks
			// The notification is gone within three seconds.
			Run("wait 3");
			Assert.DoesNotContain("Defeat 500 attacks", Run("show"));
			m_Game.NoExceptions();
		}

		// J11 and J18: Target Strike (Clear1) strikes every attack around the tapped spot, and the strike counts for
		// the challenges of attacks struck with one Target Strike.
		[Fact]
		public void TargetStrikeStrikesTheAttackTappedAndCountsForItsChallenge()
		{
			PlayerPrefsObscured.SetFloat("ShardCount", 500);
			PlayerPrefsObscured.SetInt("Target Strike", SkillDisplay.Unlocked);
			StartRun();
			Match attack = Attack.Match(WaitFor("object Power Button"));
			m_Game.Find<ChallengeManager>().m_AreaUsedChallengeDisplays[0].Count = 1; // one attack is enough here

			Run("press GlyphManager.GlyphButtonClick");
			Run("wait 0.2");
			Run("press GlyphManager.OnClear1");
			// Target Strike costs 50 (500 → 450). The tap below aims it at the first attack's
			// spot.
			Assert.Equal(450, Sparks);
			Run("tap " + attack.Groups[2].Value + " " + attack.Groups[3].Value);
			Run("wait 0.2");

			Assert.DoesNotContain(attack.Value, Run("show"));
			Assert.Equal(1, PlayerPrefsObscured.GetInt("AreaUsed3Progress"));
			m_Game.NoExceptions();
		}

		// J15: Continue plays the saved mission: its goal per ninja colour shows, each kill takes one off its colour,
		// and meeting every goal moves on to the next mission, saved.
		[Fact]
		public void MissionGoalsCountDownByColourAndCompletingOneSavesTheNext()
		{
			// On a fresh save, Continue plays the first mission.
			StartRun("MissionContinueButtonClick");
			Game game = Game;
			SpriteText[] goals = { game.MissionGreyKillText, game.MissionBlueKillText, game.MissionRedKillText, game.MissionWhiteKillText };
			string[] colours = { "Grey", "Blue", "Red", "White" };
			MissionParams first = game.m_Missions[0];
			int[] left = { first.m_iGreys, first.m_iBlues, first.m_iReds, first.m_iWhites };
			WaitFor("\"Mission\"");
			Assert.Equal("1", game.m_MissionDisplayText.Text);
			WaitFor("object Grey Goal ");
			// Before any kill, each colour shows its full goal from m_Missions[0].
			Assert.Equal(Array.ConvertAll(left, n => n.ToString()), Array.ConvertAll(goals, g => g.Text));

			while (Array.Exists(left, n => n > 0))
			{
				string before = string.Join(",", Array.ConvertAll(goals, g => g.Text));
				FightUntil(() => string.Join(",", Array.ConvertAll(goals, g => g.Text)) != before);
				// The killed enemy's colour comes from its body texture name, less the "Ninja_"
				// prefix. That name must be one of the four colours.
				left[Array.IndexOf(colours, game.m_EnemyNinjaBody.renderer.material.mainTexture.name.Replace("Ninja_", ""))]--;
				Assert.Equal(Array.ConvertAll(left, n => n.ToString()), Array.ConvertAll(goals, g => g.Text));
			}
			// Saved zero-based: 1 here is the mission shown as "2".
			Assert.Equal(1, PlayerPrefsObscured.GetInt("Mission"));
			WaitFor("\"Mission\"");
			Assert.Equal("2", game.m_MissionDisplayText.Text);
			m_Game.NoExceptions();
		}

		// J26: the editor tool on the Game object sets each mission's goal by (1-(1-m/100)^1.5)*500 points, fills a
		// mission marked for generation with ninjas worth no more than its goal, and keeps each total in step.
		[Fact]
		public void MissionGoalsFollowTheFormulaAndTotalsTheirNinjas()
		{
			m_Game.ToMainMenu();
			MissionParams[] missions = Game.m_Missions;
			// A goal of 0 with the generate mark set, for the tool to fill.
			missions[9].m_iGoal = 0;
			missions[9].m_bGenerate = true;
			MissionParams m50 = missions[49];
			m50.m_iGreys = 3; m50.m_iBlues = 2; m50.m_iReds = 1; m50.m_iWhites = 1;
			// A few frames, so the tool runs on the edited missions.
			Run("wait 0.1");

			// Mission i + 1 of 100, e.g. mission 10: (1 − 0.9^1.5) × 500 = (1 − 0.8538) × 500 =
			// 73.09, cut to 73.
			for (int i = 0; i < missions.Length; i++)
				Assert.Equal((int)((1 - Mathf.Pow(1 - (i + 1) / 100f, 1.5f)) * 500), missions[i].m_iGoal);
			// The mission 10 goal the formula gives.
			Assert.Equal(73, missions[9].m_iGoal);
			Assert.False(missions[9].m_bGenerate);
			MissionParams m10 = missions[9];
			// A ninja is worth 1 for grey, 2 for blue, 3 for red and 5 for white.
			Assert.Equal(m10.m_iGreys + 2 * m10.m_iBlues + 3 * m10.m_iReds + 5 * m10.m_iWhites, m10.m_iTotal);
			Assert.InRange(m10.m_iTotal, 1, 73);
			// 3 greys, 2 blues, 1 red and 1 white: 3 + 4 + 3 + 5 = 15.
			Assert.Equal(3 + 4 + 3 + 5, m50.m_iTotal);
		}
	}
}

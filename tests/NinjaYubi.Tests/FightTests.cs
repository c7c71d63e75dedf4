using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat;
using UnityEngine;
using Xunit;

namespace NinjaYubi.Tests
{
	// The fight (J5-J10, J23) as a player plays it: a difficulty button, then the attack symbols struck at the screen
	// points "show" prints: tap a poke, swipe across a slash, along a follow slash, from the start of a one-way follow
	// slash to its end, flick a shuriken away. A seed set right after the session starts fixes what comes.
	[Collection("Engine")]
	public class FightTests : IDisposable
	{
		const int FightSeed = 25;	// Hard, first fight: two rounds that bring all four kinds of symbols and a shuriken
		const int RulesSeed = 15;	// Hard, first round: a follow slash, a poke and a slash; then a one-way follow slash
		const int BombSeed = 4;		// Normal, first round: a poke, a poke that fades away and a bomb
		const int BombLeftSeed = 35;	// Normal, a one-round fight: two pokes and a bomb
		const int ShurikenSeed = 9;	// Normal, first round: two pokes and two shurikens
		const int AlongSeed = 13;	// Hard, first round: a follow slash at 18 degrees, a poke and a shuriken
		/// <summary>
		/// This is about 116.7 screen pixels. CheckGestures taps at 1.15 times it (about 134, out
		/// of reach) and at 0.85 times it (about 99, within reach).
		/// </summary>
		const float PokeReach = 70 * 800 / 480f;	// Poke.PokeRange times the pixel scale

		readonly GameTestSession m_Game = new GameTestSession();

		public FightTests()
		{
			// Field initializers run before this body, so the session already exists here; the key
			// is still set before any run starts.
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

		string Show()
		{
			return Run("show");
		}

		Ninja Player { get { return m_Game.Find<Ninja>(); } }

		EnemyNinja Enemy { get { return m_Game.Find<EnemyNinja>(); } }

		string Kills()
		{
			return m_Game.Find<ScoreManager>().m_RealScoreDisplay.Text;
		}

		// ---------------------------------------------------------------- the player's side

		// From the main menu: Play, then the difficulty button (Easy, Normal, Hard).
		void StartRun(string difficulty)
		{
			m_Game.StartRun("Difficulty" + difficulty + "ButtonClick");
		}

		// Runs until the check holds (at most the given seconds), a tenth of a second at a time.
		bool WaitFor(Func<bool> check, float seconds)
		{
			// The check runs before each tenth-of-a-second step, so 20 seconds is about 200 steps
			// (the float sum may add one). A last check follows the final wait.
			for (float t = 0; t < seconds; t += 0.1f)
			{
				if (check())
					return true;
				Run("wait 0.1");
			}
			return check();
		}

		// Until the round's symbols are all out (they come one by one, then the bombs and shurikens).
		void WaitForSymbols()
		{
			Assert.True(WaitFor(() => Symbols().Count > 0, 20), "no attack symbols came");
			Run("wait 1");
		}

		struct Symbol
		{
			public string Kind;
			public Vector2 At;
			public float Angle;
			public override string ToString() { return Kind + " at " + At.x + " " + At.y + ", angle " + Angle; }
		}

		/// <summary>
		/// Group 1 is the object's name, group 2 the kind in brackets, and 3 and 4 the screen
		/// point. The angle is read only as whole non-negative degrees and is 0 when absent.
		/// </summary>
		static readonly Regex ObjectLine = new Regex(@"object (Star|\w+\(Clone\)) \[(\w+)\] at (-?\d+) (-?\d+)(?:, angle (\d+))?");

		// The attack symbols, bombs and shurikens (their star) on the screen, as show prints them.
		List<Symbol> Symbols()
		{
			List<Symbol> list = new List<Symbol>();
			foreach (Match m in ObjectLine.Matches(Show()))
			{
				// A shuriken shows as its Star; entries of kind PackedSprite are left out.
				string kind = m.Groups[1].Value == "Star" ? "Shuriken" : m.Groups[2].Value;
				if (kind != "PackedSprite")
					list.Add(new Symbol
					{
						Kind = kind,
						At = new Vector2(float.Parse(m.Groups[3].Value), float.Parse(m.Groups[4].Value)),
						Angle = m.Groups[5].Success ? float.Parse(m.Groups[5].Value) : 0
					});
			}
			return list;
		}

		bool OnScreen(Symbol s)
		{
			// Show prints whole pixels, hence 3 pixels of slack; a symbol that moved further
			// counts as gone.
			return Symbols().Any(o => o.Kind == s.Kind && (o.At - s.At).magnitude < 3);
		}

		static Vector2 Along(Symbol s)
		{
			float a = s.Angle * Mathf.Deg2Rad;
			return new Vector2(Mathf.Cos(a), Mathf.Sin(a));
		}

		static Vector2 Across(Symbol s)
		{
			// Along turned 90 degrees counterclockwise: angle 0 gives (1, 0) along and (0, 1)
			// across.
			return new Vector2(-Along(s).y, Along(s).x);
		}

		// A point at that distance from the symbol, on the side away from the other symbols.
		Vector2 Beside(Symbol s, float distance)
		{
			List<Symbol> others = Symbols().Where(o => (o.At - s.At).magnitude > 3).ToList();
			Vector2 best = s.At;
			float bestRoom = -1;
			for (int i = 0; i < 8; i++)
			{
				// Eight directions 45 degrees apart, starting east.
				Vector2 p = s.At + new Vector2(Mathf.Cos(i * Mathf.PI / 4), Mathf.Sin(i * Mathf.PI / 4)) * distance;
				// A point outside the band x 20..780, y 100..420 gets no room, and with no other
				// symbol the room is 999. Ties keep the earlier direction.
				float room = p.x < 20 || p.x > 780 || p.y < 100 || p.y > 420 ? 0 : others.Select(o => (o.At - p).magnitude).DefaultIfEmpty(999).Min();
				if (room > bestRoom)
				{
					best = p;
					bestRoom = room;
				}
			}
			return best;
		}

		static string Point(string command, Vector2 at)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", command, at.x, at.y);
		}

		void Tap(Vector2 at)
		{
			Run(Point("tap", at));
		}

		// Longer than a poke's reach: a shorter quick swipe counts as a tap where it ends.
		void Swipe(Vector2 from, Vector2 to)
		{
			Run(string.Format(CultureInfo.InvariantCulture, "swipe {0} {1} {2} {3}", from.x, from.y, to.x, to.y));
		}

		// A quick flick down across a flying shuriken (it moves left about 8 pixels a frame).
		void Flick(Vector2 at)
		{
			// The gesture starts 60 pixels above the star and ends 60 below it, a 120-pixel stroke
			// leaning 2 pixels left.
			Run(Point("down", at + new Vector2(-10, 60)));
			Run(Point("move", at + new Vector2(-12, -60)));
			Run("up");
		}

		// The gesture each symbol asks for (the swipes' steps stay clear of the symbols' gate lines).
		void Strike(Symbol s)
		{
			switch (s.Kind)
			{
				case "Poke": Tap(s.At); break;
				// 120 pixels straight across the symbol through its middle.
				case "Slash": Swipe(s.At - Across(s) * 60, s.At + Across(s) * 60); break;
				// 180 pixels along the axis, through the middle.
				case "FollowSlash": Swipe(s.At - Along(s) * 90, s.At + Along(s) * 90); break;
				// 148 pixels from behind the angle to ahead of it (its start to its end);
				// CheckGestures reverses this gesture.
				case "OneWayFollowSlash": Swipe(s.At - Along(s) * 74, s.At + Along(s) * 74); break;
				case "Shuriken": Flick(s.At); break;
			}
		}

		// Strikes every symbol on the screen (as often as it takes), never near a bomb, until the ninja fights no more.
		List<string> WinFight()
		{
			List<string> struck = new List<string>();
			// At most 40 passes, each followed by a tenth of a second.
			for (int i = 0; i < 40 && Player.GetCurrentState() == BaseNinja.State.Fighting; i++)
			{
				List<Symbol> symbols = Symbols();
				Symbol[] bombs = symbols.Where(s => s.Kind == "Bomb").ToArray();
				// Symbols within 130 pixels of a bomb are left alone, so no gesture comes near the
				// bomb.
				foreach (Symbol s in symbols.Where(s => s.Kind != "Bomb" && bombs.All(b => (b.At - s.At).magnitude > 130)))
				{
					struck.Add(s.Kind);
					Strike(s);
				}
				Run("wait 0.1");
			}
			return struck;
		}

		// The ninja fights and the symbols are out.
		bool InFight()
		{
			return Player.GetCurrentState() == BaseNinja.State.Fighting && Symbols().Count > 0;
		}

		// ---------------------------------------------------------------- J5, J6: the run

		[Fact]
		public void ADifficultyButtonSendsTheNinjaIntoFightsAndEachEnemyRaisesTheRound()
		{
			StartRun("Easy");
			List<BaseNinja.State> states = new List<BaseNinja.State>();
			Assert.True(WaitFor(() =>
			{
				// A state is recorded only when it changes, so each stay appears once.
				if (states.Count == 0 || states[states.Count - 1] != Player.GetCurrentState())
					states.Add(Player.GetCurrentState());
				return InFight();
			}, 20));

			BaseNinja.State[] path = { BaseNinja.State.JumpingInMenu, BaseNinja.State.VerticalyFalling, BaseNinja.State.Running,
				BaseNinja.State.StartingToJump, BaseNinja.State.Jumping, BaseNinja.State.Fighting };
			// Only the listed states are compared, each at its first occurrence and in order; any
			// other states between them are ignored.
			Assert.Equal(path, states.Where(path.Contains).Distinct());
			Assert.Equal(BaseNinja.State.Fighting, Enemy.GetCurrentState());
			string fight = Show();
			Assert.DoesNotContain("\"Play\"", fight);
			Assert.Contains("\"Menu\"", fight);
			Assert.Equal(0, m_Game.Find<Difficulty>().GetCurrentRound());

			WinFight();
			Assert.True(WaitFor(InFight, 20), "no second enemy");
			Assert.Equal(1, m_Game.Find<Difficulty>().GetCurrentRound());
			Assert.Equal("1", Kills());
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- J7: a fight

		[Fact]
		public void StrikingEverySymbolWinsTheRoundsThenTheFight()
		{
			EngineHost.Seed(FightSeed);
			StartRun("Hard");
			WaitForSymbols();
			ScoreManager score = m_Game.Find<ScoreManager>();

			// The first round; then the second, which brings the slash.
			List<Symbol> round1 = Symbols();
			List<string> struck = new List<string>();
			// Whatever is still there is struck again, at most ten passes, so a symbol that needs
			// two hits gets its second one.
			for (int i = 0; i < 10 && round1.Any(OnScreen); i++)
				foreach (Symbol s in round1.Where(OnScreen))
				{
					struck.Add(s.Kind);
					Strike(s);
				}
			Assert.Equal(BaseNinja.State.Fighting, Player.GetCurrentState());
			Assert.True(WaitFor(() => score.GetScore() > 0, 1.5f), "no sparks for the struck symbols");

			struck.AddRange(WinFight());
			Assert.Superset(new HashSet<string> { "Poke", "Slash", "FollowSlash", "OneWayFollowSlash" }, new HashSet<string>(struck));
			Assert.Equal(BaseNinja.State.Attacking, Player.GetCurrentState());
			Assert.True(WaitFor(() => Enemy.GetCurrentState() == BaseNinja.State.Dying, 2));
			Assert.Equal("1", Kills());

			// The spark counter caught up; landing on the next roof saves the sparks and the kills.
			Assert.True(WaitFor(() => Player.GetCurrentState() == BaseNinja.State.Running, 10));
			Assert.Equal(Mathf.FloorToInt(score.GetScore()).ToString(), score.m_ScoreDisplay.Text);
			Assert.InRange(PlayerPrefsObscured.GetFloat("ShardCount", -1), 1, score.GetScore());
			Assert.Equal(1, PlayerPrefsObscured.GetFloat("HighScore2", -1));
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- the rules a round rests on

		// The hits a symbol still needs, as its sprite shows them (one frame per hit left).
		int HitsLeft(Symbol s)
		{
			CombatObject symbol = EngineHost.SceneObjects.Select(go => go.GetComponent<CombatObject>()).First(c => c != null && c.enabled
				&& ((Vector2)CombatObject.Camera2D.WorldToScreenPoint(c.transform.position) - s.At).magnitude < 3);
			// Frame index 0 means one hit left.
			return symbol.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition() + 1;
		}

		// The gesture the symbol does not ask for leaves it as it is; the one it asks for takes a hit off each time.
		void CheckGestures(Symbol s)
		{
			int hits = HitsLeft(s);
			// A unit vector 30 degrees off the axis, toward the across side.
			Vector2 slant = Along(s) * Mathf.Cos(30 * Mathf.Deg2Rad) + Across(s) * Mathf.Sin(30 * Mathf.Deg2Rad);
			switch (s.Kind)
			{
				case "Poke": Tap(Beside(s, PokeReach * 1.15f)); break;
				case "Slash": Swipe(s.At - slant * 84, s.At + slant * 84); break;	// over both edges, 30 degrees off the axis
				case "FollowSlash": Swipe(s.At - Across(s) * 90, s.At + Across(s) * 90); break;
				case "OneWayFollowSlash": Swipe(s.At + Along(s) * 74, s.At - Along(s) * 74); break;	// from its end to its start
			}
			Assert.True(OnScreen(s) && HitsLeft(s) == hits, s + " was hit by the wrong gesture");
			if (s.Kind == "OneWayFollowSlash")
			{
				// From its start to its end, but a hundred pixels off it on the way.
				Vector2 off = Across(s) * (Vector2.Dot(Beside(s, 100) - s.At, Across(s)) < 0 ? -100 : 100);
				Run(Point("down", s.At - Along(s) * 74));
				Run(Point("move", s.At - Along(s) * 68));
				// Thirteen points from -68 to +74 along the axis, about 11.8 pixels apart, all of
				// them 100 pixels to the side.
				for (int i = 0; i <= 12; i++)
					Run(Point("move", s.At + off + Along(s) * (-68 + i * 142 / 12f)));
				Run(Point("move", s.At + Along(s) * 74));
				Run("up");
				Assert.True(OnScreen(s) && HitsLeft(s) == hits, s + " was hit by a swipe off it");
			}

			// Each right gesture but the last takes one hit off; the last removes the symbol.
			for (; hits > 1; hits--)
			{
				RightGesture(s);
				Assert.Equal(hits - 1, HitsLeft(s));
			}
			RightGesture(s);
			Assert.False(OnScreen(s), s + " was not struck");
		}

		void RightGesture(Symbol s)
		{
			if (s.Kind == "Poke")
				Tap(Beside(s, PokeReach * 0.85f));	// off the middle, still within reach
			else
				Strike(s);
		}

		[Fact]
		public void EachSymbolCountsOnlyTheGestureItAsksFor()
		{
			EngineHost.Seed(RulesSeed);
			StartRun("Hard");
			WaitForSymbols();
			HashSet<string> checkedKinds = new HashSet<string>();
			for (int i = 0; i < 20 && Player.GetCurrentState() == BaseNinja.State.Fighting; i++)
			{
				foreach (Symbol s in Symbols().Where(s => s.Kind != "Bomb"))
				{
					// The first symbol of each kind gets the full check; later ones of that kind,
					// and shurikens, are simply struck.
					if (s.Kind != "Shuriken" && checkedKinds.Add(s.Kind))
						CheckGestures(s);
					else
						Strike(s);
				}
				Run("wait 0.1");
			}
			// Sorted by name, so the order in which the seed brings the kinds does not matter.
			Assert.Equal(new[] { "FollowSlash", "OneWayFollowSlash", "Poke", "Slash" }, checkedKinds.OrderBy(k => k));
			m_Game.NoExceptions();
		}

		// The best swipe for a follow slash, exactly along its axis, strikes it (its angle's cosine may round above 1).
		[Fact]
		public void ASwipeExactlyAlongAFollowSlashStrikesIt()
		{
			EngineHost.Seed(AlongSeed);
			StartRun("Hard");
			WaitForSymbols();
			Symbol follow = Symbols().Single(s => s.Kind == "FollowSlash");
			// The swipe runs exactly along the printed angle, so its cosine with the axis is 1 up
			// to rounding.
			Swipe(follow.At - Along(follow) * 80, follow.At + Along(follow) * 80);
			Assert.False(OnScreen(follow), follow + " was not struck");
			m_Game.NoExceptions();
		}

		[Fact]
		public void SymbolsStruckInQuickSuccessionMakeACombo_AMissEndsIt()
		{
			EngineHost.Seed(RulesSeed);
			StartRun("Hard");
			WaitForSymbols();
			List<Symbol> round = Symbols();
			Symbol follow = round.Single(s => s.Kind == "FollowSlash"), poke = round.Single(s => s.Kind == "Poke"), slash = round.Single(s => s.Kind == "Slash");
			ScoreManager score = m_Game.Find<ScoreManager>();

			Strike(follow);
			Strike(poke);
			Strike(poke);	// it takes two hits
			Assert.False(OnScreen(follow) || OnScreen(poke));
			Assert.Equal(2, score.GetComboCount());
			Assert.Contains("\"2 Hit\"", Show());

			// 200 pixels from the slash, on its roomier side, so the tap hits nothing.
			Tap(Beside(slash, 200));
			Assert.Contains("\"Miss\"", Show());
			Assert.Equal(1, score.GetComboCount());

			Strike(slash);
			Strike(slash);	// two hits, within the combo time of the poke
			Assert.False(OnScreen(slash));
			Assert.DoesNotContain("\"3 Hit\"", Show());
			m_Game.NoExceptions();
		}

		// A fading symbol paused by the Back key's question fades on from where it was when the fight resumes.
		[Fact]
		public void AFadingSymbolFadesOnFromWhereAPauseLeftIt()
		{
			EngineHost.Seed(BombSeed);
			StartRun("Normal");
			Func<CombatObject> fading = () => EngineHost.SceneObjects.Select(go => go.GetComponent<CombatObject>())
				.FirstOrDefault(c => c != null && c.enabled && c.Disapearing);
			Func<float> alpha = () => fading().GetRenderer().material.color.a;
			// Below 0.7 the symbol has faded part way, so a restart at full alpha would show.
			Assert.True(WaitFor(() => fading() != null && alpha() < 0.7f, 20), "no fading symbol");
			float before = alpha();

			Run("key escape");
			Assert.True(m_Game.Find<Game>().IsPaused());
			Run("wait 1");
			Run("key escape");
			// Half a step: the alpha must not have gone back above its value before the pause.
			Run("wait 0.05");
			Assert.InRange(alpha(), 0, before);
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- J8: bombs and shurikens

		[Fact]
		public void TouchingABombHurtsBothNinjas()
		{
			EngineHost.Seed(BombSeed);
			StartRun("Normal");
			// Touches count above the power button only: wait for the bomb to fly up into the play area.
			Assert.True(WaitFor(() => Symbols().Any(s => s.Kind == "Bomb" && s.At.y > 100), 20), "no bomb came");

			Tap(Symbols().First(s => s.Kind == "Bomb").At);

			Assert.Equal(BaseNinja.State.Dying, Enemy.GetCurrentState());
			Assert.Equal("1", Kills());
			Assert.Equal(BaseNinja.State.Dying, Player.GetCurrentState());	// no armor to take the blast
			Assert.DoesNotContain(Symbols(), s => s.Kind == "Bomb");
			m_Game.NoExceptions();
		}

		[Fact]
		public void WhenOnlyBombsAreLeftTheRoundIsWon()
		{
			EngineHost.Seed(BombLeftSeed);
			StartRun("Normal");
			WaitForSymbols();
			foreach (Symbol poke in Symbols().Where(s => s.Kind == "Poke"))
				Strike(poke);

			Assert.True(WaitFor(() => Player.GetCurrentState() == BaseNinja.State.Attacking, 1), "the round was not won");
			Assert.True(WaitFor(() => Symbols().Any(s => s.Kind == "Bomb"), 1), "no bomb came");	// still flying, left alone
			Assert.True(WaitFor(() => Enemy.GetCurrentState() == BaseNinja.State.Dying, 2));
			Assert.Equal("1", Kills());
			Assert.NotEqual(BaseNinja.State.Dying, Player.GetCurrentState());
			m_Game.NoExceptions();
		}

		[Fact]
		public void ASwipedShurikenFliesOff_OneLeftAloneHitsThePlayer()
		{
			EngineHost.Seed(ShurikenSeed);
			StartRun("Normal");
			Assert.True(WaitFor(() => Symbols().Any(s => s.Kind == "Shuriken"), 20), "no shuriken came");
			Game game = m_Game.Find<Game>();
			foreach (Symbol poke in Symbols().Where(s => s.Kind == "Poke"))
				Strike(poke);

			Symbol first = Symbols().First(s => s.Kind == "Shuriken");
			Flick(first.At);
			Assert.Equal(3, m_Game.Find<ScoreManager>().GetComboCount());	// the two pokes and the shuriken
			Run("wait 0.3");
			// More than 60 pixels above or below where it was flicked.
			Assert.Contains(Symbols(), s => s.Kind == "Shuriken" && Mathf.Abs(s.At.y - first.At.y) > 60);	// sent up or down

			Assert.True(WaitFor(() => Player.GetCurrentState() != BaseNinja.State.Fighting, 3));
			Assert.Equal(BaseNinja.State.Hurt, Player.GetCurrentState());
			// The ninja was hurt while time was left, so the unswiped shuriken caused it, not the
			// timer.
			Assert.True(game.FightTimer > 0, "the time ran out before the shuriken came");
			Assert.Equal(1, PlayerPrefsObscured.GetInt("DefeatShurikenAttacksProgress"));	// deflected once, counted once
			m_Game.NoExceptions();
		}

		// Razor Blade (area swipe) deflects a shuriken with a tap; the tap's release and the shuriken's flight off the
		// screen deflect and count it no more.
		[Fact]
		public void RazorBladeDeflectsAShurikenWithATapAndCountsItOnce()
		{
			EngineHost.Seed(ShurikenSeed);
			PlayerPrefsObscured.SetFloat("ShardCount", 500);
			PlayerPrefsObscured.SetInt("Razor Blade", SkillDisplay.Unlocked);
			StartRun("Normal");
			Assert.True(WaitFor(InFight, 20));
			Run("press GlyphManager.GlyphButtonClick");
			Run("wait 0.2");
			Run("press GlyphManager.OnAreaSwipe");
			Assert.True(GlyphManager.Instance.AreaSwipe);
			Assert.True(WaitFor(() => Symbols().Any(s => s.Kind == "Shuriken" && s.At.x < 700), 20), "no shuriken came");

			Symbol shuriken = Symbols().First(s => s.Kind == "Shuriken");
			Tap(shuriken.At);
			Assert.Equal(1, PlayerPrefsObscured.GetInt("DefeatShurikenAttacksProgress"));
			Assert.True(WaitFor(() => !Symbols().Any(s => s.Kind == "Shuriken" && (s.At - shuriken.At).magnitude < 200), 3), "the shuriken stayed");
			Run("wait 1");
			Assert.Equal(1, PlayerPrefsObscured.GetInt("DefeatShurikenAttacksProgress"));
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- J9, J10: losing an exchange

		[Fact]
		public void WhenTheTimeRunsOutTheArmorTakesTheBlowThenTheNinjaDies()
		{
			PlayerPrefsObscured.SetInt("Head", 1);	// one piece of armor, bought and equipped
			PlayerPrefsObscured.SetInt("EquippedHead", 1);
			StartRun("Easy");
			Assert.True(WaitFor(InFight, 20));
			ActivePowerList powers = m_Game.Find<ActivePowerList>();
			Assert.Equal("1", powers.m_ArmorText.Text);
			WinFight();

			// Second enemy: nothing struck. Just before the time runs out the fight is still on.
			Assert.True(WaitFor(InFight, 20));
			Game game = m_Game.Find<Game>();
			// The wait stops with under 0.3 seconds left, so the following loop sees the blow
			// land.
			Assert.True(WaitFor(() => game.FightTimer < 0.3f, 10));
			Assert.Equal(BaseNinja.State.Fighting, Player.GetCurrentState());
			List<BaseNinja.State> states = new List<BaseNinja.State>();
			Assert.True(WaitFor(() =>
			{
				states.Add(Player.GetCurrentState());
				return powers.m_ArmorText.Text == "0";
			}, 3), "the armor took no blow");
			Assert.Equal(BaseNinja.State.SurvivingAttack, Player.GetCurrentState());
			Assert.DoesNotContain(BaseNinja.State.Hurt, states);	// not struck down

			// Third enemy: no armor left.
			Assert.True(WaitFor(InFight, 20), "the run did not go on");
			Assert.True(WaitFor(() => Player.GetCurrentState() == BaseNinja.State.Dead, 15), "the ninja did not die");
			Assert.True(WaitFor(() => Show().Contains("\"Ninjas killed\""), 5), "no end-of-run dialog");
			Assert.Equal("1", m_Game.Find<HSConfirmationDiaplay>().m_ScoreText.Text);
			m_Game.NoExceptions();
		}

		[Fact]
		public void ABoughtLastChanceIsADuelWonByTapping()
		{
			PlayerPrefsObscured.SetInt("LastChanceCount", 1);
			StartRun("Easy");
			Assert.True(WaitFor(InFight, 20));
			Assert.True(WaitFor(() => Show().Contains("\"Tap as fast as you can!\""), 10), "no last chance");
			Assert.Contains("\"Strike!\"", Show());

			// At most eight taps, a tenth of a second apart.
			for (int i = 0; i < 8 && Show().Contains("\"Strike!\""); i++)
			{
				Run("press Game.LastChanceButtonClick");
				Run("wait 0.1");
			}
			Assert.DoesNotContain("\"Strike!\"", Show());
			Assert.True(WaitFor(() => Enemy.GetCurrentState() == BaseNinja.State.Dying, 5), "the duel was not won");
			Assert.Equal("1", Kills());
			Assert.NotEqual(BaseNinja.State.Dying, Player.GetCurrentState());
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- J23: weather

		[Fact]
		public void RainComesFromTheRainStartRoundWithLightning()
		{
			StartRun("Normal");	// first enemy: round 5
			Assert.True(WaitFor(InFight, 20));
			Assert.DoesNotContain("Rain Sheet", Show());

			// Nothing struck: the ninja dies, the run is over; a new one on Hard.
			Assert.True(WaitFor(() => Show().Contains("\"Play\""), 30), "no way back to the menu");
			Run("press MenuScript.PlayButtonClick");
			Run("wait 1.5");
			Run("press MenuScript.DifficultyHardButtonClick");	// first enemy: round 10, the rain start round
			Assert.True(WaitFor(InFight, 20));
			Assert.Equal(10, m_Game.Find<Difficulty>().GetCurrentRound());
			Assert.Contains("object Rain Sheet", Show());
			// Once the rain is in full, lightning strikes (a bolt somewhere over the village, and thunder).
			RainManager rain = m_Game.Find<RainManager>();
			Assert.True(WaitFor(() => rain.m_LightningStrike.gameObject.activeSelf, 8), "no lightning");
			Assert.True(rain.m_LightningStrikeAudioSource.isPlaying);
			m_Game.NoExceptions();
		}
	}
}

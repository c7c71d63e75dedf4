/*
 * Drives the game's menu through a GameTestSession by text commands: press calls the control wired
 * to a named method, wait advances game time, show returns the screen as text, and key, tap and
 * swipe send input. xUnit builds a new MenuTests for each Fact, so every test gets a fresh
 * session, and Dispose tears it down afterwards. Each test seeds saved state first, because the
 * game scene reads it when it loads, then calls ToMainMenu. It then moves through panels with
 * Press or Back. It checks the shown text, the prefs file, live components from Find, the session
 * log or the session's score server. Tests share the "Engine" collection, so xUnit runs them one
 * at a time, and each ends with NoExceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat;
using UnityEngine;
using Xunit;

namespace NinjaYubi.Tests
{
	// The menu and the screens it opens, through the example's scenes and commands: panels in and out (J4), the
	// high-score board (J14), armory (J16), skill tree (J17), shop (J19), rate (J20), options (J21), tutorial (J22),
	// and the way out through the outro ad (J25).
	[Collection("Engine")]
	public class MenuTests : IDisposable
	{
		/// <summary>
		/// show prints this text only while the main menu's Play button is on screen, so its
		/// presence or absence tells whether the main menu is the panel shown.
		/// </summary>
		const string MainMenu = "object Play Button [UIButton]";

		readonly GameTestSession m_Game = new GameTestSession();

		public void Dispose()
		{
			m_Game.Dispose();
		}

		string Run(string command)
		{
			return m_Game.Run(command);
		}

		// A button wired to that method, pressed; the menu's slide has time to end.
		string Press(string target, float wait = 1.5f)
		{
			// Any error reported by the command, such as a control that is absent or disabled,
			// fails the test here, before a later assertion on show could fail with a vaguer
			// message.
			string output = Run("press " + target);
			Assert.DoesNotContain("error:", output);
			// InvariantCulture keeps the decimal point a dot, so 0.1f is sent as 0.1 on any
			// machine locale.
			Run("wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
			return Run("show");
		}

		string Back()
		{
			// Escape acts as the device's back key, and the wait matches Press's default so the
			// slide ends before show.
			Run("key escape");
			Run("wait 1.5");
			return Run("show");
		}

		// What the prefs file holds for the key (written by PlayerPrefs.Save), or null.
		string Saved(string key)
		{
			// With no prefs file, nothing has been saved yet in this session, so the result is
			// null, the same as for a missing key.
			if (!File.Exists(m_Game.Prefs))
				return null;
			// Each line is split on tabs, field 1 is compared with the key and field 2 is returned
			// as raw text, so tests compare with strings such as "500". SingleOrDefault gives null
			// when no line matches and throws if the key appears twice.
			return File.ReadAllLines(m_Game.Prefs).Select(l => l.Split('\t')).Where(p => p[1] == key).Select(p => p[2]).SingleOrDefault();
		}

		// Before the game scene loads (ScoreManager.Start reads them).
		void HaveSparks(float sparks)
		{
			PlayerPrefsObscured.SetFloat("ShardCount", sparks);
		}

		void TutorialSeen()
		{
			// With this flag set, Play opens the difficulty panel instead of the tutorial, as the
			// J22 test shows by leaving it unset.
			PlayerPrefs.SetInt("SeenTutorial", 1);
		}

		// ---------------------------------------------------------------- J4 navigation

		[Fact]
		public void MenuPanelsSlideInAndOutWithTheirButtons()
		{
			TutorialSeen();
			m_Game.ToMainMenu();

			// a tap where show lists the button
			Match button = Regex.Match(Run("show"), @"object Play Button \[UIButton\] at (\d+) (\d+), calls MenuScript.PlayButtonClick");
			Run("tap " + button.Groups[1].Value + " " + button.Groups[2].Value);
			Run("wait 1.5");
			string play = Run("show");
			Assert.Contains("\"Choose your path\"", play);
			Assert.Contains("object Easy Button [UIButton]", play);
			Assert.DoesNotContain(MainMenu, play);
			Assert.Contains(MainMenu, Press("MenuScript.DifficultyBackButtonClick"));

			string credits = Press("MenuScript.CreditsButtonClick");
			Assert.Contains("Thank you for playing!", credits);
			Assert.DoesNotContain(MainMenu, credits);
			Assert.Contains(MainMenu, Press("MenuScript.CreditsBackButtonClick"));

			// The shop check below also requires the Daily Reward button to be gone, so the shop
			// must have slid out rather than stayed behind the menu.
			string shop = Press("MenuScript.ShopButtonClick");
			Assert.Contains("object Daily Reward Button [UIButton]", shop);
			Assert.DoesNotContain(MainMenu, shop);
			string menu = Press("MenuScript.ShopBackButtonClick");
			Assert.Contains(MainMenu, menu);
			Assert.DoesNotContain("Daily Reward Button", menu);
			m_Game.NoExceptions();
		}

		[Fact]
		public void TheShopGoesBackToWhereItWasOpenedFrom()
		{
			// No tutorial flag is set because this test never presses Play.
			m_Game.ToMainMenu();

			Assert.Contains("\"Armor rating\"", Press("MenuScript.ArmoryButtonClick"));
			// The shop opened from the armory has its own handler, and that is what lets the
			// shop's Back return to the armory instead of the main menu.
			Assert.Contains("object Daily Reward Button", Press("MenuScript.ShopArmoryButtonClick"));
			// by way of the free sparks panel and back
			Assert.Contains("\"Free sparks\"", Press("MenuScript.ShopFreeSparksButtonClick"));
			Assert.Contains("object Daily Reward Button", Press("MenuScript.TapjoyBackButtonClick"));
			string armory = Press("MenuScript.ShopBackButtonClick");
			Assert.Contains("\"Armor rating\"", armory);
			Assert.DoesNotContain("Daily Reward Button", armory);
			// One back key from the armory reaches the main menu, so the shop trip left no extra
			// step on the way back.
			Assert.Contains(MainMenu, Back());

			Assert.Contains("\"Skill Tree\"", Press("MenuScript.SkillTreeButtonClick"));
			// This time the shop is left with the back key instead of its Back button, and it must
			// still return to the skill tree.
			Assert.Contains("object Daily Reward Button", Press("MenuScript.ShopSkillTreeButtonClick"));
			string tree = Back();
			Assert.Contains("\"Skill Tree\"", tree);
			Assert.DoesNotContain("Daily Reward Button", tree);
			Assert.Contains(MainMenu, Back());
			m_Game.NoExceptions();
		}

		[Fact]
		public void TheBackKeyLeavesEachPanelForTheOneBeforeIt()
		{
			TutorialSeen();
			m_Game.ToMainMenu();

			// The restart confirmation is reached from the play panel, so two Back presses unwind
			// it: first the confirmation, then the play panel.
			Press("MenuScript.PlayButtonClick");
			Assert.Contains("\"Start the missions again from Mission 1?\"", Press("MenuScript.MissionRestartButtonClick"));
			Assert.Contains("\"Choose your path\"", Back());
			Assert.Contains(MainMenu, Back());

			// Each of these panels sits one step below the main menu, so a single Back returns to
			// it.
			foreach (string open in new[] { "CreditsButtonClick", "ChallengesButtonClick", "HighscoresButtonClick", "OptionsButtonClick" })
			{
				Assert.DoesNotContain(MainMenu, Press("MenuScript." + open));
				Assert.Contains(MainMenu, Back());
			}

			// The tutorial opened from the play panel returns to the play panel, not to the main
			// menu.
			Press("MenuScript.PlayButtonClick");
			Assert.Contains("\"How to fight\"", Press("MenuScript.TutorialButtonClick"));
			Assert.Contains("\"Choose your path\"", Back());
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- J14 high scores

		void PostScore(string name, int score)
		{
			// The score goes straight to the session's score server as an HTTP GET, and the reply
			// must be exactly OK. .Result blocks until the reply comes.
			using (HttpClient client = new HttpClient())
				Assert.Equal("OK", client.GetStringAsync(m_Game.Server.Url + "?action=post&mode=0&score=" + score + "&name=" + Uri.EscapeDataString(name)).Result);
		}

		[Fact]
		public void TheHighScoreBoardShowsTheServersScoresForTheChosenTimeSpan()
		{
			// now is captured once, and Server.Now is read at post time. The first score is dated
			// ten days back and the next two share today's instant.
			DateTime now = DateTime.UtcNow;
			m_Game.Server.Now = () => now.AddDays(-10);
			PostScore("Old Master", 90);
			m_Game.Server.Now = () => now;
			PostScore("Kenji", 12);
			PostScore("Aya", 40);
			m_Game.ToMainMenu();

			// Over the board's default span all three scores show: the 90 posted ten days back
			// ranks first, and the 12 ranks third, below the 40.
			string board = Press("MenuScript.HighscoresButtonClick");
			Assert.Contains("\"1.\"", board);
			Assert.Contains("\"Old Master\"", board);
			Assert.Contains("\"90\"", board);
			Assert.Contains("\"3.\"", board);
			Assert.Contains("\"Kenji\"", board);
			Assert.DoesNotContain("Loading...", board);

			// A short wait opens the drop-down. Picking the day span then reloads the board with
			// only today's two scores, so no third rank appears.
			Press("DDL.DDL_ButtonOnclick", 0.1f);
			string today = Press("TimeSpanDay/TimeSpanPicker.Onclick");
			Assert.DoesNotContain("Old Master", today);
			Assert.Contains("\"Aya\"", today);
			Assert.Contains("\"Today\"", today);
			Assert.DoesNotContain("\"3.\"", today);
			m_Game.NoExceptions();
		}

		[Fact]
		public void TheHighScoreBoardSaysSoWhenTheServerFails()
		{
			m_Game.ToMainMenu();
			// The server is disposed before the board opens, so the score request fails.
			m_Game.Server.Dispose();

			string board = Press("MenuScript.HighscoresButtonClick");
			Assert.Contains("\"An error has occured.\"", board);
			Assert.DoesNotContain("Loading", board);
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- J16 armory

		[Fact]
		public void TheArmorySellsAPieceForSparksAndEquipsOwnedOnes()
		{
			// 2500 sparks pay for the Iron Helmet and leave 500, as asserted below, so the helmet
			// costs 2000 and the next tier can't be afforded.
			HaveSparks(2500);
			m_Game.ToMainMenu();
			Press("MenuScript.ArmoryButtonClick");
			MenuScript menu = m_Game.Find<MenuScript>();
			Ninja ninja = m_Game.Find<Ninja>();

			string helmet = Press("Head 2/ArmoringDisplay.Onclick", 0.1f);
			Assert.Contains("\"Iron Helmet\"", helmet);
			Assert.Contains("\"Buy\"", helmet);
			// On a piece not yet owned, Equip buys and equips it in one press, and the Equip
			// button then leaves the panel.
			Assert.DoesNotContain("Equip Button", Press("ArmorDetailsDisplay.EquipButtonClick", 0.1f));
			// Head holds the highest tier owned, and EquippedHead holds the tier worn.
			Assert.Equal("2", Saved("Head"));
			Assert.Equal("500", Saved("ShardCount"));
			Assert.Equal(2, PlayerPrefsObscured.GetInt("EquippedHead", 0));
			Assert.Equal("2", menu.m_TotalArmorRatingDisplay.Text);
			// Assert.Same checks that the ninja wears the very component object of the Head 2
			// display.
			Assert.Same(menu.m_ArmoringDisplays.Single(d => d.name == "Head 2").m_ArmorComponant, ninja.NinjaArmor.HeadArmorComponant);

			// 6000 sparks: not enough
			Assert.Contains("\"Buy\"", Press("Head 3/ArmoringDisplay.Onclick", 0.1f));
			// The Equip button staying on screen shows the purchase was refused, and the score,
			// which is the spark count, stays at 500.
			Assert.Contains("object Equip Button", Press("ArmorDetailsDisplay.EquipButtonClick", 0.1f));
			Assert.Equal("2", Saved("Head"));
			Assert.Equal(500, m_Game.Find<ScoreManager>().GetScore());
			Assert.Equal(2, PlayerPrefsObscured.GetInt("EquippedHead", 0));

			// a lower tier is owned with the higher one
			Assert.Contains("\"Equip\"", Press("Head 1/ArmoringDisplay.Onclick", 0.1f));
			Press("ArmorDetailsDisplay.EquipButtonClick", 0.1f);
			Assert.Equal(1, PlayerPrefsObscured.GetInt("EquippedHead", 0));
			Assert.Equal("1", menu.m_TotalArmorRatingDisplay.Text);
			Assert.Equal(500, m_Game.Find<ScoreManager>().GetScore());
			Assert.Same(menu.m_ArmoringDisplays.Single(d => d.name == "Head 1").m_ArmorComponant, ninja.NinjaArmor.HeadArmorComponant);
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- J17 skill tree

		[Fact]
		public void TheSkillTreeUnlocksSkillsForSparksAndAppliesTheirBonuses()
		{
			// 7000 sparks: Second Chance leaves 3000, so it costs 4000, and Long Techniques leaves
			// 1000, so it costs 2000. The 1000 left can't pay for Third Chance.
			HaveSparks(7000);
			m_Game.ToMainMenu();
			Press("MenuScript.SkillTreeButtonClick");

			Assert.Contains("object Unlock Button", Press("Second Chance/LastChanceSkillDisplay.Onclick", 0.1f));
			Assert.DoesNotContain("Unlock Button", Press("SkillDescriptionDisplay.BuyButtonClick", 0.1f));
			Assert.Equal("1", Saved("Second Chance"));
			Assert.Equal("3000", Saved("ShardCount"));
			// The unlocked skill raises the ninja's base number of last chances to 2.
			Assert.Equal(2, m_Game.Find<Ninja>().GetNbBaseLastChanceAvailable());

			Press("Long Techniques/TechniqueDurationSkillDisplay.Onclick", 0.1f);
			Press("SkillDescriptionDisplay.BuyButtonClick", 0.1f);
			Assert.Equal("1", Saved("Long Techniques"));
			Assert.Equal("1000", Saved("ShardCount"));
			Assert.Equal(1.5f, m_Game.Find<GlyphManager>().TechniqueDurationBonus);

			// 6000 sparks: not enough
			Press("Third Chance/LastChanceSkillDisplay.Onclick", 0.1f);
			Assert.Contains("object Unlock Button", Press("SkillDescriptionDisplay.BuyButtonClick", 0.1f));
			// With -1 as the default, a result of 0 means the key is stored with 0, not absent.
			Assert.Equal(0, PlayerPrefsObscured.GetInt("Third Chance", -1));
			Assert.Equal(1000, m_Game.Find<ScoreManager>().GetScore());
			Assert.Equal(2, m_Game.Find<Ninja>().GetNbBaseLastChanceAvailable());
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- J19 shop

		[Fact]
		public void TheShopGivesTheDailyRewardOnceFindsNoFreeSparksAndGrantsNothingUnpaid()
		{
			m_Game.ToMainMenu();
			MenuScript menu = m_Game.Find<MenuScript>();
			Press("MenuScript.ShopButtonClick");
			// The button starts enabled because this fresh session has taken no daily reward yet.
			Assert.True(menu.m_ShopDailyRewardButton.controlIsEnabled);

			// From zero sparks, the reward makes the shown count 2500.
			Assert.Contains("\"2500\"", Press("MenuScript.ShopDailyRewardButtonClick", 1));
			Assert.Equal("2500", Saved("ShardCount"));
			// The game stores the day of the year from local time, and the test compares with
			// that.
			Assert.Equal(DateTime.Now.DayOfYear.ToString(), Saved("DailyRewardDay"));
			Assert.Contains("calls MenuScript.ShopDailyRewardButtonClick, disabled", Run("show"));
			// Run is used instead of Press because the error is the expected result here.
			Assert.Contains("error: the control that calls MenuScript.ShopDailyRewardButtonClick is disabled", Run("press MenuScript.ShopDailyRewardButtonClick"));
			Run("wait 1");
			Assert.Equal(2500, m_Game.Find<ScoreManager>().GetScore());

			string tapjoy = Press("MenuScript.ShopFreeSparksButtonClick");
			Assert.Contains("\"No free sparks yet.", tapjoy);
			Assert.DoesNotContain("Daily Reward Button", tapjoy);
			Assert.Contains("object Daily Reward Button", Press("MenuScript.TapjoyBackButtonClick"));
			// Coming back from the free sparks panel does not re-enable the reward button.
			Assert.False(menu.m_ShopDailyRewardButton.controlIsEnabled);

			// The bundle purchase is not paid: the log records it, the shop shows a failure
			// message, and the sparks and the disabled reward button stay as they were.
			string shop = Press("MenuScript.ShopBundle2ButtonClick", 1);
			Assert.Contains("IAP: purchase mediumbundle: not paid", m_Game.Log);
			Assert.Contains("\"The purchase was not completed.\"", shop);
			Assert.Contains("\"2500\"", shop);
			Assert.Equal(2500, m_Game.Find<ScoreManager>().GetScore());
			Assert.False(menu.m_ShopDailyRewardButton.controlIsEnabled);
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- J20 rate

		[Fact]
		public void RateYesOpensTheStoreAndNoHidesThePanel()
		{
			m_Game.ToMainMenu();
			string menu = Run("show");
			Assert.Contains("\"Enjoying Ninja Yubi? Rate it!\"", menu);
			Assert.Contains("Rate No Button [UIButton]", menu);

			// Yes leaves the rate panel up, and the log must hold the store link's OpenURL exactly
			// once.
			Assert.Contains("Enjoying Ninja Yubi?", Press("MenuScript.RateYesButtonClick", 0.5f));
			Assert.Single(m_Game.Log, "OpenURL: https://play.google.com/store/apps/details?id=com.solmeno.ninjayubi");

			Assert.DoesNotContain("Enjoying Ninja Yubi?", Press("MenuScript.RateNoButtonClick", 0.5f));
			// Credits still opens after No, so hiding the rate panel left the menu usable.
			Assert.Contains("Thank you for playing!", Press("MenuScript.CreditsButtonClick"));
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- J21 options

		// A swipe along the slider from its middle to the value's place (the sliders are 300 pixels long).
		void Slide(string slider, float value)
		{
			// The coordinates show prints are the slider's middle, where the value 0.5 lies.
			Match at = Regex.Match(Run("show"), "object " + slider + @" Slider \[UISlider\] at (\d+) (\d+)");
			float x = int.Parse(at.Groups[1].Value), y = int.Parse(at.Groups[2].Value);
			// Worked case: for a slider at x 400 and a value of 0.2, the swipe ends at 400 + (0.2
			// - 0.5) * 300 = 310. Invariant formatting keeps a dot in fractional coordinates.
			Run(FormattableString.Invariant($"swipe {x} {y} {x + (value - 0.5f) * 300} {y}"));
		}

		[Fact]
		public void OptionsSlidersSetTheVolumesConfirmKeepsThemCancelRestoresThem()
		{
			m_Game.ToMainMenu();
			Game game = m_Game.Find<Game>();
			Press("MenuScript.OptionsButtonClick");
			OptionsManager options = m_Game.Find<OptionsManager>();
			Assert.Equal(game.MainAudioSource.volume, options.MusicVolumeSlider.Value);

			Slide("Music", 0.2f);
			Slide("Sound effects", 0.3f);
			Slide("Voices", 0.4f);
			// Precision 3 compares to three decimal places, since a swipe's end may not land
			// exactly on the value.
			Assert.Equal(0.2f, game.MainAudioSource.volume, 3);
			Assert.Equal(0.3f, game.SFXVolume, 3);
			Assert.Equal(0.4f, game.VoiceVolume, 3);
			// These live values are kept for exact comparison later: Confirm must save them and
			// Cancel must restore them.
			float music = game.MainAudioSource.volume, sfx = game.SFXVolume, voice = game.VoiceVolume;
			Assert.Contains(MainMenu, Press("MenuScript.OptionsConfirmButtonClick"));
			Assert.Equal(music, PlayerPrefsObscured.GetFloat(game.MusicVolumeKey, 0));
			Assert.Equal(sfx, PlayerPrefsObscured.GetFloat(game.SFXVolumeKey, 0));
			Assert.Equal(voice, PlayerPrefsObscured.GetFloat(game.VoiceVolumeKey, 0));

			Press("MenuScript.OptionsButtonClick");
			// Reopening the options shows the confirmed music level on the slider.
			Assert.Equal(music, options.MusicVolumeSlider.Value);
			Slide("Music", 0.9f);
			Slide("Sound effects", 0.9f);
			Slide("Voices", 0.9f);
			Assert.Equal(0.9f, game.MainAudioSource.volume, 3);
			// Cancel puts back all three volumes that were confirmed, and the saved music volume
			// stays as it was.
			Assert.Contains(MainMenu, Press("MenuScript.OptionsCancelButtonClick"));
			Assert.Equal(music, game.MainAudioSource.volume);
			Assert.Equal(sfx, game.SFXVolume);
			Assert.Equal(voice, game.VoiceVolume);
			Assert.Equal(music, PlayerPrefsObscured.GetFloat(game.MusicVolumeKey, 0));
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- J22 tutorial

		[Fact]
		public void TheFirstPlayOpensTheTutorialAndLeavingItOpensTheDifficultiesFromThenOn()
		{
			// No TutorialSeen here, because the first Play must open the tutorial.
			m_Game.ToMainMenu();

			string tutorial = Press("MenuScript.PlayButtonClick");
			Assert.Contains("\"How to fight\"", tutorial);
			Assert.Contains("\"Tap the dots", tutorial);
			// OnNext steps through four pages and wraps from the last back to the first.
			string normal = Press("Tutorial.OnNext", 0.1f);
			Assert.Contains("\"Swipe the shurikens", normal);
			Assert.DoesNotContain("Tap the dots", normal);
			Assert.Contains("\"Some attacks fade away", Press("Tutorial.OnNext", 0.1f));
			Assert.Contains("\"Spend your sparks", Press("Tutorial.OnNext", 0.1f));
			Assert.Contains("\"Tap the dots", Press("Tutorial.OnNext", 0.1f));
			// Paging alone does not save the flag; only leaving the tutorial does.
			Assert.Null(Saved("SeenTutorial"));

			string play = Press("MenuScript.TutorialBackButtonClick");
			Assert.Contains("\"Choose your path\"", play);
			Assert.DoesNotContain("How to fight", play);
			Assert.Equal("1", Saved("SeenTutorial"));

			Press("MenuScript.DifficultyBackButtonClick");
			// Once the flag is saved, Play goes straight to the difficulty panel.
			string again = Press("MenuScript.PlayButtonClick");
			Assert.Contains("\"Choose your path\"", again);
			Assert.DoesNotContain("How to fight", again);
			m_Game.NoExceptions();
		}

		// ---------------------------------------------------------------- J25 outro and quit

		[Fact]
		public void TheBackKeyOnTheMainMenuGoesThroughTheOutroAdAndQuits()
		{
			m_Game.ToMainMenu();

			// Escape on the main menu loads the outro scene, which destroys the banner, asks for
			// an interstitial that isn't available, and quits.
			Run("key escape");
			Run("wait 1");
			Assert.Contains("Scene: ChartboostOutro", m_Game.Log);
			Assert.Contains("AdMob: destroyBanner", m_Game.Log);
			Assert.Contains("Chartboost: cacheInterstitial(default): no ad available", m_Game.Log);
			Assert.Contains("Quit", m_Game.Log);
			Assert.True(EngineHost.QuitRequested);

			// The session is over: no more frames (the outro's 3 s time-out would quit a second time).
			Run("wait 5");
			// After five more seconds of waiting, the log must still hold Quit exactly once.
			Assert.Single(m_Game.Log, "Quit");
			m_Game.NoExceptions();
		}
	}
}

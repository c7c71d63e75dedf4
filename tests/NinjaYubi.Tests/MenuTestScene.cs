/*
 * Builds the menu's scene and keeps its parts in public fields for the tests. The constructor
 * resets the engine and points prefs at a file of its own. It then runs the caller's prefs action
 * before the scene loads, so Build and LoadSavedMission read those values. Build wires every
 * reference by hand. Run advances time in frames of 1/30 s, and Dispose deactivates every object
 * before resetting the engine and deleting the prefs file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace NinjaYubi.Tests
{
	// A game scene cut down to what the menu's routines touch: the MenuScript with its panels and buttons, a Ninja,
	// and the Game, ScoreManager, Difficulty and GlyphManager they call. Game, ScoreManager, Difficulty and GlyphManager
	// stay on inactive objects (their Awake/Start would need the whole game scene), so Game.Instance and
	// GlyphManager.Instance are set here as their Awake would set them.
	public sealed class MenuTestScene : IDisposable
	{
		/// <summary>
		/// These fields are filled by Build while the scene loads.
		/// </summary>
		public Game Game;
		public MenuScript Menu;
		public ScoreManager ScoreManager;
		public Difficulty Difficulty;
		public GlyphManager GlyphManager;
		public Ninja Ninja;

		/// <summary>
		/// The tests compare against these constants, and BuildMenu copies the same values into the
		/// menu.
		/// </summary>
		public const int BoostBundleSparks = 5000;
		public const int EpicBundleSparks = 50000;
		public static readonly int[] DifficultyStartRounds = { 0, 4, 8 };

		readonly string m_PrefsPath;

		// prefs: PlayerPrefs set before the scene is built (a saved game).
		public MenuTestScene(AndroidPlatform platform, Action prefs = null)
		{
			EngineHost.Reset();
			// A new file name for each scene keeps saved values from carrying over between tests.
			m_PrefsPath = Path.Combine(Path.GetTempPath(), "NinjaYubiMenuTest_" + Guid.NewGuid().ToString("N") + ".prefs");
			EngineHost.PrefsPath = m_PrefsPath;
			// Runs after PrefsPath is set, so its writes go to this scene's file, and before
			// LoadScene, so the scene sees them.
			if (prefs != null)
				prefs();

			EngineHost.RegisterScene("Game", () => Build(platform));
			EngineHost.LoadScene("Game");
			Run(0.1f); // Start: the menu shows its main menu
		}

		/// <summary>
		/// Advances in steps of 1/30 s while t &lt; seconds, about 45 frames for 1.5 s. Because t
		/// is summed as a float, the count can come out one higher than exact.
		/// </summary>
		public void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += 1f / 30)
				EngineHost.Frame(1f / 30);
		}

		public void Dispose()
		{
			// OnDisable unhooks the menu from the billing and Tapjoy events.
			foreach (GameObject go in EngineHost.SceneObjects)
				go.SetActive(false);
			// Reset comes only after the objects have been deactivated, so their OnDisable runs
			// while they still exist.
			EngineHost.Reset();
			File.Delete(m_PrefsPath);
		}

		/// <summary>
		/// The parent is set before SetActive, so an inactive child is already placed under its
		/// panel.
		/// </summary>
		static GameObject Obj(string name, GameObject parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			go.SetActive(active);
			return go;
		}

		static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
		{
			return Obj(name, parent, active).AddComponent<T>();
		}

		/// <summary>
		/// Returns the GameObject because the menu's button fields hold GameObjects.
		/// ShopButtonsEnabled gets the UIButton back with GetComponent.
		/// </summary>
		static GameObject Button(string name, GameObject parent)
		{
			return Add<UIButton>(name, parent).gameObject;
		}

		void Build(AndroidPlatform platform)
		{
			GameObject sound = Obj("Sound");

			// Created inactive so that Awake does not run. The references and Game.Instance are
			// set by hand instead.
			Game = Add<Game>("Game", null, false);
			Game.Instance = Game;
			Game.m_AndroidPlatform = platform;
			Game.m_SFXSoundSource = sound.AddComponent<AudioSource>();
			Game.MainAudioSource = sound.AddComponent<AudioSource>();
			Game.MenuButton = Add<UIButton>("MenuButton");
			Game.SparksDisplay = Obj("SparksDisplay").transform;
			Game.KillsDisplay = Obj("KillsDisplay").transform;
			// Reads the mission saved by the prefs action, which the mission-continue test depends
			// on.
			Game.LoadSavedMission();

			ScoreManager = Add<ScoreManager>("ScoreManager", null, false);
			Game.m_ScoreManager = ScoreManager;

			Difficulty = Add<Difficulty>("Difficulty", null, false);
			// Every weight field gets an empty list or a new Weight before ResetValues runs on
			// them.
			Difficulty.NinjaColorWeights = new List<Weight>();
			Difficulty.CombatObjectWeights = new List<Weight>();
			Difficulty.CombatObjectStrenghtWeights = new List<Weight>();
			Difficulty.CombatObjectDifficultyWeights = new List<Weight>();
			Difficulty.BombWeights = new List<Weight>();
			Difficulty.ShurikenWeights = new List<Weight>();
			Difficulty.MinEnemiesInARow = new Weight();
			Difficulty.MaxEnemiesInARow = new Weight();
			Difficulty.ResetValues();
			Game.m_Difficulty = Difficulty;

			GlyphManager = Add<GlyphManager>("GlyphManager", null, false);
			GlyphManager.Instance = GlyphManager;

			BuildNinja();
			BuildMenu();
		}

		void BuildNinja()
		{
			GameObject ninjaObj = Obj("Ninja");
			Obj("Ninja_Body_V01_001", ninjaObj).AddComponent<Renderer>();
			Animation animation = ninjaObj.AddComponent<Animation>();
			// The jump clip lasts 10 s, longer than the 1.5 s the run tests wait before checking
			// that the ninja is JumpingInMenu.
			animation.AddClip(new AnimationClip { length = 1 }, "Menuidle");
			animation.AddClip(new AnimationClip { length = 10 }, "Menujump");

			Ninja = ninjaObj.AddComponent<Ninja>();
			Ninja.VoiceAudioSource = ninjaObj.AddComponent<AudioSource>();
			Ninja.m_GlyphAudioSource = Ninja.VoiceAudioSource;
			Ninja.AttackVoiceAudio = Ninja.DeathVoiceAudio = Ninja.KillVoiceAudio = new AudioClip[0];
			Ninja.JumpVoiceAudio = Ninja.HurtVoiceAudio = new AudioClip[0];
			// EngineHost.Prefab turns these added components into the ninja's armor prefabs.
			Ninja.ArmorPrefab = EngineHost.Prefab(Add<Armor>("Armor"));
			Ninja.ArmorPiecePrefab = EngineHost.Prefab(Add<ArmorPeice>("ArmorPiece"));
			Game.m_Ninja = Ninja;
		}

		void BuildMenu()
		{
			GameObject menuObj = Obj("Menu");
			Menu = menuObj.AddComponent<MenuScript>();
			Menu.m_UIManager = menuObj.AddComponent<UIManager>();
			// This shares the static array, so the expected round in the tests is computed from
			// the same numbers.
			Menu.m_DifficultyStartRounds = DifficultyStartRounds;

			Menu.BackToMenuButton = Add<UIButton>("BackToMenuButton");
			Menu.ScoreDisplay = Obj("ScoreDisplay").transform;
			Menu.ScoreCountDisplay = Obj("ScoreCountDisplay").transform;
			Menu.SparkDisplay = Obj("SparkDisplay").transform;
			Menu.SparkCountDisplay = Obj("SparkCountDisplay").transform;
			Menu.m_BackToMenuConfirmationDisplay = Add<BackToMenuConfirmationDisplay>("BackToMenuConfirmation");

			// Panels with in and out positions sit at the origin when shown and 20 units down when
			// hidden.
			Vector3 vIn = new Vector3(0, 0, 0), vOut = new Vector3(0, -20, 0);
			Menu.m_MainMenu = Obj("MainMenu", menuObj);
			Menu.m_MainMenuInPosition = vIn; Menu.m_MainMenuOutPosition = vOut;
			Menu.m_MenuPlay = Obj("MenuPlay", menuObj);
			Menu.m_MenuPlayInPosition = vIn; Menu.m_MenuPlayOutPosition = vOut;
			Menu.m_MenuConfirmation = Obj("MenuConfirmation", menuObj);
			Menu.m_MenuCredits = Obj("MenuCredits", menuObj);
			Menu.m_MenuShop = Obj("MenuShop", menuObj);
			Menu.m_MenuShopInPosition = vIn; Menu.m_MenuShopOutPosition = vOut;
			Menu.m_MenuTapjoy = Obj("MenuTapjoy", menuObj);
			Menu.m_Armory = Obj("Armory", menuObj);
			Menu.m_SkillTree = Obj("SkillTree", menuObj);
			// These menu parts stay on inactive objects, so their Awake and Start do not run.
			Menu.m_ChallengeManager = Add<ChallengeManager>("Challenges", menuObj, false);
			Menu.m_HSDisplay = Add<HSDisplay>("Highscores", menuObj, false);
			Menu.m_OptionsManager = Add<OptionsManager>("Options", menuObj, false);
			Menu.m_Tutorial = Add<Tutorial>("Tutorial", menuObj, false);
			Menu.m_ArmoringDisplays = new List<ArmoringDisplay>();
			Menu.m_SkillDisplays = new List<SkillDisplay>();

			Menu.m_PlayButton = Button("PlayButton", Menu.m_MainMenu);
			Menu.m_ShopButton = Button("ShopButton", Menu.m_MainMenu);
			Menu.m_DifficultyHardButton = Button("HardButton", Menu.m_MenuPlay);
			Menu.m_MissionContinueButton = Button("MissionContinueButton", Menu.m_MenuPlay);
			Menu.m_MissionMenuLabel = Add<SpriteText>("MissionLabel", Menu.m_MenuPlay);

			Menu.m_ShopSparks = Add<SpriteText>("ShopSparks", Menu.m_MenuShop);
			Menu.m_ShopBackButton = Button("ShopBackButton", Menu.m_MenuShop);
			// The daily reward field takes the UIButton component itself, unlike the shop buttons
			// around it, which are GameObjects.
			Menu.m_ShopDailyRewardButton = Add<UIButton>("DailyRewardButton", Menu.m_MenuShop);
			Menu.m_ShopFreeSparksButton = Button("FreeSparksButton", Menu.m_MenuShop);
			Menu.m_ShopBundle1Button = Button("Bundle1Button", Menu.m_MenuShop);
			Menu.m_ShopBundle2Button = Button("Bundle2Button", Menu.m_MenuShop);
			Menu.m_ShopBundle3Button = Button("Bundle3Button", Menu.m_MenuShop);
			Menu.m_ServerMessage = Add<SpriteText>("ServerMessage", Menu.m_MenuShop);
			Menu.m_ServerMessageLoadIcon = Obj("ServerMessageLoadIcon", Menu.m_MenuShop);
			Menu.m_iBoostBundleSparks = BoostBundleSparks;
			Menu.m_iAwesomeBundleSparks = 15000;
			Menu.m_iEpicBundleSparks = EpicBundleSparks;
			// These IDs are what MoVendAndroid.GrantNextPurchaseForTest must be given to pay for
			// each bundle.
			Menu.m_MovendBoostBundleID = "boost";
			Menu.m_MovendAwesomeBundleID = "awesome";
			Menu.m_MovendEpicBundleID = "epic";
		}

		/// <summary>
		/// True only when all five shop buttons report controlIsEnabled. The first disabled one
		/// returns false.
		/// </summary>
		public bool ShopButtonsEnabled()
		{
			foreach (GameObject button in new[] { Menu.m_ShopBundle1Button, Menu.m_ShopBundle2Button, Menu.m_ShopBundle3Button, Menu.m_ShopFreeSparksButton, Menu.m_ShopBackButton })
				if (!button.GetComponent<UIButton>().controlIsEnabled)
					return false;
			return true;
		}
	}
}

// The "Game" scene: Game and everything it references. The shared objects are made once and wired (Share);
// the inspector values are the ones a job needs (difficulty, glyphs, armor, challenges, missions, volumes, clips
// with their lengths and events, the high-score server's URL). The world (roofs, ninjas, backgrounds) is seen by
// the perspective camera on layer 0; the interface and the fight's attack symbols by the UI camera on layer 8.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	public partial class GameScene
	{
		/// <summary>
		/// Every object of the scene is made and configured through this Inspector; Build calls its
		/// Finish once all builders have run.
		/// </summary>
		readonly Inspector I = new Inspector();
		/// <summary>
		/// Set once by the constructor and read only by PostScoreDialog, which hands it to the
		/// high-score server object.
		/// </summary>
		readonly string m_ServerURL;

		/// <summary>
		/// These are set during Build and read by the builders that follow, so Build's call order
		/// decides when each is ready. m_Game, m_Hud, m_MenuRoot and m_Menu come first; m_Ninja and
		/// m_Enemy are set in Ninjas, m_Score in Hud and m_Glyphs in Glyphs.
		/// </summary>
		Game m_Game;
		Ninja m_Ninja;
		EnemyNinja m_Enemy;
		ScoreManager m_Score;
		GlyphManager m_Glyphs;
		MenuScript m_Menu;
		Transform m_Hud;
		Transform m_MenuRoot;
		/// <summary>
		/// Worn armor parts keyed by slot name plus armor value, "Head1" to "Leg3", twelve entries.
		/// ArmorParts fills it, and ArmoryPanel looks parts up by the same keys.
		/// </summary>
		readonly Dictionary<string, ArmorComponant> m_ArmorParts = new Dictionary<string, ArmorComponant>();
		/// <summary>
		/// The ten technique nodes in Techniques order, added by GlyphObjects. SkillTreePanel
		/// copies them into the skill display list before adding the passive nodes.
		/// </summary>
		readonly List<SkillDisplay> m_Techniques = new List<SkillDisplay>();

		public GameScene(string serverURL)
		{
			m_ServerURL = serverURL;
		}

		/// <summary>
		/// Builds the whole scene in one pass. It makes Game, the two cameras, the HUD and menu
		/// roots, MenuScript and the UI manager, then runs the builders below in order, then
		/// Finish.
		/// </summary>
		public void Build()
		{
			// Game first: its Awake (Game.Instance, the statics, the spark pool) comes before the others'.
			m_Game = I.Share(I.Add<Game>(I.Make("Game", null, 0, 0, 0)));
			I.Add<MissionTotalUpdater>(m_Game.gameObject);
			m_Game.m_Camera = Scenes.WorldCamera(I, 4, 3, -15);
			m_Game.m_Camera2D = Scenes.UICamera(I);
			// Both roots sit at the origin on the UI layer. The run's interface goes under m_Hud
			// and every menu panel under m_MenuRoot, which also carries MenuScript.
			m_Hud = I.Make("HUD", null, 0, 0, 0, Inspector.UILayer).transform;
			m_MenuRoot = I.Make("Menu", null, 0, 0, 0, Inspector.UILayer).transform;
			m_Menu = I.Share(I.Add<MenuScript>(m_MenuRoot.gameObject));
			I.Share(I.Add<UIManager>(I.Make("UI Manager", null, 0, 0, 0, Inspector.UILayer)));

			// This order carries dependencies. World sets the menu's backgrounds on MenuScript,
			// made above. Weather needs World's backgrounds, the ninja body renderer from Ninjas
			// and Hud's ScoreManager. DifficultyValues fills the Difficulty that CombatObjects
			// makes. PostScoreDialog needs the ScoreManager. Menu needs m_ArmorParts from Ninjas,
			// m_Glyphs from Glyphs and the menu button from Hud.
			World();
			Ninjas();
			GameValues();
			CombatObjects();
			DifficultyValues();
			Hud();
			Glyphs();
			Cinematic();
			Weather();
			PostScoreDialog();
			Menu();
			I.Finish();
		}

		// ---------------------------------------------------------------- helpers

		Transform Point(string name, Transform parent, float x, float y, float z = 0)
		{
			// An empty object used as a marker or a parent; z defaults to 0.
			return I.Make(name, parent, x, y, z).transform;
		}

		/// <summary>
		/// An AudioSource on its own child object; its clip is set to null when none is given, as
		/// for the music and SFX sources.
		/// </summary>
		AudioSource Source(string name, Transform parent, AudioClip clip = null)
		{
			AudioSource source = I.Add<AudioSource>(I.Make(name, parent));
			source.clip = clip;
			return source;
		}

		// A source that loops and plays as soon as it is on (music, the touch sound, the rain).
		static AudioSource Looping(AudioSource source)
		{
			source.loop = true;
			source.playOnAwake = true;
			return source;
		}

		/// <summary>
		/// A PackedSprite, 1 by 1 unless sized.
		/// </summary>
		PackedSprite Icon(string name, Transform parent, float x, float y, float width = 1, float height = 1)
		{
			return I.Sprite<PackedSprite>(name, parent, x, y, width, height);
		}

		/// <summary>
		/// A SpriteText box 4 wide and 1 high unless sized.
		/// </summary>
		SpriteText Text(string name, Transform parent, float x, float y, string text, float width = 4, float height = 1)
		{
			return I.Text(name, parent, x, y, text, width, height);
		}

		/// <summary>
		/// A UIButton 4 by 1.2 unless sized. Label and click go straight to the Inspector; the
		/// time-span picker passes null for one or both.
		/// </summary>
		UIButton Button(string name, Transform parent, float x, float y, string label, Delegate click, float width = 4, float height = 1.2f)
		{
			return I.Button(name, parent, x, y, label, click, width, height);
		}

		/// <summary>
		/// A 1.5-high text with a FadeOutDisplay on the same object; it returns the FadeOutDisplay,
		/// not the text.
		/// </summary>
		FadeOutDisplay Fade(string name, Transform parent, float x, float y, string text, float width = 6)
		{
			return I.Add<FadeOutDisplay>(Text(name, parent, x, y, text, width, 1.5f).gameObject);
		}

		ParticleSystem Particles(string name, Transform parent, float x = 0, float y = 0)
		{
			return I.Add<ParticleSystem>(I.Make(name, parent, x, y));
		}

		/// <summary>
		/// A controller of type T at (x, y). Its ParticleSystem is on a separate child named after
		/// it with " Particles" added.
		/// </summary>
		T Emitter<T>(string name, Transform parent, float x, float y) where T : SingleParticleEmitterController
		{
			T emitter = I.Add<T>(I.Make(name, parent, x, y));
			emitter.m_ParticleEmitter = Particles(name + " Particles", emitter.transform);
			return emitter;
		}

		static AudioClip Clip(string name, float seconds)
		{
			return Inspector.Clip(name, seconds);
		}

		/// <summary>
		/// Like Clip, with a count as well, for sets such as the four footsteps.
		/// </summary>
		static AudioClip[] Clips(string name, int count, float seconds)
		{
			return Inspector.Clips(name, count, seconds);
		}

		/// <summary>
		/// A Weight from its base value, increment and maximum, in that order, as the difficulty
		/// lists pass them.
		/// </summary>
		static Weight W(float baseValue, float increment, float maxValue)
		{
			Weight w = new Weight();
			w.BaseValue = baseValue;
			w.Increment = increment;
			w.MaxValue = maxValue;
			return w;
		}

		static Color Rgba(float r, float g, float b, float a)
		{
			return new Color(r, g, b, a);
		}

		// ---------------------------------------------------------------- world

		void World()
		{
			// The roof the ninja stands on in the menu and lands on after each jump.
			Transform house = Point("House", null, 0, 0, 0);
			// The roof is a 12 by 8 by 6 block at y -4 under the house. CollisionBox and Max are
			// empty points on the house, at y -0.5 and at z 3.
			I.Renderer(I.Make("Roof", house, 0, -4, 2), 12, 8, 6);
			Point("CollisionBox", house, 0, -0.5f, 0);
			Point("Max", house, 0, 0, 3);
			m_Game.m_House = house;

			// Two backgrounds. The mountains are far back at z 120, with ratio 0.9 and 80 by 40
			// tiles at y 14. The village is nearer at z 40, with ratio 0.5 and 36 by 16 tiles at y
			// 0. Index 0, the mountains, is the one the lightning uses in Weather.
			m_Game.BGM_Array = new[] { Background("Mountains", 80, 40, 120, 0.9f, 14), Background("Village", 36, 16, 40, 0.5f, 0) };
			m_Game.CinematicCameraPoint = Point("Cinematic Camera Point", null, 0, 14, 0);

			// The lamp is a child of the house with a looping 4-second "Take 001" clip on its
			// Animation.
			GameObject lamp = I.Make("Lamp", house, -4, 1.5f, 0);
			I.Renderer(lamp, 0.6f, 1, 0.6f);
			m_Game.m_Lamp = I.Add<Animation>(lamp);
			Inspector.AnimClip(m_Game.m_Lamp, "Take 001", 4, WrapMode.Loop);

			// Menu backdrops far behind the world: a 200 by 60 background at z 150 and a 160 by 10
			// cloud band 16 up at z 100. MenuScript holds their transforms.
			m_Menu.BackGround = I.Renderer(I.Make("Menu Background", null, 0, 8, 150), 200, 60, 1).transform;
			m_Menu.BackGroundClouds = I.Renderer(I.Make("Clouds", null, 0, 16, 100), 160, 10, 1).transform;
		}

		/// <summary>
		/// Three tiles side by side under one manager; tile i is at x = i * width, so the 80-wide
		/// mountains sit at 0, 80 and 160. Tiles are numbered from 1 in their names. The same ratio
		/// drives both axes, and the manager is given the world camera's transform.
		/// </summary>
		BackGroundManager2D Background(string name, float width, float height, float z, float ratio, float y)
		{
			BackGroundManager2D bgm = I.Add<BackGroundManager2D>(I.Make(name, null, 0, y, z));
			bgm.m_MovingCamera = m_Game.m_Camera.transform;
			bgm.X_MovementRatio = ratio;
			bgm.Y_MovementRatio = ratio;
			bgm.m_MovementStartIndex = 0;
			bgm.m_BackgroundArray = new Transform[3];
			for (int i = 0; i < 3; i++)
				bgm.m_BackgroundArray[i] = I.Renderer(I.Make(name + " " + (i + 1), bgm.transform, i * width, 0), width, height).transform;
			return bgm;
		}

		// ---------------------------------------------------------------- ninjas

		void Ninjas()
		{
			GameObject ninja = I.Make("Ninja", null, 0, 0, 0);
			// The Animation gets the full clip set before the Ninja component is added. NinjaParts
			// then makes the body, sword, scabbard, sources and blood.
			NinjaClips(I.Add<Animation>(ninja));
			m_Ninja = I.Share(I.Add<Ninja>(ninja));
			NinjaParts(m_Ninja, "");
			// Found by the child name NinjaParts gives the body, so this line must come after
			// NinjaParts; otherwise FindChild returns null.
			m_Ninja.m_BodyRenderer = m_Ninja.transform.FindChild("Ninja_Body_V01_001").renderer;
			// The same renderers NinjaParts stored in m_Katana and m_Scabbard.
			m_Ninja.m_KatanaRenderer = m_Ninja.m_Katana;
			m_Ninja.m_ScabbardRenderer = m_Ninja.m_Scabbard;
			m_Ninja.EnemyAttackDuration = 1;
			// Sound sets by count: four footsteps, two landings, two jumps, three sword impacts
			// and two shuriken hits. There are also three jump voices, three hurt voices and one
			// last-chance voice.
			m_Ninja.FootStepSounds = Clips("FootStep", 4, 0.2f);
			m_Ninja.LandingSounds = Clips("Landing", 2, 0.4f);
			m_Ninja.JumpSounds = Clips("Jump", 2, 0.4f);
			m_Ninja.SwordImpactSounds = Clips("SwordImpact", 3, 0.3f);
			m_Ninja.ShurikenHitSounds = Clips("ShurikenHit", 2, 0.4f);
			m_Ninja.JumpVoiceAudio = Clips("JumpVoice", 3, 0.6f);
			m_Ninja.HurtVoiceAudio = Clips("HurtVoice", 3, 0.7f);
			m_Ninja.LastChanceVoiceAudio = Clip("LastChanceVoice", 1.5f);
			m_Ninja.StepAudioSource = Source("Step Audio", ninja.transform);
			m_Ninja.m_GlyphAudioSource = Source("Glyph Audio", ninja.transform);
			// The menu jump dust is a child and moves with the ninja. The landing dust controller
			// is made with no parent, at the origin.
			m_Ninja.m_MenuJumpDust = Particles("Menu Jump Dust", ninja.transform);
			m_Ninja.m_DustLandingParticleController = Emitter<SingleParticleEmitterController>("Landing Dust", null, 0, 0);
			// The last-chance aura is a child one unit up; it is the only entry in the ninja's
			// list of last-chance effects.
			ParticleEffectWithParticleSystem lastChance = I.Add<ParticleEffectWithParticleSystem>(I.Make("Last Chance Aura", ninja.transform, 0, 1));
			lastChance.m_ParticleSystem = Particles("Last Chance Aura Particles", lastChance.transform);
			m_Ninja.m_LastChanceParticleEffects = new List<ParticleEffect> { lastChance };
			// No leg or chest armor equipped until the armory equips a piece.
			I.KeepNull(m_Ninja, "ChestAnimation");
			I.KeepNull(m_Ninja, "LegAnimation");

			// The Armor template is a root object with its own AudioSource and two-clip sets of
			// hit and destroy sounds. The ninja keeps it, and a separate ArmorPeice template, as
			// prefabs.
			Armor armor = I.Add<Armor>(I.Make("Armor", null));
			I.Add<AudioSource>(armor.gameObject);
			armor.HitSounds = Clips("ArmorHit", 2, 0.4f);
			armor.DestroySounds = Clips("ArmorDestroy", 2, 0.6f);
			m_Ninja.ArmorPrefab = I.Prefab(armor);
			m_Ninja.ArmorPiecePrefab = I.Prefab(I.Add<ArmorPeice>(I.Make("Armor Piece", null)));
			I.KeepNull(m_Ninja.ArmorPiecePrefab, "m_ArmorComponant"); // Armor.ResetPeice sets it
			// Adds the twelve hidden worn parts under the ninja and fills m_ArmorParts for the
			// armory.
			ArmorParts(ninja.transform);

			// Camera and enemy points move with the ninja.
			m_Game.CameraPoint = Point("CameraPoint", ninja.transform, 4, 0);
			m_Game.CombatCameraPoint = Point("CombatCameraPoint", ninja.transform, 3, 1.5f);
			m_Game.EnemyNinjaPoint = Point("EnemyNinjaPoint", ninja.transform, 3.5f, 0);
			m_Game.EnemyNinjaStartingPoint = Point("EnemyNinjaStartingPoint", ninja.transform, 18, 0);

			// The enemy starts 40 units to the right with the same clip set and parts. Its sounds
			// use the "Enemy" prefix, so its sword clips are "EnemySword" where the player's are
			// "Sword".
			GameObject enemy = I.Make("EnemyNinja", null, 40, 0, 0);
			NinjaClips(I.Add<Animation>(enemy));
			m_Enemy = I.Share(I.Add<EnemyNinja>(enemy));
			NinjaParts(m_Enemy, "Enemy");
			m_Enemy.StartCombatVoiceAudio = Clips("EnemyStartCombatVoice", 3, 0.8f);
			// This is the same child name as the player's body, made by NinjaParts for the enemy.
			m_Game.m_EnemyNinjaBody = enemy.transform.FindChild("Ninja_Body_V01_001").gameObject;
		}

		/// <summary>
		/// Gives either ninja the same parts: a 0.8 by 2 by 0.6 body one unit up, the katana, the
		/// scabbard, five audio sources and a blood system at y 1.2. It adds five sound sets named
		/// with the voice prefix, and gives both ninjas speed 8 and maximum attack speed 2.5.
		/// </summary>
		void NinjaParts(BaseNinja ninja, string voice)
		{
			Transform t = ninja.transform;
			I.Renderer(I.Make("Ninja_Body_V01_001", t, 0, 1, 0), 0.8f, 2, 0.6f);
			ninja.m_Katana = I.Renderer(I.Make("Katana", t, 0.4f, 1.1f, -0.3f), 0.1f, 1.2f, 0.1f);
			ninja.m_Scabbard = I.Renderer(I.Make("Scabbard", t, -0.3f, 1, 0.3f), 0.1f, 1, 0.1f);
			ninja.ActionAudioSource = Source("Action Audio", t);
			ninja.SwordAudioSource = Source("Sword Audio", t);
			ninja.BodyAudioSource = Source("Body Audio", t);
			ninja.VoiceAudioSource = Source("Voice Audio", t);
			ninja.Voice2AudioSource = Source("Voice2 Audio", t);
			ninja.m_BloodParticleSystem = Particles("Blood", t, 0, 1.2f);
			ninja.SwordSounds = Clips(voice + "Sword", 3, 0.3f);
			ninja.HitSounds = Clips(voice + "Hit", 3, 0.4f);
			ninja.AttackVoiceAudio = Clips(voice + "AttackVoice", 4, 0.8f);
			ninja.DeathVoiceAudio = Clips(voice + "DeathVoice", 3, 1.2f);
			ninja.KillVoiceAudio = Clips(voice + "KillVoice", 3, 1);
			ninja.Speed = 8;
			ninja.MaxAttackSpeed = 2.5f;
		}

		// The clips the ninja scripts name, with the events the scripts receive (the armor meshes get the same).
		static void NinjaClips(Animation a)
		{
			// Thirty-five clips in all. There are the menu idle, menu jump and run clips, then
			// four clips for each jump number 1 to 5, landing idle, landing to run, and ten attack
			// jumps.
			Inspector.AnimClip(a, "Menuidle", 2, WrapMode.Loop);
			Inspector.AnimClip(a, "Menujump", 1, WrapMode.Once, "PlayJumpSFX@0.3");
			Inspector.AnimClip(a, "run", 0.6f, WrapMode.Loop, "PlayFootStepSFX@0.1", "PlayFootStepSFX@0.4");
			for (int i = 1; i <= 5; i++)
			{
				Inspector.AnimClip(a, "jumpstart" + i, 0.5f, WrapMode.Once, "PlayJumpSFX@0.2");
				Inspector.AnimClip(a, "jumpidle" + i, 1, WrapMode.Loop);
				Inspector.AnimClip(a, "landingpose" + i, 0.3f, WrapMode.Once, "PlayLandingSFX@0");
				Inspector.AnimClip(a, "jumptakedamage" + i, 0.5f, WrapMode.Once);
			}
			Inspector.AnimClip(a, "landingidle", 1, WrapMode.Loop);
			Inspector.AnimClip(a, "landingtorun", 0.4f, WrapMode.Once, "PlayFootStepSFX@0.3");
			// Each attack jump goes from one jump number to another: 1 to 2, 2 to 3 and so on,
			// then 1 to 4, 2 to 5 and so on. Every number from 1 to 5 starts two of them and ends
			// two; all share one length and the same three events.
			foreach (string attack in new[] { "1to2", "2to3", "3to4", "4to5", "5to1", "1to4", "2to5", "3to1", "4to2", "5to3" })
				Inspector.AnimClip(a, "jumpattack" + attack, 0.6f, WrapMode.Once, "PlaySwordSFX@0.1", "BloodSplat@0.25", "SwordHit@0.3");
		}

		// The armor pieces worn on the ninja (hidden until equipped): one per slot and armor value 1..3, with as many
		// removal groups as hits; the leg and chest pieces follow the body's animation.
		void ArmorParts(Transform ninja)
		{
			string[] slots = { "Head", "Arm", "Chest", "Leg" };
			// Heights on the ninja, in the same slot order: head 2, arm and chest 1.3, leg 0.4.
			float[] heights = { 2, 1.3f, 1.3f, 0.4f };
			for (int s = 0; s < slots.Length; s++)
			{
				// The armor value is both the part's HP and its number of plates; a value-3 part
				// has three plates stacked at y 0, 0.2 and 0.4.
				for (int value = 1; value <= 3; value++)
				{
					GameObject part = I.Make(slots[s] + " Armor " + value, ninja, 0, heights[s]);
					// Parts start inactive. The chest gets RandomRemovalArmorComponant; every
					// other slot gets the plain ArmorComponant.
					part.SetActive(false);
					ArmorComponant componant = slots[s] == "Chest" ? I.Add<RandomRemovalArmorComponant>(part) : I.Add<ArmorComponant>(part);
					componant.HP = value;
					componant.Componants = new ArmorRemovalGroup[value];
					for (int g = 0; g < value; g++)
					{
						ArmorRemovalGroup group = I.Add<ArmorRemovalGroup>(I.Make("Plate " + (g + 1), part.transform, 0, g * 0.2f));
						GameObject mesh = I.Make("Plate Mesh", group.transform);
						I.Renderer(mesh, 0.9f, 0.4f, 0.7f);
						ArmorRemovalGroupMember member = I.Add<ArmorRemovalGroupMember>(mesh);
						member.m_Renderer = mesh.GetComponent<Renderer>();
						// Only the first plate of a leg or chest part gets its own Animation, with
						// the ninja's clip set, and an ArmorEventAbsorber.
						if (g == 0 && (slots[s] == "Leg" || slots[s] == "Chest"))
						{
							NinjaClips(I.Add<Animation>(mesh));
							I.Add<ArmorEventAbsorber>(mesh);
						}
						// Each plate group has one member, its mesh, stored both as a transform
						// and as the member component. Each group also gets its own spark and
						// debris systems.
						group.Members = new[] { mesh.transform };
						group.m_Members = new[] { member };
						group.OnHitParticlesEffects = new List<ParticleSystem> { Particles("Sparks", group.transform) };
						group.OnDesytroyParticlesEffects = new List<ParticleSystem> { Particles("Debris", group.transform) };
						componant.Componants[g] = group;
					}
					// Keyed by slot name plus value, for example "Leg3"; ArmoryPanel rebuilds the
					// same key to find the part.
					m_ArmorParts[slots[s] + value] = componant;
				}
			}
		}

		// ---------------------------------------------------------------- Game's own values and sounds

		void GameValues()
		{
			Transform t = m_Game.transform;
			// Tuning values for Game, then its mission table and audio. The music and touch
			// sources loop; the other sources are plain; every clip is given its length here.
			m_Game.MaxComboTime = 1;
			m_Game.MiniSquareRemovalPercentage = 0.15f;
			m_Game.TapSpriteTolerence = 10;
			m_Game.EnemyMinHeight = -3;
			m_Game.EnemyMaxHeight = 3;
			m_Game.MAX_CLICKMouseDownTime = 0.3f;
			m_Game.CombatSpawnAreaInDeviceX = 0.7f;
			m_Game.CombatSpawnAreaInDeviceY = 0.6f;
			m_Game.m_CameraFollowheight = 3;
			m_Game.m_CameraFollowdistance = 15;
			m_Game.CombatObjectsSpawnWaitTime = 0.2f;
			m_Game.SoundDamp = 0.01f;
			m_Game.SoundAvgSampleCount = 5;
			m_Game.PitchModificationMax = 0.2f;
			m_Game.NinjaJumpDisatnce = 16;
			m_Game.LastChanceBaseAttackSpeedReduction = 0.5f;
			m_Game.LastChanceTapProgress = 0.1f;
			m_Game.LastChanceTapProgress2 = 0.08f;
			m_Game.LastChanceTapProgress3 = 0.06f;
			m_Game.LastChanceStartValue = 0.5f;
			m_Game.EnemyLastChanceTapProgress = 0.2f;
			m_Game.EnemyLastChanceStartValue = 0.5f;
			m_Game.RainStartRound = 10;
			m_Game.BaseMusicVolume = 0.7f;
			m_Game.BaseSFXVolume = 1;
			m_Game.BaseVoiceVolume = 1;
			m_Game.ShurikenSpawnDelay = 0.5f;
			m_Game.NinjaSmokeScreenDuration = 1.5f;
			m_Game.EnemyNinjaSmokeScreenWaitDuration = 0.5f;
			m_Game.m_AndroidPlatform = AndroidPlatform.Google;
			// The mission table is generated by Missions rather than written out.
			m_Game.m_Missions = Missions();

			m_Game.MainAudioSource = Looping(Source("Music", t));
			// The touch source loops its 1-second TouchSwish clip and is set to play as soon as it
			// is active; the music source loops but gets no clip here.
			m_Game.Touch_SFX_AudioSource = Looping(Source("Touch SFX", t, Clip("TouchSwish", 1)));
			m_Game.m_SFXSoundSource = Source("SFX", t);
			m_Game.m_CinematicVoiceSource = Source("Cinematic Voice", t);
			m_Game.m_TimeAlarmSound = Source("Time Alarm", t, Clip("TimeAlarm", 1.5f));
			// The menu theme is given 95 seconds and the main theme 150.
			m_Game.MenuTheme = Clip("MenuTheme", 95);
			m_Game.MainTheme = Clip("MainTheme", 150);
			m_Game.m_ErrorSound = Clip("Error", 0.3f);
			m_Game.m_ButtonSound = Clip("Button", 0.2f);
			m_Game.m_GongSound = Clip("Gong", 2.5f);
			m_Game.m_FullComboSound = Clip("FullCombo", 1.5f);
			m_Game.m_BuySound = Clip("Buy", 1);
			m_Game.m_ArmorySound = Clip("Armory", 1);
			m_Game.m_MainMenuSound = Clip("MainMenu", 0.5f);
			m_Game.m_SkillTreeSound = Clip("SkillTree", 1);
			m_Game.m_LastChanceSound = Clip("LastChance", 1.5f);
			m_Game.m_LastChanceButtonSound = Clip("LastChanceButton", 0.2f);
			m_Game.m_GlyphModeSound = Clip("GlyphMode", 1);
			m_Game.m_StartSlomoSound = Clip("StartSlomo", 0.8f);
			m_Game.m_EndSlomoSound = Clip("EndSlomo", 0.8f);
			m_Game.m_SwordClingSounds = Clips("SwordCling", 3, 0.5f);
			m_Game.m_PaperSound = Clip("Paper", 0.6f);
			m_Game.m_EquipSound = Clip("Equip", 0.5f);
			m_Game.m_TestSounds = Clips("Test", 3, 0.5f);
			m_Game.m_ScrollSpinSound = Clip("ScrollSpin", 0.6f);
			// The narration's length sets how long the intro and the ending scrolls stay open.
			m_Game.m_IntroVoice = Clip("IntroVoice", 24);
			m_Game.m_EndingVoice = Clip("EndingVoice", 22);
		}

		// The hundred missions: the example's own fill of these inspector values (the scene's own are not here), drawn
		// from a fixed seed: the goal MissionTotalUpdater (J26) also sets, (1-(1-m/100)^1.5)*500 points, made of whites
		// worth 5, reds 3, blues 2 and greys 1 (greys make up the rest).
		static MissionParams[] Missions()
		{
			// A fixed seed, so every build draws the same missions; changing the seed or the order
			// of the Next calls changes all of them.
			System.Random random = new System.Random(2013);
			MissionParams[] missions = new MissionParams[Game.MaxMission];
			for (int i = 0; i < missions.Length; i++)
			{
				MissionParams m = new MissionParams();
				// The goal for mission m = i + 1 is (1 - (1 - m / 100)^1.5) * 500, cut to an int.
				// Mission 1: 0.99^1.5 ≈ 0.9850, and 0.0150 * 500 ≈ 7.48, so the goal is 7. Mission
				// 50: 0.5^1.5 ≈ 0.3536, goal 323. Mission 100: goal 500.
				m.m_iGoal = (int)((1 - Mathf.Pow(1 - (i + 1) / 100f, 1.5f)) * 500);
				int left = m.m_iGoal;
				// Next(n) returns 0 to n - 1, and each colour is capped to take at most half of
				// what is left. Whites go up to left / 10 at 5 each, reds up to left / 6 at 3
				// each, blues up to left / 4 at 2 each. For any positive goal, left stays
				// positive, greys take the whole remainder, and m_iTotal equals m_iGoal.
				m.m_iWhites = random.Next(left / 10 + 1);
				left -= m.m_iWhites * 5;
				m.m_iReds = random.Next(left / 6 + 1);
				left -= m.m_iReds * 3;
				m.m_iBlues = random.Next(left / 4 + 1);
				left -= m.m_iBlues * 2;
				// Worked for goal 7: whites Next(1) = 0. Reds draw Next(2); a 1 leaves 4. Blues
				// draw Next(2); a 1 leaves 2. Greys are 2, and the total is 2 + 2 + 3 = 7.
				m.m_iGreys = Mathf.Max(left, 1);
				m.m_iTotal = m.m_iGreys + m.m_iBlues * 2 + m.m_iReds * 3 + m.m_iWhites * 5;
				missions[i] = m;
			}
			return missions;
		}

		// ---------------------------------------------------------------- attack symbols and other templates

		void CombatObjects()
		{
			// Templates for the four attack kinds that Difficulty draws from, then the shuriken
			// and bomb that Game holds itself. Each of the four keeps the PackedSprite that Combat
			// added as its m_PackedSprite.
			Poke poke = Combat<Poke>("Poke", 1.6f, 1.6f);
			poke.m_PackedSprite = poke.GetComponent<PackedSprite>();

			Slash slash = Combat<Slash>("Slash", 3.2f, 0.8f);
			slash.m_PackedSprite = slash.GetComponent<PackedSprite>();
			// Slash points: the two pairs run across, from x -1.6 to 1.6 (the sprite's half
			// width), at y 0.8 and -0.8. The centre pair lies at y 0.
			slash.Min1 = Point("Min1", slash.transform, -1.6f, 0.8f);
			slash.Max1 = Point("Max1", slash.transform, 1.6f, 0.8f);
			slash.Min2 = Point("Min2", slash.transform, -1.6f, -0.8f);
			slash.Max2 = Point("Max2", slash.transform, 1.6f, -0.8f);
			slash.MinCenter = Point("MinCenter", slash.transform, -1.6f, 0);
			slash.MaxCenter = Point("MaxCenter", slash.transform, 1.6f, 0);

			FollowSlash follow = Combat<FollowSlash>("FollowSlash", 3.6f, 0.8f);
			follow.m_PackedSprite = follow.GetComponent<PackedSprite>();
			// Follow-slash pairs run up and down instead, from y -0.8 to 0.8, at x -1.8 and 1.8
			// (half of 3.6). The centre pair lies at y 0 on those x values.
			follow.Min1 = Point("Min1", follow.transform, -1.8f, -0.8f);
			follow.Max1 = Point("Max1", follow.transform, -1.8f, 0.8f);
			follow.Min2 = Point("Min2", follow.transform, 1.8f, -0.8f);
			follow.Max2 = Point("Max2", follow.transform, 1.8f, 0.8f);
			follow.MinCenter = Point("MinCenter", follow.transform, -1.8f, 0);
			follow.MaxCenter = Point("MaxCenter", follow.transform, 1.8f, 0);

			OneWayFollowSlash oneWay = Combat<OneWayFollowSlash>("OneWayFollowSlash", 3.6f, 0.8f);
			oneWay.m_PackedSprite = oneWay.GetComponent<PackedSprite>();
			// The one-way follow slash needs only its two ends, on the centre line at x -1.8 and
			// 1.8.
			oneWay.Min = Point("Min", oneWay.transform, -1.8f, 0);
			oneWay.Max = Point("Max", oneWay.transform, 1.8f, 0);

			// Width 0 makes Combat skip the root sprite. The shuriken's image is a 1.2-square star
			// child, with its points at the corners of a 1.6 square around it.
			Shuriken shuriken = Combat<Shuriken>("Shuriken", 0, 0);
			shuriken.m_Shuriken = Icon("Star", shuriken.transform, 0, 0, 1.2f, 1.2f).transform;
			shuriken.Min1 = Point("Min1", shuriken.transform, -0.8f, 0.8f);
			shuriken.Max1 = Point("Max1", shuriken.transform, 0.8f, 0.8f);
			shuriken.Min2 = Point("Min2", shuriken.transform, -0.8f, -0.8f);
			shuriken.Max2 = Point("Max2", shuriken.transform, 0.8f, -0.8f);
			shuriken.PerfectDeflectMaxDistance = 4;
			shuriken.MovementDuration = 2.5f;
			// The shuriken and bomb go to Game directly; neither is in the Difficulty's prefab
			// list.
			m_Game.ShurikenPrefab = shuriken;
			// Shurikens fly from the right edge to the player (left of the middle, where the 3D ninja is seen).
			m_Game.StartRegion = Region("Shuriken Start Region", 15, 0, 8);
			m_Game.EndRegion = Region("Shuriken End Region", -4, 0, 3);

			Bomb bomb = Combat<Bomb>("Bomb", 1.2f, 1.2f);
			bomb.m_BombRender = bomb.GetComponent<Renderer>();
			// Bomb launch speeds: 11 to 14 upward and 1 to 3 sideways.
			bomb.MinYVelocity = 11;
			bomb.MaxYVelocity = 14;
			bomb.MinXVelocity = 1;
			bomb.MaxXVelocity = 3;
			m_Game.BombPrefab = bomb;
			// The explosion emitter is under the HUD and gets its own AudioSource, with a
			// 1.2-second clip, on the same object.
			m_Game.m_ExplosionParticleController = Emitter<SingleParticleEmitterControllerWithSound>("Explosion", m_Hud, 0, 0);
			I.Add<AudioSource>(m_Game.m_ExplosionParticleController.gameObject).clip = Clip("Explosion", 1.2f);

			// Difficulty is made here rather than in DifficultyValues because its prefab list
			// needs these templates; DifficultyValues runs next and fills the rest.
			m_Difficulty = I.Share(I.Add<Difficulty>(I.Make("Difficulty", null)));
			// The order poke, slash, follow slash, one-way follow slash matches the order of
			// CombatObjectWeights in DifficultyValues.
			m_Difficulty.CombatObjectPrefabList = new List<CombatObject> { poke, slash, follow, oneWay };

			// The spark is a 0.5-square icon made with no parent. Icon sets no layer, so the UI
			// layer is set here before the spark becomes Game's prefab.
			Spark spark = I.Add<Spark>(Icon("Spark", null, 0, 0, 0.5f, 0.5f).gameObject);
			spark.gameObject.layer = Inspector.UILayer;
			spark.SparkScoreWorth = 1;
			m_Game.SparkPrefab = I.Prefab(spark);

			// The tap controller is under the HUD. Its tap template is a separate root sprite on
			// the UI layer whose Tap animation ends with Deactivate, and ParticleCount is 5.
			TapParticleController taps = I.Add<TapParticleController>(I.Make("Tap Particles", m_Hud));
			PackedSprite tap = Icon("Tap", null, 0, 0, 1, 1);
			tap.gameObject.layer = Inspector.UILayer;
			tap.animations = new[] { I.Anim("Tap", 4, 20, UVAnimation.ANIM_END_ACTION.Deactivate) };
			taps.TapParticlePrefab = I.Prefab(tap.transform);
			taps.ParticleCount = 5;
			m_Game.m_TapParticleController = taps;
		}

		// An attack symbol template: its sprite (one frame per hit still needed), its sounds and its script.
		T Combat<T>(string name, float width, float height) where T : CombatObject
		{
			// Every template is made at the origin on the UI layer, where the fight's attack
			// symbols are seen.
			GameObject go = I.Make(name, null, 0, 0, 0, Inspector.UILayer);
			// A zero width, passed only for the shuriken, skips the sprite. Any other width gives
			// a PackedSprite of that size with the "Hits" animation.
			if (width > 0)
			{
				PackedSprite sprite = I.Add<PackedSprite>(go);
				I.Size(sprite, width, height);
				sprite.animations = new[] { I.Anim("Hits", 3, 0, UVAnimation.ANIM_END_ACTION.Do_Nothing) };
			}
			// Sound names take the template's name as a prefix, so "Slash" gets two "SlashHit" and
			// two "SlashAppear" clips.
			I.Add<AudioSource>(go);
			T co = I.Add<T>(go);
			co.HitSFX = Clips(name + "Hit", 2, 0.3f);
			co.AppearSFX = Clips(name + "Appear", 2, 0.4f);
			co.HalfMaxCompletionScore = 0.5f;
			// The result of I.Prefab is not kept; the method returns the component built here.
			I.Prefab(co);
			return co;
		}

		/// <summary>
		/// A region collider 1 wide and 1 deep, and height tall, on the UI layer. The start region
		/// is 8 high at x 15; the end region is 3 high at x -4.
		/// </summary>
		Collider Region(string name, float x, float y, float height)
		{
			Collider c = I.Add<Collider>(I.Make(name, null, x, y, 0, Inspector.UILayer));
			c.size = new Vector3(1, height, 1);
			return c;
		}

		// ---------------------------------------------------------------- difficulty (J6)

		Difficulty m_Difficulty;

		void DifficultyValues()
		{
			Difficulty d = m_Difficulty;
			// grey, blue, red, white ninjas: the stronger colours come in as the rounds go by
			d.NinjaColorWeights = new List<Weight> { W(10, -0.3f, 10), W(2, 0.5f, 8), W(0, 0.3f, 6), W(0, 0.15f, 4) };
			// Textures in the colour order grey, blue, red, white, the same as NinjaColorWeights;
			// only their names are set, such as "Ninja_Red".
			d.NinjaColorsList = new List<Texture>();
			foreach (string colour in new[] { "Grey", "Blue", "Red", "White" })
			{
				Texture texture = new Texture();
				texture.name = "Ninja_" + colour;
				d.NinjaColorsList.Add(texture);
			}
			d.NinjaRoundCountList = new List<int> { 1, 2, 3, 4 };
			// poke, slash, follow slash, one-way follow slash
			d.CombatObjectWeights = new List<Weight> { W(10, 0, 10), W(6, 0.5f, 10), W(2, 0.5f, 8), W(0, 0.4f, 6) };
			// Strengths 1 to 3. Their weights and ItemStrenghtTimeModifiers (1, 1.5, 2) follow the
			// same order, and only strength 1 starts with a nonzero base.
			d.CombatObjectStrenghtList = new List<int> { 1, 2, 3 };
			d.CombatObjectStrenghtWeights = new List<Weight> { W(10, 0, 10), W(0, 0.5f, 5), W(0, 0.25f, 3) };
			// normal, fading loop, fading one shot
			d.CombatObjectDifficultyWeights = new List<Weight> { W(10, 0, 10), W(0, 0.3f, 3), W(0, 0.2f, 2) };
			// Bombs and shurikens per round, 0 to 3. In each weight list only the 0 entry starts
			// at a nonzero base, and the others are capped at 4, 2 and 1.
			d.BombCountList = new List<int> { 0, 1, 2, 3 };
			d.BombWeights = new List<Weight> { W(10, 0, 10), W(0, 0.4f, 4), W(0, 0.2f, 2), W(0, 0.1f, 1) };
			d.ShurikenCountList = new List<int> { 0, 1, 2, 3 };
			d.ShurikenWeights = new List<Weight> { W(10, 0, 10), W(0, 0.4f, 4), W(0, 0.2f, 2), W(0, 0.1f, 1) };
			d.CombatObjectLoopInvisibilityDuration = 1;
			d.CombatObjectFadeOutDuration = 0.8f;
			// The minimum attack count starts at 1, with increment 0.1 and a cap of 4. The maximum
			// starts at 2, with increment 0.2 and a cap of 7.
			d.BaseMinAttackCount = 1;
			d.BaseMaxAttackCount = 2;
			d.MaxMinAttackCount = 4;
			d.MaxMaxAttackCount = 7;
			d.MinAttackCountIncrement = 0.1f;
			d.MaxAttackCountIncrement = 0.2f;
			d.BaseFightDuration = 3;
			d.FightDurationPerAttack = 1;
			d.ItemStrenghtTimeModifiers = new[] { 1, 1.5f, 2 };
			// Enemies in a row use Weights too. The minimum runs from 0 to 2 with increment 0.1;
			// the maximum runs from 1 to 4 with increment 0.2.
			d.MinEnemiesInARow = W(0, 0.1f, 2);
			d.MaxEnemiesInARow = W(1, 0.2f, 4);
		}

		// ---------------------------------------------------------------- the run's interface (J7-J10, J15, J24)

		void Hud()
		{
			// The top row at y 7 holds the spark counter at x -10, the kill counter at x 10 and
			// the menu button between them.
			Transform top = Point("Top Displays", m_Hud, 0, 7);
			m_Game.TopDisplaysContainer = top;

			Transform sparks = Point("Sparks Display", top, -10, 0);
			PackedSprite sparkIcon = Icon("Spark Icon", sparks, -2, 0);
			SpriteText sparkCount = Text("Spark Count", sparks, 0.5f, 0, "0", 3);
			Transform kills = Point("Kills Display", top, 10, 0);
			PackedSprite killIcon = Icon("Kills Icon", kills, -2, 0);
			SpriteText killCount = Text("Kill Count", kills, 0.5f, 0, "0", 3);
			m_Game.SparksDisplay = sparks;
			m_Game.KillsDisplay = kills;
			m_Game.UI_ShardPosition = sparkIcon.transform;
			// The run's menu button (the same button for Game, MenuScript and the back-to-menu dialog).
			m_Game.MenuButton = Button("Menu Button", top, 0, 0, "Menu", m_Menu.BackToMenuButtonClick, 3);
			m_Menu.BackToMenuButton = m_Game.MenuButton;
			// MenuScript gets the transforms of the same counter icons and texts that Game and
			// ScoreManager use.
			m_Menu.SparkDisplay = sparkIcon.transform;
			m_Menu.SparkCountDisplay = sparkCount.transform;
			m_Menu.ScoreDisplay = killIcon.transform;
			m_Menu.ScoreCountDisplay = killCount.transform;

			m_Score = I.Share(I.Add<ScoreManager>(I.Make("Score Manager", m_Hud)));
			// m_ScoreDisplay is wired to the spark count; m_RealScoreDisplay and its icon are
			// wired to the kill count.
			m_Score.m_ScoreDisplay = sparkCount;
			m_Score.m_RealScoreDisplay = killCount;
			m_Score.m_RealScoreIcon = killIcon.gameObject;
			m_Score.BaseComboDisplayPoint = Point("Combo Display Point", m_Hud, 6, 3);
			m_Score.BaseScore = 0;
			m_Score.AllComboBonus = 0.5f;
			m_Score.ComboMultiplier = 0.1f;
			m_Score.m_ScoreUpdateDuration = 0.5f;
			m_Score.EndRoundDisplayDuration = 1;

			// Fight timer: seconds and hundredths, red in the last second and a half.
			m_Game.Timer = Point("Timer", m_Hud, 0, 5.3f);
			// Two digits at x -1.5 and -0.7 and two at 0.7 and 1.5, leaving a 1.4 gap in the
			// middle. The red set below is a second copy at the same place.
			m_Game.TimerDigit1 = Text("Timer Digit 1", m_Game.Timer, -1.5f, 0, "0", 0.8f);
			m_Game.TimerDigit2 = Text("Timer Digit 2", m_Game.Timer, -0.7f, 0, "0", 0.8f);
			m_Game.TimerDigit3 = Text("Timer Digit 3", m_Game.Timer, 0.7f, 0, "0", 0.8f);
			m_Game.TimerDigit4 = Text("Timer Digit 4", m_Game.Timer, 1.5f, 0, "0", 0.8f);
			m_Game.TimerLastSecond = Point("Timer Last Second", m_Hud, 0, 5.3f);
			m_Game.TimerLastSecondDigit1 = Text("Red Digit 1", m_Game.TimerLastSecond, -1.5f, 0, "0", 0.8f);
			m_Game.TimerLastSecondDigit2 = Text("Red Digit 2", m_Game.TimerLastSecond, -0.7f, 0, "0", 0.8f);
			m_Game.TimerLastSecondDigit3 = Text("Red Digit 3", m_Game.TimerLastSecond, 0.7f, 0, "0", 0.8f);
			m_Game.TimerLastSecondDigit4 = Text("Red Digit 4", m_Game.TimerLastSecond, 1.5f, 0, "0", 0.8f);

			// Last chance: two bars and the button to mash.
			m_Game.LastChanceBar = I.Sprite<UIProgressBar>("Last Chance Bar", m_Hud, -6, 3, 8, 0.8f);
			// A Pulse goes on the player's bar with auto pulse off. The enemy's bar mirrors it at
			// x 6.
			m_Game.LastChanceBarPulse = I.Add<Pulse>(m_Game.LastChanceBar.gameObject);
			m_Game.LastChanceBarPulse.m_bAutoPulse = false;
			m_Game.EnemyLastChanceBar = I.Sprite<UIProgressBar>("Enemy Last Chance Bar", m_Hud, 6, 3, 8, 0.8f);
			// Three identical last-chance buttons overlap at (0, -3), all calling
			// LastChanceButtonClick; Game keeps their GameObjects.
			m_Game.m_LastChance1Button = Button("Last Chance 1", m_Hud, 0, -3, "Strike!", m_Game.LastChanceButtonClick, 5, 2).gameObject;
			m_Game.m_LastChance2Button = Button("Last Chance 2", m_Hud, 0, -3, "Strike!", m_Game.LastChanceButtonClick, 5, 2).gameObject;
			m_Game.m_LastChance3Button = Button("Last Chance 3", m_Hud, 0, -3, "Strike!", m_Game.LastChanceButtonClick, 5, 2).gameObject;
			m_Game.m_LastChanceEffect = Icon("Last Chance Effect", m_Hud, 0, 0, 10, 6).gameObject;
			m_Game.m_LastChanceHint = Text("Last Chance Hint", m_Hud, 0, -5, "Tap as fast as you can!", 12).gameObject;
			m_Game.m_ClearTechniqueTapNotice = Text("Target Strike Notice", m_Hud, 0, 4.5f, "Tap where to strike!", 12).gameObject;
			m_Game.m_MissDisplay = Fade("Miss", m_Hud, 0, 1, "Miss", 4);

			// Missions: the banner of a new mission and the goals left.
			GameObject banner = I.Make("Mission Display", m_Hud, 0, 1.5f);
			m_Game.m_MissionDisplay = banner;
			Text("Mission Title", banner.transform, -2, 1.2f, "Mission", 5, 1.5f);
			m_Game.m_MissionDisplayText = Text("Mission Number", banner.transform, 2, 1.2f, "1", 2, 1.5f);
			// The banner's kill texts run grey, blue, red, white at x -4.5, -1.5, 1.5 and 4.5,
			// three apart.
			m_Game.MissionDisplayGreyKillText = Text("Banner Grey", banner.transform, -4.5f, -1, "0", 2);
			m_Game.MissionDisplayBlueKillText = Text("Banner Blue", banner.transform, -1.5f, -1, "0", 2);
			m_Game.MissionDisplayRedKillText = Text("Banner Red", banner.transform, 1.5f, -1, "0", 2);
			m_Game.MissionDisplayWhiteKillText = Text("Banner White", banner.transform, 4.5f, -1, "0", 2);
			// The goal panel is 4.5 high at y 3.5, so it spans 1.25 to 5.75. The four goal icons
			// at y 5.2, 4.2, 3.2 and 2.2 lie inside it, in the same colour order.
			m_Game.MissionGoalPanel = Icon("Mission Goal Panel", m_Hud, 11.5f, 3.5f, 3, 4.5f).gameObject;
			m_Game.MissionGreyKillText = GoalText("Grey", 5.2f);
			m_Game.MissionBlueKillText = GoalText("Blue", 4.2f);
			m_Game.MissionRedKillText = GoalText("Red", 3.2f);
			m_Game.MissionWhiteKillText = GoalText("White", 2.2f);

			m_Game.TouchTrail = I.Add<TrailRenderer>(I.Make("Touch Trail", m_Hud));
			m_Game.TouchTrail.size = new Vector3(0.2f, 0.2f, 0.2f);
			// Both emitters are made with no parent: the standing-attack sparks at (2, 2) and the
			// jump dust at the origin.
			m_Game.StandingAttackParticleController = Emitter<SingleParticleEmitterController>("Standing Attack Sparks", null, 2, 2);
			m_Game.m_DustJumpParticleController = Emitter<SingleParticleEmitterController>("Jump Dust", null, 0, 0);

			// Completion texts (Bad..Perfect), combo and bonus texts.
			CompletionDisplayManager cdm = I.Share(I.Add<CompletionDisplayManager>(I.Make("Completion Displays", m_Hud)));
			// Completion texts use the in point (-9, 2) and the out point (-16, 2), further left.
			// Five are kept, spaced 1.1 apart.
			cdm.m_FirstInPoint = Point("First In Point", cdm.transform, -9, 2);
			cdm.m_FirstOutPoint = Point("First Out Point", cdm.transform, -16, 2);
			cdm.m_CompletionDisplayCount = 5;
			cdm.m_CompletionDisplayYSpacing = 1.1f;
			cdm.m_CompletionDisplayLifeSpan = 0.15f;
			cdm.m_CompletionDisplayWaitTime = 0.6f;
			// The template is made with no parent, so its layer is set here. Its flash effect is a
			// child at its origin.
			SpriteText completion = Text("Completion Display", null, 0, 0, "", 5, 1);
			completion.gameObject.layer = Inspector.UILayer;
			InOutDisplay inOut = I.Add<InOutDisplay>(completion.gameObject);
			inOut.m_Effect = Icon("Effect", completion.transform, 0, 0, 5, 1.5f);
			inOut.m_Effect.animations = new[] { I.Anim("Flash", 6, 20, UVAnimation.ANIM_END_ACTION.Hide) };
			cdm.m_InOutDisplayPrefab = I.Prefab(inOut);
			// The bonus text at (0, 4) and the combo text at (7, 3) each have a flash icon at the
			// same point, ending with Deactivate.
			cdm.m_BonusDisplay = Fade("Bonus Display", cdm.transform, 0, 4, "");
			cdm.m_BonusDisplayEffect = Icon("Bonus Effect", cdm.transform, 0, 4, 8, 2);
			cdm.m_BonusDisplayEffect.animations = new[] { I.Anim("Flash", 6, 20, UVAnimation.ANIM_END_ACTION.Deactivate) };
			cdm.m_ComboDisplay = Fade("Combo Display", cdm.transform, 7, 3, "");
			cdm.m_ComboDisplayEffect = Icon("Combo Effect", cdm.transform, 7, 3, 6, 2);
			cdm.m_ComboDisplayEffect.animations = new[] { I.Anim("Flash", 6, 20, UVAnimation.ANIM_END_ACTION.Deactivate) };

			// Challenge completed: the notification slides down from the top, waits, and goes back up.
			ChallengeCompleteNotificationManager notes = I.Share(I.Add<ChallengeCompleteNotificationManager>(I.Make("Challenge Notifications", m_Hud)));
			// The notification's icon is built at y 10, the same as its start and end points; the
			// wait point is at 5.5. The timing is 0.3 seconds each way and 2 seconds in place.
			ChallengeCompleteNotification note = I.Add<ChallengeCompleteNotification>(Icon("Challenge Complete", notes.transform, 0, 10, 12, 2.5f).gameObject);
			I.Add<AudioSource>(note.gameObject).clip = Clip("ChallengeComplete", 1.5f);
			note.m_TitleText = Text("Challenge Title", note.transform, 0, 0.5f, "Challenge completed!", 10);
			note.m_LevelText = Text("Challenge Reward", note.transform, 0, -0.6f, "", 4);
			note.StartPosition = Point("Notification Start", notes.transform, 0, 10);
			note.WaitPosition = Point("Notification Wait", notes.transform, 0, 5.5f);
			note.EndPosition = Point("Notification End", notes.transform, 0, 10);
			note.ComeInOutDuration = 0.3f;
			note.WaitInPlaceDuration = 2;
			notes.m_ChallengeCompleteNotification = note;
		}

		// A mission goal number beside its colour's icon (ShowMissionGoal switches the icon with it).
		SpriteText GoalText(string colour, float y)
		{
			// The icon is the parent and the count text its child, 1.2 to the right. Only the text
			// is returned; the icon is reached as its parent.
			PackedSprite icon = Icon(colour + " Goal", m_Hud, 10.8f, y, 0.8f, 0.8f);
			return Text(colour + " Goal Count", icon.transform, 1.2f, 0, "0", 1.2f);
		}

		// ---------------------------------------------------------------- techniques (J11)

		void Glyphs()
		{
			// The glyph manager sits under the HUD. GlyphObjects, called later from Menu, makes
			// the technique Glyph objects under it.
			m_Glyphs = I.Share(I.Add<GlyphManager>(I.Make("Glyph Manager", m_Hud)));
			GlyphManager g = m_Glyphs;
			// The power button (bottom right): the fight's touches count only above its top edge.
			g.GlyphButton = Button("Power Button", m_Hud, 11.5f, -6.5f, "Power", g.GlyphButtonClick, 2.4f, 2.4f);
			// The same button is also Game's PowerButton.
			m_Game.PowerButton = g.GlyphButton;
			g.SFXAudioSource = Source("Glyph SFX", g.transform);
			g.m_NinjaVoice = Source("Glyph Voice", g.transform);
			g.m_GlyphModeEffect = Icon("Glyph Mode Effect", m_Hud, 0, 0, 26, 16).gameObject;
			g.m_NoticeText = Fade("Technique Notice", m_Hud, 0, 3, "", 12);
			g.FirstStageRange = 3;
			g.Clear2WaitTime = 0.5f;
			g.Clear3WaitTime = 0.8f;
			g.AreaSwipeRange = 0.8f;
			g.AreaSwipeTapRange = 0.8f;
			g.FocusBonusTime = 2;
			g.KeenEye1ReappearTime = 3;
			g.TechniqueDurationBonus = 1;
			// Half-transparent trail colours: red for the area swipe, yellow for auto perfect and
			// blue for one hit only.
			g.m_AreaSwipeTrailColor = Rgba(1, 0.3f, 0.3f, 0.5f);
			g.m_AutoPerfectTrailColor = Rgba(1, 0.9f, 0.2f, 0.5f);
			g.m_OneHitOnlyTrailColor = Rgba(0.3f, 0.6f, 1, 0.5f);

			// Armor, last chances and lasting techniques now in use.
			ActivePowerList list = I.Share(I.Add<ActivePowerList>(I.Make("Active Powers", m_Hud, -12, 4.5f)));
			// Icons in one column from (-12, 4.5), 1.2 apart. Armor is on the first row and the
			// three last-chance icons overlap on the second. Razor Blade, One Hit and Perfection
			// overlap on the third, and Eagle Eye is on the fourth.
			list.m_Armor = Icon("Armor Icon", list.transform, 0, 0).gameObject;
			list.m_ArmorText = Text("Armor Count", list.transform, 1.2f, 0, "0", 1.2f);
			list.m_LastChance1 = Icon("Last Chance Icon 1", list.transform, 0, -1.2f).gameObject;
			list.m_LastChance2 = Icon("Last Chance Icon 2", list.transform, 0, -1.2f).gameObject;
			list.m_LastChance3 = Icon("Last Chance Icon 3", list.transform, 0, -1.2f).gameObject;
			list.m_LastChanceText = Text("Last Chance Count", list.transform, 1.2f, -1.2f, "0", 1.2f);
			list.m_AreaSwipeItem = Icon("Razor Blade Icon", list.transform, 0, -2.4f).gameObject;
			list.m_OneHitOnlyItem = Icon("One Hit Icon", list.transform, 0, -2.4f).gameObject;
			list.m_AutoPerfectItem = Icon("Perfection Icon", list.transform, 0, -2.4f).gameObject;
			list.m_KeenEye2Item = Icon("Eagle Eye Icon", list.transform, 0, -3.6f).gameObject;
			g.m_ActivePowerList = list;

			// Target Strike's burst where the spot was tapped.
			ScaleUpFadeOutParticleEffect burst = I.Add<ScaleUpFadeOutParticleEffect>(I.Make("Target Strike Burst", m_Hud, 0, 0, -1));
			// The 4-square burst sprite expands over 0.2 seconds and fades over 0.4; it is the
			// only Clear1 effect.
			burst.m_PackedSprite = Icon("Target Strike Burst Sprite", burst.transform, 0, 0, 4, 4);
			burst.ExpandDuration = 0.2f;
			burst.FadeOutDuration = 0.4f;
			g.m_Clear1ParticleEffects = new List<ParticleEffect> { burst };

			// The technique panel slides in over the fight: one button per technique with its cost.
			GameObject panel = I.Make("Skill Panel", m_Hud, 0, -1);
			// Placed anew each time it opens (ShowSkillPanel slides it in from there): its middle at the screen's middle.
			Dynamic_UI_Object place = I.Add<Dynamic_UI_Object>(panel);
			// UIHalfHeight * 800 / 480 is the half width of a screen in the 800 by 480 proportion
			// at that half height; it is used as the padding from the right.
			place.m_HorizontalAllignment = Dynamic_UI_Object.HorizontalAllignment.Right;
			place.m_HorizontalPadding = Scenes.UIHalfHeight * 800 / 480;
			g.m_SkillPanel = panel;
			Button("Techniques Button", panel.transform, 0, -5, "Skill Tree", g.TechniquesButtonClick, 5);
			// Technique names in the order of the Techniques table, without the "Glyph" suffix, so
			// Techniques[i][1] gives each button its shown name.
			string[] names = { "Clear1", "Clear2", "Clear3", "AutoPerfect", "OneHitOnly", "AreaSwipe", "Focus", "SkipFight", "KeenEye1", "KeenEye2" };
			for (int i = 0; i < names.Length; i++)
			{
				// The buttons form a 5 by 2 grid. x = -10 + (i % 5) * 5 runs from -10 to 10, and y
				// = 1.8 - (i / 5) * 3.4 gives 1.8 or -1.6, so Smoke Bomb (i = 7) lands at (0,
				// -1.6). Each handler is found by name, such as "OnClear1". CreateDelegate throws
				// ArgumentException if GlyphManager has no such method matching Action.
				UIButton button = Button("Skill Button " + names[i], panel.transform, -10 + (i % 5) * 5, 1.8f - (i / 5) * 3.4f, Techniques[i][1],
					Delegate.CreateDelegate(typeof(Action), g, "On" + names[i]), 4.4f, 2);
				SpriteText cost = Text("Skill Cost " + names[i], button.transform, 0, -1.5f, "0", 3);
				// The button and cost text go into the public fields "m_SkillButton" and
				// "m_SkillButtonText" plus the name. For any other name, GetField returns null and
				// SetValue throws.
				typeof(GlyphManager).GetField("m_SkillButton" + names[i]).SetValue(g, button);
				typeof(GlyphManager).GetField("m_SkillButtonText" + names[i]).SetValue(g, cost);
			}
		}

		// The ten techniques (name, skill-tree key = the name shown, activation cost in sparks, unlock cost, what it does)
		// and the passive skills (J11, J17).
		static readonly string[][] Techniques =
		{
			new[] { "Clear1Glyph", "Target Strike", "50", "500", "Tap a spot: every attack around it is struck at once." },
			new[] { "Clear2Glyph", "Whirlwind", "150", "2000", "Strikes every attack of the round perfectly." },
			new[] { "Clear3Glyph", "Thousand Cuts", "400", "6000", "Wins the whole exchange at once." },
			new[] { "AutoPerfectGlyph", "Perfection", "100", "1500", "Every strike is perfect for a few rounds." },
			new[] { "OneHitOnlyGlyph", "One Strike", "100", "1500", "Every attack falls to a single strike for a few rounds." },
			new[] { "AreaSwipeGlyph", "Razor Blade", "200", "3000", "Wide, perfect, single strikes for a few rounds." },
			new[] { "FocusGlyph", "Focus", "80", "1000", "Fills the timer again." },
			new[] { "SkipFightGlyph", "Smoke Bomb", "250", "4000", "Vanish in smoke and skip the fight." },
			new[] { "KeenEye1Glyph", "Keen Eye", "60", "800", "Fading attacks show themselves for a moment." },
			new[] { "KeenEye2Glyph", "Eagle Eye", "120", "2500", "Fading attacks stay visible for a few rounds." },
		};

		void GlyphObjects(Transform tree)
		{
			// Builds the ten technique nodes of the skill tree and their Glyph objects in table
			// order. It is called from SkillTreePanel, after Glyphs has made m_Glyphs.
			for (int i = 0; i < Techniques.Length; i++)
			{
				string[] t = Techniques[i];
				// Two rows of five nodes: x = -11.5 + (i % 5) * 2.6 runs from -11.5 to -1.1, and y
				// is 3.2 then 0.6. The activation cost is parsed from the third column, the unlock
				// cost is passed on as text, and the glyph frame is i.
				SkillDisplay node = SkillNode<SkillDisplay>(tree, -11.5f + (i % 5) * 2.6f, 3.2f - (i / 5) * 2.6f, t[1], int.Parse(t[2]), t[3], t[4], i);
				// Each Glyph is named by its shown name under the glyph manager. Its three clips
				// take the table name as a prefix, for example "Clear1GlyphVoice".
				Glyph glyph = I.Add<Glyph>(I.Make(t[1], m_Glyphs.transform));
				glyph.Name = t[1];
				glyph.SkillDisplay = node;
				glyph.CompletedVoice = Clip(t[0] + "Voice", 1.2f);
				glyph.StartUpSound = Clip(t[0] + "StartUp", 0.6f);
				glyph.TriggerSound = Clip(t[0] + "Trigger", 0.8f);
				// Stored in the public GlyphManager field with the table name, such as
				// Clear1Glyph. A name with no such field makes SetValue throw, as for the skill
				// buttons.
				typeof(GlyphManager).GetField(t[0]).SetValue(m_Glyphs, glyph);
				m_Techniques.Add(node);
			}
		}

		// ---------------------------------------------------------------- intro and ending scroll (J3, J15)

		void Cinematic()
		{
			// Built closed and switched off: Game.StartIntro opens it (Awake then, with Game.Instance set).
			GameObject scroll = I.Make("Cinematic Scroll", null, 0, 0.5f, 1, Inspector.UILayer);
			// Switched off before CinematicScroll is added, so the component is added to an
			// inactive object.
			scroll.SetActive(false);
			CinematicScroll cs = I.Share(I.Add<CinematicScroll>(scroll));
			// The top and bottom rolls are 22 wide, at y 5.2 and -5.2 on the scroll.
			cs.m_TopScroll = Icon("Top Roll", scroll.transform, 0, 5.2f, 22, 1.2f).transform;
			cs.m_BottomScroll = Icon("Bottom Roll", scroll.transform, 0, -5.2f, 22, 1.2f).transform;
			// The list shows a 20 by 10 area and holds one scene item whose text is 18 by 16,
			// taller than the view.
			UIScrollList list = I.Add<UIScrollList>(I.Make("Scroll Text List", scroll.transform));
			list.viewableArea = new Vector2(20, 10);
			GameObject item = I.Make("Scroll Text Item", list.transform);
			I.Add<UIListItemContainer>(item);
			cs.m_Text = Text("Scroll Text", item.transform, 0, 0, "", 18, 16);
			list.sceneItems = new[] { item };
			cs.m_List = list;
			m_Game.m_CinematicScroll = cs;
			m_Game.m_CinematicScrollList = list;
			// The intro and ending points are both roots at (0, 0.5), the scroll's own position.
			m_Game.m_CinematicScrollPointIntro = Point("Scroll Point Intro", null, 0, 0.5f);
			m_Game.m_CinematicScrollPointEnding = Point("Scroll Point Ending", null, 0, 0.5f);
			// On from the start: StartIntro never switches it on, and the Back key skips only while it is on.
			m_Game.m_SkipButton = Button("Skip Button", m_Hud, 11, -7, "Skip", m_Game.OnSkipCinematic, 3).gameObject;

			// The black screen is a DeathScreen from FadeScreen; PostScoreDialog makes a second
			// one.
			m_Game.m_BlackScreen = FadeScreen("Black Screen");
		}

		// A full-screen fade that tells its listeners when it is done.
		DeathScreen FadeScreen(string name)
		{
			// Made with no parent at z -10 on the UI layer, with Energie 1 and a 30 by 18 sprite.
			DeathScreen screen = I.Add<DeathScreen>(I.Make(name, null, 0, 0, -10, Inspector.UILayer));
			screen.Energie = 1;
			screen.DeathScreenSprite = Icon(name + " Sprite", screen.transform, 0, 0, 30, 18);
			return screen;
		}

		// ---------------------------------------------------------------- rain and lightning (J23)

		void Weather()
		{
			// The weather root sits at z 5 on the UI layer. The rain under it is also given to
			// ScoreManager, so Weather must run after Hud.
			WeatherManager weather = I.Share(I.Add<WeatherManager>(I.Make("Weather", null, 0, 0, 5, Inspector.UILayer)));
			RainManager rain = I.Share(I.Add<RainManager>(I.Make("Rain", weather.transform)));
			weather.m_RainManager = rain;
			m_Score.m_RainManager = rain;
			// The rain sheet is 26.7 by 16, about 16 * 800 / 480: the same 800 by 480 proportion
			// as the technique panel's padding.
			rain.RainRenderer = I.Renderer(I.Make("Rain Sheet", rain.transform), 26.7f, 16);
			rain.RainRenderer.sharedMaterial = I.Material("Rain");
			rain.RainParticleSystem = Particles("Rain Drops", rain.transform, 0, 8);
			// The rain loops a 60-second clip and plays when active. Thunder uses its own source
			// with two 2.5-second clips.
			rain.m_RainAudioSource = Looping(Source("Rain Audio", rain.transform, Clip("Rain", 60)));
			rain.m_LightningStrikeAudioSource = Source("Thunder Audio", rain.transform);
			rain.m_StrikeSounds = Clips("Thunder", 2, 2.5f);
			rain.FadeInDuration = 3;
			rain.MaxSound = 0.5f;
			rain.InScreenLightningMaxX = 8;
			rain.RandomLightningMaxX = 20;
			rain.MinRandomLightningDelay = 4;
			rain.MaxRandomLightningDelay = 10;
			rain.m_fLightningBrightnessSpeed = 2;
			// Only the player's body material is in the wet list. The darkened list gets the
			// material of each of the six background tiles, three per background.
			rain.MaterialsAffectedByRain = new List<Material> { m_Ninja.m_BodyRenderer.material };
			rain.MaterialsAffectedByRainDarkness = new List<Material>();
			foreach (BackGroundManager2D bgm in m_Game.BGM_Array)
				foreach (Transform tile in bgm.m_BackgroundArray)
					rain.MaterialsAffectedByRainDarkness.Add(tile.GetComponent<Renderer>().material);
			rain.DrySpecularColor = Rgba(0.2f, 0.2f, 0.2f, 1);
			rain.WetSpecularColor = Rgba(0.8f, 0.8f, 0.9f, 1);
			rain.NormalBrightnessColor = Rgba(1, 1, 1, 1);
			rain.DarkBrightnessColor = Rgba(0.5f, 0.5f, 0.6f, 1);
			// The lightning colour goes above 1 on every channel, brighter than the normal white.
			rain.LightningBrightnessColor = Rgba(1.5f, 1.5f, 1.7f, 1);
			// The bolt switches itself off at the end of its animation.
			LightningStrike bolt = I.Add<LightningStrike>(I.Make("Lightning", rain.transform, 0, 3));
			bolt.m_PackedSprite = I.Add<PackedSprite>(bolt.gameObject);
			I.Size(bolt.m_PackedSprite, 3, 10);
			bolt.m_PackedSprite.animations = new[] { I.Anim("Bolt1", 4, 15, UVAnimation.ANIM_END_ACTION.Deactivate), I.Anim("Bolt2", 5, 15, UVAnimation.ANIM_END_ACTION.Deactivate) };
			// BGM_Array index 0 is the mountains background from World.
			bolt.m_BackGroundManager2D = m_Game.BGM_Array[0];
			rain.m_LightningStrike = bolt;
			m_Game.m_WeatherManager = weather;
		}

		// ---------------------------------------------------------------- end of a run: post the score (J13)

		void PostScoreDialog()
		{
			// The dialog is a root at z -2 on the UI layer and is given to ScoreManager. Its
			// HSController receives the URL passed to the constructor.
			HSConfirmationDiaplay hs = I.Share(I.Add<HSConfirmationDiaplay>(I.Make("Post Score Dialog", null, 0, 0, -2, Inspector.UILayer)));
			m_Score.m_HSConfirmationDiaplay = hs;
			HSController server = I.Share(I.Add<HSController>(I.Make("High Score Server", null)));
			server.m_ServerURL = m_ServerURL;
			hs.m_HSController = server;

			// Everything except the message box, the fade screen and the ad goes under this point,
			// held in VisibleObjects.
			Transform visible = Point("Dialog", hs.transform, 0, 0);
			hs.VisibleObjects = visible;
			hs.m_TopScroll = Icon("Dialog Top Roll", visible, 0, 6.5f, 22, 1.2f).gameObject;
			// Labels sit on the left at x -4 or -6 and values at x 2, with "New best!" at x 7.
			Text("Score Label", visible, -4, 4.5f, "Ninjas killed", 6);
			hs.m_ScoreText = Text("Score", visible, 2, 4.5f, "0", 3);
			Text("Best Label", visible, -4, 3.3f, "Best", 6);
			hs.m_BestScoreText = Text("Best Score", visible, 2, 3.3f, "0", 3);
			hs.m_NewBestScore = Text("New Best Score", visible, 7, 4, "New best!", 4).gameObject;
			Text("Name Label", visible, -6, 1.5f, "Your name", 5);
			hs.m_NameText = I.Sprite<UITextField>("Name Field", visible, 1, 1.5f, 8, 1.2f);
			// Post and its "Score posted!" message share (-4, -0.5). Continue at (4, -0.5) calls
			// CancelClick.
			hs.m_PostButton = Button("Post Button", visible, -4, -0.5f, "Post score", hs.ConfirmClick).gameObject;
			hs.m_PostMessage = Text("Posted Message", visible, -4, -0.5f, "Score posted!", 5).gameObject;
			hs.m_ContinueButton = Button("Continue Button", visible, 4, -0.5f, "Continue", hs.CancelClick).gameObject;
			// Share buttons are on row y -2.5 and like buttons on row y -4.3; each like button has
			// a "2500" reward text 1.1 below it. The two log-out buttons are at x 7 on those rows.
			hs.m_PostFacebookButton = Button("Post Facebook Button", visible, -4, -2.5f, "Facebook", hs.OnPostFacebook, 3.5f).gameObject;
			hs.m_PostTwitterButton = Button("Post Twitter Button", visible, 0, -2.5f, "Twitter", hs.OnPostTwitter, 3.5f).gameObject;
			hs.m_LikeLabel = Text("Like Label", visible, -6, -4.3f, "Spread the word:", 6);
			hs.m_LikeFacebookButton = Button("Like Facebook Button", visible, -1, -4.3f, "Like", hs.OnLikeFacebook, 3);
			hs.m_LikeFacebookReward = Text("Like Facebook Reward", visible, -1, -5.4f, "2500", 3);
			hs.m_LikeTwitterButton = Button("Like Twitter Button", visible, 3, -4.3f, "Tweet", hs.OnLikeTwitter, 3);
			hs.m_LikeTwitterReward = Text("Like Twitter Reward", visible, 3, -5.4f, "2500", 3);
			hs.m_LogoutFacebookButton = Button("Logout Facebook Button", visible, 7, -2.5f, "Log out", hs.OnLogoutFacebook, 3).gameObject;
			hs.m_LogoutTwitterButton = Button("Logout Twitter Button", visible, 7, -4.3f, "Log out", hs.OnLogoutTwitter, 3).gameObject;
			// The message box is a child of the dialog root, not of the visible block. Its OK
			// button and load icon share (0, -1.8).
			GameObject box = Icon("Message Box", hs.transform, 0, 0, 16, 6).gameObject;
			box.SetActive(false); // shown when there is a message
			hs.m_MessageBox = box;
			hs.m_MessageBoxText = Text("Message", box.transform, 0, 1, "", 14, 2);
			hs.m_MessageBoxButton = Button("Message OK Button", box.transform, 0, -1.8f, "OK", hs.OnCloseMessage, 3).gameObject;
			hs.m_MessageBoxLoadIcon = Icon("Message Load Icon", box.transform, 0, -1.8f).gameObject;
			// The dialog's own fade screen, separate from Game's black screen.
			hs.m_DeathScreen = FadeScreen("Fade Screen");
			// The ad object is switched off before its component is added.
			GameObject ad = I.Make("In-Game Ad", null, 0, 0, 0, Inspector.UILayer);
			ad.SetActive(false);
			hs.m_ChartBoostInGameAdd = I.Share(I.Add<ChartBoostInGameAdd>(ad));
		}
	}
}

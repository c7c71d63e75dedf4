/*
 * Holds the state of the single scene controller that runs the menu, the intro and ending
 * cinematics, the fall-run-jump-fight cycle and the mission mode. Inspector-wired references to
 * the ninjas, cameras, audio sources, UI text and tuning values sit beside private flags that the
 * other parts of this partial class read and write every frame. Combat objects live in one list
 * that the spawner fills, the input code tests and the combat reset destroys. Round, mission and
 * slow-motion counters carry progress from frame to frame, and the static Instance gives other
 * components the live controller once Awake has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class Game : DTMonoBehaviour
{
    /// <summary>
    /// Steps of the mission banner animation. UpdateMissionDisplay advances them in order, from
    /// SlideIn through one reveal per goal colour to End, and None means no banner is running.
    /// </summary>
    [Serializable]
    public enum MissionDisplayState
    {
        None,
        SlideIn,
        SlowDown,
        GoalGrey,
        GoalBlue,
        GoalRed,
        GoalWhite,
        SlideOut,
        End
    }

    public AndroidPlatform m_AndroidPlatform;

    public SkillDescriptionDisplay m_SkillDescriptionDisplay;

    public Transform SelectedSkillMarker;

    /// <summary>
    /// Assigned in Awake, so it is null until the scene has woken.
    /// </summary>
    [NonSerialized] public static Game Instance;

    /// <summary>
    /// Captured in Awake from the scene's menu layout; ResetMenu, OnIntroEnded and OnEndingEnded
    /// put the camera back here.
    /// </summary>
    [HideInInspector] public Vector3 MenuCameraPosition;

    /// <summary>
    /// The ninja, house and enemy menu positions are captured in Awake alongside the camera one and
    /// restored by ResetMenu.
    /// </summary>
    private Vector3 MenuNinjaPosition;

    private Vector3 MenuFloorPosition;

    private Vector3 MenuHousePosition;

    private Vector3 MenuEnemyNinjaPosition;

    public ParticleControllerWithPool SparkParticleController;

    public SingleParticleEmitterController StandingAttackParticleController;

    public TapParticleController m_TapParticleController;

    public FadeOutDisplay m_MissDisplay;

    public SingleParticleEmitterController m_DustJumpParticleController;

    public SingleParticleEmitterControllerWithSound m_ExplosionParticleController;

    /// <summary>
    /// Time.time of the last counted hit. ProcessCombo measures the gap from it, and 0 means no hit
    /// yet this round.
    /// </summary>
    [NonSerialized]
    public float LastComboTime;

    /// <summary>
    /// Largest gap in seconds between two hits for ProcessCombo to extend the combo instead of
    /// starting over.
    /// </summary>
    public float MaxComboTime;

    /// <summary>
    /// Fraction of each spawn cell's width and height trimmed from every side before a spawn point
    /// is drawn; for example 0.1 keeps the middle 80% of the cell.
    /// </summary>
    public float MiniSquareRemovalPercentage;

    public Transform UI_ShardPosition;

    private Vector2 PreviousMousePosition;

    /// <summary>
    /// Largest distance in screen pixels between press and release for UpdateTapSprite to emit the
    /// tap particle.
    /// </summary>
    public float TapSpriteTolerence;

    public ParticleController SmokeTrail;

    public TrailRenderer TouchTrail;

    public Spark SparkPrefab;

    private bool FightWon;

    public UIButton PowerButton;

    public Ninja m_Ninja;

    public EnemyNinja m_EnemyNinja;

    public GameObject m_EnemyNinjaBody;

    public Transform m_House;

    public float EnemyMinHeight;

    public float EnemyMaxHeight;

    /// <summary>
    /// Fraction of the ninja's jump velocity at which the camera and enemy-jump blends begin; the
    /// vertical speed is divided by JUMP_VELOCITY times this value.
    /// </summary>
    public float TimeScaleStartPoint = 0.5f;

    /// <summary>
    /// Largest vertical gap between the enemy and EnemyNinjaPoint at which the enemy may switch
    /// into its fighting state.
    /// </summary>
    public float FightingDistance = 0.5f;

    public Camera m_Camera;

    public Camera m_Camera2D;

    public Transform EnemyNinjaPoint;

    public Transform EnemyNinjaStartingPoint;

    public Transform CinematicCameraPoint;

    public ScoreManager m_ScoreManager;

    public Collider EndRegion;

    public Collider StartRegion;

    private float MouseDownTime;

    private Vector2 MouseDownPosition;

    /// <summary>
    /// Longest press in seconds that UpdateMouseUp still treats as a tap.
    /// </summary>
    public float MAX_CLICKMouseDownTime;

    public Shuriken ShurikenPrefab;

    public Bomb BombPrefab;

    private bool CombatSpritesSpawned;

    /// <summary>
    /// Starting depth for spawned combat objects. CombatSpriteSpawnZ returns to it on each round or
    /// combat reset and drops by one per spawn.
    /// </summary>
    private float BASE_COMBAT_SPRITE_SPAWN_Z = 200f;

    private float CombatSpriteSpawnZ;

    /// <summary>
    /// Fraction of the screen width, and with the Y value below of the height, that holds the spawn
    /// grid, centred on screen.
    /// </summary>
    public float CombatSpawnAreaInDeviceX = 0.1f;

    public float CombatSpawnAreaInDeviceY = 0.1f;

    public AudioSource MainAudioSource;

    public AudioSource Touch_SFX_AudioSource;

    public AudioSource m_SFXSoundSource;

    public AudioSource m_CinematicVoiceSource;

    public AudioClip MenuTheme;

    public AudioClip MainTheme;

    public Transform CameraPoint;

    public Transform CombatCameraPoint;

    public CompletionDisplay m_CompletionDisplayPrefab;

    public float m_CameraFollowheight;

    public float m_CameraFollowdistance;

    public float CombatObjectsSpawnWaitTime;

    /// <summary>
    /// Scales pointer movement in pixels per frame into one touch-sound volume sample.
    /// </summary>
    public float SoundDamp;

    private bool Paused;

    private bool bHouseMoved;

    [HideInInspector] public bool bMenuOver;

    private bool bMenuFall;

    private bool PlayerWonFight;

    private bool GameOver;

    private bool ResetMenuStarted;

    private float Default_Sound_Pitch;

    private bool PlaySFX;

    private bool CombatObjectsDoneSpawning;

    private bool ACombatObjectWasHit;

    /// <summary>
    /// True when the last lost exchange was absorbed by armor. KillDeadCharacter then pauses the
    /// enemy instead of killing anyone.
    /// </summary>
    [HideInInspector] public bool PlayerLivedThroughAttack;

    private bool bCombatCameraActive;

    public static string VersionNumber = "1.01";

    /// <summary>
    /// Every spawned attack, bomb and shuriken of the current combat. An enabled object still has
    /// to be cleared; disabled ones stay listed until ResetCombatVariables destroys them.
    /// </summary>
    private List<CombatObject> CombatObjectList = new();

    /// <summary>
    /// Bombs taken out of CombatObjectList when only bombs were left, so they outlive combat
    /// resets. UpdateDanglingBombs destroys each one once its script disables itself.
    /// </summary>
    private List<Bomb> m_DanglingBombs = new();

    /// <summary>
    /// Per-frame touch-sound volume samples appended by PlayTouchSFX; only the newest
    /// SoundAvgSampleCount entries are averaged.
    /// </summary>
    private List<float> TouchSFX_Volumes = new();

    public int SoundAvgSampleCount;

    /// <summary>
    /// Half-width of the touch-sound pitch range around the pitch read in Awake.
    /// </summary>
    public float PitchModificationMax;

    public Transform Timer;

    public SpriteText TimerDigit1;

    public SpriteText TimerDigit2;

    public SpriteText TimerDigit3;

    public SpriteText TimerDigit4;

    public Transform TimerLastSecond;

    public SpriteText TimerLastSecondDigit1;

    public SpriteText TimerLastSecondDigit2;

    public SpriteText TimerLastSecondDigit3;

    public SpriteText TimerLastSecondDigit4;

    public AudioSource m_TimeAlarmSound;

    /// <summary>
    /// Seconds the enemy takes to finish its jump once the player has left the Jumping state.
    /// </summary>
    public static float EnemyJumpDuration = 0.8f;

    /// <summary>
    /// Remaining fight time in seconds at or below which the last-second timer replaces the normal
    /// one and the alarm plays.
    /// </summary>
    public static float OutOfTimeTime = 1.5f;

    /// <summary>
    /// Animation or event name passed to StartDying when a bomb hurts both ninjas.
    /// </summary>
    public static string BombEvent = "Boom!";

    public static string AddsRemovedKey = "AddsRemovedKey";

    /// <summary>
    /// Spawn grid columns and rows. MAX_X must not exceed the three entries of TabRH, because a
    /// column drawn from RH indexes that array.
    /// </summary>
    private int MAX_X = 3;

    private int MAX_Y = 3;

    /// <summary>
    /// RH draws the spawn column, and TabRH holds one row source per column. All of them are
    /// created and filled in Start and reset with each round.
    /// </summary>
    private RandomHat RH;

    private RandomHat[] TabRH = new RandomHat[3];

    public Transform BaseCompletionDisplayPoint;

    public int RoundSetBackOnHurt;

    public MenuScript m_MenuScript;

    /// <summary>
    /// Seconds left in the current fight, counted down in UpdateGame; zero means the player is out
    /// of time.
    /// </summary>
    [HideInInspector]
    public float FightTimer;

    [HideInInspector] public float FightDuration;

    [HideInInspector] public bool m_bPlayTimeAlarm;

    public float NinjaJumpDisatnce;

    public float LastChanceBaseAttackSpeedReduction;

    public UIProgressBar LastChanceBar;

    public Pulse LastChanceBarPulse;

    /// <summary>
    /// Amounts added to the player's last-chance bar per tap, for the first, the second, and the
    /// third or later last chance used.
    /// </summary>
    public float LastChanceTapProgress;

    public float LastChanceTapProgress2;

    public float LastChanceTapProgress3;

    private bool LastChanceInProgress;

    private bool LastChanceStarted;

    /// <summary>
    /// Value both last-chance bars are set to when a last chance begins; the enemy bar uses the
    /// value further below.
    /// </summary>
    public float LastChanceStartValue;

    public UIProgressBar EnemyLastChanceBar;

    /// <summary>
    /// Growth per second of the enemy's last-chance bar; the player loses if it reaches 1 first.
    /// </summary>
    public float EnemyLastChanceTapProgress;

    public float EnemyLastChanceStartValue;

    /// <summary>
    /// Set by HurtBothNinjas so that KillDeadCharacter does not pause the enemy while both ninjas
    /// take the bomb hit.
    /// </summary>
    private bool BothNinjasMustBeHurt;

    /// <summary>
    /// Per-axis switches for the camera follow in UpdateCamera. UpdateGame and UpdateLastChance
    /// turn all of them on each frame, the dying and dead states turn Y and Z off, and ReturnToMenu
    /// turns all off.
    /// </summary>
    private bool bUpdateCameraX;

    private bool bUpdateCameraY;

    private bool bUpdateCameraZ;

    /// <summary>
    /// Game mode. The value 3 routes kills, enemy colours, rain and round counting through the
    /// mission logic.
    /// </summary>
    public int m_CurrentMode;

    /// <summary>
    /// Countdown in scaled seconds to the next spawn in UpdateSpawnCombatObjects.
    /// </summary>
    private float m_fSpawnTime;

    [HideInInspector] public float SFXVolume;

    [HideInInspector] public string SFXVolumeKey = "SFXVolumeKey";

    [HideInInspector] public string MusicVolumeKey = "MusicVolumeKey";

    [HideInInspector] public string VoiceVolumeKey = "VoiceVolumeKey";

    [HideInInspector]
    public float VoiceVolume;

    public Difficulty m_Difficulty;

    private bool EnemyNinjaColorSet;

    /// <summary>
    /// Rounds left against the current enemy. It is set from TotalRounds on that enemy's first
    /// spawn and decremented for each cleared wave, and below 1 the fight ends.
    /// </summary>
    private int CurrentRound;

    private int TotalRounds;

    public WeatherManager m_WeatherManager;

    public int RainStartRound;

    public BackGroundManager2D[] BGM_Array;

    /// <summary>
    /// Whether any object was hit by tap, swipe or area kill since the last reset. EndFight counts
    /// a glyph-only kill when it is still false.
    /// </summary>
    private bool m_CO_WasHitWithoutGlyph;

    private int NinjasKilledOnlyWithGlyphsCount;

    public float BaseMusicVolume = 1f;

    public float BaseSFXVolume = 1f;

    public float BaseVoiceVolume = 1f;

    public Transform TopDisplaysContainer;

    public UIButton MenuButton;

    public Transform SparksDisplay;

    public Transform KillsDisplay;

    public float AddDistance;

    public float ShurikenSpawnDelay;

    public AudioClip m_ErrorSound;

    public AudioClip m_ButtonSound;

    public AudioClip m_GongSound;

    public AudioClip m_FullComboSound;

    public AudioClip m_BuySound;

    public AudioClip m_ArmorySound;

    public AudioClip m_MainMenuSound;

    public AudioClip m_SkillTreeSound;

    public AudioClip m_LastChanceSound;

    public AudioClip m_LastChanceButtonSound;

    public AudioClip m_GlyphModeSound;

    public AudioClip m_StartSlomoSound;

    public AudioClip m_EndSlomoSound;

    public AudioClip[] m_SwordClingSounds;

    public AudioClip m_PaperSound;

    public AudioClip m_EquipSound;

    public AudioClip[] m_TestSounds;

    public AudioClip m_ScrollSpinSound;

    public float NinjaSmokeScreenDuration;

    public float EnemyNinjaSmokeScreenWaitDuration;

    private bool m_bSpawnCombatObjects;

    private bool m_bSpawnShurikensAndBombs;

    public GameObject m_ClearTechniqueTapNotice;

    public GameObject m_LastChance1Button;

    public GameObject m_LastChance2Button;

    public GameObject m_LastChance3Button;

    public GameObject m_LastChanceEffect;

    public GameObject m_LastChanceHint;

    [NonSerialized] public float m_fScreenWorldWidth;

    [NonSerialized] public float m_fScreenWorldHeight;

    /// <summary>
    /// Screen width divided by 480; for example 2 on a 960-pixel-wide screen.
    /// </summary>
    [NonSerialized] public float m_fPixelScale;

    /// <summary>
    /// Speeds and amplitude of the Perlin sway that UpdateCamera adds to the camera rotation each
    /// frame.
    /// </summary>
    public float m_fCameraPerlinSpeedX = 1f;

    public float m_fCameraPerlinSpeedY = 1f;

    public float m_fCameraPerlinAmplitude = 1f;

    private float m_fCameraPerlinX;

    private float m_fCameraPerlinY;

    private Vector3 m_vPerlinCameraNoise;

    /// <summary>
    /// Rotation captured in Start. UpdateCamera sets the rotation from it every frame before adding
    /// noise, so the sway never accumulates.
    /// </summary>
    private Vector3 m_vInitialCameraAngle;

    public Animation m_Lamp;

    public MissionProgressionParams m_MissionProgressGrey;

    public MissionProgressionParams m_MissionProgressBlue;

    public MissionProgressionParams m_MissionProgressRed;

    public MissionProgressionParams m_MissionProgressWhite;

    /// <summary>
    /// Number of missions. Reaching it starts the ending and stops enemies from jumping in.
    /// </summary>
    public static int MaxMission = 100;

    public MissionParams[] m_Missions;

    private int m_iMission;

    /// <summary>
    /// Last mission whose banner was shown. The value -1, which ResetMenu restores, forces the
    /// banner for the current mission.
    /// </summary>
    private int m_iDisplayedMission = -1;

    /// <summary>
    /// Kills of each colour still needed in the current mission.
    /// </summary>
    private int m_iMissionGoalGrey;

    private int m_iMissionGoalBlue;

    private int m_iMissionGoalRed;

    private int m_iMissionGoalWhite;

    /// <summary>
    /// One entry per enemy still owed in the mission, filled by InitMission as 0 grey, 1 blue, 2
    /// red and 3 white. SpawnEnemy picks one at random and the kill removes it.
    /// </summary>
    private List<int> m_MissionNinjas = new();

    /// <summary>
    /// Index into m_MissionNinjas of the current enemy; it becomes -1 once that entry is removed.
    /// </summary>
    private int m_iMissionNinjaIndex;

    private MissionDisplayState m_eMissionDisplayState;

    /// <summary>
    /// Real seconds left in the current banner step.
    /// </summary>
    private float m_fMissionDisplayStateTime;

    public GameObject m_MissionDisplay;

    public SpriteText m_MissionDisplayText;

    public GameObject MissionGoalPanel;

    public SpriteText MissionGreyKillText;

    public SpriteText MissionBlueKillText;

    public SpriteText MissionRedKillText;

    public SpriteText MissionWhiteKillText;

    public SpriteText MissionDisplayGreyKillText;

    public SpriteText MissionDisplayBlueKillText;

    public SpriteText MissionDisplayRedKillText;

    public SpriteText MissionDisplayWhiteKillText;

    private NinjaColor CurrentNinjaColor;

    private bool m_bSkippingCombat;

    private float m_fSkippingCombatTimer;

    /// <summary>
    /// Slow-motion state. StartSlomo stores the delay and scale, UpdateSlomo applies them when the
    /// delay runs out, and m_fSlomoTimer then counts down the duration.
    /// </summary>
    private float m_fSlomoTimer;

    private float m_fSlomoDelay;

    private float m_fSlomoTimeScale;

    private float m_fSlomoDuration;

    private bool m_bDoSlomo;

    /// <summary>
    /// Rises by one per second up to two during the ending, tilting and lifting the camera.
    /// </summary>
    private float m_fEndingCameraOffset;

    public DeathScreen m_BlackScreen;

    private bool m_bIntro;

    private bool m_bEnding;

    public CinematicScroll m_CinematicScroll;

    public UIScrollList m_CinematicScrollList;

    public Transform m_CinematicScrollPointIntro;

    public Transform m_CinematicScrollPointEnding;

    public GameObject m_SkipButton;

    public AudioClip m_IntroVoice;

    public AudioClip m_EndingVoice;

    /// <summary>
    /// Set when a press hit something, so UpdateMouseUp does not count the release as a miss.
    /// </summary>
    private bool m_bMouseDownHitSomething;

    private bool m_bDoubledSparks;

    /// <summary>
    /// Enemies still to fight in a row after the current one before the ninja falls back down.
    /// </summary>
    private int m_iExtraEnemies;

    private bool m_bEnemySpawned;

    private float m_fEnemyJumpTime;

    /// <summary>
    /// Progress of the enemy jump from 0 to 1; the enemy can only start fighting at exactly 1.
    /// </summary>
    private float m_CurrentVelocityPercentage;

    private int BombToSpawn;

    private int ShurikenToSpawn;

    /// <summary>
    /// Copies of the bomb and shuriken totals for the current wave; ShurikenSpawned feeds
    /// IsAllCombo.
    /// </summary>
    private int BombSpawned;

    private int ShurikenSpawned;

    /// <summary>
    /// Number of attack objects in the current wave.
    /// </summary>
    private int m_AttackCount;

    private int m_iAttacksLeftToSpawn;

    /// <summary>
    /// Makes a wave end only once, even when several clearing paths fire in the same wave.
    /// </summary>
    private bool RoundOver;

    /// <summary>
    /// Set by KillCombatObjectsInArea so that the next UpdateOn keeps ACombatObjectWasHit instead
    /// of clearing it.
    /// </summary>
    private bool KillCombatObjectsInAreaWasUsed;
}

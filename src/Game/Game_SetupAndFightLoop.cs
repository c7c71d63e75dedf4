/*
 * Sets up the controller and runs the per-frame fight loop, which is driven by the player ninja's
 * state. Awake seeds saved settings, wires static references on helper classes and records the
 * menu positions. Start registers for ninja, score and black-screen events, builds the random
 * spawn sources and starts the intro. UpdateGame switches on the player's state to move the house,
 * spawn enemies, start waves, count down the fight timer and clean up after hurts or death, while
 * OnEvent reacts to hits and round ends. A lost exchange goes through PlayerLoosesFight, which
 * chooses between armor absorbing it, a last chance or a hurt.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public partial class Game
{
    public Game()
    {
        // Field initialisers run before this, so the spawn depth starts at
        // BASE_COMBAT_SPRITE_SPAWN_Z.
        CombatSpriteSpawnZ = BASE_COMBAT_SPRITE_SPAWN_Z;
    }
    
    /// <summary>
    /// Unity calls this before Start. It publishes Instance, hands shared references to static
    /// fields of helper classes, writes default values for missing preference keys, and loads the
    /// volumes, the mission and the doubled-sparks flag. It also measures the 2D camera's view in
    /// world units and records the menu layout that ResetMenu restores. Anything that reads
    /// Game.Instance or those statics depends on this having run.
    /// </summary>
    public void Awake()
    {
        Instance = this;

        ArmoringDisplay.m_MenuScript = m_MenuScript;

        foreach (BackGroundManager2D BGM in BGM_Array)
        {
            BGM.Init();
        }

        m_Difficulty.ResetValues();

        //UI
        Dynamic_UI_Object.UICamera = m_Camera2D;

        if (!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey(MenuScript.DifficultyKey))
        {
            CodeStage.AntiCheat.PlayerPrefsObscured.SetInt(MenuScript.DifficultyKey, 0);
        }

        if (!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey(MusicVolumeKey))
            CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(MusicVolumeKey, BaseMusicVolume);
        // The 0 fallback is not reached for these three keys, because a missing key was just given
        // its base value.
        MainAudioSource.volume = CodeStage.AntiCheat.PlayerPrefsObscured.GetFloat(MusicVolumeKey, 0f);

        if (!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey(SFXVolumeKey))
            CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(SFXVolumeKey, BaseSFXVolume);
        SFXVolume = CodeStage.AntiCheat.PlayerPrefsObscured.GetFloat(SFXVolumeKey, 0f);

        if (!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey(VoiceVolumeKey))
            CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(VoiceVolumeKey, BaseVoiceVolume);
        VoiceVolume = CodeStage.AntiCheat.PlayerPrefsObscured.GetFloat(VoiceVolumeKey, 0f);

        if (!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey("Mission"))
        {
            CodeStage.AntiCheat.PlayerPrefsObscured.SetInt("Mission", 0);
        }

        if (!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey("DailyRewardDay"))
        {
            CodeStage.AntiCheat.PlayerPrefsObscured.SetInt("DailyRewardDay", -1);
        }

        // Only the key's presence matters; EnableDoubledSparks writes it.
        m_bDoubledSparks = CodeStage.AntiCheat.PlayerPrefsObscured.HasKey("DoubledSparks");

        LoadSavedMission();

        // World width between the screen's left and right edges; UpdateMissionDisplay slides the
        // banner by this amount.
        m_fScreenWorldWidth = m_Camera2D.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x -
                              m_Camera2D.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
        m_fScreenWorldHeight =
            Mathf.Abs(m_Camera2D.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y -
                      m_Camera2D.ScreenToWorldPoint(new Vector3(0, 0, 0)).y);

        // Example: a 960-pixel-wide screen gives 2.
        m_fPixelScale = Screen.width / 480.0f;

        //Shuriken Initialisation
        Shuriken.EndRegion = EndRegion;
        Shuriken.StartRegion = StartRegion;
        Shuriken.m_Ninja = m_Ninja;

        SkillDisplay.m_SkillDescriptionDisplay = m_SkillDescriptionDisplay;

        SkillDescriptionDisplay.SelectedSkillMarker = SelectedSkillMarker;
        SelectedSkillMarker.gameObject.SetActive(false);
        SkillDescriptionDisplay.m_ScoreManager = m_ScoreManager;
        m_SkillDescriptionDisplay.gameObject.SetActive(false);
        Bomb.m_ExplosionParticleController = m_ExplosionParticleController;

        //Fight UI
        Timer.gameObject.SetActive(false);
        TimerLastSecond.gameObject.SetActive(false);

        //Last Chance UI
        LastChanceBar.gameObject.SetActive(false);
        EnemyLastChanceBar.gameObject.SetActive(false);
        ShowClearTechniqueTapNotice(false);
        m_LastChance1Button.SetActive(false);
        m_LastChance2Button.SetActive(false);
        m_LastChance3Button.SetActive(false);
        m_LastChanceEffect.SetActive(false);
        m_LastChanceHint.SetActive(false);

        ShowMissionGoal(false);

        //Miss
        m_MissDisplay.gameObject.SetActive(false);

        //CombatObject
        CombatObject.UI_ShardPosition = UI_ShardPosition;
        CombatObject.SparkPrefab = SparkPrefab;
        CombatObject.m_ScoreManager = m_ScoreManager;
        CombatObject.Camera2D = m_Camera2D;
        CombatObject.InitSparkPool();

        Default_Sound_Pitch = Touch_SFX_AudioSource.pitch;

        // Captured before anything moves, so these are the scene's authored menu positions.
        MenuCameraPosition = m_Camera.transform.position;
        MenuNinjaPosition = m_Ninja.transform.position;
        MenuHousePosition = m_House.position;
        MenuEnemyNinjaPosition = m_EnemyNinja.transform.position;

        // The touch loop starts here; PlayTouchSFX only changes its volume and pitch.
        Touch_SFX_AudioSource.Play();

        SetMenu();

        m_MissionDisplay.SetActive(false);
    }

    /// <summary>
    /// Starts menu music and subscribes to the events handled in OnEvent. It builds the spawn-grid
    /// random sources, seeds the camera sway at random offsets so each launch sways differently,
    /// captures the camera's base rotation and opens the intro.
    /// </summary>
    public void Start()
    {
        MainAudioSource.clip = MenuTheme;
        MainAudioSource.Play();
        m_WeatherManager.gameObject.SetActive(false);

        m_ScoreManager.AddEventListener(ScoreManager.HSDisplaysOver, this);
        m_ScoreManager.AddEventListener(ScoreManager.RoundOver, this);
        m_Ninja.AddEventListener(BaseNinja.KILL_DEAD_CHARACTER_EVENT, this);
        m_EnemyNinja.AddEventListener(BaseNinja.KILL_DEAD_CHARACTER_EVENT, this);
        m_Ninja.AddEventListener(BaseNinja.JUMP_START_EVENT, this);
        m_Ninja.AddEventListener(BaseNinja.SWORD_HIT_EVENT, this);
        m_EnemyNinja.AddEventListener(BaseNinja.SWORD_HIT_EVENT, this);
        m_BlackScreen.AddEventListener("IntroEnded", this);
        m_BlackScreen.AddEventListener("EndingEnded", this);

        // RH holds columns 0 to MAX_X-1, and each of the three TabRH entries holds rows 0 to
        // MAX_Y-1.
        RH = (RandomHat)ScriptableObject.CreateInstance(typeof(RandomHat));
        FillRH(RH, MAX_X);
        for (int i = 0; i < TabRH.Length; i++)
        {
            TabRH[i] = (RandomHat)ScriptableObject.CreateInstance(typeof(RandomHat));
            FillRH(TabRH[i], MAX_Y);
        }

        m_fCameraPerlinX = Random.value * 9999f;
        m_fCameraPerlinY = Random.value * 9999f;
        m_vInitialCameraAngle = m_Camera.transform.rotation.eulerAngles;

        StartIntro();
        m_MenuScript.UpdateSkillCost();
    }

    public void FillRH(RandomHat pRH, int Max)
    {
        for (int i = 0; i < Max; i++)
        {
            pRH.AddValue(i);
        }
    }

    /// <summary>
    /// Single handler for every subscribed event. When the enemy's strike lands, the player is hit
    /// unless the player already won, the enemy is in a standing attack or the game is still on the
    /// menu; surviving resets the enemy chain, and dying starts the death sequence. Round-over
    /// events award the full-combo lightning, standing attack and slow motion only while rounds
    /// remain, because EndFight handles the last round.
    /// </summary>
    public override void OnEvent(DTEvent @event)
    {
        string eventName = @event.GetName();
        if (eventName == BaseNinja.KILL_DEAD_CHARACTER_EVENT)
        {
            if (@event.GetSender() == m_Ninja)
            {
                // During a standing attack the exchange is still open, so the player's report is
                // ignored.
                if (m_Ninja.InStandingAttack == false)
                    KillDeadCharacter();
            }
            else
            {
                if (!PlayerWonFight
                    && m_EnemyNinja.InStandingAttack == false
                    && bMenuOver == true)
                {
                    m_Ninja.GetHit();
                    GlyphManager.Instance.OnPlayerHit();
                    PlayerWonFight = m_Ninja.IsAlive();
                    if (PlayerWonFight)
                    {
                        m_Ninja.SurviveAttack();
                        ResetEnemiesSpawning();
                    }
                    else
                    {
                        m_Ninja.StartDying(m_EnemyNinja.CurrentAnimation, true);
                        OnPlayerDied();
                    }
                }
            }
        }
        else if (eventName == BaseNinja.JUMP_START_EVENT)
        {
            m_DustJumpParticleController.Emit(m_Ninja.transform.position.x);
        }
        else if (eventName == BaseNinja.SWORD_HIT_EVENT)
        {
            if (m_Ninja.InStandingAttack)
            {
                if (BaseNinja.CanSpnawnSpark)
                {
                    // The permit is cleared here, so only one spark and impact sound play per
                    // permit.
                    BaseNinja.CanSpnawnSpark = false;
                    StandingAttackParticleController.Emit(
                        (Vector2)StandingAttackParticleController.transform.position);
                    m_Ninja.PlaySwordImpactSFX();
                }
            }
        }
        else if (eventName == ScoreManager.HSDisplaysOver)
        {
            ResetMenu();
        }
        else if (eventName == ScoreManager.RoundOver)
        {
            if (CurrentRound < 1)
                return;

            if (IsAllCombo())
            {
                int n = m_ScoreManager.GetComboCount();
                if (n >= 2) m_WeatherManager.m_RainManager.LighningStrike(true);
                if (n >= 3)
                {
                    m_Ninja.StartStandingAttack();
                    m_EnemyNinja.StartStandingAttack();
                    StartSlomo(0.1f, 1, 0.1f);
                    m_ScoreManager.DisplayFullCombo();
                    ChallengeManager.Instance.OnFullCombo();
                }
            }

            ResetCombo();
            m_ScoreManager.ResetComboVariables();
        }
        else if (eventName == "IntroEnded")
        {
            OnIntroEnded();
        }
        else if (eventName == "EndingEnded")
        {
            OnEndingEnded();
        }
    }

    // This is the main loop of the game, happening on each update.
    public void UpdateGame()
    {
        // All camera axes follow by default; the Dying and Dead branches turn Y and Z off again
        // for this frame.
        bUpdateCameraX = true;
        bUpdateCameraY = true;
        bUpdateCameraZ = true;

        BaseNinja.State CurrentNinjaState = m_Ninja.GetCurrentState();
        // Falling and landing both place the house, once per descent. bHouseMoved is cleared again
        // when the ninja lands to run.
        if (CurrentNinjaState == BaseNinja.State.Falling)
        {
            UpdateHousePosition();
        }
        else if (CurrentNinjaState == BaseNinja.State.Landing)
        {
            UpdateHousePosition();
        }
        else if (CurrentNinjaState == BaseNinja.State.Running)
        {
            UpdateMissionDisplay();
            if (m_Ninja.IsJumping() == false)
            {
                // Once the ninja runs two units past the house it starts its jump, which leads to
                // StartingToJump and the enemy spawn.
                if (m_Ninja.transform.position.x > m_House.position.x + 2)
                {
                    m_Ninja.SetIsJumping();
                }
            }
        }
        else if (CurrentNinjaState == BaseNinja.State.StartingToJump)
        {
            if (!m_bEnemySpawned)
            {
                SpawnEnemy();
                m_bEnemySpawned = true;
            }

            UpdateMissionDisplay();
        }
        else if (CurrentNinjaState == BaseNinja.State.Jumping)
        {
            // At the top of the jump the fight begins, unless every mission is done, in which case
            // the ninja drops without fighting.
            if (m_Ninja.Y_Velocity <= 0)
            {
                if (m_iMission < MaxMission)
                {
                    m_Ninja.StartFighting();
                }
                else
                {
                    m_Ninja.StartFalling();
                }
            }

            UpdateMissionDisplay();
        }
        else if (CurrentNinjaState == BaseNinja.State.LandingToRun)
        {
            bHouseMoved = false;
            UpdateMissionDisplay();
        }
        else if (CurrentNinjaState == BaseNinja.State.VerticalyLandingToRun)
        {
            bHouseMoved = false;
            UpdateMissionDisplay();
        }
        else if (CurrentNinjaState == BaseNinja.State.Attacking)
        {
            Timer.gameObject.SetActive(false);
            TimerLastSecond.gameObject.SetActive(false);
            // After the killing blow, the chain either ends (no extra enemies left, or every
            // mission goal met) and the ninja falls to the next house, or the ninja idles until
            // the dead enemy's body is off screen and the next enemy in the row is spawned.
            if (!m_bEnemySpawned && m_Ninja.IsAttackDone())
            {
                if (m_iExtraEnemies == 0 ||
                    (m_CurrentMode == 3 && m_iMissionGoalGrey == 0 && m_iMissionGoalBlue == 0 &&
                     m_iMissionGoalRed == 0 && m_iMissionGoalWhite == 0))
                {
                    m_Ninja.StartFalling();
                    ResetEnemiesSpawning();
                }
                else
                {
                    if (m_Ninja.IsInAttack())
                        m_Ninja.StartIdle();
                    if (m_EnemyNinja.transform.FindChild("Ninja_Body_V01_001").renderer.isVisible == false)
                    {
                        m_iExtraEnemies -= 1;
                        m_Ninja.StartFighting();
                        m_EnemyNinja.DisableNinjaOnScreen();
                        ResetCombatVariables();
                        SpawnEnemy();
                        m_bEnemySpawned = true;
                    }
                }
            }
        }
        else if (CurrentNinjaState == BaseNinja.State.SurvivingAttack)
        {
            Timer.gameObject.SetActive(false);
            TimerLastSecond.gameObject.SetActive(false);
        }
        else if (CurrentNinjaState == BaseNinja.State.Fighting)
        {
            {
                UpdateSpawnCombatObjects();
                
                // The enemy may fight only once its jump progress is exactly 1 and it is within
                // FightingDistance of its fighting point vertically.
                if (!(Mathf.Abs(m_EnemyNinja.transform.position.y - EnemyNinjaPoint.position.y) > FightingDistance) &&
                    m_CurrentVelocityPercentage == 1 &&
                    m_EnemyNinja.GetCurrentState() != BaseNinja.State.Fighting)
                {
                    m_EnemyNinja.StartFighting();
                }

                // Each wave starts once the enemy is fighting and CombatSpritesSpawned is clear.
                // Input is read only after the first object of the wave has spawned.
                if (!CombatSpritesSpawned && m_EnemyNinja.GetCurrentState() == BaseNinja.State.Fighting)
                    StartSpawnCombatObjects();
                else if (CombatObjectsDoneSpawning)
                {
                    if (Paused == false)
                    {
                        UpdateClicks();
                    }
                }

                if (!FightWon)
                {
                    // Until EndSpawnCombatObjects runs, the timer is held full, so the time before
                    // the first spawn is not counted against the player.
                    if (CombatObjectsDoneSpawning)
                    {
                        // Running out of time loses the exchange through PlayerLoosesFight.
                        if (PlayerIsOutOfTime())
                            PlayerLoosesFight();
                        if (!Paused)
                        {
                            // The alarm is armed once the timer reads 3 s or more and plays once
                            // when it drops to OutOfTimeTime. Each frame removes at most 0.04 s,
                            // so a long frame costs the player less; a 0.1 s hitch takes off only
                            // 0.04 s.
                            if(FightTimer >= 3) m_bPlayTimeAlarm = true;
                            FightTimer = Mathf.Max(FightTimer - Mathf.Min(Time.deltaTime, 0.04f), 0);
                            if (m_bPlayTimeAlarm && FightTimer <= OutOfTimeTime)
                            {
                                m_TimeAlarmSound.volume = SFXVolume;
                                m_TimeAlarmSound.Play();
                                m_bPlayTimeAlarm = false;
                            }
                        }

                        // During a last chance the timers stay hidden, as PlayerLoosesFight left
                        // them.
                        if(!LastChanceInProgress)
                        {
                            Timer.gameObject.SetActive(FightTimer > OutOfTimeTime);
                            TimerLastSecond.gameObject.SetActive(FightTimer <= OutOfTimeTime);
                        }
                    }
                    else
                        FightTimer = FightDuration;
                    SetTimerDigits(FightTimer);
                    SetTimerLastSecondDigits(FightTimer);
                }
            }
        }
        else if (CurrentNinjaState == BaseNinja.State.Hurt)
        {
            // A visible timer marks a fight that has not been cleaned up yet. Hiding it inside
            // makes this cleanup run once per hurt.
            if (Timer.gameObject.activeSelf || TimerLastSecond.gameObject.activeSelf)
            {
                Timer.gameObject.SetActive(false);
                TimerLastSecond.gameObject.SetActive(false);
                m_ScoreManager.EndRound();
                m_ScoreManager.ResetCombo();
                DisableCombatObjectsScripts();
                ResetCombatVariables();
            }
        }
        else if (CurrentNinjaState == BaseNinja.State.Dying)
        {
            bUpdateCameraY = false;
            bUpdateCameraZ = false;
            if (Timer.gameObject.activeSelf || TimerLastSecond.gameObject.activeSelf)
            {
                Timer.gameObject.SetActive(false);
                TimerLastSecond.gameObject.SetActive(false);
                PlaySFX = false;
                // An enemy that is already off screen is taken off the display while the player
                // dies.
                if (m_EnemyNinja.transform.FindChild("Ninja_Body_V01_001").renderer.isVisible == false)
                    m_EnemyNinja.DisableNinjaOnScreen();
            }
        }
        else if (CurrentNinjaState == BaseNinja.State.Dead)
        {
            bUpdateCameraY = false;
            bUpdateCameraZ = false;
            GameOver = true;
        }
        // These three run on every frame of play, whatever the state.
        UpdateSkipCombat();
        UpdateDanglingBombs();
        UpdateSlomo();
    }

    public void UpdateLateGame()
    {
        // Called from LateUpdate during play. It moves the enemy along its jump while the player
        // is Jumping or Fighting, after the ninjas' own updates.
        BaseNinja.State CurrentNinjaState = m_Ninja.GetCurrentState();

        if (CurrentNinjaState == BaseNinja.State.Jumping)
        {
            UpdateEnemyNinjaJump();
        }
        else if (CurrentNinjaState == BaseNinja.State.Fighting)
        {
            UpdateEnemyNinjaJump();
        }
    }

    /**
     * Add time back to the player.
     */
    public void AddCompletionTimeBonus()
    {
        // Capped at FightDuration, so a bonus never lifts the timer above a full fight.
        FightTimer = Mathf.Min(FightTimer + GlyphManager.Instance.CompletionTimeBonus, FightDuration);
    }

    /**
     * "Odd" name. This means that the time left to fight has run out.
     */
    public bool PlayerIsOutOfTime()
    {
        // An exact zero is reachable because UpdateGame clamps the countdown with Mathf.Max.
        return FightTimer == 0;
    }

    /**
     * Is called when a shuriken hits a player.
     */
    public void PlayerHitByShuriken()
    {
        m_Ninja.PlayShurikenHitSFX();
        // StartMiniHurt runs first, so PlayerLoosesFight sees the MiniHurt state and skips its
        // slow motion.
        m_Ninja.StartMiniHurt();
        PlayerLoosesFight();
    }

    /**
     * The player lost the current exchange: the armor may absorb it, a last chance
     * may start, or the player gets hurt.
     */
    public void PlayerLoosesFight()
    {
        DisableAllCombatObjects();

        FightWon = m_ScoreManager.AllCombo = false;
        PlayerWonFight = PlayerLivedThroughAttack = m_Ninja.NinjaArmor.IsAlive();
        // If the armor survives, the enemy strikes and the hit is absorbed;
        // PlayerLivedThroughAttack stays true, so KillDeadCharacter only pauses the enemy.
        if (PlayerWonFight)
        {
            m_Ninja.SurviveAttack();
            m_EnemyNinja.StartAttacking();
        }
        else if (m_Ninja.LastChanceAvailable())
        {
            // The count before decrementing picks the button: 1 shows the first, 2 the second, 3
            // or more the third. Objects, ninjas and score stay paused until LastChanceButtonClick
            // starts the mini game.
            int lastChanceNum = m_Ninja.GetNbLastChanceAvailable();
            m_Ninja.DecrementLastChance();
            GlyphManager.Instance.OnLastChanceUsed();
            LastChanceBar.Value = LastChanceStartValue;
            EnemyLastChanceBar.Value = EnemyLastChanceStartValue;
            m_ScoreManager.ResetCombo();
            LastChanceInProgress = true;
            LastChanceStarted = false;
            Timer.gameObject.SetActive(false);
            TimerLastSecond.gameObject.SetActive(false);
            GlyphManager.Instance.m_ActivePowerList.gameObject.SetActive(false);
            PlayLastChanceSound();
            if (lastChanceNum == 1)
                m_LastChance1Button.SetActive(true);
            else if (lastChanceNum == 2)
                m_LastChance2Button.SetActive(true);
            else
                m_LastChance3Button.SetActive(true);
            m_LastChanceEffect.SetActive(true);
            m_LastChanceHint.SetActive(true);
            PlayerWonFight = PlayerLivedThroughAttack = false;
            Pause();
            m_ScoreManager.Pause();
            if (m_Ninja.InStandingAttack == false)
            {
                m_Ninja.StartStandingAttack();
                m_EnemyNinja.StartStandingAttack();
            }

            if (m_Ninja.GetCurrentState() != BaseNinja.State.MiniHurt)
            {
                StartSlomo(0.1f, 1, 0.2f);
            }
        }
        else
        {
            // With no armor and no last chance, the player is hurt and the enemy attacks; the Hurt
            // branch of UpdateGame then clears the fight.
            m_Ninja.InStandingAttack = m_EnemyNinja.InStandingAttack = false;
            m_Ninja.StartHurt();
            m_EnemyNinja.StartAttacking();
            PlayerLivedThroughAttack = false;
        }

        if(m_CurrentMode != 3) RoundSetBack();
        // Cleared after every branch. OnEvent applies the enemy's strike to the player only while
        // this is false.
        PlayerWonFight = false;
        GlyphManager.Instance.Deactivate();
    }

    /// <summary>
    /// Bomb outcome that hits both ninjas at once. The enemy dies with the BombEvent animation and
    /// counts as a kill, the mission entry is used up or the score banked, and the player either
    /// survives or dies. CurrentRound 0 ends the fight, and BothNinjasMustBeHurt keeps
    /// KillDeadCharacter from pausing the enemy.
    /// </summary>
    public void HurtBothNinjas()
    {
        BothNinjasMustBeHurt = true;
        DisableAllCombatObjects();
        m_Ninja.UnPause();
        m_EnemyNinja.UnPause();
        m_Ninja.GetHit();
        GlyphManager.Instance.OnPlayerHit();
        m_ScoreManager.AllCombo = false;
        PlayerWonFight = m_Ninja.IsAlive();
        m_EnemyNinja.StartDying(BombEvent, false);
        OnNinjaKilled();

        if (m_CurrentMode == 3)
        {
            if (m_iMissionNinjaIndex != -1)
            {
                m_MissionNinjas.RemoveAt(m_iMissionNinjaIndex);
                m_iMissionNinjaIndex = -1;
            }
        }
        else
        {
            m_ScoreManager.AddToRealScore();
            m_ScoreManager.SaveScore();
        }

        if (PlayerWonFight)
        {
            m_Ninja.SurviveAttack();
        }
        else
        {
            m_Ninja.StartDying(BombEvent, false);
            OnPlayerDied();
        }

        if (m_CurrentMode != 3) RoundSetBack();
        PlayerLivedThroughAttack = PlayerWonFight = false;
        CurrentRound = 0;
        GlyphManager.Instance.Deactivate();
        m_ScoreManager.ResetCombo();
        ResetEnemiesSpawning();
    }

    /// <summary>
    /// Runs once per descent. It ends the score round, places the house NinjaJumpDisatnce ahead of
    /// the ninja, sets the depth of its collision box, then resets combat. When a new mission is
    /// about to be shown, the box goes to the Max marker's depth; otherwise its depth is drawn
    /// between 60% and 100% of it, for example 6 to 10 for a marker at 10.
    /// </summary>
    public void UpdateHousePosition()
    {
        if (!bHouseMoved)
        {
            bHouseMoved = true;
            m_ScoreManager.ResetCombo();
            m_ScoreManager.EndRound();
            float NinjaDistance = m_Ninja.transform.position.x + NinjaJumpDisatnce;
            m_House.position = new Vector3(NinjaDistance, m_House.position.y, m_House.position.z);
            if (m_CurrentMode == 3 && m_iMission > m_iDisplayedMission)
            {
                m_House.FindChild("CollisionBox").transform.localPosition = new Vector3(
                    m_House.FindChild("CollisionBox").transform.localPosition.x,
                    m_House.FindChild("CollisionBox").transform.localPosition.y,
                    m_House.FindChild("Max").transform.localPosition.z);
            }
            else
            {
                m_House.FindChild("CollisionBox").transform.localPosition = new Vector3(
                    m_House.FindChild("CollisionBox").transform.localPosition.x,
                    m_House.FindChild("CollisionBox").transform.localPosition.y, Random.Range(
                        m_House.FindChild("Max").transform.localPosition.z *
                        0.6f, m_House.FindChild("Max").transform.localPosition.z));
            }

            ResetCombatVariables();
        }
    }

    public void RoundSetBack()
    {
    }

    /// <summary>
    /// Starts a wave. It reads the attack, bomb and shuriken counts and the fight duration from the
    /// difficulty, fills the timer, and sets the first spawn delay to 0 on the enemy's first wave
    /// and 0.25 s on later waves.
    /// </summary>
    public void StartSpawnCombatObjects()
    {
        m_bSpawnCombatObjects = true;
        m_bSpawnShurikensAndBombs = false;
        CombatSpritesSpawned = true;
        Timer.gameObject.SetActive(true);
        TimerLastSecond.gameObject.SetActive(false);

        m_AttackCount = m_Difficulty.GetAttackCount();
        m_iAttacksLeftToSpawn = m_AttackCount;
        m_Difficulty.ResetAttackStrenghts();

        BombToSpawn = m_Difficulty.GetBombCount();
        ShurikenToSpawn = m_Difficulty.GetShurikenCount();
        BombSpawned = BombToSpawn;
        ShurikenSpawned = ShurikenToSpawn;

        m_fSpawnTime = CurrentRound >= TotalRounds ? 0 : 0.25f;

        FightDuration = m_Difficulty.GetFightDuration(m_AttackCount);
        FightTimer = FightDuration;
    }

    /// <summary>
    /// Spawns one attack per CombatObjectsSpawnWaitTime, then bombs and shurikens. Each attack gets
    /// its strength and difficulty from m_Difficulty, then any active glyph effects: KeenEye2 makes
    /// it fully visible and OneHitOnly cuts it to one hit. The first spawn calls
    /// EndSpawnCombatObjects, which opens input and the timer. After the last attack the method
    /// returns, and bombs and shurikens begin once the next delay runs out.
    /// </summary>
    public void UpdateSpawnCombatObjects()
    {
        if ((!m_bSpawnCombatObjects && !m_bSpawnShurikensAndBombs) || Paused)
            return;

        m_fSpawnTime -= Time.deltaTime;
        if (m_fSpawnTime <= 0)
        {
            if (m_iAttacksLeftToSpawn > 0)
            {
                m_fSpawnTime = CombatObjectsSpawnWaitTime;
                InstantiatePrefab(m_Difficulty.GetCombaObjectPrefab(), true);
                var newObject = CombatObjectList[CombatObjectList.Count - 1];
                newObject.SetHitsNeeded(m_Difficulty.GetCombaObjectStrenght());
                newObject.ComeAlive();
                newObject.enabled = true;
                m_Difficulty.SetCombatObjectDifficulty(m_Difficulty.GetCombaObjectDifficulty(), newObject);
                if (GlyphManager.Instance.KeenEye2IsActive)
                {
                    if (newObject.SupportsFading())
                    {
                        Color color = newObject.GetRenderer().material.color;
                        color.a = 1;
                        newObject.GetRenderer().material.color = color;
                    }
                    newObject.StopAllFlashing();
                }

                if (GlyphManager.Instance.OneHitOnlyIsActive)
                {
                    newObject.SetHitsNeeded(1, false);
                }

                m_iAttacksLeftToSpawn--;
                if (! CombatObjectsDoneSpawning)
                {
                    EndSpawnCombatObjects();
                }
                if (m_iAttacksLeftToSpawn == 0)
                {
                    m_bSpawnShurikensAndBombs = true;
                    return;
                }
            }

            if (m_bSpawnShurikensAndBombs)
            {
                if (BombToSpawn > 0)
                {
                    m_fSpawnTime = CombatObjectsSpawnWaitTime;
                    BombToSpawn--;
                    InstantiatePrefab(BombPrefab, true);
                    CombatObjectList[CombatObjectList.Count - 1].ComeAlive();
                    CombatObjectList[CombatObjectList.Count - 1].enabled = true;
                }

                // A bomb and a shuriken may spawn on the same tick, and then the shuriken's delay
                // is used because it is set last.
                if (ShurikenToSpawn > 0)
                {
                    m_fSpawnTime = ShurikenSpawnDelay;
                    ShurikenToSpawn--;
                    InstantiatePrefab(ShurikenPrefab, false);
                    CombatObjectList[CombatObjectList.Count - 1].ComeAlive();
                    CombatObjectList[CombatObjectList.Count - 1].enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Opens the wave. It starts the score round, centres and activates the glyph layer, turns rain
    /// on the first time CanHaveRain allows it, and sets CombatObjectsDoneSpawning, which lets
    /// UpdateGame read clicks and count down the timer.
    /// </summary>
    public void EndSpawnCombatObjects()
    {
        m_ScoreManager.StartRound();
        GlyphManager.Instance.transform.position = new Vector3(0, GlyphManager.Instance.transform.position.y,
            GlyphManager.Instance.transform.position.z);
        GlyphManager.Instance.Activate();

        // Toggle rain on, once rain is allowed.
        if (!m_WeatherManager.gameObject.activeSelf && CanHaveRain())
        {
            m_WeatherManager.gameObject.SetActive(true);
        }

        CombatObjectsDoneSpawning = true;
    }
}

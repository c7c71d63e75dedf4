/*
 * Drives combat rounds, input, menus, missions, cinematics and sound for the game controller.
 * Spawned combat objects are cleared by taps, swipes or area kills, and every path that clears the
 * last enabled object decrements CurrentRound, then either ends the fight through EndFight or
 * prepares another wave through ResetRoundVariables. Mission mode tracks per-colour kill goals,
 * shows a timed banner with a slowdown, and starts the ending cinematic once MaxMission is
 * reached. The camera, touch sound, slow motion and timer readout are recomputed each frame from
 * state these handlers share with the update loop, and ReturnToMenu and ResetMenu put all of it
 * back for the menu.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class Game
{
    /// <summary>
    /// Leaves a running game for the high-score confirmation screen. It stops spawning, restores
    /// normal time, pauses both ninjas for the menu, disables every combat object, resets combat
    /// state and asks the score manager for its confirmation display, then flushes the saved
    /// preferences. ResetMenu runs later, when the score manager raises HSDisplaysOver.
    /// </summary>
    public void ReturnToMenu()
    {
        m_MenuScript.gameObject.SetActive(true);
        m_bSpawnCombatObjects = false;
        ShowClearTechniqueTapNotice(false);
        GlyphManager.Instance.HideGlyphEffects();
        Time.timeScale = 1;
        m_Ninja.StopMenuJumpDust();
        m_ScoreManager.SetRealScore(0);
        bUpdateCameraX = false;
        bUpdateCameraY = false;
        bUpdateCameraZ = false;
        // Clearing Paused keeps spawning, clicks, skip timing and the mission banner from staying
        // blocked when the next game starts.
        if (Paused)
        {
            UnPause();
        }

        Timer.gameObject.SetActive(false);
        TimerLastSecond.gameObject.SetActive(false);
        GlyphManager.Instance.Deactivate();
        DisableAllCombatObjects();
        ResetCombatVariables();
        m_Ninja.Pause();
        m_EnemyNinja.Pause();
        m_Ninja.SetPauseForMenu();
        m_EnemyNinja.SetPauseForMenu();
        bHouseMoved = bMenuOver = false;
        m_Ninja.StopBleeding();
        MenuButton.gameObject.SetActive(false);
        SparksDisplay.gameObject.SetActive(false);
        KillsDisplay.gameObject.SetActive(false);
        GlyphManager.Instance.HideArmorRating();
        GlyphManager.Instance.m_ActivePowerList.SetLastChanceCount(0);
        GlyphManager.Instance.EndActiveTechniques();
        m_ScoreManager.StartHSConfirmationDisplay();

        CodeStage.AntiCheat.PlayerPrefsObscured.Save();

        ShowMissionGoal(false);
        m_MissionDisplay.SetActive(false);
    }

    /// <summary>
    /// Restores the menu scene after the high-score display or the ending. It puts back the
    /// positions captured in Awake, plays the menu theme, resets difficulty, backgrounds and
    /// weather, and clears combat, mission-banner and slow-motion state. Setting
    /// m_iDisplayedMission to -1 makes the next run show the mission banner again.
    /// </summary>
    public void ResetMenu()
    {
        m_MenuScript.m_UIManager.blockInput = false;
        GlyphManager.Instance.EndActiveTechniques();
        DisableLastChanceDisplay();
        LastChanceInProgress = false;
        ShowClearTechniqueTapNotice(false);
        m_Ninja.UnPause();
        m_EnemyNinja.UnPause();
        m_Ninja.StopMenuJumpDust();
        m_Ninja.transform.position = MenuNinjaPosition;
        m_Camera.transform.position = MenuCameraPosition;
        m_House.position = MenuHousePosition;
        m_EnemyNinja.transform.position = MenuEnemyNinjaPosition;
        m_EnemyNinja.DisableNinjaOnScreen();
        m_Ninja.Stand();
        PlayMenuTheme();
        bMenuFall = false;
        GameOver = false;
        bHouseMoved = false;
        m_bEnemySpawned = false;
        m_CO_WasHitWithoutGlyph = false;
        bMenuFall = false;
        NinjasKilledOnlyWithGlyphsCount = 0;
        m_MenuScript.gameObject.SetActive(true);
        m_MenuScript.ResetMenu();
        SetMenu();
        m_Difficulty.ResetValues();
        m_Ninja.EnableNinjaOnScreen();
        m_EnemyNinja.EnableNinjaOnScreen();
        foreach (var bgm in BGM_Array)
        {
            bgm.ResetBGM();
        }

        // The weather object stays hidden until EndSpawnCombatObjects turns it on once CanHaveRain
        // allows it.
        if (m_WeatherManager.gameObject.activeSelf)
        {
            m_WeatherManager.gameObject.SetActive(false);
        }

        m_WeatherManager.ResetValues();
        ResetMenuStarted = false;
        ResetCombatVariables();
        m_iDisplayedMission = -1;
        m_bSkippingCombat = false;
        m_fSlomoTimer = 0;
        m_fEndingCameraOffset = 0;

        m_Ninja.KillLastChanceParticleEffects();
    }

    public void SetMenu()
    {
        m_WeatherManager.ResetValues();
        m_ScoreManager.ResetScore();
    }

    /// <summary>
    /// Positions and tilts the main camera once per frame. During play, on the score confirmation
    /// screen or in the ending, the camera blends between CameraPoint and CombatCameraPoint by how
    /// close the ninja is to the top of its jump. During the intro it pans right at 5 units per
    /// second. Every branch sets the rotation from the captured starting angle, and the Perlin sway
    /// is added last, so the noise is not compounded from frame to frame.
    /// </summary>
    public void UpdateCamera()
    {
        if ((bMenuOver && GameOver == false) || m_ScoreManager.m_HSConfirmationDiaplay.gameObject.activeSelf ||
            m_bEnding)
        {
            // For a positive JUMP_VELOCITY the value is 0 while rising at or above
            // JUMP_VELOCITY*TimeScaleStartPoint, 1 at the apex, and 0 again when falling that
            // fast. With JUMP_VELOCITY 10 and TimeScaleStartPoint 0.5 the limit is 5, so a
            // vertical speed of 2.5 or -2.5 gives 0.5 and a speed of 0 gives 1.
            float NinjaPercentY = m_Ninja.Y_Velocity < 0
                ? 1 + Mathf.Max(
                    m_Ninja.Y_Velocity / (m_Ninja.JUMP_VELOCITY * TimeScaleStartPoint), -1)
                : 1 - Mathf.Min(
                    m_Ninja.Y_Velocity / (m_Ninja.JUMP_VELOCITY * TimeScaleStartPoint), 1);

            // A dying or dead player leaves the camera drifting right at half the ninja's slow
            // movement instead of following the jump.
            if (m_Ninja.GetCurrentState() == BaseNinja.State.Dying ||
                m_Ninja.GetCurrentState() == BaseNinja.State.Dead)
            {
                m_Camera.transform.position =
                    m_Camera.transform.position + Vector3.right * m_Ninja.GetSlowMovement() * 0.5f;
                m_Camera.transform.eulerAngles = m_vInitialCameraAngle;
            }
            else if (m_bEnding)
            {
                // The offset grows by one per second and stops at 2, so after two seconds the
                // camera is level and two units above the follow height.
                m_fEndingCameraOffset = Mathf.Min(m_fEndingCameraOffset + 1 * Time.deltaTime, 2);
                m_Camera.transform.eulerAngles =
                    Vector3.Lerp(m_vInitialCameraAngle, Vector3.zero, m_fEndingCameraOffset / 2);
                m_Camera.transform.position = new Vector3(CameraPoint.position.x,
                    CameraPoint.position.y + m_CameraFollowheight + m_fEndingCameraOffset,
                    CameraPoint.position.z - m_CameraFollowdistance);
            }
            else
            {
                // An axis whose switch is off keeps its current value, which freezes Y and Z while
                // the player is dying.
                m_Camera.transform.position = new Vector3(
                    bUpdateCameraX
                        ? Mathf.Lerp(CameraPoint.position.x, CombatCameraPoint.position.x, NinjaPercentY)
                        : m_Camera.transform.position.x,
                    bUpdateCameraY ? Mathf.Lerp(CameraPoint.position.y + m_CameraFollowheight,
                        CombatCameraPoint.position.y + m_CameraFollowheight, NinjaPercentY) : m_Camera.transform.position.y,
                    bUpdateCameraZ ? Mathf.Lerp(CameraPoint.position.z - m_CameraFollowdistance,
                        CombatCameraPoint.position.z - m_CameraFollowdistance, NinjaPercentY) : m_Camera.transform.position.z);
                m_Camera.transform.eulerAngles = m_vInitialCameraAngle;
            }
        }
        else if (m_bIntro)
        {
            m_Camera.transform.position = new Vector3(m_Camera.transform.position.x + 5 * Time.deltaTime,
                m_Camera.transform.position.y, m_Camera.transform.position.z);
            m_Camera.transform.eulerAngles = m_vInitialCameraAngle;
        }
        else
        {
            m_Camera.transform.eulerAngles = m_vInitialCameraAngle;
        }

        // The sample positions advance by their speeds each frame. PerlinNoise returns values of
        // about 0 to 1, so each axis sways by up to roughly the amplitude in degrees.
        m_fCameraPerlinX += m_fCameraPerlinSpeedX * Time.deltaTime;
        m_fCameraPerlinY += m_fCameraPerlinSpeedY * Time.deltaTime;
        m_vPerlinCameraNoise.x = Mathf.PerlinNoise(m_fCameraPerlinX, 0) * m_fCameraPerlinAmplitude;
        m_vPerlinCameraNoise.y = Mathf.PerlinNoise(m_fCameraPerlinY, 0) * m_fCameraPerlinAmplitude;
        m_Camera.transform.eulerAngles = m_Camera.transform.rotation.eulerAngles + m_vPerlinCameraNoise;
    }

    public bool IsPaused()
    {
        return Paused;
    }

    /// <summary>
    /// Freezes every combat object, disables its script so its Update stops, and pauses both
    /// ninjas. The Paused flag also stops spawning, clicks, skip timing and the mission banner.
    /// </summary>
    public void Pause()
    {
        Paused = true;
        foreach (CombatObject CurCo in CombatObjectList)
        {
            CurCo.Pause();
            CurCo.enabled = false;
        }

        m_Ninja.Pause();
        m_EnemyNinja.Pause();
    }

    /// <summary>
    /// A combat object's script is turned back on only if its renderer is still enabled, so objects
    /// that were cleared or hidden before the pause stay inactive.
    /// </summary>
    public void UnPause()
    {
        m_Ninja.UnPause();
        m_EnemyNinja.UnPause();
        Paused = false;
        foreach (CombatObject CurCo in CombatObjectList)
        {
            CurCo.UnPause();
            CurCo.enabled = CurCo.GetRenderer().enabled;
        }
    }

    /// <summary>
    /// Moves the enemy between EnemyNinjaStartingPoint and EnemyNinjaPoint in step with the player.
    /// While the player is Jumping, progress follows the same velocity curve as the camera, and the
    /// jump timer is set to match it so the enemy can finish the remaining time after the player
    /// leaves that state. For example, with EnemyJumpDuration 0.8 a progress of 0.5 sets the timer
    /// to 0.4, and 0.4 more seconds bring the progress to exactly 1, which UpdateGame requires
    /// before the enemy starts fighting.
    /// </summary>
    public void UpdateEnemyNinjaJump()
    {
        if (m_Ninja.GetCurrentState() == BaseNinja.State.Jumping)
        {
            m_CurrentVelocityPercentage = Mathf.Min(m_Ninja.Y_Velocity < 0
                ? 1 + Mathf.Max(
                    m_Ninja.Y_Velocity / (m_Ninja.JUMP_VELOCITY * TimeScaleStartPoint), -1)
                : 1 - Mathf.Min(
                    m_Ninja.Y_Velocity / (m_Ninja.JUMP_VELOCITY * TimeScaleStartPoint), 1), 1);
            m_fEnemyJumpTime = m_CurrentVelocityPercentage * EnemyJumpDuration;
            // Held at zero while the player is in the air; UpdateGame refills it to FightDuration
            // until the wave has started spawning.
            FightTimer = 0;
        }
        else
        {
            // Clamping to EnemyJumpDuration makes the ratio land on exactly 1 rather than
            // overshoot it.
            m_fEnemyJumpTime = Mathf.Min(m_fEnemyJumpTime + Time.deltaTime, EnemyJumpDuration);
            m_CurrentVelocityPercentage = m_fEnemyJumpTime / EnemyJumpDuration;
        }

        // Depth is set to 0 each frame, whatever the anchors' z is.
        m_EnemyNinja.transform.position = new Vector3(
            Mathf.Lerp(EnemyNinjaStartingPoint.position.x, EnemyNinjaPoint.position.x,
                m_CurrentVelocityPercentage),
            Mathf.Lerp(EnemyNinjaStartingPoint.position.y, EnemyNinjaPoint.position.y,
                m_CurrentVelocityPercentage), 0);
    }

    /// <summary>
    /// Applies the outcome of a finished exchange when the player ninja reports it. If the attack
    /// was not absorbed and the player won, the enemy is killed once (skipped if it is already
    /// dying): mission mode uses up the chosen pending enemy, and other modes add to and save the
    /// score. If the player lost, the player dies and gets the death slow motion. An absorbed
    /// attack only pauses the enemy, unless a bomb is hurting both ninjas.
    /// </summary>
    public void KillDeadCharacter()
    {
        if (!PlayerLivedThroughAttack)
        {
            if (PlayerWonFight)
            {
                if (m_EnemyNinja.GetCurrentState() != BaseNinja.State.Dying)
                {
                    if (m_CurrentMode == 3)
                    {
                        // -1 means this enemy's entry was already removed, so a second report
                        // cannot remove another pending enemy.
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

                    OnNinjaKilled();
                    m_EnemyNinja.StartDying(m_Ninja.CurrentAnimation, true);
                }
            }
            else
            {
                m_Ninja.StartDying(m_EnemyNinja.CurrentAnimation, true);
                OnPlayerDied();
            }
        }
        else if (!BothNinjasMustBeHurt)
        {
            m_EnemyNinja.Pause();
        }
    }

    /// <summary>
    /// Spawns a combat object at a random point in one cell of a MAX_X by MAX_Y grid that covers
    /// the central CombatSpawnAreaInDeviceX by CombatSpawnAreaInDeviceY part of the screen. RH
    /// picks the column, and that column's own TabRH source picks the row. The object is added to
    /// CombatObjectList disabled, and callers enable it after setting it up.
    /// </summary>
    public void InstantiatePrefab(CombatObject Prefab, bool bRandomRotation)
    {
        // The drawn values come back as objects and are turned into ints through their text.
        int RomdX = int.Parse(RH.GetRandomValue().ToString());
        int RomdY = int.Parse(TabRH[RomdX].GetRandomValue().ToString());

        float PartWidth = Screen.width * CombatSpawnAreaInDeviceX / MAX_X;
        float PartHeight = Screen.height * CombatSpawnAreaInDeviceY / MAX_Y;

        // Example: a 960-pixel screen with an X fraction of 0.6 and three columns gives 192-pixel
        // cells offset by (960-576)/2 = 192, so column 1 starts at 384. With
        // MiniSquareRemovalPercentage 0.1 the x is drawn from 403.2 to 556.8.
        float ColumnX = Screen.width * CombatSpawnAreaInDeviceX / MAX_X * RomdX +
                        (Screen.width - Screen.width * CombatSpawnAreaInDeviceX) / 2;
        float RowY = Screen.height * CombatSpawnAreaInDeviceY / MAX_Y * RomdY +
                       (Screen.height - Screen.height * CombatSpawnAreaInDeviceY) / 2;
        // The screen point is converted through the 2D camera at depth 0. Callers ask for a random
        // whole-degree spin of 0 to 179 for attacks and bombs, and none for shurikens.
        CombatObject RefObj = (CombatObject)Instantiate(Prefab, m_Camera2D.ScreenToWorldPoint(new Vector3(
                Random
                    .Range(ColumnX + PartWidth * MiniSquareRemovalPercentage,
                        ColumnX + PartWidth - PartWidth * MiniSquareRemovalPercentage),
                Random.Range(RowY + PartHeight * MiniSquareRemovalPercentage,
                    RowY + PartHeight - PartHeight * MiniSquareRemovalPercentage), 0)),
            Quaternion.Euler(0, 0, bRandomRotation ? Random.Range(0, 180) : 0));

        CombatObjectList.Add(RefObj);

        // Each spawn takes the current depth and then lowers it by one, so the first object of a
        // round sits at 200 and the next at 199.
        RefObj.transform.position = new Vector3(RefObj.transform.position.x, RefObj.transform.position.y,
            CombatSpriteSpawnZ--);
        RefObj.transform.parent = transform;
        RefObj.enabled = false;
        // Sets the static shard target on every spawn, to the same value Awake assigns.
        CombatObject.UI_ShardPosition = UI_ShardPosition;
    }

    /// <summary>
    /// Prepares the next wave against the same enemy. It closes and reopens the score round, clears
    /// the round flags so the Fighting branch of UpdateGame calls StartSpawnCombatObjects again,
    /// resets spawn depth, combo timing, the random spawn sources and the per-round bomb and
    /// shuriken counters, and reports the attack count to ChallengeManager. Unlike
    /// ResetCombatVariables it leaves the existing combat objects in place.
    /// </summary>
    public void ResetRoundVariables()
    {
        m_ScoreManager.EndRound();
        RoundOver = BothNinjasMustBeHurt = ACombatObjectWasHit = FightWon =
            CombatObjectsDoneSpawning = CombatSpritesSpawned = false;
        CompletionDisplayManager.Instance.ResetRoundVariables();

        CombatSpriteSpawnZ = BASE_COMBAT_SPRITE_SPAWN_Z;
        LastComboTime = 0;
        RH.Reset();
        for (int i = 0; i < TabRH.Length; i++)
        {
            TabRH[i].Reset();
        }

        GlyphManager.Instance.ResetRoundVariables();
        GlyphManager.Instance.SetActivePowerButton(false);
        ChallengeManager.Instance.RoundOver(m_AttackCount);
        Bomb.BombsSeenInRound = Shuriken.ShurikensSeenInRound = 0;
        m_ScoreManager.StartRound();
    }

    /// <summary>
    /// Full combat reset, used between enemies, on the menu and after hurts. It clears the round
    /// flags and the enemy-colour flag, so the next SpawnEnemy picks a new colour and round count,
    /// stops both standing attacks, destroys every listed combat object and empties the list.
    /// Dangling bombs are not in the list and are left to UpdateDanglingBombs.
    /// </summary>
    public void ResetCombatVariables()
    {
        RoundOver = EnemyNinjaColorSet = BothNinjasMustBeHurt = ACombatObjectWasHit =
            FightWon = CombatObjectsDoneSpawning = CombatSpritesSpawned =
               m_Ninja.InStandingAttack = m_EnemyNinja.InStandingAttack = false;
        CompletionDisplayManager.Instance.ResetRoundVariables();
        GlyphManager.Instance.SetActivePowerButton(false);
        m_CO_WasHitWithoutGlyph = false;
        ChallengeManager.Instance.RoundOver(m_AttackCount);
        Bomb.BombsSeenInRound = Shuriken.ShurikensSeenInRound = 0;

        CombatSpriteSpawnZ = BASE_COMBAT_SPRITE_SPAWN_Z;
        foreach (CombatObject obj in CombatObjectList)
        {
            Destroy(obj.gameObject);
        }

        CombatObjectList.Clear();
        LastComboTime = 0;
        RH.Reset();
        for (int i = 0; i < TabRH.Length; i++)
        {
            TabRH[i].Reset();
        }

        GlyphManager.Instance.ResetRoundVariables();
    }

    /// <summary>
    /// Forces the current wave to completion: each enabled object completes with the true flag, and
    /// the outcome follows whether the player ninja is alive. A win decrements CurrentRound, which
    /// either ends the fight or starts the next wave, and RoundOver stops a second call in the same
    /// wave from counting again.
    /// </summary>
    public void EndCombat()
    {
        foreach (CombatObject obj in CombatObjectList)
        {
            if (obj.enabled)
            {
                obj.CompletePerfectly(true);
            }
        }

        PlayerWonFight = m_Ninja.IsAlive();
        FightWon = true;

        if (!RoundOver && PlayerWonFight)
        {
            RoundOver = true;
            if (--CurrentRound < 1)
            {
                EndFight();
            }
            else
            {
                CombatSpritesSpawned = true;
                if (m_Ninja.InStandingAttack == false)
                {
                    m_Ninja.StartStandingAttack();
                    m_EnemyNinja.StartStandingAttack();
                }

                ResetRoundVariables();
            }
        }
    }

    /// <summary>
    /// Ends the whole fight rather than one wave. Pending bombs and shurikens are cancelled,
    /// enabled objects complete with the false flag, and the player wins only if no object is still
    /// enabled afterwards. A win sets CurrentRound to 0, so EndFight runs at once.
    /// </summary>
    public void EndFullCombat()
    {
        foreach (CombatObject obj in CombatObjectList)
        {
            if (obj.enabled)
            {
                obj.CompletePerfectly(false);
            }
        }

        BombToSpawn = 0;
        ShurikenToSpawn = 0;

        PlayerWonFight = true;
        foreach (CombatObject obj in CombatObjectList)
        {
            PlayerWonFight = PlayerWonFight && !obj.enabled;
        }

        FightWon = true;

        if (!RoundOver && PlayerWonFight)
        {
            RoundOver = true;
            CurrentRound = 0;
            EndFight();
        }
    }

    /// <summary>
    /// Routes mouse input into combat only while the pointer is above the power button's top edge.
    /// A press starts a gesture, a release may count as a tap, and holding the button runs a swipe
    /// every frame, including the frame the press began.
    /// </summary>
    public void UpdateClicks()
    {
        if (CursorIsOverPowerButton())
        {
            if (Input.GetMouseButtonDown(0))
            {
                UpdateMouseDown(GetMousePosition());
            }
            else if (Input.GetMouseButtonUp(0))
            {
                UpdateMouseUp(GetMousePosition());
            }
            if (Input.GetMouseButton(0))
            {
                UpdateMouseHold();
            }
        }
    }

    /// <summary>
    /// Compares the pointer with the screen y of the button's top-left corner. Screen y grows
    /// upward, so true means the pointer is above the button.
    /// </summary>
    public bool CursorIsOverPowerButton()
    {
        return GetMousePosition().y >
               m_Camera2D.WorldToScreenPoint(PowerButton.transform.position + PowerButton.TopLeft).y;
    }

    /// <summary>
    /// Records where and when the gesture began for the tap test in UpdateMouseUp, clears this
    /// gesture's hit flag, and forwards the press to each enabled combat object.
    /// </summary>
    public void UpdateMouseDown(Vector2 CurrentMousePosition)
    {
        m_bMouseDownHitSomething = false;
        MouseDownPosition = PreviousMousePosition = ConvertVector3ToVector2(CurrentMousePosition);
        MouseDownTime = Time.time;
        for (int i = 0; i < CombatObjectList.Count; i++)
        {
            if (CombatObjectList[i].enabled == true)
            {
                CombatObjectList[i].OnMouseDown();
            }
        }
    }

    /// <summary>
    /// Ends a gesture. Every object's WasFullyHit is cleared first, so only this release's tap can
    /// set it. A release within MAX_CLICKMouseDownTime seconds and within Poke.PokeRange of the
    /// press counts as a tap. Off the menu interface, a gesture that hit nothing breaks the combo
    /// and shows the miss display, unless a glyph was completed, in which case that glyph flag is
    /// used up instead.
    /// </summary>
    public void UpdateMouseUp(Vector2 CurrentMousePosition)
    {
        bool IsOnMenu = m_MenuScript.IsPositionOnInterface(CurrentMousePosition);
        foreach (CombatObject Current in CombatObjectList)
        {
            Current.WasFullyHit = false;
        }

        if (Time.time - MouseDownTime <= MAX_CLICKMouseDownTime &&
            CombatObject.IsInRange(CurrentMousePosition, MouseDownPosition, Poke.PokeRange)) UpdateOn(false);
        PreviousMousePosition = CurrentMousePosition;
        if (!IsOnMenu)
        {
            if (GlyphManager.Instance.GlyphAcheived == false)
            {
                if (ACombatObjectWasHit == false && m_bMouseDownHitSomething == false)
                {
                    m_ScoreManager.AllCombo = false;
                    m_MissDisplay.Display();
                    ResetCombo();
                }
            }
            else
            {
                GlyphManager.Instance.GlyphAcheived = false;
            }
        }
    }

    public void UpdateMouseHold()
    {
        UpdateOn(true);
    }

    public static Vector2 GetMousePosition()
    {
        return ConvertVector3ToVector2(Input.mousePosition);
    }

    public static Vector2 GetInputPosition()
    {
        return GetMousePosition();
    }

    public static Vector2 ConvertVector3ToVector2(Vector3 V)
    {
        return new Vector2(V.x, V.y);
    }

    /// <summary>
    /// Applies one tap or swipe to the combat objects. A tap first finds the closest enabled object
    /// whose OnTapTest accepts the pointer and hits only that one, while a swipe hits every enabled
    /// object. A return value other than DEFAULT_RETURN_VALUE means the object is cleared: it
    /// counts toward the combo and is deactivated. A partial hit (WasFullyHit) only marks the
    /// gesture as a hit. PlayerWonFight ends up true only if every object that was enabled is
    /// disabled by the end, which closes the wave.
    /// </summary>
    public void UpdateOn(bool Swipe)
    {
        int i;
        CombatObject RefCO = null;

        PlayerWonFight = true;

        // After an area kill, the hit flag it set survives one call, so the release that follows
        // does not register a miss.
        if (KillCombatObjectsInAreaWasUsed == false)
            ACombatObjectWasHit = false;
        else
            KillCombatObjectsInAreaWasUsed = false;

        CombatObject ClosestCombatObject = null;
        float ClosestDistance = 9999999;

        if (Swipe == false)
        {
            for (i = 0; i < CombatObjectList.Count; i++)
            {
                RefCO = CombatObjectList[i];

                if (RefCO.enabled == true)
                {
                    if (RefCO.OnTapTest(PreviousMousePosition))
                    {
                        float distance = RefCO.GetTapDistance(PreviousMousePosition);
                        if (distance < ClosestDistance)
                        {
                            ClosestCombatObject = RefCO;
                            ClosestDistance = distance;
                        }
                    }
                }
            }
        }

        for (i = 0; i < CombatObjectList.Count; i++)
        {
            RefCO = CombatObjectList[i];
            if (RefCO.enabled == true)
            {
                if (Swipe || RefCO == ClosestCombatObject)
                {
                    float TapValue = 0f;

                    //Where the hits get calculated and incremented.
                    if (Swipe)
                        TapValue = RefCO.OnSwipe(PreviousMousePosition);
                    else if (RefCO == ClosestCombatObject)
                        TapValue = RefCO.OnTap(PreviousMousePosition);

                    if (TapValue != CombatObject.DEFAULT_RETURN_VALUE)
                    {
                        ProcessCombo(RefCO);
                        RefCO.Deactivate();
                        m_CO_WasHitWithoutGlyph = ACombatObjectWasHit = m_bMouseDownHitSomething = true;
                        if (m_Ninja.InStandingAttack == false)
                        {
                            m_Ninja.StartStandingAttack();
                            m_EnemyNinja.StartStandingAttack();
                        }
                    }
                    else if (RefCO.WasFullyHit)
                    {
                        m_CO_WasHitWithoutGlyph = ACombatObjectWasHit = m_bMouseDownHitSomething = true;
                        if (m_ScoreManager.GetComboCount() > 1)
                            LastComboTime = Time.time;
                        if (m_Ninja.InStandingAttack == false && RefCO.m_bAllowStandingAttack)
                        {
                            m_Ninja.StartStandingAttack();
                            m_EnemyNinja.StartStandingAttack();
                        }

                        RefCO.WasFullyHit = false;
                    }
                }

                // Objects that were already disabled before this loop are skipped and cannot hold
                // back the win.
                PlayerWonFight = PlayerWonFight && !RefCO.enabled;
            }
        }

        // Example with TotalRounds 3: clearing the first wave takes CurrentRound from 3 to 2 and
        // prepares the next wave, and the third clear takes it to 0 and calls EndFight.
        if (!RoundOver && PlayerWonFight)
        {
            RoundOver = true;
            FightWon = true;
            if (--CurrentRound < 1)
            {
                EndFight();
            }
            else
            {
                CombatSpritesSpawned = true;
                if (m_Ninja.InStandingAttack == false)
                {
                    m_Ninja.StartStandingAttack();
                    m_EnemyNinja.StartStandingAttack();
                }

                ResetRoundVariables();
            }
        }
    }

    /// <summary>
    /// Checks for a wave win outside of input, for example after objects disable themselves. If
    /// every enabled object left is a bomb, all bombs are moved to m_DanglingBombs so they finish
    /// on their own, and the wave counts as won.
    /// </summary>
    public void VerifyIfPlayerWonFight()
    {
        CombatObject RefCO = null;

        PlayerWonFight = true;

        bool bOnlyHasBombLeft = true;
        foreach (CombatObject CurCo in CombatObjectList)
        {
            RefCO = CurCo;
            PlayerWonFight = PlayerWonFight && !RefCO.enabled;
            // The as cast gives null for anything that is not a bomb, so any enabled attack or
            // shuriken that remains keeps bOnlyHasBombLeft false.
            if (RefCO.enabled && (RefCO as Bomb) == null)
                bOnlyHasBombLeft = false;
        }

        if(bOnlyHasBombLeft)
        {
            for(int i = 0; i < CombatObjectList.Count; ++i)
            {
                Bomb bomb = CombatObjectList[i] as Bomb;
                if(bomb)
                {
                    bomb.SetDangling();
                    m_DanglingBombs.Add(bomb);
                    CombatObjectList.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the element that moved into this slot
                    // from being skipped; disabled bombs are moved as well.
                    --i;
                }
            }
            PlayerWonFight = true;
        }

        if (PlayerWonFight)
        {
            FightWon = true;
            if (--CurrentRound < 1)
            {
                EndFight();
            }
            else
            {
                CombatSpritesSpawned = true;
                if (m_Ninja.InStandingAttack == false)
                {
                    m_Ninja.StartStandingAttack();
                    m_EnemyNinja.StartStandingAttack();
                }

                ResetRoundVariables();
            }
        }
    }

    /// <summary>
    /// Finishes the fight against the current enemy. It counts a glyph-only kill when no object was
    /// hit directly, makes the player attack and the enemy get hurt, and clears m_bEnemySpawned so
    /// the Attacking branch of UpdateGame can bring the next enemy. A full combo of 2 or more hits
    /// adds lightning, 3 or more also shows the full-combo banner and a short slow motion, and
    /// finishing with under 0.25 s on the timer reports a close call.
    /// </summary>
    public void EndFight()
    {
        if (!m_CO_WasHitWithoutGlyph) ++NinjasKilledOnlyWithGlyphsCount;
        ChallengeManager.Instance.NinjaWasKilled(NinjasKilledOnlyWithGlyphsCount);
        PlayerLivedThroughAttack = false;
        m_Ninja.InStandingAttack = m_EnemyNinja.InStandingAttack = false;
        GlyphManager.Instance.Deactivate();
        GlyphManager.Instance.OnRoundEnded();
        m_Ninja.StartAttacking();
        m_bEnemySpawned = false;
        m_EnemyNinja.StartHurt();
        if (IsAllCombo())
        {
            int comboCount = m_ScoreManager.GetComboCount();
            if (comboCount >= 2) m_WeatherManager.m_RainManager.LighningStrike(true);
            if (comboCount >= 3)
            {
                m_ScoreManager.DisplayFullCombo();
                ChallengeManager.Instance.OnFullCombo();
                StartSlomo(0.2f, 1, 0.1f);
            }
        }

        if(FightTimer < 0.25f) ChallengeManager.Instance.OnCloseCall();
    }

    /// <summary>
    /// A press only records the start point. A release within TapSpriteTolerence pixels of it emits
    /// the tap particle.
    /// </summary>
    public void UpdateTapSprite(Vector2 CurrentMousePosition)
    {
        if (Input.GetMouseButtonDown(0))
        {
            MouseDownPosition = PreviousMousePosition = GetMousePosition();
        }
        else if (Input.GetMouseButtonUp(0) && Vector3.Distance(MouseDownPosition, CurrentMousePosition) <=
                 TapSpriteTolerence)
        {
            m_TapParticleController.Emit(CurrentMousePosition);
        }
    }

    /// <summary>
    /// Sets the looping touch sound from pointer speed. Each frame appends one sample, the pointer
    /// movement in pixels times SoundDamp (zero when not dragging during a fight), and averages the
    /// newest SoundAvgSampleCount samples. The divisor is always SoundAvgSampleCount, so the first
    /// frames, with fewer samples, read quieter. The volume is SFXVolume times the average capped
    /// at 1, and the pitch runs from Default_Sound_Pitch minus PitchModificationMax up to
    /// Default_Sound_Pitch plus it.
    /// </summary>
    public void PlayTouchSFX()
    {
        var Direction = new Vector2(0, 0);
        if (PlaySFX)
        {
            if (CanUpdateFightInput())
                UpdateTapSprite(GetMousePosition());
        }

        if (PlaySFX)
        {
            if (Input.GetMouseButton(0) && CanUpdateFightInput())
            {
                Direction = PreviousMousePosition - (Vector2)Input.mousePosition;
                TouchTrail.transform.position = m_Camera2D.ScreenToWorldPoint(Input.mousePosition);
                TouchTrail.transform.position = new Vector3(TouchTrail.transform.position.x,
                    TouchTrail.transform.position.y, 0);
            }
            else
            {
                Direction = new Vector2(0, 0);
            }
        }

        TouchSFX_Volumes.Add(Direction.magnitude * SoundDamp);
        float Average = 0;
        for (int i = TouchSFX_Volumes.Count - 1;
             i > TouchSFX_Volumes.Count - 1 - SoundAvgSampleCount && i >= 0;
             i--)
        {
            Average += TouchSFX_Volumes[i];
        }

        // Example: a count of 4 with newest samples 0.2, 0.4, 0 and 0 gives 0.15, and with a
        // default pitch of 1 and PitchModificationMax 0.2 the pitch becomes 1 - 0.2 + 0.4 * 0.15 =
        // 0.86.
        Average /= SoundAvgSampleCount;

        Touch_SFX_AudioSource.volume = SFXVolume * Mathf.Min(1,
            Average);
        Touch_SFX_AudioSource.pitch = Default_Sound_Pitch - PitchModificationMax +
                                      PitchModificationMax * 2 * Mathf.Min(1, Average);
        // UpdateOn runs earlier in the frame from Update, so it tests the position stored here on
        // the previous frame.
        PreviousMousePosition = GetMousePosition();
    }

    public void DisableCombatObjectsScripts()
    {
        for (int i = 0; i < CombatObjectList.Count; i++)
        {
            CombatObjectList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears every enabled object within AreaRange of the pointer's world position. Each one
    /// counts toward the combo and starts the standing attack, and the number killed goes to
    /// ChallengeManager. The wave-end handling matches UpdateOn, and the world position is returned
    /// to the caller.
    /// </summary>
    public Vector2 KillCombatObjectsInArea(float AreaRange)
    {
        KillCombatObjectsInAreaWasUsed = PlayerWonFight = true;
        Vector2 Position = m_Camera2D.ScreenToWorldPoint(GetMousePosition());
        int killed = 0;
        foreach (CombatObject CurCo in CombatObjectList)
        {
            if (CurCo.enabled == true)
            {
                if (CurCo.IsInAreaRange(Position, AreaRange))
                {
                    ProcessCombo(CurCo);
                    ACombatObjectWasHit = true;
                    ++killed;
                    CurCo.CompletePerfectly(true);
                    if (m_Ninja.InStandingAttack == false)
                    {
                        m_Ninja.StartStandingAttack();
                        m_EnemyNinja.StartStandingAttack();
                    }
                }

                PlayerWonFight = PlayerWonFight && !CurCo.enabled;
            }
        }
        ChallengeManager.Instance.KillCombatObjectsInAreaUsed(killed);

        if (!RoundOver && PlayerWonFight)
        {
            RoundOver = true;
            FightWon = true;
            if (--CurrentRound < 1)
            {
                EndFight();
            }
            else
            {
                CombatSpritesSpawned = true;
                if (m_Ninja.InStandingAttack == false)
                {
                    m_Ninja.StartStandingAttack();
                    m_EnemyNinja.StartStandingAttack();
                }

                ResetRoundVariables();
            }
        }

        return Position;
    }

    /// <summary>
    /// Sets every listed object, enabled or not, to need a single hit.
    /// </summary>
    public void HitsNeededToOne()
    {
        foreach (CombatObject CurCo in CombatObjectList)
        {
            CurCo.SetHitsNeeded(1, false);
        }
    }

    /// <summary>
    /// Skips the fight with the current enemy. The combo is lost, all objects and pending bombs and
    /// shurikens are dropped, the timer and glyphs are hidden, CurrentRound goes to 0 and the
    /// player ninja disappears. UpdateSkipCombat finishes the sequence on a timer.
    /// </summary>
    public void SkipCombat()
    {
        m_Ninja.InStandingAttack = m_EnemyNinja.InStandingAttack = false;
        m_ScoreManager.AllCombo = false;
        DisableAllCombatObjects();
        FightWon = PlayerWonFight = true;
        PlayerLivedThroughAttack = false;
        Timer.gameObject.SetActive(false);
        TimerLastSecond.gameObject.SetActive(false);
        GlyphManager.Instance.Deactivate();
        GlyphManager.Instance.OnRoundEnded();
        CurrentRound = 0;
        m_Ninja.Disappear();
        GlyphManager.Instance.HideGlyphEffects();

        foreach (var co in CombatObjectList)
        {
            co.gameObject.SetActive(false);
        }

        BombToSpawn = 0;
        ShurikenToSpawn = 0;

        m_bSkippingCombat = true;
        m_fSkippingCombatTimer = EnemyNinjaSmokeScreenWaitDuration;
    }

    /// <summary>
    /// Two-step countdown in scaled time, frozen while paused. After
    /// EnemyNinjaSmokeScreenWaitDuration the enemy is marked AwaitingDeath and the timer restarts
    /// with the rest of NinjaSmokeScreenDuration. When that runs out, the skip glyph fires, the
    /// ninja reappears and starts falling, and combat state is reset. For example, durations of 2
    /// and 0.5 give 0.5 s and then 1.5 s.
    /// </summary>
    public void UpdateSkipCombat()
    {
        if (m_bSkippingCombat && !Paused)
        {
            m_fSkippingCombatTimer -= Time.deltaTime;
            if (m_fSkippingCombatTimer <= 0)
            {
                if (m_EnemyNinja.AwaitingDeath == false)
                {
                    m_EnemyNinja.AwaitingDeath = true;
                    m_fSkippingCombatTimer = NinjaSmokeScreenDuration - EnemyNinjaSmokeScreenWaitDuration;
                }
                else
                {
                    GlyphManager.Instance.SkipFightGlyph.Activate();
                    GlyphManager.Instance.SkipFightGlyph.Trigger();
                    m_Ninja.Reappear();
                    GlyphManager.Instance.ResumeGlyphEffects();
                    ResetCombatVariables();
                    m_Ninja.StartFalling();
                    m_bSkippingCombat = false;
                }
            }
        }
    }

    public void DisableAllCombatObjects()
    {
        foreach (CombatObject CurCo in CombatObjectList)
        {
            CurCo.gameObject.SetActive(false);
        }
    }

    public bool GetPlayerWonExange()
    {
        return FightWon;
    }

    /// <summary>
    /// Makes fading objects fully opaque for good and stops all flashing. Each object that was
    /// partly transparent reports a revealed fading attack.
    /// </summary>
    public void MakeAllCombatObjectsReappearForEver()
    {
        foreach (CombatObject CurCo in CombatObjectList)
        {
            if (CurCo.SupportsFading())
            {
                if (CurCo.GetRenderer().material.color.a < 1)
                    ChallengeManager.Instance.OnRevealFadingAttack();
                Color color = CurCo.GetRenderer().material.color;
                color.a = 1;
                CurCo.GetRenderer().material.color = color;
            }
            CurCo.StopAllFlashing();
        }
    }

    /// <summary>
    /// Same reveal as above, but temporary. Flashing restarts from scratch, and each object stays
    /// visible for pTime before it may fade once more.
    /// </summary>
    public void MakeAllCombatObjectsReappearForTime(float pTime)
    {
        foreach (CombatObject CurCo in CombatObjectList)
        {
            CurCo.ResetFlashing();
            if (CurCo.SupportsFading())
            {
                if (CurCo.GetRenderer().material.color.a < 1)
                    ChallengeManager.Instance.OnRevealFadingAttack();
                Color color = CurCo.GetRenderer().material.color;
                color.a = 1;
                CurCo.GetRenderer().material.color = color;
            }
            CurCo.WaitOnlyOnceBeforeDisapearing = true;
            CurCo.VisibilityDuration = pTime;
        }
    }

//--------------------------------------------------------------------
// SFX

    public void PlayButtonSound()
    {
        // Each one-shot sound sets SFXVolume on the shared source first, so a settings change
        // applies to the next sound played.
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_ButtonSound);
    }

    public void PlayGongSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_GongSound);
    }

    public void PlayFullCombSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_FullComboSound);
    }

    public void PlayBuySound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_BuySound);
    }

    public void PlayArmorySound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_ArmorySound);
    }

    public void PlaySkillTreeSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_SkillTreeSound);
    }

    public void PlayLastChanceSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_LastChanceSound);
    }

    public void PlayLastChanceButtonSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_LastChanceButtonSound);
    }

    public void PlayGlyphModeSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_GlyphModeSound);
    }

    public void PlayStartSlomoSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_StartSlomoSound);
    }

    public void PlayEndSlomoSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_EndSlomoSound);
    }

    public void PlaySwordClingSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        // Picks one clip at random, with Maths.RandomInt given the array length.
        m_SFXSoundSource.PlayOneShot(m_SwordClingSounds[Maths.RandomInt(m_SwordClingSounds.Length)]);
    }

    public void PlayMainMenuSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_MainMenuSound);
    }

    public void PlayPaperSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_PaperSound);
    }

    public void PlayEquipSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_EquipSound);
    }

    public void PlayErrorSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_ErrorSound);
    }

    public void PlayTestSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_TestSounds[Maths.RandomInt(m_TestSounds.Length)]);
    }

    public void PlayScrollSpinSound()
    {
        m_SFXSoundSource.volume = SFXVolume;
        m_SFXSoundSource.PlayOneShot(m_ScrollSpinSound);
    }

    public void PlayCinematicVoice(AudioClip voice)
    {
        // The voice uses SFXVolume. UpdateCinematic and IsInEndingDialog read this source's
        // playback state.
        m_CinematicVoiceSource.volume = SFXVolume;
        m_CinematicVoiceSource.clip = voice;
        m_CinematicVoiceSource.Play();
    }

    public void StopCinematicVoice()
    {
        m_CinematicVoiceSource.Stop();
    }

//--------------------------------------------------------------------
// UI stuff

    public int GetCombatObjectCount()
    {
        return CombatObjectList.Count;
    }

    public void ShowClearTechniqueTapNotice(bool bShow)
    {
        m_ClearTechniqueTapNotice.SetActive(bShow);
    }

    /// <summary>
    /// Snaps the button's x and y scale to fBaseScale, then tweens from 90% of it back up over 0.2
    /// s; z is left unchanged.
    /// </summary>
    public void DoButtonScaleBump(GameObject button, float fBaseScale)
    {
        button.transform.localScale = new Vector3(fBaseScale, button.transform.localScale.y,
            button.transform.localScale.z);
        button.transform.localScale = new Vector3(button.transform.localScale.x, fBaseScale,
            button.transform.localScale.z);
        iTween.ScaleFrom(button,
            iTween.Hash("x", fBaseScale * 0.9f, "y", fBaseScale * 0.9f, "time", 0.2f, "easetype",
                iTween.EaseType.easeOutQuad));
    }

    /// <summary>
    /// The first press of a last chance starts the mini game. It shows both bars, lifts the pause
    /// set by PlayerLoosesFight and starts both ninjas' last-chance animations. Later presses add
    /// to the player's bar by an amount that depends on how many last chances have been used.
    /// </summary>
    public void LastChanceButtonClick()
    {
        PlayLastChanceButtonSound();
        if (LastChanceStarted)
        {
            // The base count minus the remaining count is the number already used. For example, a
            // base of 3 with 2 left gives 1 and adds LastChanceTapProgress, 1 left gives 2, and
            // any other result uses LastChanceTapProgress3.
            int LastChanceIndex = -(m_Ninja.GetNbLastChanceAvailable() -
                                    m_Ninja.GetNbBaseLastChanceAvailable());
            if (LastChanceIndex == 1)
                LastChanceBar.Value = LastChanceBar.Value + LastChanceTapProgress;
            else
            {
                if (LastChanceIndex == 2)
                    LastChanceBar.Value = LastChanceBar.Value + LastChanceTapProgress2;
                else
                    LastChanceBar.Value = LastChanceBar.Value + LastChanceTapProgress3;
            }

            LastChanceBarPulse.DoPulse();
        }
        else
        {
            LastChanceStarted = true;
            LastChanceBar.gameObject.SetActive(true);
            EnemyLastChanceBar.gameObject.SetActive(true);
            UnPause();
            m_ScoreManager.UnPause();
            m_Ninja.StartLastChance();
            m_EnemyNinja.StartLastChance();
            m_LastChanceHint.SetActive(false);
        }
    }

    /// <summary>
    /// Splits the time into two digits of seconds and two of hundredths. For example, 12.345 gives
    /// 12 seconds and 34 hundredths, so TimerDigit1 to TimerDigit4 read 1, 2, 3 and 4. At 100
    /// seconds or more the tens slot shows more than one digit.
    /// </summary>
    public void SetTimerDigits(float fTime)
    {
        int Seconds = Mathf.FloorToInt(fTime);
        int Digit2 = Seconds < 10 ? 0 : Mathf.FloorToInt(Seconds / 10);
        int Digit1 = Seconds - Digit2 * 10;
        int Frames = Mathf.FloorToInt((fTime - Seconds) * 100);
        int Digit4 = Frames < 10 ? 0 : Mathf.FloorToInt(Frames / 10);
        int Digit3 = Frames - Digit4 * 10;
        TimerDigit4.Text = string.Empty + Digit3;
        TimerDigit3.Text = string.Empty + Digit4;
        TimerDigit2.Text = string.Empty + Digit1;
        TimerDigit1.Text = string.Empty + Digit2;
    }

    /// <summary>
    /// Same split as SetTimerDigits, written to the last-second display.
    /// </summary>
    public void SetTimerLastSecondDigits(float fTime)
    {
        int Seconds = Mathf.FloorToInt(fTime);
        int Digit2 = Seconds < 10 ? 0 : Mathf.FloorToInt(Seconds / 10);
        int Digit1 = Seconds - Digit2 * 10;
        int Frames = Mathf.FloorToInt((fTime - Seconds) * 100);
        int Digit4 = Frames < 10 ? 0 : Mathf.FloorToInt(Frames / 10);
        int Digit3 = Frames - Digit4 * 10;
        TimerLastSecondDigit4.Text = string.Empty + Digit3;
        TimerLastSecondDigit3.Text = string.Empty + Digit4;
        TimerLastSecondDigit2.Text = string.Empty + Digit1;
        TimerLastSecondDigit1.Text = string.Empty + Digit2;
    }

    public void SetTouchTrailColor(Color color)
    {
        TouchTrail.material.SetColor("_TintColor", color);
    }

    public bool IsInMainMenu()
    {
        return !bMenuOver;
    }

    /// <summary>
    /// Plays the mission banner in mission mode. When m_iMission passes the displayed mission, it
    /// sets up the new mission's goals and starts a state machine that runs on real-time delays.
    /// The banner slides in, time drops to 0.1, the grey, blue, red and white goals appear half a
    /// second apart with a sound each, and after a second time is restored and the banner slides
    /// out, leaving the in-game goal panel.
    /// </summary>
    public void UpdateMissionDisplay()
    {
        if (m_CurrentMode != 3 || Paused)
        {
            return;
        }

        if (m_iMission < MaxMission)
        {
            if (m_iMission > m_iDisplayedMission)
            {
                m_iDisplayedMission = m_iMission;
                m_MissionDisplayText.Text = string.Empty + (m_iMission + 1);
                ShowMissionGoal(false);
                InitMission();
                MissionDisplayGreyKillText.gameObject.SetActive(false);
                MissionDisplayBlueKillText.gameObject.SetActive(false);
                MissionDisplayRedKillText.gameObject.SetActive(false);
                MissionDisplayWhiteKillText.gameObject.SetActive(false);
                MissionDisplayGreyKillText.Text = string.Empty + m_iMissionGoalGrey;
                MissionDisplayBlueKillText.Text = string.Empty + m_iMissionGoalBlue;
                MissionDisplayRedKillText.Text = string.Empty + m_iMissionGoalRed;
                MissionDisplayWhiteKillText.Text = string.Empty + m_iMissionGoalWhite;
                m_eMissionDisplayState = MissionDisplayState.SlideIn;
                m_fMissionDisplayStateTime = 0.5f;
            }

            if (m_eMissionDisplayState != MissionDisplayState.None)
            {
                // Dividing by timeScale turns scaled frame time back into real time, so the 0.1
                // slowdown does not stretch the banner; at scale 0.1 a scaled step of 0.002 s
                // counts as 0.02 s.
                m_fMissionDisplayStateTime -= Time.deltaTime / Time.timeScale;
                if (m_fMissionDisplayStateTime <= 0)
                {
                    if (m_eMissionDisplayState == MissionDisplayState.SlideIn)
                    {
                        m_MissionDisplay.SetActive(true);
                        PlayStartSlomoSound();
                        // Starts one screen width to the right and tweens to x 0 in 0.1 s.
                        m_MissionDisplay.transform.position =
                            new Vector3(m_fScreenWorldWidth, m_MissionDisplay.transform.position.y,
                                m_MissionDisplay.transform.position.z);
                        iTween.MoveTo(m_MissionDisplay,
                            iTween.Hash("x", 0, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad));
                        m_eMissionDisplayState = MissionDisplayState.SlowDown;
                        m_fMissionDisplayStateTime = 0.1f;
                    }
                    else if (m_eMissionDisplayState == MissionDisplayState.SlowDown)
                    {
                        Time.timeScale = 0.1f;
                        m_eMissionDisplayState = MissionDisplayState.GoalGrey;
                        m_fMissionDisplayStateTime = 0.5f;
                    }
                    else if (m_eMissionDisplayState == MissionDisplayState.GoalGrey)
                    {
                        PlaySwordClingSound();
                        MissionDisplayGreyKillText.gameObject.SetActive(true);
                        m_eMissionDisplayState = MissionDisplayState.GoalBlue;
                        m_fMissionDisplayStateTime = 0.5f;
                    }
                    else if (m_eMissionDisplayState == MissionDisplayState.GoalBlue)
                    {
                        PlaySwordClingSound();
                        MissionDisplayBlueKillText.gameObject.SetActive(true);
                        m_eMissionDisplayState = MissionDisplayState.GoalRed;
                        m_fMissionDisplayStateTime = 0.5f;
                    }
                    else if (m_eMissionDisplayState == MissionDisplayState.GoalRed)
                    {
                        PlaySwordClingSound();
                        MissionDisplayRedKillText.gameObject.SetActive(true);
                        m_eMissionDisplayState = MissionDisplayState.GoalWhite;
                        m_fMissionDisplayStateTime = 0.5f;
                    }
                    else if (m_eMissionDisplayState == MissionDisplayState.GoalWhite)
                    {
                        PlaySwordClingSound();
                        MissionDisplayWhiteKillText.gameObject.SetActive(true);
                        m_eMissionDisplayState = MissionDisplayState.SlideOut;
                        m_fMissionDisplayStateTime = 1;
                    }
                    else if (m_eMissionDisplayState == MissionDisplayState.SlideOut)
                    {
                        PlayEndSlomoSound();
                        Time.timeScale = 1;
                        iTween.MoveTo(m_MissionDisplay,
                            iTween.Hash("x", -m_fScreenWorldWidth, "time", 0.1f, "easetype",
                                iTween.EaseType.easeInQuad));
                        m_eMissionDisplayState = MissionDisplayState.End;
                        m_fMissionDisplayStateTime = 0.1f;
                    }
                    else if (m_eMissionDisplayState == MissionDisplayState.End)
                    {
                        // ShowMissionGoal turns the panel back on together with the four goal
                        // counters.
                        MissionGoalPanel.SetActive(false);
                        ShowMissionGoal(true);
                        m_eMissionDisplayState = MissionDisplayState.None;
                    }
                }
            }
        }
    }

    /// <summary>
    /// In mission mode, a kill lowers the goal for the current enemy's colour if any is left and
    /// punches that counter. Once all four goals reach zero the mission index advances; below
    /// MaxMission the difficulty round is raised and the new index saved. Reaching MaxMission
    /// leaves the saved index as it was, and OnNinjaStartLandingToRun then starts the ending.
    /// </summary>
    public void OnNinjaKilled()
    {
        if (m_CurrentMode == 3)
        {
            if (CurrentNinjaColor == NinjaColor.Grey)
            {
                if (m_iMissionGoalGrey > 0)
                {
                    m_iMissionGoalGrey--;
                    PunchMissionGoalDisplay(MissionGreyKillText);
                }
            }
            else if (CurrentNinjaColor == NinjaColor.Blue)
            {
                if (m_iMissionGoalBlue > 0)
                {
                    m_iMissionGoalBlue--;
                    PunchMissionGoalDisplay(MissionBlueKillText);
                }
            }
            else if (CurrentNinjaColor == NinjaColor.Red)
            {
                if (m_iMissionGoalRed > 0)
                {
                    m_iMissionGoalRed--;
                    PunchMissionGoalDisplay(MissionRedKillText);
                }
            }
            else if (CurrentNinjaColor == NinjaColor.White)
            {
                if (m_iMissionGoalWhite > 0)
                {
                    m_iMissionGoalWhite--;
                    PunchMissionGoalDisplay(MissionWhiteKillText);
                }
            }

            UpdateMissionGoal();

            if (m_iMissionGoalGrey == 0 && m_iMissionGoalBlue == 0 && m_iMissionGoalRed == 0 &&
                m_iMissionGoalWhite == 0)
            {
                m_iMission++;
                if (m_iMission < MaxMission)
                {
                    m_Difficulty.IncrementCurrentRound();
                    CodeStage.AntiCheat.PlayerPrefsObscured.SetInt("Mission", m_iMission);
                }
            }
        }
    }

    public void UpdateMissionGoal()
    {
        MissionGreyKillText.Text = string.Empty + m_iMissionGoalGrey;
        MissionBlueKillText.Text = string.Empty + m_iMissionGoalBlue;
        MissionRedKillText.Text = string.Empty + m_iMissionGoalRed;
        MissionWhiteKillText.Text = string.Empty + m_iMissionGoalWhite;
    }

    public void ShowMissionGoal(bool bShow)
    {
        MissionGoalPanel.SetActive(bShow);
        MissionGreyKillText.transform.parent.gameObject.SetActive(bShow);
        MissionBlueKillText.transform.parent.gameObject.SetActive(bShow);
        MissionRedKillText.transform.parent.gameObject.SetActive(bShow);
        MissionWhiteKillText.transform.parent.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Picks a value between a clamped minimum and maximum that both grow linearly with the mission
    /// number, placed between them by Perlin noise along the mission index. For example, a minimum
    /// starting at 2 with step 0.5 and cap 10, a maximum starting at 5 with step 1 and cap 20,
    /// mission 4 and noise 0.5 give a minimum of 4, a maximum of 9 and a result of 6 after
    /// truncation.
    /// </summary>
    public int GetMissionProgress(int iMission, MissionProgressionParams @params)
    {
        int InMin = (int)Maths.Clamp((@params.m_iMinStart +
                                      iMission *
                                      @params.m_fMinIncrement), 0,
            @params.m_iMinMax);
        int InMax = (int)Maths.Clamp(
            (@params.m_iMaxStart + iMission * @params.m_fMaxIncrement),
            0, @params.m_iMaxMax);
        var fTest = Mathf.PerlinNoise(@params.m_fNoiseStart + iMission * @params.m_fNoiseSpeed, 0);
        return (int)(InMin + fTest * (InMax - InMin));
    }

    public int GetMission()
    {
        return m_iMission;
    }

    /// <summary>
    /// Loads the current mission's kill goals and builds the pending-enemy list, with one code per
    /// kill needed, which SpawnEnemy draws from. It indexes m_Missions by m_iMission, and
    /// UpdateMissionDisplay calls it only while m_iMission is below MaxMission.
    /// </summary>
    public void InitMission()
    {
        var Mission = m_Missions[m_iMission];
        m_iMissionGoalGrey = Mission.m_iGreys;
        m_iMissionGoalBlue = Mission.m_iBlues;
        m_iMissionGoalRed = Mission.m_iReds;
        m_iMissionGoalWhite = Mission.m_iWhites;

        m_MissionNinjas.Clear();

        for (int i = 0; i < m_iMissionGoalGrey; i++) m_MissionNinjas.Add(0);
        for (int i = 0; i < m_iMissionGoalBlue; i++) m_MissionNinjas.Add(1);
        for (int i = 0; i < m_iMissionGoalRed; i++) m_MissionNinjas.Add(2);
        for (int i = 0; i < m_iMissionGoalWhite; i++) m_MissionNinjas.Add(3);

        MissionGoalPanel.SetActive(true);
        UpdateMissionGoal();
    }

    public void PunchMissionGoalDisplay(SpriteText display)
    {
        // Resets x and y scale to 1 and tweens down from 1.3 over 0.4 s.
        display.transform.localScale = new Vector3(1, display.transform.localScale.y,
            display.transform.localScale.z);
        display.transform.localScale = new Vector3(display.transform.localScale.x, 1,
            display.transform.localScale.z);
        iTween.ScaleFrom(display.gameObject,
            iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
    }

    public void OnPlayerDied()
    {
        ShowMissionGoal(false);
        StartSlomo(0.1f, 1, 0.2f);
    }

    /// <summary>
    /// Queues a slow motion at fTimeScale lasting fDuration real seconds, after fDelay scaled
    /// seconds. The immediate UpdateSlomo call already subtracts this frame's deltaTime from the
    /// delay, so a delay no longer than one frame starts at once.
    /// </summary>
    public void StartSlomo(float fTimeScale, float fDuration, float fDelay)
    {
        m_bDoSlomo = true;
        m_fSlomoDelay = fDelay;
        m_fSlomoTimeScale = fTimeScale;
        m_fSlomoDuration = fDuration;
        UpdateSlomo();
    }

    public void EndSlomo()
    {
        PlayEndSlomoSound();
        Time.timeScale = 1;
    }

    /// <summary>
    /// The delay counts in scaled time and the duration in real time, by dividing by timeScale, so
    /// a 1 s slow motion at 0.1 still ends after about one real second. A new StartSlomo replaces
    /// the queued delay and settings, while a running duration is replaced only when the new delay
    /// expires.
    /// </summary>
    public void UpdateSlomo()
    {
        if (m_bDoSlomo)
        {
            m_fSlomoDelay -= Time.deltaTime;
            if (m_fSlomoDelay <= 0)
            {
                PlayStartSlomoSound();
                Time.timeScale = m_fSlomoTimeScale;
                m_fSlomoTimer = m_fSlomoDuration;
                m_bDoSlomo = false;
            }
        }

        if (m_fSlomoTimer > 0)
        {
            m_fSlomoTimer -= Time.deltaTime / Time.timeScale;
            if (m_fSlomoTimer <= 0)
            {
                EndSlomo();
            }
        }
    }

    /// <summary>
    /// Destroys dangling bombs whose script has disabled itself, stepping back after each removal
    /// so that no entry is skipped.
    /// </summary>
    public void UpdateDanglingBombs()
    {
        for(int i = 0; i < m_DanglingBombs.Count; ++i)
        {
            Bomb bomb = m_DanglingBombs[i];
            if(!bomb.enabled)
            {
                m_DanglingBombs.RemoveAt(i);
                Destroy(bomb.gameObject);
                --i;
            }
        }
    }

    /// <summary>
    /// Scrolls the cinematic text with the voice: the middle three quarters of the clip map onto
    /// scroll positions 0 to 1. For example, a 16 s clip stays at 0 until 2 s, reaches 0.5 at 8 s
    /// and 1 at 14 s.
    /// </summary>
    public void UpdateCinematic()
    {
        if (m_bIntro || m_bEnding)
        {
            if (m_CinematicVoiceSource.isPlaying)
                m_CinematicScrollList.ScrollPosition = Maths.Clamp(
                    (m_CinematicVoiceSource.time - m_CinematicVoiceSource.clip.length / 8) /
                    (m_CinematicVoiceSource.clip.length * 3 / 4), 0, 1);
        }
    }

    /// <summary>
    /// Begins the opening cinematic. The camera moves to the cinematic height, the menu is hidden
    /// while its backgrounds stay on, the scroll is placed at the intro anchor, the black screen
    /// fades, and the scroll shows the intro text with its voice.
    /// </summary>
    public void StartIntro()
    {
        m_bIntro = true;

        m_CinematicScrollList.ScrollPosition = 0;

        m_Camera.transform.position =
            new Vector3(m_Camera.transform.position.x, CinematicCameraPoint.position.y,
                m_Camera.transform.position.z);
        m_MenuScript.gameObject.SetActive(false);
        m_MenuScript.BackGround.gameObject.SetActive(true);
        m_MenuScript.BackGroundClouds.gameObject.SetActive(true);
        m_MenuScript.BackToMenuButton.gameObject.SetActive(false);
        m_MenuScript.ScoreDisplay.gameObject.SetActive(false);
        m_MenuScript.ScoreCountDisplay.gameObject.SetActive(false);
        m_MenuScript.SparkDisplay.gameObject.SetActive(false);
        m_MenuScript.SparkCountDisplay.gameObject.SetActive(false);
        m_MenuScript.m_BackToMenuConfirmationDisplay.gameObject.SetActive(false);

        m_CinematicScroll.transform.position = new Vector3(0, m_CinematicScroll.transform.position.y,
            m_CinematicScroll.transform.position.z);
        m_CinematicScroll.transform.position = new Vector3(m_CinematicScroll.transform.position.x,
            m_CinematicScrollPointIntro.position.y, m_CinematicScroll.transform.position.z);

        m_CinematicScroll.gameObject.SetActive(false);
        m_BlackScreen.StartRegularLong();
        m_CinematicScroll.Show(
            "The Kogashi village has been under siege by the Toga clan for months. Its residents are hiding in their homes for fear of being slaughtered in the streets. It's time to intervene. Since our clan cannot start an open war with the Toga clan, you will go in alone and take them all out.  Return when the mission is completed...\nor do not return at all.",
            m_IntroVoice, 2, CinematicScroll.Type.OpenAndFade);
    }

    /// <summary>
    /// Begins the closing cinematic at the ending anchor and shows the skip button. With m_bEnding
    /// set, UpdateCamera tilts and lifts the camera and Update keeps the text scrolling.
    /// </summary>
    public void StartEnding()
    {
        m_CinematicScrollList.ScrollPosition = 0;

        m_CinematicScroll.transform.position = new Vector3(m_CinematicScroll.transform.position.x,
            m_CinematicScrollPointEnding.position.y, m_CinematicScroll.transform.position.z);
        m_bEnding = true;
        m_SkipButton.SetActive(true);
        m_CinematicScroll.Show(
            "I have received reports of your actions. The liberation of the Kogashi village was successful. However, our clan is now under heavy investigation for this anonymous attack on the Toga clan. To ensure the safety of our people, you shall go into hiding and remain exiled under penalty of death. I expect your complete loyalty to our clan.",
            m_EndingVoice, 1f, CinematicScroll.Type.OpenAndClose);
    }

    public void OnSkipCinematic()
    {
        PlayButtonSound();
        SkipCinematic();
    }

    /// <summary>
    /// Stops the voice and fades the black screen back, telling it which event to dispatch. OnEvent
    /// turns IntroEnded and EndingEnded into OnIntroEnded and OnEndingEnded.
    /// </summary>
    public void SkipCinematic()
    {
        StopCinematicVoice();
        if (m_bIntro)
        {
            m_BlackScreen.EventToDispatch = "IntroEnded";
            m_BlackScreen.StartReverse();
        }
        else
        {
            m_BlackScreen.EventToDispatch = "EndingEnded";
            m_BlackScreen.StartReverseLong();
        }

        m_SkipButton.SetActive(false);
        m_CinematicScroll.Stop();
    }

    public void EndEnding()
    {
        m_BlackScreen.EventToDispatch = "EndingEnded";
        m_BlackScreen.StartReverseLong();
        m_SkipButton.SetActive(false);
    }

    /// <summary>
    /// Returns to the menu after the intro. It clears the event name so the next fade dispatches
    /// nothing, puts back the menu camera and resets the scrolling backgrounds.
    /// </summary>
    public void OnIntroEnded()
    {
        m_bIntro = false;
        m_BlackScreen.EventToDispatch = "";
        m_BlackScreen.StartRegular();
        m_Camera.transform.position = MenuCameraPosition;
        m_MenuScript.gameObject.SetActive(true);
        m_CinematicScroll.gameObject.SetActive(false);
        foreach (var bgm in BGM_Array)
        {
            bgm.ResetBGM();
        }

        m_SkipButton.SetActive(false);
    }

    public void OnEndingEnded()
    {
        m_bEnding = false;
        // Setting ResetMenuStarted before ResetMenu lasts only until ResetMenu clears it at its
        // end, and bMenuOver false sends Update back to the menu path.
        ResetMenuStarted = true;
        bMenuOver = false;
        ResetMenu();
        m_BlackScreen.EventToDispatch = "";
        m_BlackScreen.StartRegular();
        m_Camera.transform.position = MenuCameraPosition;
        m_MenuScript.gameObject.SetActive(true);
        m_CinematicScroll.gameObject.SetActive(false);
        m_SkipButton.SetActive(false);
    }

    /// <summary>
    /// Starts the ending once, in mission mode, after the final mission is done. It hides the
    /// in-game UI and the enemy, switches to the menu theme with a gong, and runs a three-second
    /// slow motion at 0.1.
    /// </summary>
    public void OnNinjaStartLandingToRun()
    {
        if (!m_bEnding && m_CurrentMode == 3 && m_iMission == MaxMission)
        {
            MenuButton.gameObject.SetActive(false);
            SparksDisplay.gameObject.SetActive(false);
            KillsDisplay.gameObject.SetActive(false);
            GlyphManager.Instance.HideArmorRating();
            GlyphManager.Instance.m_ActivePowerList.SetLastChanceCount(0);
            GlyphManager.Instance.EndActiveTechniques();
            m_EnemyNinja.DisableNinjaOnScreen();
            ShowMissionGoal(false);
            StartEnding();
            PlayMenuTheme();
            PlayGongSound();
            StartSlomo(0.1f, 3f, 0.15f);
        }
    }

    public void PlayMainTheme()
    {
        // Switches and restarts the track only when it changes, so repeated calls leave music that
        // is already playing alone.
        if (MainAudioSource.clip != MainTheme)
        {
            MainAudioSource.clip = MainTheme;
            MainAudioSource.Play();
        }
    }

    public void PlayMenuTheme()
    {
        if (MainAudioSource.clip != MenuTheme)
        {
            MainAudioSource.clip = MenuTheme;
            MainAudioSource.Play();
        }
    }

    /// <summary>
    /// Fight input counts only while the player is fighting or attacking and the in-game skill tree
    /// is closed.
    /// </summary>
    public bool CanUpdateFightInput()
    {
        return (m_Ninja.GetCurrentState() == BaseNinja.State.Fighting ||
                m_Ninja.GetCurrentState() == BaseNinja.State.Attacking) &&
               !m_MenuScript.IsInInGameSkillTree();
    }

    public bool IsInEnding()
    {
        return m_bEnding;
    }

    public bool IsInEndingDialog()
    {
        return m_bEnding && m_CinematicVoiceSource.isPlaying;
    }

    public void ResetMission()
    {
        CodeStage.AntiCheat.PlayerPrefsObscured.SetInt("Mission", 0);
        m_iMission = 0;
    }

    public void LoadSavedMission()
    {
        // Clamping to MaxMission makes any larger stored value count as a finished campaign.
        m_iMission = Mathf.Min(CodeStage.AntiCheat.PlayerPrefsObscured.GetInt("Mission", 0), MaxMission);
    }

    /// <summary>
    /// A hit within MaxComboTime of the previous one extends the combo. After a longer gap the
    /// combo is reset only if it already holds 2 or more. For example, with MaxComboTime 0.5, hits
    /// at 1.0 and 1.3 extend it and a hit at 2.0 resets it. LastComboTime is updated either way.
    /// </summary>
    public void ProcessCombo(CombatObject combatObject)
    {
        if (Time.time - LastComboTime < MaxComboTime)
        {
            m_ScoreManager.IncrementCombo();
        }
        else
        {
            if (m_ScoreManager.GetComboCount() >= 2)
            {
                m_ScoreManager.ResetCombo();
            }
        }

        LastComboTime = Time.time;
    }

    public void ResetCombo()
    {
        LastComboTime = 0;
        m_ScoreManager.ResetCombo();
    }

    /// <summary>
    /// A full combo needs no miss this wave and one combo step for every attack plus every
    /// shuriken; bombs are not counted.
    /// </summary>
    public bool IsAllCombo()
    {
        return m_ScoreManager.AllCombo &&
               m_ScoreManager.GetComboCount() == m_AttackCount + ShurikenSpawned;
    }

    /// <summary>
    /// Compares today's day of the year with the stored one. Awake seeds -1, so the first check
    /// passes, and the same day number in a later year reads as already claimed.
    /// </summary>
    public bool CanHaveDailyReward()
    {
        return DateTime.Now.DayOfYear != CodeStage.AntiCheat.PlayerPrefsObscured.GetInt("DailyRewardDay", 0);
    }

    public void OnApplicationQuit()
    {
        CodeStage.AntiCheat.PlayerPrefsObscured.Save();
    }

    /// <summary>
    /// Order of the back action: skip a cinematic if its button is shown, cancel the high-score
    /// confirmation, let the menu handle back on the menu or in the skill tree, confirm a pending
    /// return-to-menu dialog, leave glyph power mode, and only then press the back-to-menu button.
    /// </summary>
    public void OnGoBack()
    {
        if (m_bIntro || m_bEnding)
        {
            if (m_SkipButton.activeSelf)
                OnSkipCinematic();
        }
        else if (m_ScoreManager.m_HSConfirmationDiaplay.gameObject.activeSelf)
            m_ScoreManager.m_HSConfirmationDiaplay.DoCancel();
        else if (!bMenuOver || m_MenuScript.IsInInGameSkillTree())
            m_MenuScript.OnGoBack();
        else if (m_MenuScript.m_BackToMenuConfirmationDisplay.gameObject.activeSelf)
            m_MenuScript.m_BackToMenuConfirmationDisplay.GameButtonClick();
        else if (GlyphManager.Instance.GetInPowerActivationMode())
            GlyphManager.Instance.GlyphButtonClick();
        else if (m_MenuScript.BackToMenuButton.gameObject.activeSelf)
            m_MenuScript.BackToMenuButtonClick();
    }

    public void EnableDoubledSparks()
    {
        CodeStage.AntiCheat.PlayerPrefsObscured.SetInt("DoubledSparks", 1);
        m_bDoubledSparks = true;
    }

    public float GetSparksMultiplier()
    {
        return !m_bDoubledSparks ? 1 : 2;
    }
    
    public bool IsOnTablet()
    {
        // In the editor, return false.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            // Example: 1536 pixels at 264 dpi is about 5.8 inches wide and counts as a tablet.
            return false;
        }

        // Rough check to see if it's a tablet: the screen width in inches, from the DPI, is above 5.5".
        return Screen.width / Screen.dpi > 5.5f;
    }

    public bool CanHaveRain()
    {
        // Outside mission mode, rain needs the difficulty round to reach RainStartRound. In
        // mission mode it starts at mission 50, since MaxMission / 2f is 50.
        return m_CurrentMode != 3 ? m_Difficulty.GetCurrentRound() >= RainStartRound : m_iMission >= MaxMission / 2f;
    }
    
    /// <summary>
    /// Places the enemy at a random launch height and, on the first spawn of each enemy, picks its
    /// skin, its challenge colour and its number of rounds. Mission mode draws a random pending
    /// entry from m_MissionNinjas and keeps its index for removal on the kill, while other modes
    /// raise the difficulty round first. The enemy jumps in unless the campaign is finished, and
    /// the per-exchange flags, the jump timer and the combo start over.
    /// </summary>
    public void SpawnEnemy()
    {
        float fSpawnHeight = Random.Range(EnemyMinHeight, EnemyMaxHeight);
        EnemyNinjaStartingPoint.localPosition = new Vector3(EnemyNinjaStartingPoint.localPosition.x, fSpawnHeight,
            EnemyNinjaStartingPoint.localPosition.z);
        m_EnemyNinja.transform.position = new Vector3(EnemyNinjaStartingPoint.position.x,
            m_EnemyNinja.transform.position.y, m_EnemyNinja.transform.position.z);
        m_EnemyNinja.transform.position = new Vector3(m_EnemyNinja.transform.position.x,
            EnemyNinjaStartingPoint.position.y, m_EnemyNinja.transform.position.z);
        // EnemyNinjaColorSet is cleared only by ResetCombatVariables, so waves after the first
        // keep the same enemy's skin and round count.
        if (!EnemyNinjaColorSet)
        {
            if (m_CurrentMode != 3)
            {
                m_Difficulty.IncrementCurrentRound();
            }

            EnemyNinjaColorSet = true;
            Transform EnemyBody = m_EnemyNinja.transform.FindChild("Ninja_Body_V01_001");
            Material SkinnedMaterial = EnemyBody.renderer.material;

            if (m_CurrentMode == 3)
            {
                if (m_MissionNinjas.Count > 0)
                {
                    m_iMissionNinjaIndex = Maths.RandomInt(m_MissionNinjas.Count);
                    SkinnedMaterial.mainTexture = m_Difficulty.GetNinjaColor(m_MissionNinjas[m_iMissionNinjaIndex]);
                }
            }
            else
            {
                SkinnedMaterial.mainTexture = m_Difficulty.GetNinjaColor();
            }

            // The skin material joins the rain-affected list unless it is already the last entry,
            // so the same material is not appended again on consecutive spawns.
            if (m_WeatherManager.m_RainManager.MaterialsAffectedByRain[
                    m_WeatherManager.m_RainManager.MaterialsAffectedByRain.Count -
                    1] !=
                SkinnedMaterial)
                m_WeatherManager.m_RainManager.MaterialsAffectedByRain.Add(SkinnedMaterial);

            CurrentNinjaColor = ChallengeManager.Instance.CurrentNinjaColor =
                m_Difficulty.GetNinjaChallengeManagerColor();
            TotalRounds = m_Difficulty.GetCurrentNinjaRoundCount();
            CurrentRound = TotalRounds;

            m_EnemyNinja.StopBleeding();
        }

        // After the last mission the enemy stays hidden so the ending can play.
        if (m_CurrentMode != 3 || m_iMission < MaxMission)
        {
            m_EnemyNinja.StartJumping();
            m_EnemyNinja.EnableNinjaOnScreen();
        }

        m_Ninja.AwaitingDeath = m_EnemyNinja.AwaitingDeath = false;
        PlayerLivedThroughAttack = PlayerWonFight = false;
        UpdateMissionDisplay();

        m_fEnemyJumpTime = 0;
        ResetCombo();
        m_CurrentVelocityPercentage = 0;
    }

    public void ResetEnemiesSpawning()
    {
        // Refills the number of extra enemies in a row from the difficulty and allows the next
        // enemy to spawn.
        m_iExtraEnemies = m_Difficulty.GetEnemiesInARow();
        m_bEnemySpawned = false;
    }
}

/*
 * Top-level frame dispatch. Update picks the death screen, the last-chance mini game, the fight
 * loop, the cinematics or the menu, and then always refreshes the camera and the touch sound.
 * LateUpdate moves the enemy jump after the fight loop, and the last-chance code races the
 * player's tap-driven bar against the enemy's timed bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class Game
{
    /// <summary>
    /// Update starts this coroutine every frame while GameOver is set, but the check before the
    /// first yield lets only one instance continue: the one started on the first frame the dead
    /// ninja's body is off screen with ResetMenuStarted clear. That instance waits 1 / timeScale
    /// seconds, hides the game UI and opens the high-score confirmation.
    /// </summary>
    public IEnumerator UpdateDeathScreen()
    {
        if (!m_Ninja.transform.FindChild("Ninja_Body_V01_001").renderer.isVisible && ResetMenuStarted == false)
        {
            ResetMenuStarted = true;
            bMenuOver = false;

            yield return new WaitForSeconds(1 / Time.timeScale);

            m_Ninja.StopBleeding();
            MenuButton.gameObject.SetActive(false);
            SparksDisplay.gameObject.SetActive(false);
            KillsDisplay.gameObject.SetActive(false);
            GlyphManager.Instance.HideArmorRating();
            GlyphManager.Instance.m_ActivePowerList.SetLastChanceCount(0);
            GlyphManager.Instance.EndActiveTechniques();
            m_ScoreManager.StartHSConfirmationDisplay();

            CodeStage.AntiCheat.PlayerPrefsObscured.Save();
        }
    }

    /// <summary>
    /// Follows the menu ninja's fall. On the first VerticalyFalling frame the camera tweens down to
    /// its follow position over one second, and once the ninja runs, bMenuOver hands control to the
    /// game loop. The lamp animation is cross-faded back to its start during its last second so it
    /// loops.
    /// </summary>
    public void UpdateMenuScreen()
    {
        if (m_Ninja.GetCurrentState() != BaseNinja.State.Standing)
        {
            if (m_Ninja.GetCurrentState() == BaseNinja.State.VerticalyFalling && bMenuFall == false)
            {
                iTween.MoveTo(m_Camera.gameObject,
                    iTween.Hash("position",
                        new Vector3(CameraPoint.position.x,
                            CameraPoint.localPosition.y * m_Ninja.transform.localScale.y + m_CameraFollowheight,
                            CameraPoint.position.z - m_CameraFollowdistance), "time", 1, "easetype",
                        iTween.EaseType.easeInOutQuad));
                bMenuFall = true;
            }

            if (bMenuFall)
            {
                if (m_Ninja.GetCurrentState() == BaseNinja.State.Running)
                {
                    bMenuOver = PlaySFX = true;
                    m_MenuScript.gameObject.SetActive(false);
                    UpdateMissionDisplay();
                }
                else if (m_Ninja.GetCurrentState() == BaseNinja.State.VerticalyLandingToRun)
                {
                    UpdateMissionDisplay();
                }
            }
        }

        if (m_Lamp["Take 001"].time > m_Lamp["Take 001"].length - 1)
        {
            m_Lamp.CrossFade("Take 001", 1);
        }
    }

    /// <summary>
    /// Order matters here. The game state runs before UpdateCamera and PlayTouchSFX, so both use
    /// this frame's ninja state, and PlayTouchSFX stores the pointer position that next frame's
    /// taps test. The touch sound plays during play unless glyph power mode is on and the pointer
    /// is outside the combat area.
    /// </summary>
    public void Update()
    {
        if (bMenuOver)
        {
            if (GameOver)
            {
                StartCoroutine(UpdateDeathScreen());
            }
            else if (LastChanceInProgress)
            {
                if (LastChanceStarted)
                {
                    UpdateLastChance();
                }

                UpdateSlomo();
            }
            else
            {
                UpdateGame();
                GlyphManager.Instance.UpdateClicks();

                if (m_bIntro || m_bEnding)
                {
                    UpdateCinematic();
                }
            }
        }
        else if (m_bIntro || m_bEnding)
        {
            UpdateCinematic();
        }
        else
        {
            UpdateMenuScreen();
        }

        UpdateCamera();

        PlaySFX = bMenuOver && (GlyphManager.Instance.GetInPowerActivationMode() == false ||
                                CursorIsOverPowerButton());
        PlayTouchSFX();

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown("k"))
        {
            OnGoBack();
        }
    }

    public void LateUpdate()
    {
        if (bMenuOver && GameOver == false && !LastChanceInProgress)
        {
            UpdateLateGame();
        }
    }

    /// <summary>
    /// Each frame the enemy's bar grows by EnemyLastChanceTapProgress per second while taps feed
    /// the player's bar. Both ninjas' attack animations speed up with the player's bar, from
    /// AttackSpeed minus LastChanceBaseAttackSpeedReduction toward MaxAttackSpeed. The player's bar
    /// is checked first, so reaching 1 on the same frame as the enemy still wins. A win kills the
    /// enemy and ends the chain, and a loss hurts the player.
    /// </summary>
    public void UpdateLastChance()
    {
        bUpdateCameraX = true;
        bUpdateCameraY = true;
        bUpdateCameraZ = true;

        EnemyLastChanceBar.Value =
            EnemyLastChanceBar.Value + EnemyLastChanceTapProgress * Time.deltaTime;
        if (m_Ninja.InStandingAttack == false)
        {
            m_Ninja.StartStandingAttack();
            m_EnemyNinja.StartStandingAttack();
        }

        m_Ninja.animation[m_Ninja.CurrentAnimation].speed = Mathf.Lerp(
            m_Ninja.AttackSpeed - LastChanceBaseAttackSpeedReduction, m_Ninja.MaxAttackSpeed,
            LastChanceBar.Value);
        m_EnemyNinja.animation[m_EnemyNinja.CurrentAnimation].speed = Mathf.Lerp(
            m_EnemyNinja.AttackSpeed - LastChanceBaseAttackSpeedReduction, m_EnemyNinja.MaxAttackSpeed,
            LastChanceBar.Value);

        PlayerWonFight = LastChanceBar.Value == 1;
        LastChanceInProgress = EnemyLastChanceBar.Value != 1 && PlayerWonFight == false;

        if (!LastChanceInProgress)
        {
            PlayerLivedThroughAttack = false;
            DisableLastChanceDisplay();

            if (PlayerWonFight)
            {
                m_Ninja.InStandingAttack = m_EnemyNinja.InStandingAttack = false;
                m_Ninja.StartAttacking();
                m_iExtraEnemies = 0;
                m_bEnemySpawned = false;
                m_EnemyNinja.StartHurt();
                StartSlomo(0.1f, 1, 0.2f);
                ChallengeManager.Instance.OnWinLastChance();
                GlyphManager.Instance.m_ActivePowerList.gameObject.SetActive(true);
            }
            else
            {
                m_Ninja.InStandingAttack = m_EnemyNinja.InStandingAttack = false;
                m_Ninja.StartHurt();
                m_EnemyNinja.StartAttacking();
                ResetEnemiesSpawning();
            }
        }
    }

    public void DisableLastChanceDisplay()
    {
        // Hides every last-chance element. ResetMenu also calls it, so a game left during a last
        // chance does not keep the bars on screen.
        m_Ninja.StopLastChanceParticleEffects();
        EnemyLastChanceBar.gameObject.SetActive(false);
        LastChanceBar.gameObject.SetActive(false);
        m_LastChance1Button.SetActive(false);
        m_LastChance2Button.SetActive(false);
        m_LastChance3Button.SetActive(false);
        m_LastChanceEffect.SetActive(false);
        m_LastChanceHint.SetActive(false);
    }
}

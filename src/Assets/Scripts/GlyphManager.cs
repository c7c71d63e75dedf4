/*
 * Runs the in-fight technique menu. The glyph button toggles a paused power-activation mode that
 * slides in a skill panel. Each skill button passes a glyph name to TryActiveGlyph, which checks
 * the score against that glyph's cost, settles conflicts between timed powers, and charges the
 * score in CompleteGlyph or in the Clear2/Clear3 coroutines. Timed powers keep round counters that
 * OnRoundEnded advances until they pass BaseTechniqueDuration times the stored duration bonus.
 * Start seeds missing bonus keys in obscured player prefs, and Activate reloads them. A Clear1
 * purchase then waits for a tap, which UpdateClicks resolves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GlyphManager : MonoBehaviour
{
  /// <summary>
  /// Gesture set handed to HyperGlyph.Init in Start.
  /// </summary>
  public GestureSet myGestures;
  /// <summary>
  /// Radius passed to KillCombatObjectsInArea when the Clear1 tap is resolved in UpdateClicks.
  /// </summary>
  public float FirstStageRange = 0;
  public Ninja m_Ninja;

  // AUDIO
  public AudioSource SFXAudioSource;

  public UIButton GlyphButton = null;

  public ScoreManager m_ScoreManager;

  public GameObject m_GlyphModeEffect;
  public GameObject m_SkillPanel;

  private float m_fSparksNeededTimer = 0.0f;

  public AudioSource m_NinjaVoice;

  public Glyph Clear1Glyph;
  public Glyph Clear2Glyph;
  public Glyph Clear3Glyph;

  /// <summary>
  /// Seconds CompleteClear2 waits after charging the score before it triggers and activates the
  /// glyph; Clear3WaitTime does the same for CompleteClear3.
  /// </summary>
  public float Clear2WaitTime = 0.0f;
  public float Clear3WaitTime = 0.0f;

  public Glyph OneHitOnlyGlyph;
  public Glyph AreaSwipeGlyph;
  public Glyph AutoPerfectGlyph;
  public Glyph SkipFightGlyph;
  
  public bool AutoPerfect = false;
  public bool AreaSwipe = false;

  public float AreaSwipeRange = 0;
  public float AreaSwipeTapRange = 0.5f;  
  
  public float FocusBonusTime = 0.0f;

  public Glyph FocusGlyph;
  
  public Glyph KeenEye1Glyph;
  public Glyph KeenEye2Glyph;

  /// <summary>
  /// Duration handed to MakeAllCombatObjectsReappearForTime when KeenEye1 is bought.
  /// </summary>
  public float KeenEye1ReappearTime = 0.0f;

  int m_GlyphAnimFrame = 0;

  bool ValideDrag = false;

  public ParticleController m_ParticleController;
  public FadeOutDisplay m_NoticeText;

  float CombatTimeScale = 0;
  /// <summary>
  /// True while the game is paused for choosing a technique; GlyphButtonClick uses it to decide
  /// whether to enter or leave that mode.
  /// </summary>
  bool InPowerActivationMode = false;
  /// <summary>
  /// Gates UpdateClicks; Activate sets it and Deactivate clears it.
  /// </summary>
  bool Active = false;
  
  /// <summary>
  /// Result of the most recent cost check. TryActiveGlyph reads it again after its branches, and
  /// paths that already gave feedback set it true so no extra error sound plays.
  /// </summary>
  bool EnoughtSparksForSkill = false;
  public bool GlyphAcheived = false;

  /// <summary>
  /// Seconds added to FightTimer after each completed technique, capped at FightDuration; loaded
  /// from the hourglass skill key.
  /// </summary>
  float BonusCompletionTime = 0;
  [HideInInspector]
  public float CompletionTimeBonus = 0;
  [HideInInspector]
  public float TechniqueDurationBonus = 1;
  /// <summary>
  /// Value written to the hourglass key on a first run, when the key does not exist yet.
  /// </summary>
  public float DefaultBonusCompletionTime = 0;

  #region Cursor tracking variables
  /// <summary>
  /// Bounds of the cursor path. ResetCursorPositionValues sets the minimums to the large positive
  /// base and the maximums to the large negative base, so the range starts inverted.
  /// </summary>
  float m_MinCursorX = 0;
  float m_MaxCursorX = 0;
  float m_MinCursorY = 0;
  float m_MaxCursorY = 0;
  float m_MAX_BASE_VALUE = -9001;
  float m_MIN_BASE_VALUE = 9001;
  #endregion
  
  [System.NonSerialized]
  public static GlyphManager Instance = null;      //Static instance of GlyphManager which allows it to be accessed by any other script.
  [System.NonSerialized]
  public static string UnavailableColorCode = "[#EE6666]";
  
  [System.NonSerialized] 
  public static Color DefaultTrailColor = new Color(1, 1, 1, .5f);
  [System.NonSerialized]
  public static int BaseTechniqueDuration = 4;

  public Camera m_Camera2D;

  //Skills
  #region MarkSkill
  [HideInInspector]
  public bool GlyphWasUsed = false;
  /// <summary>
  /// Effects moved to the point returned by the Clear1 strike and played there; their z is kept.
  /// </summary>
  public List<ParticleEffect> m_Clear1ParticleEffects;
  public List<ParticleEffect> m_Clear2ParticleEffects;
  #endregion

  [System.NonSerialized]
  public bool KeenEye2IsActive = false;

  [System.NonSerialized]
  public bool OneHitOnlyIsActive = false;

  /// <summary>
  /// Rounds each timed power has been active. Each counter is zeroed when its power starts and
  /// incremented in OnRoundEnded only while that power's flag is set.
  /// </summary>
  int m_iKeenEye2Rounds = 0;
  int m_iOneHitOnlyRounds = 0;
  int m_iAreaSwipeRounds = 0;
  int m_iAutoPerfectRounds = 0;

  public ActivePowerList m_ActivePowerList;

  [HideInInspector]
  public int PowerUsedCount = 0;

  [HideInInspector]
  public Glyph LastRevealingGlyphUsed = null;

  [System.Serializable]
  public enum ActiveGlyph
  {
    None,
    Clear1    
  };

  [HideInInspector]
  public ActiveGlyph CurrentActiveGlyph;

	public UIButton m_SkillButtonClear1;
	public UIButton m_SkillButtonClear2;
	public UIButton m_SkillButtonClear3;
	public UIButton m_SkillButtonAutoPerfect;
	public UIButton m_SkillButtonOneHitOnly;
	public UIButton m_SkillButtonAreaSwipe;
	public UIButton m_SkillButtonFocus;
	public UIButton m_SkillButtonSkipFight;
	public UIButton m_SkillButtonKeenEye1;
	public UIButton m_SkillButtonKeenEye2;
  
  public SpriteText m_SkillButtonTextClear1;
	public SpriteText m_SkillButtonTextClear2;
	public SpriteText m_SkillButtonTextClear3;
	public SpriteText m_SkillButtonTextAutoPerfect;
	public SpriteText m_SkillButtonTextOneHitOnly;
	public SpriteText m_SkillButtonTextAreaSwipe;
	public SpriteText m_SkillButtonTextFocus;
	public SpriteText m_SkillButtonTextSkipFight;
	public SpriteText m_SkillButtonTextKeenEye1;
	public SpriteText m_SkillButtonTextKeenEye2;

  /// <summary>
  /// Touch trail colours for the timed powers. Where several are active, AreaSwipe wins, then
  /// OneHitOnly, then AutoPerfect.
  /// </summary>
  public Color m_AreaSwipeTrailColor;
  public Color m_AutoPerfectTrailColor;
  public Color m_OneHitOnlyTrailColor;

  /// <summary>
  /// Restores the cursor bounds to their inverted base values so that a new path starts empty.
  /// </summary>
  public void ResetCursorPositionValues()
  {
    m_MinCursorX =  m_MIN_BASE_VALUE;
    m_MaxCursorX =  m_MAX_BASE_VALUE;
    m_MinCursorY =  m_MIN_BASE_VALUE;
    m_MaxCursorY =  m_MAX_BASE_VALUE;
  }

  public bool GetInPowerActivationMode()
  {
    return InPowerActivationMode;
  }

  /// <summary>
  /// Registers the singleton before any Start runs, so other scripts can reach it early.
  /// </summary>
  public void Awake()
  {
    Instance = this;
  }

  //Use this for initialization
  public void Start()
  {
    // Clears any pending tap technique before the manager goes idle.
    CurrentActiveGlyph = ActiveGlyph.None;
    
    // Keys are written only when missing, so upgrades already saved are never overwritten by the
    // defaults.
    if (!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey(HourGlassSkillDisplay.BonusCompletionTimeKey))
      CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(HourGlassSkillDisplay.BonusCompletionTimeKey, DefaultBonusCompletionTime);

    if (!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey(AdrenalineRushSkillDisplay.BonusCompletionTimeKey))
      CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(AdrenalineRushSkillDisplay.BonusCompletionTimeKey, CompletionTimeBonus);

    if (!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey(TechniqueDurationSkillDisplay.TechniqueDurationBonusKey))
      CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(TechniqueDurationSkillDisplay.TechniqueDurationBonusKey, TechniqueDurationBonus);
    
    // Resets cursor bounds and gesture data, then hides the notice. Deactivate runs last so the
    // button and panels start hidden until Activate is called.
    ResetCursorPositionValues();
    HyperGlyph.Init(myGestures);
    m_NoticeText.gameObject.SetActive(false);

    Deactivate();
  }

  /// <summary>
  /// Shows the glyph button and the active power list for a fight. It reloads bonuses first so
  /// upgrades bought between fights apply.
  /// </summary>
  public void Activate()
  {
    UpdateSkillBonuses();

    Active = true;

    GlyphButton.gameObject.SetActive(true);

    // Reapplies the one-hit rule to the new fight's objects while that power is still running.
    if(OneHitOnlyIsActive)
      Game.Instance.HitsNeededToOne();
    
    m_ActivePowerList.gameObject.SetActive(true);
    m_ActivePowerList.SetArmorRating(Game.Instance.m_Ninja.GetArmorRating());
    m_ActivePowerList.SetLastChanceCount(Game.Instance.m_Ninja.GetNbLastChanceAvailable());

    // AreaSwipe is checked first because buying it also sets OneHitOnlyIsActive and AutoPerfect.
    if (AreaSwipe)
      Game.Instance.SetTouchTrailColor(m_AreaSwipeTrailColor);
    else if (OneHitOnlyIsActive)
      Game.Instance.SetTouchTrailColor(m_OneHitOnlyTrailColor);
    else if (AutoPerfect)
      Game.Instance.SetTouchTrailColor(m_AutoPerfectTrailColor);
    else
      Game.Instance.SetTouchTrailColor(DefaultTrailColor);
  }

  /// <summary>
  /// Each read falls back to 0 when a key is missing. Start normally seeds these keys first, so the
  /// fallback is not expected to be reached.
  /// </summary>
  public void UpdateSkillBonuses()
  {
    BonusCompletionTime = CodeStage.AntiCheat.PlayerPrefsObscured.GetFloat(HourGlassSkillDisplay.BonusCompletionTimeKey, 0);
    CompletionTimeBonus = CodeStage.AntiCheat.PlayerPrefsObscured.GetFloat(AdrenalineRushSkillDisplay.BonusCompletionTimeKey, 0);
    TechniqueDurationBonus = CodeStage.AntiCheat.PlayerPrefsObscured.GetFloat(TechniqueDurationSkillDisplay.TechniqueDurationBonusKey, 0);
  }

  /// <summary>
  /// Clears all timed powers and their counters for a new game. It leaves the power list display
  /// and glyph visuals as they are.
  /// </summary>
  public void StartGame()
  {
    KeenEye2IsActive = OneHitOnlyIsActive = AreaSwipe = AutoPerfect = false;
    m_iKeenEye2Rounds = m_iOneHitOnlyRounds = m_iAreaSwipeRounds = m_iAutoPerfectRounds = 0;

    LastRevealingGlyphUsed = null;
  }

  /// <summary>
  /// Leaves timed power flags and counters alone, so powers carry over until they expire or
  /// StartGame runs.
  /// </summary>
  public void Deactivate()
  {
    GlyphWasUsed = ValideDrag = Active = InPowerActivationMode = false;

    GlyphButton.gameObject.SetActive(false);

    m_GlyphModeEffect.SetActive(false);

    m_SkillPanel.SetActive(false);
  }

  /// <summary>
  /// Called once per finished round. Each active timed power counts the round and ends when its
  /// count exceeds the scaled duration. With base 4 and bonus 1, a power bought during a round ends
  /// at the fifth round end, because 5 &gt; 4.
  /// </summary>
  public void OnRoundEnded()
  {
    if(KeenEye2IsActive)
    {
      m_iKeenEye2Rounds++;

      // The limit is a float product, so fractional bonuses give limits such as 4 * 1.25 = 5, and
      // expiry comes at the sixth round end.
      if(m_iKeenEye2Rounds > (BaseTechniqueDuration * TechniqueDurationBonus))
      {
        KeenEye2IsActive = false;
        LastRevealingGlyphUsed = null;

        m_ActivePowerList.ActivateKeenEye2Item(false);
      }
    }

    // After an AreaSwipe purchase all three flags are set with counters at zero. OneHitOnly,
    // AreaSwipe and AutoPerfect then expire in that order at the same round end, and the trail
    // ends on the default colour.
    if(OneHitOnlyIsActive)
    {
      m_iOneHitOnlyRounds++;

      if(m_iOneHitOnlyRounds > (BaseTechniqueDuration * TechniqueDurationBonus))
      {
        OneHitOnlyIsActive = false;
        m_ActivePowerList.ActivateOneHitOnlyItem(false);

        OneHitOnlyGlyph.End();
        Game.Instance.SetTouchTrailColor(DefaultTrailColor);
      }
    }

    if(AreaSwipe)
    {
      m_iAreaSwipeRounds++;

      if(m_iAreaSwipeRounds > (BaseTechniqueDuration * TechniqueDurationBonus))
      {
        AreaSwipe = false;
        m_ActivePowerList.ActivateAreaSwipeItem(false);

        AreaSwipeGlyph.End();
        Game.Instance.SetTouchTrailColor(DefaultTrailColor);
      }
    }

    if(AutoPerfect)
    {
      m_iAutoPerfectRounds++;

      if(m_iAutoPerfectRounds > (BaseTechniqueDuration * TechniqueDurationBonus))
      {
        AutoPerfect = false;
        m_ActivePowerList.ActivateAutoPerfectItem(false);
        AutoPerfectGlyph.End();
        Game.Instance.SetTouchTrailColor(DefaultTrailColor);
      }
    }
  }
	
  /// <summary>
  /// Zeroes the per-round count of techniques that ChallengeManager receives.
  /// </summary>
  public void ResetRoundVariables()
  {
    PowerUsedCount = 0;
  }

  // Update is called once per frame
  public void Update()
  {
  }
	
  /// <summary>
  /// Update here is empty, so the Clear1 tap is handled only when this method is called. It acts on
  /// a left-button press while active with a tap technique pending.
  /// </summary>
  public void UpdateClicks()
  {
    if(Active)
    {
      if (CurrentActiveGlyph != ActiveGlyph.None)
      {
        if(Input.GetMouseButtonDown(0))
        {
          ActiveGlyph ActiveGlyphType = CurrentActiveGlyph;

          if(ActiveGlyphType == ActiveGlyph.Clear1)
          {
            // Unpauses and restores the glyph button before the strike, undoing the pause that
            // CompleteGlyph applied for Clear1.
            ShowTargetStrike(false);
            
            Vector2 vPos = Game.Instance.KillCombatObjectsInArea(FirstStageRange);

            foreach (ParticleEffect pEffect in m_Clear1ParticleEffects)
            {    
              pEffect.transform.position = new Vector3(vPos.x, vPos.y, pEffect.transform.position.z);
              pEffect.Play();
            }

            Clear1Glyph.Trigger();

            // Cleared after one strike so that later taps do not strike again.
            CurrentActiveGlyph = ActiveGlyph.None;
          }
        }
      }
    }
  }

	
  /// <summary>
  /// Discards the collected gesture points and shows the notice. Setting EnoughtSparksForSkill
  /// stops TryActiveGlyph from adding a second error sound after this message.
  /// </summary>
  public void SendPowerAlredyInUseMessage(Glyph pGlyph)
  {
    ValideDrag = false;

    HyperGlyph.ClearPoints();
    ResetCursorPositionValues();

    Game.Instance.PlayErrorSound();
    EnoughtSparksForSkill = true;
    m_NoticeText.Display(pGlyph.Name + "\nalready active!");
  }

  /// <summary>
  /// Each skill button handler plays the click, bumps its own button by 0.25, and dispatches by the
  /// glyph's Name. The handlers below follow the same pattern.
  /// </summary>
  public void OnClear1()
  {
    Game.Instance.PlayButtonSound();
    Game.Instance.DoButtonScaleBump(m_SkillButtonClear1.gameObject, 0.25f);

    TryActiveGlyph(Clear1Glyph.Name);
  }

	public void OnClear2()
  {
    Game.Instance.PlayButtonSound();
    Game.Instance.DoButtonScaleBump(m_SkillButtonClear2.gameObject, 0.25f);

    TryActiveGlyph(Clear2Glyph.Name);
  }

  public void OnClear3()
  {
    Game.Instance.PlayButtonSound();
    Game.Instance.DoButtonScaleBump(m_SkillButtonClear3.gameObject, 0.25f);

    TryActiveGlyph(Clear3Glyph.Name);
  }
	
	public void OnAreaSwipe()
  {
    Game.Instance.PlayButtonSound();
    Game.Instance.DoButtonScaleBump(m_SkillButtonAreaSwipe.gameObject, 0.25f);

    TryActiveGlyph(AreaSwipeGlyph.Name);
  }

	public void OnAutoPerfect()
  {
    Game.Instance.PlayButtonSound();
    Game.Instance.DoButtonScaleBump(m_SkillButtonAutoPerfect.gameObject, 0.25f);

    TryActiveGlyph(AutoPerfectGlyph.Name);
  }

	public void OnOneHitOnly()
  {
    Game.Instance.PlayButtonSound();
    Game.Instance.DoButtonScaleBump(m_SkillButtonOneHitOnly.gameObject, 0.25f);

    TryActiveGlyph(OneHitOnlyGlyph.Name);
  }

	public void OnSkipFight()
  {
    Game.Instance.PlayButtonSound();
    Game.Instance.DoButtonScaleBump(m_SkillButtonSkipFight.gameObject, 0.25f);

    TryActiveGlyph(SkipFightGlyph.Name);
  }

	public void OnFocus()
  {
    Game.Instance.PlayButtonSound();
    Game.Instance.DoButtonScaleBump(m_SkillButtonFocus.gameObject, 0.25f);

    TryActiveGlyph(FocusGlyph.Name);
  }

	public void OnKeenEye1()
  {
    Game.Instance.PlayButtonSound();
    Game.Instance.DoButtonScaleBump(m_SkillButtonKeenEye1.gameObject, 0.25f);

    TryActiveGlyph(KeenEye1Glyph.Name);
  }

	public void OnKeenEye2()
  {
    Game.Instance.PlayButtonSound();
    Game.Instance.DoButtonScaleBump(m_SkillButtonKeenEye2.gameObject, 0.25f);

    TryActiveGlyph(KeenEye2Glyph.Name);
  }

  /// <summary>
  /// Picks the branch by comparing the name with each glyph's Name in turn. If two glyphs shared a
  /// name, only the first matching branch would run.
  /// </summary>
  public void TryActiveGlyph(string szGlyphName)
  {
    if (szGlyphName == Clear1Glyph.Name)
    {
      // Clear1 can be pending only once; a second purchase before the tap is rejected with a
      // message.
      if (CurrentActiveGlyph == ActiveGlyph.Clear1)
        SendPowerAlredyInUseMessage(Clear1Glyph);
      else
      {
        m_GlyphAnimFrame = 2;        
        EnoughtSparksForSkill = PlayerHasEnoughForGlyph(Clear1Glyph.SkillDisplay.ActivationCost);
        
        if (EnoughtSparksForSkill)
        {
          // CompleteGlyph pauses the game for the strike. Only then is the tap technique marked
          // pending for UpdateClicks.
          CompleteGlyph(Clear1Glyph);
            CurrentActiveGlyph = ActiveGlyph.Clear1;
        }
        else
          Game.Instance.PlayErrorSound();
      }
    }
    else if (szGlyphName == Clear2Glyph.Name)
    {
        m_GlyphAnimFrame = 3;
        EnoughtSparksForSkill = PlayerHasEnoughForGlyph(Clear2Glyph.SkillDisplay.ActivationCost);

        if (EnoughtSparksForSkill)
            StartCoroutine(CompleteClear2());
        else
            Game.Instance.PlayErrorSound();
    }
    else if (szGlyphName == Clear3Glyph.Name)
    {
        m_GlyphAnimFrame = 4;
        EnoughtSparksForSkill = PlayerHasEnoughForGlyph(Clear3Glyph.SkillDisplay.ActivationCost);

        if (EnoughtSparksForSkill)
            StartCoroutine(CompleteClear3());
        else
            Game.Instance.PlayErrorSound();
    }
    else if (szGlyphName == AreaSwipeGlyph.Name)
    {
      // AreaSwipe includes OneHitOnly and AutoPerfect. It sets all three flags and zeroes all
      // three counters, ends the other two visuals so only AreaSwipe's shows, and sets the one-hit
      // rule directly.
      if (AreaSwipe)
        SendPowerAlredyInUseMessage(AreaSwipeGlyph);
      else
      {
        m_GlyphAnimFrame = 0;                                                 
        EnoughtSparksForSkill = PlayerHasEnoughForGlyph(AreaSwipeGlyph.SkillDisplay.ActivationCost);
          
        if (EnoughtSparksForSkill)
        {
          m_ActivePowerList.ActivateAreaSwipeItem(true);

          CompleteGlyph(AreaSwipeGlyph);
            
          Game.Instance.HitsNeededToOne();

          OneHitOnlyIsActive = AreaSwipe = AutoPerfect = true;
          
          OneHitOnlyGlyph.End(); 
          AutoPerfectGlyph.End();

          m_iOneHitOnlyRounds = m_iAreaSwipeRounds = m_iAutoPerfectRounds = 0;

          Game.Instance.SetTouchTrailColor(m_AreaSwipeTrailColor);
        }
        else
          Game.Instance.PlayErrorSound();
      }
    }
    else if (szGlyphName == AutoPerfectGlyph.Name)
    {
      // AutoPerfect is also true while AreaSwipe runs, so the message names AreaSwipe in that
      // case.
      if (AutoPerfect)
        SendPowerAlredyInUseMessage(AreaSwipe ? AreaSwipeGlyph : AutoPerfectGlyph);
      else
      {
        m_GlyphAnimFrame = 1;
          EnoughtSparksForSkill = PlayerHasEnoughForGlyph(AutoPerfectGlyph.SkillDisplay.ActivationCost);
          
        if (EnoughtSparksForSkill)
        {   
          m_ActivePowerList.ActivateAutoPerfectItem(true);

          CompleteGlyph(AutoPerfectGlyph);

          AutoPerfect = true;

          // AutoPerfect and OneHitOnly exclude each other on their own, so buying AutoPerfect
          // cancels OneHitOnly and its list item.
          OneHitOnlyIsActive = false;
          m_ActivePowerList.ActivateOneHitOnlyItem(false);
          OneHitOnlyGlyph.End();

          Game.Instance.SetTouchTrailColor(m_AutoPerfectTrailColor);

          m_iAutoPerfectRounds = 0;
        }
        else
          Game.Instance.PlayErrorSound();
      }
    }
    else if (szGlyphName == OneHitOnlyGlyph.Name)
    {
      // As with AutoPerfect, OneHitOnlyIsActive is also true under AreaSwipe, which the message
      // reflects.
      if (OneHitOnlyIsActive)
        SendPowerAlredyInUseMessage(AreaSwipe ? AreaSwipeGlyph : OneHitOnlyGlyph);
      else
      {
        m_GlyphAnimFrame = 6;
              
        EnoughtSparksForSkill = PlayerHasEnoughForGlyph(OneHitOnlyGlyph.SkillDisplay.ActivationCost);
              
        if (EnoughtSparksForSkill)
        {
          OneHitOnlyIsActive = true;
            
          // Buying OneHitOnly cancels AutoPerfect the same way AutoPerfect cancels OneHitOnly.
          AutoPerfect = false;
          m_ActivePowerList.ActivateAutoPerfectItem(false);
          AutoPerfectGlyph.End();

          m_iOneHitOnlyRounds = 0;

          m_ActivePowerList.ActivateOneHitOnlyItem(true);
                         
          CompleteGlyph(OneHitOnlyGlyph);

          Game.Instance.HitsNeededToOne();

          Game.Instance.SetTouchTrailColor(m_OneHitOnlyTrailColor);
        }
        else
          Game.Instance.PlayErrorSound();
      }
    }
    else if (szGlyphName == SkipFightGlyph.Name)
    {
      // SkipFight has no already-active check; it completes the glyph and then skips the current
      // combat.
      m_GlyphAnimFrame = 8;
                        
      EnoughtSparksForSkill = PlayerHasEnoughForGlyph(SkipFightGlyph.SkillDisplay.ActivationCost);
          
      if (EnoughtSparksForSkill)
      {
        CompleteGlyph(SkipFightGlyph);
        Game.Instance.SkipCombat();
      }
      else
        Game.Instance.PlayErrorSound();
    }
    else if (szGlyphName == FocusGlyph.Name)
    {
      m_GlyphAnimFrame = 5;
        
      EnoughtSparksForSkill = PlayerHasEnoughForGlyph(FocusGlyph.SkillDisplay.ActivationCost);
      
      if (EnoughtSparksForSkill)
      {
        CompleteGlyph(FocusGlyph);
                                
        // Refills the fight timer to full. This overrides the capped bonus that CompleteGlyph just
        // added.
        Game.Instance.FightTimer = Game.Instance.FightDuration;
      }
      else
        Game.Instance.PlayErrorSound();
    }
    else if (szGlyphName == KeenEye1Glyph.Name)
    {
      // KeenEye1 is blocked while KeenEye2 runs, and the message names KeenEye2.
      if (KeenEye2IsActive)
        SendPowerAlredyInUseMessage(KeenEye2Glyph);
      else
      {
        m_GlyphAnimFrame = 9;

        EnoughtSparksForSkill = PlayerHasEnoughForGlyph(KeenEye1Glyph.SkillDisplay.ActivationCost);

        if (EnoughtSparksForSkill)
        {
          // The challenge kill count restarts only when the previous revealing glyph was not
          // KeenEye1. Repeated KeenEye1 purchases keep adding to the same count.
          if(LastRevealingGlyphUsed != KeenEye1Glyph)
            ChallengeManager.Instance.ResetCO_KilledInForcedReapearCount();
          
          LastRevealingGlyphUsed = KeenEye1Glyph;

          CompleteGlyph(KeenEye1Glyph);
          
          Game.Instance.MakeAllCombatObjectsReappearForTime(KeenEye1ReappearTime);
        }
        else
          Game.Instance.PlayErrorSound();
      }
    }
    else if (szGlyphName == KeenEye2Glyph.Name)
    { 
      if (KeenEye2IsActive)
        SendPowerAlredyInUseMessage(KeenEye2Glyph);
      else
      {
        m_GlyphAnimFrame = 11;

        EnoughtSparksForSkill = PlayerHasEnoughForGlyph(KeenEye2Glyph.SkillDisplay.ActivationCost);

        if (EnoughtSparksForSkill)
        {
          KeenEye2IsActive = true;
          m_iKeenEye2Rounds = 0;

          // KeenEye2 always restarts the challenge kill count, unlike KeenEye1.
          ChallengeManager.Instance.ResetCO_KilledInForcedReapearCount();

          LastRevealingGlyphUsed = KeenEye2Glyph;

          m_ActivePowerList.ActivateKeenEye2Item(true);

          CompleteGlyph(KeenEye2Glyph);

          Game.Instance.MakeAllCombatObjectsReappearForEver();
        }
        else
          Game.Instance.PlayErrorSound();
      }
    }
    else if (szGlyphName == "Unknown")
    {
      // The literal name "Unknown" discards the gesture, plays an error sound and sets the flag,
      // so no second error sound follows.
      ValideDrag = false;

      HyperGlyph.ClearPoints();
      ResetCursorPositionValues();

      Game.Instance.PlayErrorSound();
      
      EnoughtSparksForSkill = true;
    }

    if (!EnoughtSparksForSkill)
      Game.Instance.PlayErrorSound();
  }

  /// <summary>
  /// A cost equal to the score is affordable: with a score of 50 and a cost of 50, 50 &lt; 50 is
  /// false, so this returns true.
  /// </summary>
  public bool PlayerHasEnoughForGlyph(float Cost)
  {
    return !(m_ScoreManager.GetScore() < Cost);
  }

  /// <summary>
  /// Counts and reports the power, starts and activates the glyph, plays its voice and adds the
  /// time bonus. GlyphButtonClick then leaves activation mode and the cost is deducted.
  /// ShowTargetStrike for Clear1 comes after GlyphButtonClick so its pause is not undone by the
  /// unpause there.
  /// </summary>
  public void CompleteGlyph(Glyph pGlyph)
  {
    PowerUsedCount++;
    ChallengeManager.Instance.PowerUsed(PowerUsedCount);

    pGlyph.StartUp();

    pGlyph.Activate();
    PlayNinjaVoice(pGlyph.CompletedVoice);

    // For example, with FightTimer 20, bonus 5 and FightDuration 22, the result is min(25, 22) =
    // 22.
    Game.Instance.FightTimer = Mathf.Min(Game.Instance.FightTimer + BonusCompletionTime, Game.Instance.FightDuration);

    GlyphButtonClick();

    GlyphWasUsed = GlyphAcheived = true;

    // Deducted after the affordability check, so the score cannot drop below zero through this
    // path.
    m_ScoreManager.SetScore(m_ScoreManager.GetScore() - pGlyph.SkillDisplay.ActivationCost);

    if (pGlyph == Clear1Glyph)
      ShowTargetStrike(true);
  }

  /// <summary>
  /// Pauses the game and score and shows the tap notice while Clear1 waits for its target; false
  /// reverses each step.
  /// </summary>
  public void ShowTargetStrike(bool bShow)
  {
    if(bShow)
    {
      Game.Instance.Pause();
      m_ScoreManager.Pause();
      GlyphButton.gameObject.SetActive(false);
      m_GlyphModeEffect.SetActive(true);
      Game.Instance.ShowClearTechniqueTapNotice(true);
    }
    else
    {
      GlyphButton.gameObject.SetActive(true);
      m_GlyphModeEffect.SetActive(false);
      Game.Instance.UnPause();
      m_ScoreManager.UnPause();
      Game.Instance.ShowClearTechniqueTapNotice(false);
    }
  }

  /// <summary>
  /// Charges Clear2 at once and slides the panel out. The game stays paused through the wait,
  /// because leaving activation mode happens only later in GlyphButtonClick.
  /// </summary>
  public IEnumerator CompleteClear2()
  {
    PowerUsedCount++;
    ChallengeManager.Instance.PowerUsed(PowerUsedCount);

    PlayNinjaVoice(Clear2Glyph.CompletedVoice);

    GlyphWasUsed = GlyphAcheived = true;

    m_ParticleController.CurrentAnim = 0;
    ValideDrag = InPowerActivationMode = false;

    m_ScoreManager.SetScore(m_ScoreManager.GetScore() - Clear2Glyph.SkillDisplay.ActivationCost);

    Clear2Glyph.StartUp();

    ShowSkillPanel(false);

    yield return new WaitForSeconds(Clear2WaitTime);

    // Clear2 calls Trigger before Activate; CompleteClear3 has no Trigger step.
    Clear2Glyph.Trigger();

    // Set back to true only so that GlyphButtonClick takes its exit branch: it unpauses the game
    // and score, shows the button and hides the panel.
    InPowerActivationMode = true;

    GlyphButtonClick();

    Clear2Glyph.Activate();

    Game.Instance.FightTimer = Mathf.Min(Game.Instance.FightTimer + BonusCompletionTime, Game.Instance.FightDuration);

    Game.Instance.EndCombat();
  }

  /// <summary>
  /// Same sequence as CompleteClear2 without the Trigger call; it ends with EndFullCombat instead
  /// of EndCombat.
  /// </summary>
  public IEnumerator CompleteClear3()
  {
    PowerUsedCount++;
    ChallengeManager.Instance.PowerUsed(PowerUsedCount);

    PlayNinjaVoice(Clear3Glyph.CompletedVoice);

    GlyphWasUsed = GlyphAcheived = true;

    m_ParticleController.CurrentAnim = 0;
    ValideDrag = InPowerActivationMode = false;

    m_ScoreManager.SetScore(m_ScoreManager.GetScore() - Clear3Glyph.SkillDisplay.ActivationCost);

    Clear3Glyph.StartUp();

    ShowSkillPanel(false);

    yield return new WaitForSeconds(Clear3WaitTime);

    InPowerActivationMode = true;

    GlyphButtonClick();

    Clear3Glyph.Activate();

    Game.Instance.FightTimer = Mathf.Min(Game.Instance.FightTimer + BonusCompletionTime, Game.Instance.FightDuration);

    Game.Instance.EndFullCombat();
  }

  /// <summary>
  /// Opens the in-game techniques menu and slides the skill panel out; OnSkillTreeOut slides it
  /// back in.
  /// </summary>
  public void TechniquesButtonClick()
  {
    Game.Instance.m_MenuScript.gameObject.SetActive(true);
    Game.Instance.m_MenuScript.OnInGameTechniquesButtonClick();

    ShowSkillPanel(false);
  }

  public void OnSkillTreeOut()
  {
    ShowSkillPanel(true);
  }

  /// <summary>
  /// Toggles activation mode. Entry needs time left and the ninja in the Fighting state; otherwise
  /// only the click sound plays.
  /// </summary>
  public void GlyphButtonClick()
  {
    Game.Instance.PlayButtonSound();

    if (!InPowerActivationMode)
    {
      if (!Game.Instance.PlayerIsOutOfTime() && m_Ninja.GetCurrentState() == Ninja.State.Fighting)
      {
        GlyphButton.gameObject.SetActive(false);
        Game.Instance.PlayGlyphModeSound();
        Game.Instance.Pause();

        // Bounds are reset on entry so a new path does not start from an earlier one.
        ResetCursorPositionValues();

        InPowerActivationMode = true;
        m_ScoreManager.Pause();

        m_GlyphModeEffect.SetActive(true);

        ShowSkillPanel(true);
      }
    }
    else
    {
      GlyphButton.gameObject.SetActive(true);

      m_GlyphModeEffect.SetActive(false);
      ShowSkillPanel(false);

      Game.Instance.UnPause();
      ValideDrag = InPowerActivationMode = false;
      m_ScoreManager.UnPause();
    }
  }

  /// <summary>
  /// Volume is read from Game each time, so a volume change applies at the next play.
  /// </summary>
  public void PlaySound(AudioClip Clip)
  {
    SFXAudioSource.clip = Clip;
    SFXAudioSource.volume = Game.Instance.SFXVolume;
    SFXAudioSource.Play();
  }

  /// <summary>
  /// Uses the separate voice source and voice volume, so a voice line does not cut off a playing
  /// effect.
  /// </summary>
  public void PlayNinjaVoice(AudioClip Clip)
  {
    m_NinjaVoice.clip = Clip;
    m_NinjaVoice.volume = Game.Instance.VoiceVolume;
    m_NinjaVoice.Play();
  }

  public void SetActivePowerButton(bool bActive)
  {
    GlyphButton.gameObject.SetActive(bActive);
  }

  /// <summary>
  /// Showing shifts the panel one screen width to the right and then tweens it left by the same
  /// width over 0.1 s, so it slides in to its layout position. Hiding tweens it right by one width
  /// but keeps it active; only Deactivate turns it off.
  /// </summary>
  public void ShowSkillPanel(bool bShow)
  {
    if (bShow)
    {
      m_SkillPanel.SetActive(true);
      (m_SkillPanel.GetComponent(typeof(Dynamic_UI_Object)) as Dynamic_UI_Object).SetDynamicPosition(true);


      Vector3 vPanelPos = m_SkillPanel.transform.localPosition;
      vPanelPos.x = vPanelPos.x + Game.Instance.m_fScreenWorldWidth;
      m_SkillPanel.transform.localPosition = vPanelPos;

      // A button is enabled, and its cost label shown, only when the skill's stored value equals
      // SkillDisplay.Unlocked. Any other or missing value leaves it disabled and hidden.
      m_SkillButtonClear1.controlIsEnabled = CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(Clear1Glyph.SkillDisplay.Key) == SkillDisplay.Unlocked;
      m_SkillButtonClear2.controlIsEnabled = CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(Clear2Glyph.SkillDisplay.Key) == SkillDisplay.Unlocked;
      m_SkillButtonClear3.controlIsEnabled = CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(Clear3Glyph.SkillDisplay.Key) == SkillDisplay.Unlocked;
      m_SkillButtonAutoPerfect.controlIsEnabled = CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(AutoPerfectGlyph.SkillDisplay.Key) == SkillDisplay.Unlocked;
      m_SkillButtonOneHitOnly.controlIsEnabled = CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(OneHitOnlyGlyph.SkillDisplay.Key) == SkillDisplay.Unlocked;
      m_SkillButtonAreaSwipe.controlIsEnabled = CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(AreaSwipeGlyph.SkillDisplay.Key) == SkillDisplay.Unlocked;
      m_SkillButtonFocus.controlIsEnabled = CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(FocusGlyph.SkillDisplay.Key) == SkillDisplay.Unlocked;
      m_SkillButtonSkipFight.controlIsEnabled = CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(SkipFightGlyph.SkillDisplay.Key) == SkillDisplay.Unlocked;
      m_SkillButtonKeenEye1.controlIsEnabled = CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(KeenEye1Glyph.SkillDisplay.Key) == SkillDisplay.Unlocked;
      m_SkillButtonKeenEye2.controlIsEnabled = CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(KeenEye2Glyph.SkillDisplay.Key) == SkillDisplay.Unlocked;

      m_SkillButtonTextClear1.gameObject.SetActive(CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(Clear1Glyph.SkillDisplay.Key) == SkillDisplay.Unlocked);
      m_SkillButtonTextClear2.gameObject.SetActive(CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(Clear2Glyph.SkillDisplay.Key) == SkillDisplay.Unlocked);
      m_SkillButtonTextClear3.gameObject.SetActive(CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(Clear3Glyph.SkillDisplay.Key) == SkillDisplay.Unlocked);
      m_SkillButtonTextAutoPerfect.gameObject.SetActive(CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(AutoPerfectGlyph.SkillDisplay.Key) == SkillDisplay.Unlocked);
      m_SkillButtonTextOneHitOnly.gameObject.SetActive(CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(OneHitOnlyGlyph.SkillDisplay.Key) == SkillDisplay.Unlocked);
      m_SkillButtonTextAreaSwipe.gameObject.SetActive(CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(AreaSwipeGlyph.SkillDisplay.Key) == SkillDisplay.Unlocked);
      m_SkillButtonTextFocus.gameObject.SetActive(CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(FocusGlyph.SkillDisplay.Key) == SkillDisplay.Unlocked);
      m_SkillButtonTextSkipFight.gameObject.SetActive(CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(SkipFightGlyph.SkillDisplay.Key) == SkillDisplay.Unlocked);
      m_SkillButtonTextKeenEye1.gameObject.SetActive(CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(KeenEye1Glyph.SkillDisplay.Key) == SkillDisplay.Unlocked);
      m_SkillButtonTextKeenEye2.gameObject.SetActive(CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(KeenEye2Glyph.SkillDisplay.Key) == SkillDisplay.Unlocked);

      // Labels are rebuilt each time the panel opens. A cost of 30 with a score of 20 gets the
      // colour prefix, while a cost of 20 with a score of 20 does not, matching
      // PlayerHasEnoughForGlyph.
      m_SkillButtonTextClear1.Text = (Clear1Glyph.SkillDisplay.ActivationCost > m_ScoreManager.GetScore() ? UnavailableColorCode : string.Empty) + Clear1Glyph.SkillDisplay.ActivationCost.ToString();
      m_SkillButtonTextClear2.Text = (Clear2Glyph.SkillDisplay.ActivationCost > m_ScoreManager.GetScore() ? UnavailableColorCode : string.Empty) + Clear2Glyph.SkillDisplay.ActivationCost.ToString();
      m_SkillButtonTextClear3.Text = (Clear3Glyph.SkillDisplay.ActivationCost > m_ScoreManager.GetScore() ? UnavailableColorCode : string.Empty) + Clear3Glyph.SkillDisplay.ActivationCost.ToString();
      m_SkillButtonTextAutoPerfect.Text = (AutoPerfectGlyph.SkillDisplay.ActivationCost > m_ScoreManager.GetScore() ? UnavailableColorCode : string.Empty) + AutoPerfectGlyph.SkillDisplay.ActivationCost.ToString();
      m_SkillButtonTextOneHitOnly.Text = (OneHitOnlyGlyph.SkillDisplay.ActivationCost > m_ScoreManager.GetScore()? UnavailableColorCode : string.Empty) + OneHitOnlyGlyph.SkillDisplay.ActivationCost.ToString();
      m_SkillButtonTextAreaSwipe.Text = (AreaSwipeGlyph.SkillDisplay.ActivationCost > m_ScoreManager.GetScore() ? UnavailableColorCode : string.Empty) + AreaSwipeGlyph.SkillDisplay.ActivationCost.ToString();
      m_SkillButtonTextFocus.Text = (FocusGlyph.SkillDisplay.ActivationCost > m_ScoreManager.GetScore() ? UnavailableColorCode : string.Empty) + FocusGlyph.SkillDisplay.ActivationCost.ToString();
      m_SkillButtonTextSkipFight.Text = (SkipFightGlyph.SkillDisplay.ActivationCost > m_ScoreManager.GetScore() ? UnavailableColorCode : string.Empty) + SkipFightGlyph.SkillDisplay.ActivationCost.ToString();
      m_SkillButtonTextKeenEye1.Text = (KeenEye1Glyph.SkillDisplay.ActivationCost > m_ScoreManager.GetScore() ? UnavailableColorCode : string.Empty) + KeenEye1Glyph.SkillDisplay.ActivationCost.ToString();
      m_SkillButtonTextKeenEye2.Text = (KeenEye2Glyph.SkillDisplay.ActivationCost > m_ScoreManager.GetScore() ? UnavailableColorCode : string.Empty) + KeenEye2Glyph.SkillDisplay.ActivationCost.ToString();

      iTween.MoveBy(m_SkillPanel, iTween.Hash("x", -Game.Instance.m_fScreenWorldWidth, "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
    }
    else
    { 
      iTween.MoveBy(m_SkillPanel, iTween.Hash("x", Game.Instance.m_fScreenWorldWidth , "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
    }
  }

  /// <summary>
  /// Clears the power list and hides timed power visuals while keeping their flags and counters;
  /// ResumeGlyphEffects can show them again.
  /// </summary>
  public void EndActiveTechniques()
  {
    m_ActivePowerList.Clear();
    HideGlyphEffects();

    Game.Instance.SetTouchTrailColor(DefaultTrailColor);
  }

  public void HideGlyphEffects()
  {
    AutoPerfectGlyph.End();
    OneHitOnlyGlyph.End();
    AreaSwipeGlyph.End();
  }

  /// <summary>
  /// Shows one visual using the same priority as the trail colour. AreaSwipe is checked first
  /// because it also sets the other two flags.
  /// </summary>
  public void ResumeGlyphEffects()
  {
    if(AreaSwipe)
      AreaSwipeGlyph.Activate();
    else if(OneHitOnlyIsActive)
      OneHitOnlyGlyph.Activate();
    else if(AutoPerfect)
      AutoPerfectGlyph.Activate();
  }

  /// <summary>
  /// Refreshes the armour shown in the power list from the ninja after a hit.
  /// </summary>
  public void OnPlayerHit()
  {
    m_ActivePowerList.SetArmorRating(Game.Instance.m_Ninja.GetArmorRating());
  }

  /// <summary>
  /// Refreshes the remaining last-chance count in the power list after one is used.
  /// </summary>
  public void OnLastChanceUsed()
  {
    m_ActivePowerList.SetLastChanceCount(Game.Instance.m_Ninja.GetNbLastChanceAvailable());
  }

  public void HideArmorRating()
  {
    m_ActivePowerList.HideArmorRating();
  }
}

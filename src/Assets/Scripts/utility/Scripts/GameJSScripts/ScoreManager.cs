/*
 * Keeps two scores: a running spark total (m_Score), saved under ShardCountKey and counted up on
 * screen over m_ScoreUpdateDuration, and a per-round count (m_RealScore) whose floor becomes the
 * high score stored per game mode. Combo counters raise spark gains and are reported to
 * ChallengeManager. A round runs StartRound, gains through AddToScore or AddToRoundScore, then
 * EndRound, which saves and dispatches RoundOver; the high-score dialog's DialogOverEvent then
 * triggers ResetScore and dispatches HSDisplaysOver.
 */
using System;

[System.Serializable]
public class ScoreManager : DTMonoBehaviour {
	public HSConfirmationDiaplay m_HSConfirmationDiaplay;
	public UnityEngine.Transform BaseComboDisplayPoint;
	public RainManager m_RainManager;
	public bool AllCombo = true;
	public float AllComboBonus;
	private float RoundStartTime;
	public float BaseScore;
	public SpriteText m_ScoreDisplay;
	public ComboDisplay m_ComboDisplayPrefab;
	public float m_ScoreUpdateDuration;
	private int ComboCount = 1;
	public float ComboMultiplier;
	private float RoundSparks;
	private float m_Score;
	private float m_CurentDisplayScore;
	private float m_ScoreBeforeUpdate;
	private float m_ScoreUpdateEndTime;
	private int DISPLAY_COUNT = 5;
	private float CurrentHighScore;
	private float m_RealScore;
	public SpriteText m_RealScoreDisplay;
	public UnityEngine.GameObject m_RealScoreIcon;
	private int CurrentComboDisplay;
	private string HighScoreKey = "HighScore";
	private string ShardCountKey = "ShardCount";
	public float EndRoundDisplayDuration;
	public bool ResetingScore;
	/// <summary>
	/// Both start at -1; StartRound puts the live value back to the default.
	/// </summary>
	private float DEFAULT_GlyphEndRoundBonus = -1;
	private float GlyphEndRoundBonus = -1;
	private bool InRound = true;
	public float m_fComboDisplaySpacing = 1;
	[System.NonSerialized]
	public static string HSDisplaysOver = "HSDisplaysOver";
	[System.NonSerialized]
	public static string RoundOver = "RoundOver";
	private int ComboWithoutLiftingFinger = 1;
	private float RoundTimeBeforePause;

	public virtual float GetGlyphEndRoundBonus() {
		return GlyphEndRoundBonus;
	}

	public virtual float GetDefaultGlyphEndRoundBonus() {
		return DEFAULT_GlyphEndRoundBonus;
	}

	public virtual void SetGlyphEndRoundBonus(float pGlyphEndRoundBonus) {
		GlyphEndRoundBonus = pGlyphEndRoundBonus;
	}

	public virtual void Start() {
		if( !CodeStage.AntiCheat.PlayerPrefsObscured.HasKey(ShardCountKey)) {
			CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(ShardCountKey, BaseScore);
		}
		SetScore(UnityScript.Lang.UnityBuiltins.parseFloat(CodeStage.AntiCheat.PlayerPrefsObscured.GetFloat(ShardCountKey, 0)));
		// Aligns the animation start with the loaded total, so the display shows it at once
		// instead of counting up from 0.
		m_ScoreBeforeUpdate = m_Score;
		SetComboDisplayPoints();
		m_HSConfirmationDiaplay.AddEventListener(HSConfirmationDiaplay.DialogOverEvent, this);
		m_HSConfirmationDiaplay.gameObject.SetActive(false);
	}

	public virtual void InitHighScore() {
		if( !CodeStage.AntiCheat.PlayerPrefsObscured.HasKey(HighScoreKey + Game.Instance.m_CurrentMode.ToString())) {
			CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(HighScoreKey + Game.Instance.m_CurrentMode.ToString(), BaseScore);
		}
		CurrentHighScore = GetBestScore();
	}

	public virtual void SetComboDisplayPoints() {
		ComboDisplay.BaseComboDisplayPoint = BaseComboDisplayPoint.position;
	}

	public virtual void Update() {
		// Releasing the primary mouse button or touch ends the no-lift combo streak.
		if( UnityEngine.Input.GetMouseButtonUp(0)) {
			ResetComboWithoutLiftingFinger();
		}
		// t = 1 - remaining / duration, clamped by Lerp to 0..1. Example: from 100 to 150 over 1 s
		// with 0.25 s left gives t = 0.75 and 137.5, shown as 137. Once time runs out the display
		// equals m_Score and the start point catches up.
		m_CurentDisplayScore = UnityEngine.Mathf.Lerp(m_ScoreBeforeUpdate, m_Score, 1 - (m_ScoreUpdateEndTime - UnityEngine.Time.realtimeSinceStartup)/m_ScoreUpdateDuration);
		if( m_CurentDisplayScore == m_Score) {
			m_ScoreBeforeUpdate = m_Score;
		}
		m_ScoreDisplay.Text = UnityEngine.Mathf.FloorToInt(m_CurentDisplayScore).ToString();
	}

	public virtual void DisplayFullCombo() {
		CompletionDisplayManager.Instance.ShowBonusDisplay("Super Combo!");
		AddToScore(RoundSparks*Game.Instance.GetSparksMultiplier()*AllComboBonus,1);
	}

	public virtual void IncrementCombo() {
		ComboCount++;
		ComboWithoutLiftingFinger++;
		ChallengeManager.Instance.ComboAcheived(ComboCount);
		CompletionDisplayManager.Instance.ShowComboDisplay(ComboCount + " Hit");
	}

	public virtual void ResetComboWithoutLiftingFinger() {
		// Only a streak longer than one is reported to ChallengeManager.
		if( ComboWithoutLiftingFinger > 1) {
			ChallengeManager.Instance.ComboWithoutLiftingFingerEnded(ComboWithoutLiftingFinger);
		}
		ComboWithoutLiftingFinger = 1;
	}

	public virtual int GetComboCount() {
		return ComboCount;
	}

	public virtual void StartHSConfirmationDisplay() {
		// The dialog gets the floored round score, the best score captured at InitHighScore or the
		// last ResetScore, and the stored best, which SaveScore may already have raised. A round
		// score of 0 or less skips the display and cancels the dialog at once.
		if( !(m_RealScore <= 0)) {
			StartCoroutine_Auto(m_HSConfirmationDiaplay.ShowPostScore((int)UnityEngine.Mathf.Floor(m_RealScore), (int)CurrentHighScore, (int)GetBestScore()));
		} else {
			m_HSConfirmationDiaplay.DisableVisibleObjects();
			m_HSConfirmationDiaplay.gameObject.SetActive(true);
			m_HSConfirmationDiaplay.DoCancel();
		}
	}

	public virtual void ResetScore() {
		ResetComboVariables();
		m_RealScore = 0;
		m_RealScoreDisplay.Text = "0";
		UnityEngine.Vector3 scale = m_RealScoreIcon.transform.localScale;
		scale.x = 1;
		m_RealScoreIcon.transform.localScale = scale;
		scale = m_RealScoreIcon.transform.localScale;
		scale.y = 1;
		m_RealScoreIcon.transform.localScale = scale;
		CurrentHighScore = GetBestScore();
		SetUpadeTimes();
		ResetingScore = false;
	}

	public virtual void ResetCombo() {
		ComboCount = 1;
		Poke.itemOfClassWasDeafeatedInCombo = Slash.itemOfClassWasDeafeatedInCombo = FollowSlash.itemOfClassWasDeafeatedInCombo = false;
		// Marks the round as no longer unbroken; ResetComboVariables sets it back to true right
		// after, so call order decides the result.
		AllCombo = false;
	}

	public virtual void ResetComboVariables() {
		ResetComboWithoutLiftingFinger();
		ResetCombo();
		AllCombo = true;
	}

	public virtual void SaveScore() {
		CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(ShardCountKey, GetScore());
		// Writes the floored round score only when it beats the stored best for the current mode;
		// a tie does not overwrite.
		if( !(UnityEngine.Mathf.Floor(m_RealScore) <= GetBestScore())) {
			CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(HighScoreKey + Game.Instance.m_CurrentMode.ToString(), UnityEngine.Mathf.Floor(m_RealScore));
		}
	}

	/// <summary>
	/// Gain scales by 1 + (Combo - 1) * ComboMultiplier. Example: 10 at combo 3 with multiplier 0.5
	/// adds 20; combo 1 adds exactly 10.
	/// </summary>
	public virtual void AddToScore(float pScoreToAdd, int Combo) {
		SetScore(GetScore() + pScoreToAdd*(1 + (Combo - 1)*ComboMultiplier));
	}

	public virtual void AddToRealScore() {
		m_RealScore += 1;
		m_RealScoreDisplay.Text = string.Empty + m_RealScore;
		UnityEngine.Vector3 scale = m_RealScoreIcon.transform.localScale;
		scale.x = 1;
		m_RealScoreIcon.transform.localScale = scale;
		scale = m_RealScoreIcon.transform.localScale;
		scale.y = 1;
		m_RealScoreIcon.transform.localScale = scale;
		iTween.ScaleFrom(m_RealScoreIcon, iTween.Hash(new object[]{"x",1.3f,"y",1.3f,"time",0.4f,"easetype",iTween.EaseType.easeOutQuad}));
	}

	public virtual void SetScore(float pScore) {
		// Restarts the count-up from the value now on screen, so a change during a running
		// animation continues from where the display is.
		m_ScoreBeforeUpdate = m_CurentDisplayScore;
		m_Score = pScore;
		SetUpadeTimes();
	}

	public virtual float GetScore() {
		return m_Score;
	}

	private void SetUpadeTimes() {
		m_ScoreUpdateEndTime = UnityEngine.Time.realtimeSinceStartup + m_ScoreUpdateDuration;
	}

	public virtual void StartRound() {
		SetGlyphEndRoundBonus(GetDefaultGlyphEndRoundBonus());
		AllCombo = true;
		RoundSparks = 0;
		RoundStartTime = UnityEngine.Time.realtimeSinceStartup;
	}

	public virtual void AddToRoundScore(float pScore, int Combo) {
		RoundSparks += pScore*(1 + (Combo - 1)*ComboMultiplier);
	}

	/// <summary>
	/// Stores time elapsed in the round; UnPause shifts RoundStartTime so paused time is left out.
	/// Example: start 10, pause at 25 stores 15; unpause at 40 moves the start to 25.
	/// </summary>
	public virtual void Pause() {
		RoundTimeBeforePause = UnityEngine.Time.realtimeSinceStartup - RoundStartTime;
	}

	public virtual void UnPause() {
		RoundStartTime = UnityEngine.Time.realtimeSinceStartup - RoundTimeBeforePause;
	}

	public virtual void EndRound() {
		// Nothing happens unless the player won the exchange; otherwise the score is saved before
		// RoundOver is dispatched.
		if( Game.Instance.GetPlayerWonExange()) {
			ResetComboWithoutLiftingFinger();
			InRound = true;
			SaveScore();
			DispatchEvent(RoundOver);
		}
	}

	public override void OnEvent(DTEvent @event) {
		string eventName = @event.GetName();
		if( eventName == HSConfirmationDiaplay.DialogOverEvent) {
			m_HSConfirmationDiaplay.gameObject.SetActive(false);
			m_HSConfirmationDiaplay.EnableVisibleObjects();
			ResetScore();
			DispatchEvent(HSDisplaysOver);
		}
	}

	public virtual float GetBestScore() {
		return CodeStage.AntiCheat.PlayerPrefsObscured.GetFloat(HighScoreKey + Game.Instance.m_CurrentMode.ToString(), 0);
	}

	public virtual void SetRealScore(int iScore) {
		m_RealScore = iScore;
	}
}

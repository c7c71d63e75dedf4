/*
 * Turns gameplay events into progress on challenge displays and shows or hides the challenge list.
 * Awake publishes the component as a static singleton. Start loads the saved challenge points,
 * parks the list UI off to the side and narrows the panel if it is wider than the screen. Gameplay
 * code then calls the event methods (kills, destroyed attacks, round ends, combos, area and power
 * use). Each event method picks the matching displays, by an exact count or a threshold, and calls
 * Progress on them. ShowDisplays and HideDisplays switch the list in and out of view, and each
 * undoes what the other does.
 */
using System;
using UnityEngine;

[Serializable]
public class ChallengeManager : MonoBehaviour
{
	/// <summary>
	/// Its renderer's world width is compared with the screen width in Start to decide whether the
	/// whole manager is scaled down.
	/// </summary>
	public GameObject m_TopScroll;
	public Ninja m_Ninja;
	/// <summary>
	/// Advanced on every kill whatever the colour; its GameObject is also switched on and off with
	/// the scrolls in ShowDisplays and HideDisplays.
	/// </summary>
	public ChallengeDisplay m_KillNinjasChallengeDisplay;
	public ChallengeDisplay m_KillGreyNinjasChallengeDisplay;
	public ChallengeDisplay m_KillBlueNinjasChallengeDisplay;
	public ChallengeDisplay m_KillRedNinjasChallengeDisplay;
	public ChallengeDisplay m_KillWhiteNinjasChallengeDisplay;
	public ChallengeDisplay m_DefeatAttacksChallengeDisplay;
	public ChallengeDisplay m_DefeatSlashAttacksChallengeDisplay;
	public ChallengeDisplay m_DefeatPokeAttacksChallengeDisplay;
	public ChallengeDisplay m_DefeatFollowSlashAttacksChallengeDisplay;
	public ChallengeDisplay m_DefeatBombAttacksChallengeDisplay;
	public ChallengeDisplay m_DefeatShurikenAttacksChallengeDisplay;
	public ChallengeDisplay m_Defeat2HitsAttacksChallengeDisplay;
	public ChallengeDisplay m_Defeat3HitsAttacksChallengeDisplay;
	public ChallengeDisplay m_DefeatDisapearingAttacksChallengeDisplay;
	public ChallengeDisplay m_Defeat2AttackRoundChallengeDisplay;
	public ChallengeDisplay m_Defeat3AttackRoundChallengeDisplay;
	public ChallengeDisplay m_Defeat4AttackRoundChallengeDisplay;
	public ChallengeDisplay m_Defeat5AttackRoundChallengeDisplay;
	public ChallengeDisplay m_Defeat6AttackRoundChallengeDisplay;
	public ChallengeDisplay m_Defeat7AttackRoundChallengeDisplay;
	public ChallengeDisplay m_AcheiveA2HitComboChallengeDisplay;
	public ChallengeDisplay m_AcheiveA3HitComboChallengeDisplay;
	public ChallengeDisplay m_AcheiveA4HitComboChallengeDisplay;
	public ChallengeDisplay m_AcheiveA5HitComboChallengeDisplay;
	public ChallengeDisplay m_AcheiveA6HitComboChallengeDisplay;
	public ChallengeDisplay m_AcheiveA7HitComboChallengeDisplay;
	public ChallengeDisplay m_AcheiveAAllEndRoundBonusesChallengeDisplay;
	public ChallengeDisplay m_KillNinjasWithNoArmorChallengeDisplay;
	public ChallengeDisplay m_KillNinjasWithNoGlyphChallengeDisplay;
	public ChallengeDisplay m_Defaet2ShirukenRoundChallengeDisplay;
	public ChallengeDisplay m_Defaet3ShirukenRoundChallengeDisplay;
	public ChallengeDisplay m_Defaet2BombsRoundChallengeDisplay;
	public ChallengeDisplay m_Defaet3BombsRoundChallengeDisplay;
	public ChallengeDisplay m_Defaet1Shiruken1BombRoundChallengeDisplay;
	public ChallengeDisplay m_Defaet2Shiruken2BombRoundChallengeDisplay;
	public ChallengeDisplay m_Defaet3Shiruken3BombRoundChallengeDisplay;
	public ChallengeDisplay m_AcheiveA4HitComboWithRazorBladeChallengeDisplay;
	public ChallengeDisplay m_AcheiveA5HitComboWithRazorBladeChallengeDisplay;
	public ChallengeDisplay m_AcheiveA6HitComboWithRazorBladeChallengeDisplay;
	public ChallengeDisplay m_AcheiveA7HitComboWithRazorBladeChallengeDisplay;
	/// <summary>
	/// Entries may be null: both loops over this array test each entry before using it.
	/// </summary>
	public AreaUsedChallengeDisplay[] m_AreaUsedChallengeDisplays;
	/// <summary>
	/// Each entry has its own Count threshold; PowerUsed advances every entry whose threshold the
	/// current count has reached.
	/// </summary>
	public ChallengeDisplayWithCount[] m_PowerUsedChallengeDisplays;
	public ChallengeDisplayWithCount[] m_ComboWithoutLiftingFingerChallengeDisplays;
	public ChallengeDisplay m_KillPokeSlashFollowSlashOneWayFollowSlashInComboChallengeDisplay;
	public ChallengeDisplay m_FullComboChallengeDisplay;
	public ChallengeDisplay m_CloseCallChallengeDisplay;
	public ChallengeDisplay m_DoPerfectsChallengeDisplay;
	public ChallengeDisplay m_WinLastChancesChallengeDisplay;
	public ChallengeDisplay m_RevealFadingAttacksChallengeDisplay;
	public UIScrollList m_ChallengeScrollList;
	public UIListItemContainer m_UIListItemContainer;
	public Transform ExitButton;
	public ChallengeCompleteNotificationManager m_ChallengeCompleteNotificationManager;
	/// <summary>
	/// Key under which challenge points are stored through the PlayerPrefsObscured store; static,
	/// so every instance shares it.
	/// </summary>
	[NonSerialized]
	public static string ChallengePointsKey = "ChallengePointsKey";

	
	/// <summary>
	/// Loaded once in Start from the stored value, or 0 when the key is missing.
	/// </summary>
	[HideInInspector]
	public int m_ChallengePoints;
	/// <summary>
	/// Kept inactive from Start until ShowDisplays, then toggled together with the list.
	/// </summary>
	public Transform[] m_Scrolls;
	/// <summary>
	/// Read by NinjaWasKilled to choose the per-colour kill display, so callers must set it before
	/// reporting the kill.
	/// </summary>
	[HideInInspector]
	public NinjaColor CurrentNinjaColor;

	/// <summary>
	/// Kind of attack passed to AttackWasDestroyed; only some members have their own display there.
	/// </summary>
	[Serializable]
	public enum AttackType
	{
		Poke,
		OneWayFollowSlash,
		FollowSlash,
		Slash,
		Bomb,
		Shuriken,
	}

	/// <summary>
	/// Assigned in Awake; the latest instance to wake replaces any earlier one.
	/// </summary>
	[NonSerialized]
	public static ChallengeManager Instance;

	/// <summary>
	/// Refreshes the shown progress of every display by calling SetProgress on each, including
	/// every entry of the three arrays.
	/// </summary>
	public virtual void SetChallengeDisplaysProgress()
	{
		m_KillNinjasChallengeDisplay.SetProgress();
		m_KillGreyNinjasChallengeDisplay.SetProgress();
		m_KillBlueNinjasChallengeDisplay.SetProgress();
		m_KillRedNinjasChallengeDisplay.SetProgress();
		m_KillWhiteNinjasChallengeDisplay.SetProgress();
		
		m_DefeatAttacksChallengeDisplay.SetProgress();
		m_DefeatSlashAttacksChallengeDisplay.SetProgress();
		m_DefeatPokeAttacksChallengeDisplay.SetProgress();
		m_DefeatFollowSlashAttacksChallengeDisplay.SetProgress();
		m_DefeatBombAttacksChallengeDisplay.SetProgress();
		m_DefeatShurikenAttacksChallengeDisplay.SetProgress();
		m_Defeat2HitsAttacksChallengeDisplay.SetProgress();
		m_Defeat3HitsAttacksChallengeDisplay.SetProgress();
		m_DefeatDisapearingAttacksChallengeDisplay.SetProgress();
		m_Defeat2AttackRoundChallengeDisplay.SetProgress();
		m_Defeat3AttackRoundChallengeDisplay.SetProgress();
		m_Defeat4AttackRoundChallengeDisplay.SetProgress();
		m_Defeat5AttackRoundChallengeDisplay.SetProgress();
		m_Defeat6AttackRoundChallengeDisplay.SetProgress();
		m_Defeat7AttackRoundChallengeDisplay.SetProgress();
		
		m_AcheiveA2HitComboChallengeDisplay.SetProgress();
		m_AcheiveA3HitComboChallengeDisplay.SetProgress();
		m_AcheiveA4HitComboChallengeDisplay.SetProgress();
		m_AcheiveA5HitComboChallengeDisplay.SetProgress();
		m_AcheiveA6HitComboChallengeDisplay.SetProgress();
		m_AcheiveA7HitComboChallengeDisplay.SetProgress();		
		
		m_KillNinjasWithNoArmorChallengeDisplay.SetProgress();
		m_KillNinjasWithNoGlyphChallengeDisplay.SetProgress();
		
		m_Defaet2ShirukenRoundChallengeDisplay.SetProgress();
		m_Defaet3ShirukenRoundChallengeDisplay.SetProgress();
		m_Defaet2BombsRoundChallengeDisplay.SetProgress();
		m_Defaet3BombsRoundChallengeDisplay.SetProgress();
		m_Defaet1Shiruken1BombRoundChallengeDisplay.SetProgress();
		m_Defaet2Shiruken2BombRoundChallengeDisplay.SetProgress();
		m_Defaet3Shiruken3BombRoundChallengeDisplay.SetProgress();
		
		m_AcheiveA4HitComboWithRazorBladeChallengeDisplay.SetProgress();
		m_AcheiveA5HitComboWithRazorBladeChallengeDisplay.SetProgress();
		m_AcheiveA6HitComboWithRazorBladeChallengeDisplay.SetProgress();
		m_AcheiveA7HitComboWithRazorBladeChallengeDisplay.SetProgress();
	
		// Null area entries are skipped here, but the power and no-lift arrays are not checked, so
		// they must hold no null entries.
		foreach(AreaUsedChallengeDisplay uad in m_AreaUsedChallengeDisplays)
		{
			if(uad)uad.SetProgress();
		}
	
		foreach(ChallengeDisplayWithCount pucd in m_PowerUsedChallengeDisplays)
		{
			pucd.SetProgress();
		}
		
		foreach(ChallengeDisplayWithCount cwlfcd in m_ComboWithoutLiftingFingerChallengeDisplays)
		{
			cwlfcd.SetProgress();
		}
		
		m_KillPokeSlashFollowSlashOneWayFollowSlashInComboChallengeDisplay.SetProgress();
		m_FullComboChallengeDisplay.SetProgress();
		m_CloseCallChallengeDisplay.SetProgress();
		m_DoPerfectsChallengeDisplay.SetProgress();
		m_WinLastChancesChallengeDisplay.SetProgress();
		m_RevealFadingAttacksChallengeDisplay.SetProgress();
	}
	
	/// <summary>
	/// Sets the singleton before any Start runs, so other components can reach Instance from their
	/// own Start.
	/// </summary>
	public virtual void Awake()
	{
		Instance = this;
	}
	
	public virtual void Start()
	{
		// Writes 0 when the key is absent, so the read below always finds a stored value.
		if(
			!CodeStage.AntiCheat.PlayerPrefsObscured.HasKey(ChallengePointsKey)
			)
		{
			CodeStage.AntiCheat.PlayerPrefsObscured.SetInt(ChallengePointsKey, 0);
		}
		
		m_ChallengePoints = CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(ChallengePointsKey, 0);
		
		// Hands the notifier to ChallengeDisplay as a static, so every display reports completions
		// through this one manager's notifier.
		ChallengeDisplay.c_ChallengeCompleteNotificationManager = m_ChallengeCompleteNotificationManager;
		
		// Moves the list item container 9001 units along x while the list is hidden; ShowDisplays
		// sets x back to 0, and HideDisplays adds the same offset again.
		var pos = m_UIListItemContainer.transform.localPosition;
		pos.x += 9001;
		m_UIListItemContainer.transform.localPosition = pos;
		
		ExitButton.gameObject.SetActive(false);
		
		foreach(Transform o in m_Scrolls)
		{
			o.gameObject.SetActive(false);
		}
		
		// Scales only this manager's x axis, and only when the top scroll is wider than the
		// screen. Example: scroll 12 units wide and screen 10 gives a factor of 10/12 ≈ 0.833, so
		// an x scale of 1 becomes about 0.833.
		if(!(this.m_TopScroll.renderer.bounds.size.x <= Game.Instance.m_fScreenWorldWidth))
		{
			var scaleFactor = Game.Instance.m_fScreenWorldWidth / this.m_TopScroll.renderer.bounds.size.x;
	
			var chScale = this.transform.localScale;
			chScale.x *= scaleFactor;
			this.transform.localScale = chScale;
		}
	}
	
	/// <summary>
	/// Each kill advances the overall kill display, then at most one colour display, and then the
	/// armour and glyph displays when their conditions hold.
	/// </summary>
	public virtual void NinjaWasKilled(int NinjasKilledOnlyWithGlyphsCount)
	{
		m_KillNinjasChallengeDisplay.Progress();
		
		// Any colour without a case here advances no colour-specific display.
		switch(CurrentNinjaColor)
		{
		case NinjaColor.Grey:
			m_KillGreyNinjasChallengeDisplay.Progress();
			break;
		case NinjaColor.Blue:
			m_KillBlueNinjasChallengeDisplay.Progress();
			break;
		case NinjaColor.Red:
			m_KillRedNinjasChallengeDisplay.Progress();
			break;
		case NinjaColor.White:
			m_KillWhiteNinjasChallengeDisplay.Progress();
			break;
		}
	
		// Reads the linked Ninja's armour state at the moment the kill is reported.
		if(this.m_Ninja.HasNoArmor) m_KillNinjasWithNoArmorChallengeDisplay.Progress();
		// Counts the kill only if GlyphManager reports that no glyph was used.
		if(!GlyphManager.Instance.GlyphWasUsed) m_KillNinjasWithNoGlyphChallengeDisplay.Progress();
	}
	
	public virtual void AttackWasDestroyed(AttackType TypeOfTheAttack, int HitCount, bool Disapearing, bool LoopDisapearing)
	{
		// Every destroyed attack counts toward the overall total before the type-specific checks.
		m_DefeatAttacksChallengeDisplay.Progress();
		
		// Reads static per-class flags on Poke, Slash and FollowSlash, and advances the combo
		// display only when all three are set.
		if(Poke.itemOfClassWasDeafeatedInCombo && Slash.itemOfClassWasDeafeatedInCombo && FollowSlash.itemOfClassWasDeafeatedInCombo)
		{
			m_KillPokeSlashFollowSlashOneWayFollowSlashInComboChallengeDisplay.Progress();
		}
	
		// A type with no case here, such as OneWayFollowSlash, adds only to the overall total.
		switch(TypeOfTheAttack)
		{
		case AttackType.Slash:
			m_DefeatSlashAttacksChallengeDisplay.Progress();
			break;
		case AttackType.Poke:
			m_DefeatPokeAttacksChallengeDisplay.Progress();
			break;
		case AttackType.FollowSlash:
			m_DefeatFollowSlashAttacksChallengeDisplay.Progress();
			break;
		case AttackType.Bomb:
			m_DefeatBombAttacksChallengeDisplay.Progress();
			break;
		case AttackType.Shuriken:
			m_DefeatShurikenAttacksChallengeDisplay.Progress();
			break;
		}
		
		// Only hit counts of exactly 2 or 3 have displays; any other count adds nothing here.
		switch(HitCount)
		{
		case 2:
			m_Defeat2HitsAttacksChallengeDisplay.Progress();
			break;
		case 3:
			m_Defeat3HitsAttacksChallengeDisplay.Progress();
			break;
		}
		
		if(Disapearing)
			m_DefeatDisapearingAttacksChallengeDisplay.Progress();
	}
	
	/// <summary>
	/// Matches the round's attack count exactly, so a 4-attack round advances only the 4-attack
	/// display, and counts outside 2–7 advance nothing. It then reads the static bomb and shuriken
	/// counters for the round.
	/// </summary>
	public virtual void RoundOver(int AttackCount)
	{
		switch(AttackCount)
		{
		case 2:
			m_Defeat2AttackRoundChallengeDisplay.Progress();
			break;
		case 3:
			m_Defeat3AttackRoundChallengeDisplay.Progress();
			break;
		case 4:
			m_Defeat4AttackRoundChallengeDisplay.Progress();
			break;
		case 5:
			m_Defeat5AttackRoundChallengeDisplay.Progress();
			break;
		case 6:
			m_Defeat6AttackRoundChallengeDisplay.Progress();
			break;
		case 7:
			m_Defeat7AttackRoundChallengeDisplay.Progress();
			break;
		}
		
		// Bombs
		switch(Bomb.BombsSeenInRound)
		{
		case 2:
			m_Defaet2BombsRoundChallengeDisplay.Progress();
			break;
		case 3:
			m_Defaet3BombsRoundChallengeDisplay.Progress();
			break;
		}
		
		// Shurikens
		switch(Shuriken.ShurikensSeenInRound)
		{
		// The combined displays need equal counts. Example: 2 shurikens and 2 bombs advance the
		// 2-bomb display above, the 2-shuriken display and the 2+2 display. A single shuriken
		// advances only the 1+1 display, and only when exactly 1 bomb was also seen.
		case 1:
			if(Bomb.BombsSeenInRound == 1) m_Defaet1Shiruken1BombRoundChallengeDisplay.Progress();
			break;
		case 2:
			m_Defaet2ShirukenRoundChallengeDisplay.Progress();
			if(Bomb.BombsSeenInRound == 2) m_Defaet2Shiruken2BombRoundChallengeDisplay.Progress();
			break;
		case 3:
			m_Defaet3ShirukenRoundChallengeDisplay.Progress();
			if(Bomb.BombsSeenInRound == 3) m_Defaet3Shiruken3BombRoundChallengeDisplay.Progress();
			break;
		}
	}
	
	public virtual void ComboAcheived(int ComboCount)
	{
		// Exact match as well: a 5-hit combo advances the 5-hit display but not the 2, 3 or 4-hit
		// ones. From 4 hits up, an active area swipe also advances the razor-blade variant.
		switch(ComboCount)
		{
		case 2:
			m_AcheiveA2HitComboChallengeDisplay.Progress();
			break;
		case 3:
			m_AcheiveA3HitComboChallengeDisplay.Progress();
			break;
		case 4:
			m_AcheiveA4HitComboChallengeDisplay.Progress();
			if(GlyphManager.Instance.AreaSwipe) 
			{
				m_AcheiveA4HitComboWithRazorBladeChallengeDisplay.Progress();
			}
			break;
		case 5:
			m_AcheiveA5HitComboChallengeDisplay.Progress();
			if(GlyphManager.Instance.AreaSwipe) 
			{
				m_AcheiveA5HitComboWithRazorBladeChallengeDisplay.Progress();
			}
			break;
		case 6:
			m_AcheiveA6HitComboChallengeDisplay.Progress();
			if(GlyphManager.Instance.AreaSwipe) 
			{
				m_AcheiveA6HitComboWithRazorBladeChallengeDisplay.Progress();
			}
			break;
		case 7:
			m_AcheiveA7HitComboChallengeDisplay.Progress();
			if(GlyphManager.Instance.AreaSwipe) 
			{
				m_AcheiveA7HitComboWithRazorBladeChallengeDisplay.Progress();
			}
			break;
		}
	}
	
	/// <summary>
	/// Set true by ShowDisplays and false by HideDisplays; nothing else in this class changes it.
	/// </summary>
	[HideInInspector]
	public bool DisplaysCanBeSeen;
	
	/// <summary>
	/// Reverses the hidden state from Start: turns on the displays and scrolls, moves the container
	/// back to x = 0 and adds it to the scroll list.
	/// </summary>
	public virtual void ShowDisplays()
	{
		DisplaysCanBeSeen = true;
		
		m_KillNinjasChallengeDisplay.gameObject.SetActive(true);
		foreach(Transform o in m_Scrolls)
		{
			o.gameObject.SetActive(true);
		}
		
		m_ChallengeScrollList.gameObject.SetActive(true);
		var pos = m_UIListItemContainer.transform.localPosition;
		pos.x = 0;
		m_UIListItemContainer.transform.localPosition = pos;
		// Each show adds the container again, which relies on HideDisplays having removed it
		// first.
		m_ChallengeScrollList.AddItem(m_UIListItemContainer);
		
		ExitButton.gameObject.SetActive(true);
	}
	
	public virtual void HideDisplays()
	{
		DisplaysCanBeSeen = false;
		
		m_KillNinjasChallengeDisplay.gameObject.SetActive(false);
		foreach(Transform o in m_Scrolls)
		{
			o.gameObject.SetActive(false);
		}
		
		// Removes the container while the list is still active, then deactivates the list.
		m_ChallengeScrollList.RemoveItem(m_UIListItemContainer, false);
		m_ChallengeScrollList.gameObject.SetActive(false);
		
		var pos = m_UIListItemContainer.transform.localPosition;
		pos.x += 9001;
		m_UIListItemContainer.transform.localPosition = pos;
		
		ExitButton.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Uses a threshold rather than an exact match, and the display's glyph must be the one
	/// currently active. Example: a display with Count 3 advances when 5 items are killed, but not
	/// when 2 are.
	/// </summary>
	public virtual void KillCombatObjectsInAreaUsed(int itemsKilledCount)
	{
		foreach(AreaUsedChallengeDisplay aucd in m_AreaUsedChallengeDisplays)
		{
			if(
				aucd && itemsKilledCount >= aucd.Count 
				&& GlyphManager.Instance.CurrentActiveGlyph == aucd.GlyphToUse 
			)
			{
				aucd.Progress();
			}
		}
	}
	
	public virtual void PowerUsed(int CurrentPowerUsedCount)
	{
		// Several entries can advance from one call. Example: with thresholds 2 and 5, a count of
		// 4 advances only the first.
		foreach(ChallengeDisplayWithCount cd in m_PowerUsedChallengeDisplays)
		{
			if(CurrentPowerUsedCount >= cd.Count)
			{
				cd.Progress();
			}
		}
	}
	
	// Combo without lifting finger
	public virtual void ComboWithoutLiftingFingerEnded(int ComboWithoutLiftingFinger)
	{
		// Same threshold rule as PowerUsed, applied when an unbroken combo ends.
		foreach(ChallengeDisplayWithCount cd in m_ComboWithoutLiftingFingerChallengeDisplays)
		{
			if(ComboWithoutLiftingFinger >= cd.Count)
			{
				cd.Progress();
			}
		}
	}
	
	public virtual void UpdateCompleteBeforeDisapearingChallengeDisplpays()
	{
	}
	
	public virtual void ResetCO_KilledInForcedReapearCount()
	{
		CO_KilledInForcedReapearCount = 0;
	}
	
	/// <summary>
	/// The count is increased before the refresh hook is called, so an override of that hook sees
	/// the new value.
	/// </summary>
	public virtual void IncrementCO_KilledInForcedReapearCount()
	{
		CO_KilledInForcedReapearCount++;
	
		UpdateCompleteBeforeDisapearingChallengeDisplpays();
	}
	
	private int CO_KilledInForcedReapearCount = 0;
	/// <summary>
	/// Each of these single-event handlers advances exactly one display, once per call.
	/// </summary>
	public virtual void OnFullCombo()
	{
		m_FullComboChallengeDisplay.Progress();
	}
	public virtual void OnCloseCall()
	{
		m_CloseCallChallengeDisplay.Progress();
	}
	public virtual void OnPerfect()
	{
		m_DoPerfectsChallengeDisplay.Progress();
	}
	public virtual void OnWinLastChance()
	{
		m_WinLastChancesChallengeDisplay.Progress();
	}
	public virtual void OnRevealFadingAttack()
	{
		m_RevealFadingAttacksChallengeDisplay.Progress();
	}

}

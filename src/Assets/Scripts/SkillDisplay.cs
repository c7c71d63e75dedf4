/*
 * One node of the skill tree, with its status kept in PlayerPrefsObscured under Key as Locked
 * (-1), AvailableToUnlock (0) or Unlocked (1). UpdateDisplay refreshes this node and recursively
 * the nodes in SkillDisplaysOver, Die hides them the same way, and Unlock pays Cost from the score
 * and saves. Selecting a node hands its data to the shared description panel.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat;
using UnityEngine;

[Serializable]
public class SkillDisplay : MonoBehaviour {
  [NonSerialized]
  static public SkillDescriptionDisplay m_SkillDescriptionDisplay;
  [NonSerialized]
  static public string  UnavailableColorCode = "[#EE6666]";
  [NonSerialized]
  static public string  OwnedText = string.Empty;
  [NonSerialized]
  static public int     Locked    = -1;
  [NonSerialized]
  static public int     Unlocked  =  1;
  [NonSerialized]
  static public int     AvailableToUnlock  = 0;

  public  ScoreManager  m_ScoreManager;
  public  SpriteText    m_CostText;
  public  int         GlyphSpriteFrame;
  public  string      Key;
  public  MenuScript  MenuManager;
  public  string        Description;
  public  int           ActivationCost;
  [HideInInspector]
  public  int           Cost;
  private int           Status;
  public  List<SkillDisplay> SkillDisplaysOver;
  public  Transform           DisabledMarker;

  public virtual void Awake () {
  }
  public virtual void SetCost () {
    // Cost comes from the cost text, so this must run before UpdateDisplay or Unlock use Cost.
    Cost = UnityScript.Lang.UnityBuiltins.parseInt(m_CostText.Text);
  }
  public virtual void UpdateDisplay() {
    // A missing key reads as Locked and is then raised to AvailableToUnlock and written back, so
    // no node is left below AvailableToUnlock after this.
    Status = (!PlayerPrefsObscured.HasKey(Key))? Locked : PlayerPrefsObscured.GetInt(Key, 0);

    if (Status < AvailableToUnlock) {
      PlayerPrefsObscured.SetInt(Key, AvailableToUnlock);
      Status = AvailableToUnlock;
    }

    gameObject.SetActive(true);
    DisabledMarker    .gameObject.SetActive(Status != Unlocked);

    // Text already set to OwnedText by Unlock is skipped; otherwise a cost above the current score
    // gets the colour code prefix.
    if (m_CostText.Text != OwnedText) {
      if (m_ScoreManager.GetScore() < Cost)  m_CostText.Text  = UnavailableColorCode + Cost;
      else                                   m_CostText.Text  = string.Empty         + Cost;
    }

    if (Status == Unlocked) m_CostText      .gameObject.SetActive(false);

    foreach (SkillDisplay display in SkillDisplaysOver) {
      display.UpdateDisplay();
    }
  }

  public virtual void Die() {
    m_CostText  .Text = m_CostText.Text.Replace(UnavailableColorCode, string.Empty);

    foreach (SkillDisplay display in SkillDisplaysOver) {
      display.Die();
    }
    gameObject.SetActive(false);
  }

  public virtual void Onclick() {
    OnSelected();
    Game.Instance.PlayButtonSound();
  }

  public virtual void OnSelected() {
    m_SkillDescriptionDisplay.Init(Description, Key, ActivationCost, Status, this);
  }

  public virtual void Unlock() {
    // Expects the caller to have checked the score; the cost is subtracted as is.
    m_ScoreManager.SetScore(m_ScoreManager.GetScore() - Cost);
    PlayerPrefsObscured.SetInt(Key, Unlocked);
    MenuManager.UpdateSkillTree();
    m_CostText.Text         = OwnedText;
    m_ScoreManager.SaveScore();
    PlayerPrefsObscured.Save();
  }

  public virtual bool IsUnlocked() {
    return PlayerPrefsObscured.GetInt(Key, 0) == Unlocked;
  }
  public virtual void OnDisable() {
  }
}

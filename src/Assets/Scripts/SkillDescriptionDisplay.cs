/*
 * Panel that shows the selected skill's details and lets the player buy it.
 * SkillDisplay.OnSelected calls Init, which fills the texts, moves the shared selection marker
 * onto that skill and shows the buy button only for skills available to unlock. BuyButtonClick
 * spends the score through the skill's Unlock, and Reset restores the texts captured in Awake and
 * hides the marker and buy controls. The static score manager and marker must be assigned before
 * Init or BuyButtonClick run.
 */
using System;
using CodeStage.AntiCheat;
using UnityEngine;

[Serializable]
public class SkillDescriptionDisplay : MonoBehaviour {
  [NonSerialized]
  static public  ScoreManager m_ScoreManager;

  public  Transform     BuyButton;
  private float         m_fBuyButtonBaseScale;

  public  GameObject   m_TopScroll;

  public  SpriteText  NameText;
  public  SpriteText  DescriptionText;
  public  SpriteText  ActivationCostText;
  public  SpriteText  ActivationCostLabelText;
  public  GameObject  ActivationSparks;

  public  UIScrollList   m_MenuUIScrollList;

  [NonSerialized]
  static public Transform SelectedSkillMarker;
  private SkillDisplay   m_SkillDisplay;

  private string BaseDesc;
  private string BaseName;

  /// <summary>
  /// Captures the placeholder texts for Reset and the buy button's starting x scale for the scale
  /// bump.
  /// </summary>
  public virtual void Awake() {
    BaseDesc  = DescriptionText.Text;
    BaseName  = NameText.Text;
    BuyButton.gameObject.SetActive(false);
    m_fBuyButtonBaseScale = BuyButton.localScale.x;
  }
  
  public void Start () {
    if (m_TopScroll.renderer.bounds.size.x > Game.Instance.m_fScreenWorldWidth) {
      var ScaleMultiplier = Game.Instance.m_fScreenWorldWidth / m_TopScroll.renderer.bounds.size.x;
      var ScaleX          = transform.localScale.x * ScaleMultiplier;
      var LocalScale      = transform.localScale;
      LocalScale.x        = ScaleX;
      transform.localScale= LocalScale;
    }
  }

  public virtual void Init(string Description, string Name, int ActivationCost, int Status, SkillDisplay pDisplay) {
    if (!SelectedSkillMarker.gameObject.activeSelf) SelectedSkillMarker.gameObject.SetActive(true);

    m_SkillDisplay            = pDisplay;
    DescriptionText.Text      = Description;
    ActivationCostText.Text   = ActivationCost + string.Empty;
    ActivationCostText.gameObject.SetActive(ActivationCost > 0);
    // A cost above zero shows the cost, the "Activation" label and the sparks; zero or less hides
    // the cost and shows "Passive".
    ActivationCostLabelText.Text  = ActivationCost > 0 ? "Activation" : "Passive";
    ActivationCostLabelText.gameObject.SetActive(true);
    ActivationSparks.SetActive(ActivationCost > 0);
    // OnSelected passes the skill's Key here, so the name shown is that key.
    NameText.Text             = Name;
    SelectedSkillMarker.parent= pDisplay.transform;
    SelectedSkillMarker.position = pDisplay.transform.position;
    // The marker is parented to the skill and placed 10 units lower in z than it.
    var z                     = SelectedSkillMarker.position.z - 10;
    var pos                   = SelectedSkillMarker.position;
    pos.z                     = z;
    SelectedSkillMarker.position = pos;
    m_MenuUIScrollList.RepositionItems();
    BuyButton.gameObject.SetActive(Status == SkillDisplay.AvailableToUnlock);
  }

  public virtual void BuyButtonClick() {
    // Status is reread from prefs rather than taken from Init, and clicks do nothing unless the
    // skill is available to unlock.
    var skillStatus = PlayerPrefsObscured.GetInt(m_SkillDisplay.Key, 0);
    if(skillStatus == SkillDisplay.AvailableToUnlock ) {
      if (m_ScoreManager.GetScore() >= m_SkillDisplay.Cost) {
        m_SkillDisplay.Unlock();
        m_SkillDisplay.OnSelected();
        Game.Instance.m_Ninja.UpdateLastChanceBaseCount();
        Game.Instance.PlayBuySound();

        GlyphManager.Instance.UpdateSkillBonuses();
      } else Game.Instance.PlayErrorSound();
      Game.Instance.DoButtonScaleBump(BuyButton.gameObject, m_fBuyButtonBaseScale);
    }
  }

  public virtual void Reset() {
    m_MenuUIScrollList.ScrollListTo(0);
    DescriptionText.Text      = BaseDesc;
    NameText.Text             = BaseName;
    BuyButton.gameObject.SetActive(false);
    SelectedSkillMarker.gameObject.SetActive(false);
    ActivationCostText.gameObject.SetActive(false);
    ActivationCostLabelText.gameObject.SetActive(false);
    ActivationSparks.SetActive(false);
  }
}

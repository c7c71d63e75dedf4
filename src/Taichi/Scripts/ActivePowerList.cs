/*
 * Shows and hides the heads-up indicators for active powers: an armour rating, a last-chance
 * counter with one of three icons, and four item icons. Awake hides everything through Clear, so
 * every referenced object must be assigned. Item icons partly exclude each other: area swipe hides
 * one-hit-only and auto perfect, and one-hit-only and auto perfect hide each other, while keen eye
 * 2 stands alone. Turning an item off hides only its own icon, and turning one on never shows
 * another again.
 */
using System;

[System.Serializable]
public class ActivePowerList : UnityEngine.MonoBehaviour
{
    public virtual void Awake()
    {
    	Clear();
	}
	
	public UnityEngine.GameObject m_Armor;
	public SpriteText m_ArmorText;
	
	/// <summary>
	/// Shows the armour for any value, including zero.
	/// </summary>
	public virtual void SetArmorRating(int iArmor)
	{
		m_Armor.SetActive(true);
		m_ArmorText.gameObject.SetActive(true);
		m_ArmorText.Text = "" + iArmor;
    }
    
    public virtual void HideArmorRating()
	{    
		m_Armor.SetActive(false);	
		m_ArmorText.gameObject.SetActive(false);
	}
	
	public UnityEngine.GameObject m_LastChance1;
	public UnityEngine.GameObject m_LastChance2;
	public UnityEngine.GameObject m_LastChance3;
	public SpriteText m_LastChanceText;
	
	/// <summary>
	/// Only counts 1 to 3 light a matching icon; 0 hides the text, and 4 or more shows the text
	/// with no icon. A count of 2 shows the second icon and the text 2.
	/// </summary>
	public virtual void SetLastChanceCount( int iCount )
	{
		m_LastChance1.SetActive(iCount == 1);
		m_LastChance2.SetActive(iCount == 2);
		m_LastChance3.SetActive(iCount == 3);
		m_LastChanceText.gameObject.SetActive(iCount > 0);
		m_LastChanceText.Text = "" + iCount;
	}
    
    public UnityEngine.GameObject m_AreaSwipeItem;
    
    /// <summary>
    /// Activation order matters: turning on auto perfect after area swipe leaves both icons
    /// showing.
    /// </summary>
    public virtual void ActivateAreaSwipeItem(bool bActive)
    {
    	m_AreaSwipeItem.SetActive(bActive);
    	if (bActive)
    	{
    		m_OneHitOnlyItem.SetActive(false);
			m_AutoPerfectItem.SetActive(false);
    	}
    }
    public UnityEngine.GameObject m_OneHitOnlyItem;
    
    public virtual void ActivateOneHitOnlyItem(bool bActive)
    {
    	m_OneHitOnlyItem.SetActive(bActive);
    	if (bActive)
    	{
    		m_AutoPerfectItem.SetActive(false);
    	}
    }    
    
    public UnityEngine.GameObject m_KeenEye2Item;
    
    public virtual void ActivateKeenEye2Item(bool bActive)
    {
    	m_KeenEye2Item.SetActive(bActive);
    }

	public UnityEngine.GameObject m_AutoPerfectItem;
    
    public virtual void ActivateAutoPerfectItem(bool bActive)
    {
    	m_AutoPerfectItem.SetActive(bActive);
    	if (bActive)
    	{
    		m_OneHitOnlyItem.SetActive(false);
    	}
    }
    
    public virtual void Clear()
    {
    	m_Armor.SetActive(false);
    	m_ArmorText.gameObject.SetActive(false);
    	
		m_LastChance1.SetActive(false);
		m_LastChance2.SetActive(false);
		m_LastChance3.SetActive(false);
		m_LastChanceText.gameObject.SetActive(false);
		
   		m_AreaSwipeItem.SetActive(false);
   		m_OneHitOnlyItem.SetActive(false);
   		m_KeenEye2Item.SetActive(false);
   		m_AutoPerfectItem.SetActive(false);
   	}
}

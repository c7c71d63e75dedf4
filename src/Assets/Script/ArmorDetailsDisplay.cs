/*
 * Detail panel for the armor shop. A clicked ArmoringDisplay hands its piece to this panel, which
 * shows the piece's name and armor value, moves a marker behind it, and sets the single action
 * button to Equip or Buy. Clicking the button calls back into the selected piece's EquipPiece or
 * Buy. The button is hidden once the piece is worn. Awake captures the placeholder name and
 * description texts so that Reset can restore the empty state.
 */
using UnityEngine;

[System.Serializable]
public class ArmorDetailsDisplay : MonoBehaviour {
	
	private ArmoringDisplay m_SelectedArmoringDisplay;
	private bool m_SelectedArmoringDisplayIsUnlocked;
	private bool m_SelectedArmoringDisplayIsEquipped;
	
	public SpriteText m_EquipButtonText;
	public string m_EquipText = "Equip";
	public string m_BuyText = "Buy";
	
	public Transform SelectedArmoringDisplayMarker;
	
	public SpriteText m_ArmorPeiceNameDisplay;
	public SpriteText m_ArmorPeiceDescriptionDisplay;
	
	private string m_BaseArmorPeiceName;
	private string m_BaseArmorPeiceDescription;
	
	public SpriteText m_ArmorRatingTitleDisplay;
	public SpriteText m_ArmorRatingDisplay;
	public PackedSprite m_ArmorRatingIcon;
	
	public GameObject m_EquipButton;
	/// <summary>
	/// Read in Awake before the button is hidden, then passed to DoButtonScaleBump as the base
	/// scale to bump from.
	/// </summary>
	private float m_fEquipButtonBaseScale;
	
	public virtual void Awake(){
		
		m_BaseArmorPeiceName = m_ArmorPeiceNameDisplay.Text;
		m_BaseArmorPeiceDescription = m_ArmorPeiceDescriptionDisplay.Text;
		
		Reset();
		
		m_fEquipButtonBaseScale = m_EquipButton.transform.localScale.x;
		m_EquipButton.SetActive(false);
	}
	
	public virtual void SetSelectedArmoringDisplay( ArmoringDisplay pArmoringDisplay , bool IsUnlocked , bool Equipped ){
		
		m_ArmorPeiceDescriptionDisplay.gameObject.SetActive(false);
		
		m_ArmorRatingTitleDisplay.gameObject.SetActive(true);
		m_ArmorRatingDisplay.gameObject.SetActive(true);
		m_ArmorRatingIcon.gameObject.SetActive(true);
		
		SelectedArmoringDisplayMarker.position = pArmoringDisplay.transform.position;
		// Moves the marker 10 units back along z so it sits behind the selected piece's display.
		SelectedArmoringDisplayMarker.position -= new Vector3(0, 0, 10);
		
		m_SelectedArmoringDisplay = pArmoringDisplay;
		m_SelectedArmoringDisplayIsUnlocked = IsUnlocked;
		m_SelectedArmoringDisplayIsEquipped = Equipped;
		
		m_ArmorPeiceNameDisplay.Text = m_SelectedArmoringDisplay.mName;
		m_ArmorRatingDisplay.Text = m_SelectedArmoringDisplay.ArmorValue.ToString();
		
		// Unlocked and not worn shows Equip, unlocked and worn hides the button, and locked shows
		// Buy.
		if(m_SelectedArmoringDisplayIsUnlocked){
			
			if(!Equipped)
			{
				m_EquipButtonText.Text = m_EquipText;
				
				m_EquipButton.SetActive(true);
			}
			else{
				m_EquipButton.SetActive(false);
			}
			
		}
		else{
			
			m_EquipButtonText.Text = m_BuyText;
			
			m_EquipButton.SetActive(true);
			
		}
		
	}
	
	public virtual void EquipButtonClick(){
		
		if(m_SelectedArmoringDisplayIsUnlocked){
			
			if(!m_SelectedArmoringDisplayIsEquipped){
				
				m_SelectedArmoringDisplay.EquipPiece();
				
				Game.Instance.PlayEquipSound();
			}
			
			m_EquipButton.SetActive(false);
			
		}
		else{
			
			// Buy returns false when the score is below the cost, and the button then stays
			// visible.
			if(m_SelectedArmoringDisplay.Buy()){
				m_EquipButton.SetActive(false);
			}
			
		}
		
		// Only a button that is still visible, for example after a failed Buy, gets the scale
		// bump.
		if(m_EquipButton.activeSelf)
			Game.Instance.DoButtonScaleBump(m_EquipButton , m_fEquipButtonBaseScale);
		
	}
	
	public virtual void Reset(){
		
		m_ArmorPeiceNameDisplay.Text = m_BaseArmorPeiceName;
		m_ArmorPeiceDescriptionDisplay.gameObject.SetActive(true);
		
		m_ArmorRatingTitleDisplay.gameObject.SetActive(false);
		m_ArmorRatingDisplay.gameObject.SetActive(false);
		m_ArmorRatingIcon.gameObject.SetActive(false);
		
	}
	
}

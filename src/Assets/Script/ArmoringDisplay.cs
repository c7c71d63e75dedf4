/*
 * One purchasable armor piece in the shop. Ownership is stored per slot: PeiceKey ("Leg", "Arm",
 * "Chest" or "Head") holds the highest armor value bought for that slot, and "Equipped"+PeiceKey
 * holds the value of the piece being worn. Every display of a slot compares its own ArmorValue
 * against these shared keys. Static fields hold the menu, the detail panel and the running armor
 * total that all pieces share. SetCost must run before EnableDisplay or Buy, because both compare
 * the score against Cost.
 */
using UnityEngine;
using CodeStage.AntiCheat;

[System.Serializable]
public class ArmoringDisplay : MonoBehaviour {
	
	public SpriteText CostSpriteText;
	
	public ScoreManager m_ScoreManager;
	
	[System.NonSerialized]
	public static MenuScript m_MenuScript;
	
	[System.NonSerialized]
	public static ArmorDetailsDisplay m_ArmorDetailsDisplay;
	
	public string PeiceKey;
	public int ArmorValue;
	
	[System.NonSerialized]
	public static string EquippedKey = "Equipped";
	
	[System.NonSerialized]
	public static int EquippedHeadPeiceArmorValue;
	[System.NonSerialized]
	public static int EquippedArmPeiceArmorValue;
	[System.NonSerialized]
	public static int EquippedChestPeiceArmorValue;
	[System.NonSerialized]
	public static int EquippedLegPeiceArmorValue;
	[System.NonSerialized]
	public static int TotalArmorRating;
	[System.NonSerialized]
	public static SpriteText TotalArmorRatingDisplay;
	
	private int Cost;
	
	[System.NonSerialized]
	public static string UnavailableColorCode = "[#EE6666]";
	
	[System.NonSerialized]
	public static string OwnedText = string.Empty;
	
	public Ninja m_Ninja;
	
	public ArmorComponant m_ArmorComponant;
	
	public Transform DisabledMarker;
	
	public string mName;
	public string m_Description;
	
	public virtual void Start(){
		// Seeds the slot key with 0, so a fresh save owns nothing in this slot.
		if(!PlayerPrefsObscured.HasKey(PeiceKey))
			PlayerPrefsObscured.SetInt(PeiceKey , 0);
		
	}
	
	public virtual void SetCost(){
		// int.Parse needs a plain number, so this must run while the label holds only the price,
		// before a color prefix or OwnedText replaces it.
		Cost = int.Parse(CostSpriteText.Text);
	}
	
	public virtual void EquipAtStart(){
		
		// Re-equips this piece only when the value saved as worn for the slot equals this piece's
		// ArmorValue.
		if(PlayerPrefsObscured.GetInt(EquippedKey + PeiceKey , 0) == ArmorValue){
			EquipPiece();
		}
	}
	
	public virtual void EnableDisplay(int CurrentArmorValue){
		
		RemoveUnavailableColorCode();
		
		// Everything up to the current level counts as owned. With CurrentArmorValue 3, pieces of
		// value 1 to 3 show as owned and hide their disabled marker.
		bool IsUnlocked = ArmorValue <= CurrentArmorValue;
			
		DisabledMarker.gameObject.SetActive( !IsUnlocked );
			
		if(ArmorValue <= CurrentArmorValue){
			CostSpriteText.Text = OwnedText;
		}
			
		// Unowned pieces the player cannot afford get the red prefix. The prefix is stripped at
		// the top of this method, so it never stacks.
		if(CostSpriteText.Text != OwnedText && !(m_ScoreManager.GetScore()>=Cost)){
			CostSpriteText.Text = UnavailableColorCode + CostSpriteText.Text;
		}
	}
	
	public virtual void OnDisable(){
		RemoveUnavailableColorCode();
	}
	
	public virtual void RemoveUnavailableColorCode(){
		CostSpriteText.Text = CostSpriteText.Text.Replace(UnavailableColorCode , string.Empty);
	}
	
	public virtual void Onclick(){
		
		// Treated as owned when the stored slot level is at least this value, and as equipped only
		// on an exact match of the worn value.
		m_ArmorDetailsDisplay.SetSelectedArmoringDisplay(this , PlayerPrefsObscured.GetInt(PeiceKey , 0) >= ArmorValue ,
				PlayerPrefsObscured.GetInt(EquippedKey + PeiceKey , 0) == ArmorValue);
		
		Game.Instance.PlayButtonSound();
	}
	
	public virtual void EquipPiece(){
		
		PlayerPrefsObscured.SetInt(EquippedKey + PeiceKey , ArmorValue);
		
		// Each case subtracts the slot's previous value before storing the new one, so
		// TotalArmorRating stays the sum of the four slots. For example, a total of 7 with leg 2
		// becomes 7-2+5 = 10 after equipping a leg of 5.
		switch(PeiceKey){
			case "Leg":
				TotalArmorRating-=EquippedLegPeiceArmorValue;
				EquippedLegPeiceArmorValue = ArmorValue;
				
				// For legs and chest, the component's first member animation is switched at once
				// to the ninja's current clip and handed to the ninja. With no component, the
				// ninja's slot animation is cleared.
				if(m_ArmorComponant){
					m_ArmorComponant.Componants[0].Members[0].animation.CrossFade(m_Ninja.CurrentAnimation,0);
					m_Ninja.LegAnimation = m_ArmorComponant.Componants[0].Members[0].animation;
				}
				else{
					m_Ninja.LegAnimation = null;
				}
				
				// The old component is passed before the slot reference is overwritten, so the
				// ninja receives both the new piece and the previous one.
				m_Ninja.EquipArmorComponant(m_ArmorComponant , m_Ninja.NinjaArmor.LegsArmorComponant);
				
				m_Ninja.NinjaArmor.LegsArmorComponant = m_ArmorComponant;
				m_Ninja.UpdateArmorAnimation();
					
				break;
			case "Arm":
				TotalArmorRating-=EquippedArmPeiceArmorValue;
				EquippedArmPeiceArmorValue = ArmorValue;
				
				m_Ninja.EquipArmorComponant(m_ArmorComponant , m_Ninja.NinjaArmor.ArmArmorComponant);
				
				m_Ninja.NinjaArmor.ArmArmorComponant = m_ArmorComponant;
							
				break;
			case "Chest":
				TotalArmorRating-=EquippedChestPeiceArmorValue;
				EquippedChestPeiceArmorValue = ArmorValue;
				
				if(m_ArmorComponant){
					m_ArmorComponant.Componants[0].Members[0].animation.CrossFade(m_Ninja.CurrentAnimation,0);
					m_Ninja.ChestAnimation = m_ArmorComponant.Componants[0].Members[0].animation;
				}
				else{
					m_Ninja.ChestAnimation = null;
				}
					
				m_Ninja.EquipArmorComponant(m_ArmorComponant , m_Ninja.NinjaArmor.ChestArmorComponant);
				
				m_Ninja.NinjaArmor.ChestArmorComponant = m_ArmorComponant;
				m_Ninja.UpdateArmorAnimation();
							
				break;
			case "Head":
				TotalArmorRating-=EquippedHeadPeiceArmorValue;
				EquippedHeadPeiceArmorValue = ArmorValue;
				
				m_Ninja.EquipArmorComponant(m_ArmorComponant , m_Ninja.NinjaArmor.HeadArmorComponant);
				
				m_Ninja.NinjaArmor.HeadArmorComponant = m_ArmorComponant;
				
				break;
				
		}
		
		TotalArmorRating+=ArmorValue;
		
		TotalArmorRatingDisplay.Text = TotalArmorRating.ToString();
		
		m_MenuScript.ActivateMenuDisplay();
		
	}
	
	public virtual bool Buy(){
		
		if(m_ScoreManager.GetScore()>=Cost){
			
			// Stores the bought value as the slot's ownership level, which also unlocks every
			// cheaper piece of the slot in EnableDisplay.
			PlayerPrefsObscured.SetInt(PeiceKey , ArmorValue);
			m_ScoreManager.SetScore(m_ScoreManager.GetScore() - Cost);
			m_ScoreManager.SaveScore();
			
			// Saves the prefs immediately after the score is deducted and saved.
			PlayerPrefsObscured.Save();
			
			EquipPiece();
			CostSpriteText.Text = OwnedText;
			
			Game.Instance.PlayBuySound();
			
			return true;
		}
		
		else{
			Game.Instance.PlayErrorSound();
			
			return false;
		}
		
	}
	
}

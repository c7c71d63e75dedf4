/*
 * Skill entry that, when unlocked, writes the inherited Unlocked value to each non-empty sub-key,
 * runs the base unlock, and then stores its completion time bonus under one shared key.
 */
using UnityEngine;
using CodeStage.AntiCheat;

[System.Serializable]
public class AdrenalineRushSkillDisplay : SkillDisplay {
	
	public float CompletionTimeBonus;
	
	[System.NonSerialized]
	public static string BonusCompletionTimeKey = "CompletionTimeBonus";
	
	public string SubKey1;
	public string SubKey2;
	
	public override void Unlock(){
		
		if(SubKey1!=string.Empty)
			PlayerPrefsObscured.SetInt(SubKey1 , Unlocked);
		if(SubKey2!=string.Empty)
			PlayerPrefsObscured.SetInt(SubKey2 , Unlocked);
		
		base.Unlock();
		
		// Stored after base.Unlock() has run, under a static key, so the latest unlocked bonus
		// replaces any earlier one.
		PlayerPrefsObscured.SetFloat(BonusCompletionTimeKey , CompletionTimeBonus);
	}
}

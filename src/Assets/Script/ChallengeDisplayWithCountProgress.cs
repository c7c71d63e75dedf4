/*
 * Challenge row whose bar is not changed below Objective, where only the remaining count text
 * updates. The bar is set full once the challenge is complete.
 */
using UnityEngine;
using CodeStage.AntiCheat;

[System.Serializable]
public class ChallengeDisplayWithCountProgress : ChallengeDisplay {
	
	public int Count;
	
	public override void UpdateProgress(){
		
		if(CurrentProgress < Objective){
			m_ProgressText.Text = (Objective-CurrentProgress) + " Left";
		}
		else{
			m_UIProgressBar.Value = 1;
			
			m_ProgressText.Text = ChallengeDisplay.ChalangeCompletedTextCompletionText;
		}
		
	}
	
}

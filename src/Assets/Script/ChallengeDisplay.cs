/*
 * Base challenge row. Progress is an integer saved under ChallengeKey+"Progress" and loaded on
 * Start. Each Progress call advances it by one, and it is drawn as a bar plus a remaining count.
 * Reaching Objective queues one completion notice that carries Reward, and later calls keep
 * progress at Objective.
 */
using UnityEngine;
using CodeStage.AntiCheat;

[System.Serializable]
public class ChallengeDisplay : MonoBehaviour {
	
	public UIProgressBar m_UIProgressBar;
	
	public SpriteText m_ProgressText;
	public SpriteText m_Title;
	
	[System.NonSerialized]
	public static string ProgressKey = "Progress";
	
	public string ChallengeKey;
	
	[System.NonSerialized]
	public static ChallengeCompleteNotificationManager c_ChallengeCompleteNotificationManager;
	
	protected int CurrentProgress;
	public int Objective;
	
	public int Reward;
	
	[System.NonSerialized]
	public static string ChalangeCompletedTextCompletionText = "Completed!";
	
	public virtual void Start(){
				
		SetProgress();
		
	}
	
	public virtual void SetProgress(){
		// Creates the key with 0 on first run, so a new challenge starts empty.
		if(!PlayerPrefsObscured.HasKey(GetFullProgressKey())){
			PlayerPrefsObscured.SetInt(GetFullProgressKey() , 0);
			
		}
		
		CurrentProgress = PlayerPrefsObscured.GetInt(GetFullProgressKey() , 0);
		
		UpdateProgress();
	}
	
	public virtual void Progress(){
		
		if(CurrentProgress < Objective){
			CurrentProgress++;
			
			// Fires only on the step that lands exactly on Objective, so the notice is sent once.
			if(CurrentProgress == Objective){
				c_ChallengeCompleteNotificationManager.AddNotification(m_Title.Text , (Reward + " Sparks"), Reward);
			}
		}
		
		SaveProgress();
		UpdateProgress();
	}
	
	public virtual void UpdateProgress(){
		
		if(CurrentProgress < Objective){
			// The float cast avoids integer division. For example, 3 of 10 gives a bar of 0.3 and
			// "7 Left".
			m_UIProgressBar.Value = ((float)CurrentProgress/Objective);
		
			m_ProgressText.Text = (Objective-CurrentProgress) + " Left";
		}
		else{
			m_UIProgressBar.Value = 1;
			
			m_ProgressText.Text = ChalangeCompletedTextCompletionText;
		}
		
	}
	
	public virtual void SaveProgress(){
		PlayerPrefsObscured.SetInt( GetFullProgressKey() , CurrentProgress );
	}
	
	public virtual string GetFullProgressKey(){
		return ChallengeKey + ProgressKey;
	}
}

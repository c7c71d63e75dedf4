using UnityEngine;

[System.Serializable]
public class ScoreChallengeDisplay : ChallengeDisplay {
	
	public int Score;
	
}

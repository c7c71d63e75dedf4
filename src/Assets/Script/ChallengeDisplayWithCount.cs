/*
 * Challenge row that only adds a Count field to the base behaviour.
 */
using UnityEngine;
using CodeStage.AntiCheat;

[System.Serializable]
public class ChallengeDisplayWithCount : ChallengeDisplay {
	
	public int Count;
	
}

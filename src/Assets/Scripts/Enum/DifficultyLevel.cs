/*
 * Lists the difficulty choices, with missions as a separate mode.
 */
using UnityEngine;

[System.Serializable]
public enum DifficultyLevel
{
	Easy,
	Normal,
	Hard,
	Missions
}

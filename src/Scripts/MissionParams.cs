/*
 * Serializable bundle of per-colour counts, a total, a goal and a generate flag.
 */
using UnityEngine;

[System.Serializable]
public class MissionParams {
	public int m_iGreys;
	public int m_iBlues;
	public int m_iReds;
	public int m_iWhites;
	public int m_iTotal;
	public int m_iGoal;
	public bool m_bGenerate;
}

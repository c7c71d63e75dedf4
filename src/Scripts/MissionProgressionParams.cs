/*
 * Serializable start, increment and cap settings for a minimum and a maximum, plus noise start and
 * speed.
 */
using UnityEngine;

[System.Serializable]
public class MissionProgressionParams {
	public int m_iMinStart;
	public float m_fMinIncrement;
	public int m_iMinMax;
	public int m_iMaxStart;
	public float m_fMaxIncrement;
	public int m_iMaxMax;
	public float m_fNoiseStart;
	public float m_fNoiseSpeed;
}

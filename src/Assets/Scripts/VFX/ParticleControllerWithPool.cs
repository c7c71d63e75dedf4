/*
 * Plays pooled hit particle systems in round-robin order at the striking katana's position,
 * parenting each one to the ninja that was hit.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ParticleControllerWithPool : MonoBehaviour
{
	public Transform m_NinjaKatana;
	public Transform m_EnemyNinjaKatana;
	public Transform m_Ninja;
	public Transform m_EnemyNinja;
	List<ParticleSystem> ParticleEmitterList = new List<ParticleSystem>   ();
	public ParticleSystem m_ParticleEmitterPrefab;
	public int EmiterCount = 1;
	   int CurrentEmiter;
	public virtual void Awake ()
	{
	}
	public virtual void Emit (bool MainCharacterHit)
	{
		// When the main character is hit, the effect starts at the enemy's katana and follows the
		// main ninja; otherwise the roles swap.
		if (MainCharacterHit) {
			ParticleEmitterList [CurrentEmiter].transform.position = m_EnemyNinjaKatana.position;
			ParticleEmitterList [CurrentEmiter].transform.parent = m_Ninja;
		} else {
			ParticleEmitterList [CurrentEmiter].transform.position = m_NinjaKatana.position;
			ParticleEmitterList [CurrentEmiter].transform.parent = m_EnemyNinja;
		}
		ParticleEmitterList [CurrentEmiter].Play ();
		IncrementCurrentEmiter ();
	}
	public virtual void IncrementCurrentEmiter ()
	{
		// Wraps to 0 past the last index, so with three emitters the order is 0, 1, 2, 0.
		if ((CurrentEmiter += 1) >= ParticleEmitterList.Count)
			CurrentEmiter = 0;
	}
}

/*
 * Recomputes mission goals, colour counts and totals on the Game component every Update, including
 * in the editor.
 */
using UnityEngine;
																			//Updates the Missiontotal based on the Editor MissioneValues
[System.Serializable]
[ExecuteInEditMode]
public class MissionTotalUpdater : MonoBehaviour
{
	public MissionTotalUpdater()
	{
	}
	
	public virtual  void Update ()
	{
		Game game = (Game)(GetComponent(typeof(Game)));
		
		// Each mission's goal follows a curve of its index. A mission flagged for generation gets
		// random counts per colour, worth 5, 3, 2 and 1 points, drawn from the points left of the
		// goal.
		for(int i = 0; i < game.m_Missions.Length; i++)
		{
			MissionParams mission = game.m_Missions[i] ;
			
			float fMission = (i + 1) / 100f ;
			
			// Example: i = 0 gives fMission 0.01 and (1 - 0.99^1.5) * 500 ≈ 7.48, so 7; i = 99
			// gives 500.
			mission.m_iGoal = (int)((1 - Mathf.Pow(1 - fMission, 1.5f)) * 500) ;
			
			if(mission.m_bGenerate)
			{
				int iPointsLeft = mission.m_iGoal ;
				
				mission.m_iGreys = 0 ;
				
				mission.m_iBlues = 0 ;
				
				mission.m_iReds = 0 ;
				
				mission.m_iWhites = 0 ;
				
				// Draws a first share from up to half the remaining points, then a second share
				// from what is left; reds and blues repeat this.
				mission.m_iWhites = mission.m_iWhites + Maths.RandomInt((int)(iPointsLeft / 5f / 2f)) ;
				
				iPointsLeft -= mission.m_iWhites * 5 ;
				
				int iMoreWhites = Maths.RandomInt((int)(iPointsLeft / 5f)) ;
				
				mission.m_iWhites = mission.m_iWhites + iMoreWhites ;
				
				iPointsLeft -= iMoreWhites * 5 ;
				
				mission.m_iReds = mission.m_iReds + Maths.RandomInt((int)(iPointsLeft / 3f / 2f)) ;
				
				iPointsLeft -= mission.m_iReds * 3 ;
				
				int iMoreReds = Maths.RandomInt((int)(iPointsLeft / 3f)) ;
				
				mission.m_iReds = mission.m_iReds + iMoreReds ;
				
				iPointsLeft -= iMoreReds * 3 ;
				
				mission.m_iBlues = mission.m_iBlues + Maths.RandomInt((int)(iPointsLeft / 2f / 2f)) ;
				
				iPointsLeft -= mission.m_iBlues * 2 ;
				
				int iMoreBlues = Maths.RandomInt((int)(iPointsLeft / 2f)) ;
				
				mission.m_iBlues = mission.m_iBlues + iMoreBlues ;
				
				iPointsLeft -= iMoreBlues * 2 ;
				
				mission.m_iGreys = mission.m_iGreys + Maths.RandomInt(iPointsLeft) ;
				
				iPointsLeft -= mission.m_iGreys ;
				
				// Clearing the flag keeps these counts on later frames instead of redrawing them.
				mission.m_bGenerate = false ;
			}
			
			// Recomputed every frame, so hand-edited counts also show their point total.
			mission.m_iTotal = mission.m_iGreys * 1 + mission.m_iBlues * 2 + mission.m_iReds * 3 + mission.m_iWhites * 5 ;
		}
		
	}
	
	public virtual void Main ()
	{
	}
}

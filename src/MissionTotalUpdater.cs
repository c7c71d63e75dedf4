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
		Game _game_1 = (Game)(GetComponent(typeof(Game)));
		
		for(int i = 0; i < ((System.Array)_game_1.m_Missions).Length; i++)
		{
			MissionParams _missionparams_2 = _game_1.m_Missions[i] ;
			
			float _fmission_3 = (i + 1) / 100f ;
			
			int _missionparams_iGoal_4;
			_missionparams_2.m_iGoal = _missionparams_iGoal_4 = (int)((1 - Mathf.Pow(1 - _fmission_3, 1.5f)) * 500) ;
			
			if(_missionparams_2.m_bGenerate)
			{
				int _missionparams_iGoal_5 = _missionparams_2.m_iGoal ;
				
				int _missionparams_m_iGreys_6;
				_missionparams_2.m_iGreys = _missionparams_m_iGreys_6 = 0 ;
				
				int _missionparams_m_iBlues_7;
				_missionparams_2.m_iBlues = _missionparams_m_iBlues_7 = 0 ;
				
				int _missionparams_m_iReds_8;
				_missionparams_2.m_iReds = _missionparams_m_iReds_8 = 0 ;
				
				int _missionparams_m_iWhites_9;
				_missionparams_2.m_iWhites = _missionparams_m_iWhites_9 = 0 ;
				
				int _missionparams_m_iWhites_10;
				_missionparams_2.m_iWhites = _missionparams_m_iWhites_10 = _missionparams_2.m_iWhites + Maths.RandomInt((int)(_missionparams_iGoal_5 / 5f / 2f)) ;
				
				_missionparams_iGoal_5 -= _missionparams_2.m_iWhites * 5 ;
				
				int _RandomInt_11 = Maths.RandomInt((int)(_missionparams_iGoal_5 / 5f)) ;
				
				int _missionparams_m_iWhites_12;
				_missionparams_2.m_iWhites = _missionparams_m_iWhites_12 = _missionparams_2.m_iWhites + _RandomInt_11 ;
				
				_missionparams_iGoal_5 -= _RandomInt_11 * 5 ;
				
				int _missionparams_m_iReds_13;
				_missionparams_2.m_iReds = _missionparams_m_iReds_13 = _missionparams_2.m_iReds + Maths.RandomInt((int)(_missionparams_iGoal_5 / 3f / 2f)) ;
				
				_missionparams_iGoal_5 -= _missionparams_2.m_iReds * 3 ;
				
				int _RandomInt_14 = Maths.RandomInt((int)(_missionparams_iGoal_5 / 3f)) ;
				
				int _missionparams_m_iReds_15;
				_missionparams_2.m_iReds = _missionparams_m_iReds_15 = _missionparams_2.m_iReds + _RandomInt_14 ;
				
				_missionparams_iGoal_5 -= _RandomInt_14 * 3 ;
				
				int _missionparams_m_iBlues_16;
				_missionparams_2.m_iBlues = _missionparams_m_iBlues_16 = _missionparams_2.m_iBlues + Maths.RandomInt((int)(_missionparams_iGoal_5 / 2f / 2f)) ;
				
				_missionparams_iGoal_5 -= _missionparams_2.m_iBlues * 2 ;
				
				int _RandomInt_17 = Maths.RandomInt((int)(_missionparams_iGoal_5 / 2f)) ;
				
				int _missionparams_m_iBlues_18;
				_missionparams_2.m_iBlues = _missionparams_m_iBlues_18 = _missionparams_2.m_iBlues + _RandomInt_17 ;
				
				_missionparams_iGoal_5 -= _RandomInt_17 * 2 ;
				
				int _missionparams_m_iGreys_19;
				_missionparams_2.m_iGreys = _missionparams_m_iGreys_19 = _missionparams_2.m_iGreys + Maths.RandomInt(_missionparams_iGoal_5) ;
				
				_missionparams_iGoal_5 -= _missionparams_2.m_iGreys ;
				
				bool _missionparams_m_bGenerate_20;
				_missionparams_2.m_bGenerate = _missionparams_m_bGenerate_20 = false ;
			}
			
			int _missionparams_m_iGreys_21 = _missionparams_2.m_iGreys ;
			
			int _missionparams_m_iBlues_22 = _missionparams_2.m_iBlues ;
			
			int _missionparams_m_iReds_23 = _missionparams_2.m_iReds ;
			
			int _missionparams_m_iWhites_24 = _missionparams_2.m_iWhites ;
			
			int _missionparams_m_iTotal_25;
			_missionparams_2.m_iTotal = _missionparams_m_iTotal_25 = _missionparams_m_iGreys_21 * 1 + _missionparams_m_iBlues_22 * 2 + _missionparams_m_iReds_23 * 3 + _missionparams_m_iWhites_24 * 5 ;
		}
		
	}
	
	public virtual void Main ()
	{
	}
}

using UnityEngine;



[System.Serializable]
public class Pulse : MonoBehaviour
{
	public float m_fPulseDelay = 0.5f ;
	
	public float m_fPulseScaleFactor = 1.25f ;
	
	[System.NonSerialized]
	public float m_fBaseScale ;
	
	float m_fPulseTime ;
	
	public bool m_bAutoPulse = true ;
	
	public virtual  void Start ()
	{
		InitScale() ;
	}
	
	public virtual  void InitScale ()
	{
		float _transform_transform_transform_localScale_x_1 = transform.localScale.x ;
		
		float _m_fBaseScale_2;
		m_fBaseScale = _m_fBaseScale_2 = _transform_transform_transform_localScale_x_1 ;
		
		float _m_fPulseTime_3;
		m_fPulseTime = _m_fPulseTime_3 = 0 ;
	}
	
	public virtual  void Update ()
	{
		float _m_fPulseTime_1 = Mathf.Max(m_fPulseTime - Time.deltaTime, (float)0) ;
		
		float _m_fPulseTime_2;
		m_fPulseTime = _m_fPulseTime_2 = _m_fPulseTime_1 ;
		
		if(_m_fPulseTime_2 == 0 && m_bAutoPulse)
		{
			float _m_fPulseTime_3;
			m_fPulseTime = _m_fPulseTime_3 = m_fPulseDelay ;
		}
		
		float _Lerp_4 = Mathf.Lerp(m_fBaseScale, m_fBaseScale * m_fPulseScaleFactor, m_fPulseTime / m_fPulseDelay) ;
		
		float _Lerp_5 = _Lerp_4 ;
		
		Vector3 _transform_transform_localScale_6 = transform.localScale ;
		
		float _localScale_x_7;
		
		float _Lerp_8;
		_transform_transform_localScale_6.x = _localScale_x_7 = _Lerp_5 ;
		
		Vector3 _transform_transform_transform_localScale_10;
		transform.localScale = _transform_transform_transform_localScale_10 = _transform_transform_localScale_6 ;
		
		_Lerp_8 = _Lerp_4 ;
		
		Vector3 _transform_transform_transform_localScale_11 = transform.localScale ;
		
		float _localScale_y_12;
		_transform_transform_transform_localScale_11.y = _localScale_y_12 = _Lerp_8 ;
		
		Vector3 _transform_transform_transform_localScale_13;
		transform.localScale = _transform_transform_transform_localScale_13 = _transform_transform_transform_localScale_11 ;
	}
	
	public virtual  void DoPulse ()
	{
		float _m_fPulseTime_1;
		m_fPulseTime = _m_fPulseTime_1 = m_fPulseDelay ;
	}
}

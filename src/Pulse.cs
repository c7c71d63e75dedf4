/*
 * Scales the object's x and y from an enlarged size back to its base size over the pulse delay,
 * restarting automatically or on DoPulse.
 */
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
		// The x scale is the base for both x and y.
		m_fBaseScale = transform.localScale.x ;
		
		m_fPulseTime = 0 ;
	}
	
	public virtual  void Update ()
	{
		m_fPulseTime = Mathf.Max(m_fPulseTime - Time.deltaTime, 0) ;
		
		if(m_fPulseTime == 0 && m_bAutoPulse)
		{
			m_fPulseTime = m_fPulseDelay ;
		}
		
		// At pulse start the ratio is 1, giving base * 1.25; halfway it gives base * 1.125.
		float scale = Mathf.Lerp(m_fBaseScale, m_fBaseScale * m_fPulseScaleFactor, m_fPulseTime / m_fPulseDelay) ;
		
		Vector3 localScale = transform.localScale ;
		localScale.x = scale ;
		transform.localScale = localScale ;
		
		localScale = transform.localScale ;
		localScale.y = scale ;
		transform.localScale = localScale ;
	}
	
	public virtual  void DoPulse ()
	{
		// Restarts the pulse when auto pulse is off.
		m_fPulseTime = m_fPulseDelay ;
	}
}

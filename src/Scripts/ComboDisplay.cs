/*
 * Animates a combo label: Reset puts it at the shared base height at scale 1.5, then each frame it
 * shrinks back toward unit scale and, after an optional slide delay, rises at m_fSpeed units per
 * second. The elapsed slide time is zeroed only by Reset, so SetSlideDelay sets the wait for the
 * next rise.
 */
using System;
using UnityEngine;

[Serializable]
public class ComboDisplay : MonoBehaviour
{
    [NonSerialized]
	public static Vector3 BaseComboDisplayPoint;
    
    public float m_fSpeed;
    
    private float m_fSlideDelay;
    
    private float m_fSlideTime;
    
    public ComboDisplay()
    {
        m_fSpeed = 1;
    }
    
    // Update is called once per frame
    public virtual void Update()
    {
        m_fSlideTime = m_fSlideTime + Time.deltaTime;
        // Rising starts once the accumulated time reaches the delay, so a zero delay rises from
        // the first frame.
        if ( ! (m_fSlideTime < m_fSlideDelay) )
        {
            this.transform.position = new Vector3(transform.position.x, transform.position.y + m_fSpeed*Time.deltaTime, transform.position.z);
        }
        
        // X shrinks by 4 per second and is clamped at 1, so from 1.5 it reaches 1 after 0.125 s;
        // the next line copies x into y to keep it uniform.
        this.transform.localScale =  new Vector3(Mathf.Max(transform.localScale.x - (4*(Time.deltaTime)), 1),  this.transform.localScale.y,  this.transform.localScale.z);
        this.transform.localScale =  new Vector3(this.transform.localScale.x,  this.transform.localScale.x,  this.transform.localScale.z);
    }
        
	public virtual void SetSlideDelay( float fDelay)
	{
		m_fSlideDelay = fDelay;
	}
	
	public virtual void Reset()
	{
		m_fSlideTime = 0;
		
		gameObject.SetActive( true );
		this.transform.position = new Vector3(this.transform.position.x, BaseComboDisplayPoint.y, this.transform.position.z);
		this.transform.localScale =  new Vector3( 1.5f,  this.transform.localScale.y,  this.transform.localScale.z);
        this.transform.localScale =  new Vector3(this.transform.localScale.x,  1.5f,  this.transform.localScale.z);
	}
}

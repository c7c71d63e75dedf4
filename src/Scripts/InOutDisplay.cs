/*
 * Slides a text label along x between an out point and an in point in three timed stages: in over
 * the lifespan, a hold for the wait time, then out over the lifespan, after which it stops. The
 * manager calls Init once to set the index, spacing and durations. Reset starts a full cycle from
 * the out point, while Refresh jumps straight to the in point and restarts the hold. Each entry
 * sits lower than the first by its index times the spacing.
 */
using System;
using UnityEngine;

[Serializable]
public class InOutDisplay : MonoBehaviour
{
    private SpriteText m_SpriteText;
    
    private Vector3 m_OutPoint;
    
    private Vector3 m_InPoint;
    
    private float m_Lifespan;
    
    private float DeathTime;
    
    private float BirthTime;
    
    private float CurrentLifespanPercentage;
    
    private bool Alive;
    
    private bool Active;
    
    private bool InWaitTime;
    
    private float m_WaitTime;
    
    private int m_iIndex;
    
    private float m_fSpacing;
    
    public PackedSprite m_Effect;
    
    // Awake is called when the script instance is being loaded.
    public virtual void Awake()
    {
        m_SpriteText = this.GetComponent("SpriteText") as SpriteText;
        m_Effect.gameObject.SetActive( false ) ;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // The flags pick the stage: Alive means sliding in, InWaitTime means holding, and neither
        // means sliding out; clearing Active stops all movement.
        if ( Active )
        {
            if (Alive)
            {
                // E.g., with a lifespan of 0.5 and 0.25 s elapsed this is 0.5, so x lies halfway
                // between the out and in points.
                CurrentLifespanPercentage = (Time.time - BirthTime) / m_Lifespan;
                var current = Mathf.Lerp( m_OutPoint.x, m_InPoint.x, CurrentLifespanPercentage);
				this.transform.position =  new Vector3(current,  this.transform.position.y,  this.transform.position.z);
                if ( ! (CurrentLifespanPercentage < 1) )
                {
                    Alive = false;
                    // DeathTime marks the start of the hold, and it is stamped again when the hold
                    // ends to time the slide out.
                    DeathTime = Time.time;
                }
            }
            else
            {
                if ( ! InWaitTime  )
                {
                    CurrentLifespanPercentage = (Time.time - DeathTime) / m_Lifespan;
                    var current = Mathf.Lerp( m_InPoint.x, m_OutPoint.x, CurrentLifespanPercentage);
					this.transform.position =  new Vector3(current,  this.transform.position.y,  this.transform.position.z);
                    if ( ! (CurrentLifespanPercentage < 1) )
                        Active = false;
                }
                else
                {
                    CurrentLifespanPercentage = (Time.time - DeathTime) / m_WaitTime;
                    if ( ! (CurrentLifespanPercentage < 1) )
                    {
                        InWaitTime = false;
                        DeathTime = Time.time;
                    }
                }
            }
        }
    }
    
	
	
	
	public virtual void Init( int iIndex, float fSpacing, float LifeSpan, float WaitTime)
	{
        m_iIndex = iIndex;
		m_fSpacing = fSpacing;
		m_Lifespan = LifeSpan;
		m_WaitTime = WaitTime;
	}
	
	
	
	public virtual void Reset( Vector3 InPoint, Vector3 OutPoint, string Text)
	{
        m_InPoint = InPoint;
        m_OutPoint = OutPoint;
        this.transform.position =  OutPoint;
        // Lowers the label from the out point's y by index times spacing; e.g., index 2 with
        // spacing 0.5 lowers it by 1.
        var value = this.transform.position.y - m_iIndex * m_fSpacing;
        this.transform.position =  new Vector3(this.transform.position.x,  value,  this.transform.position.z);
        m_SpriteText.Text = Text;
        // BirthTime is set together with Alive, so the slide in starts from the out point in the
        // next Update.
        Alive = InWaitTime = Active = true;
		BirthTime = Time.time;
        m_Effect.gameObject.SetActive( true );
        m_Effect.PlayAnim(0);
    }
    
    public virtual void Refresh( string Text)
	{
        this.transform.position =  m_InPoint;
        var value = this.transform.position.y - m_iIndex * m_fSpacing;
        this.transform.position =  new Vector3(this.transform.position.x,  value,  this.transform.position.z);
        m_SpriteText.Text = Text;
        InWaitTime = Active = true;
        // Skips the slide in: the label holds at the in point for the wait time, then slides out.
        Alive = false;
        DeathTime = Time.time;
	}
}

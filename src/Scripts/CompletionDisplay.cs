/*
 * Shows a text popup that waits WaitTime seconds after Create, then rises at Speed while its
 * material alpha fades from 1 to 0 over Lifespan seconds, and finally resets and deactivates
 * itself. Fly lets a caller start the rise early and push this popup up so its bottom clears
 * another popup's top. All timing uses real time since startup, so the wait and the fade ignore
 * the time scale.
 */
using System;
using UnityEngine;

[Serializable]
public class CompletionDisplay : MonoBehaviour
{
    public SpriteText m_SpriteText;
    
    [NonSerialized]
	public static Vector3 BaseCompletionDisplayPoint;
    
    private float MovementStartPointY;
    
    public float Lifespan;
    
    private float DeathTime;
    
    private float BirthTime;
    
    private float CurrentLifespanPercentage;
    
    private bool bFly;
    
    public bool Active;
    
    private float BaseItweenAlpha;
    
    public float WaitTime;
    
    [NonSerialized]
    private static int DEFAULT_DEATHTIME_VALUE = -1;
	
	[NonSerialized]
	public	static float Speed = 2f;
    

    // Awake is called when the script instance is being loaded.
    public virtual void Awake()
    {
        m_SpriteText = this.GetComponent("SpriteText") as SpriteText;
        Reset();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Once bFly is set the branch keeps running, so the wait test matters only until flying
        // starts.
        if ((Time.realtimeSinceStartup - BirthTime) > WaitTime ||  bFly)
        {
            if ( ! bFly)
            {
                bFly = true;
                DeathTime = Time.realtimeSinceStartup;
                MovementStartPointY = this.transform.position.y;
            }
            // Fraction of the fade done; e.g., with Lifespan 2 and 1 s since DeathTime it is 0.5,
            // giving alpha 0.5.
            CurrentLifespanPercentage = (Time.realtimeSinceStartup - DeathTime) / Lifespan;
            if ( ! (CurrentLifespanPercentage >= 1) )
            {
                float alpha = Mathf.Lerp( BaseItweenAlpha, 0, CurrentLifespanPercentage);					 
                 Color curcolor = this.renderer.material.color;
					curcolor.a = alpha;
					renderer.material.color = curcolor;
                // Dividing deltaTime by timeScale turns scaled frame time back into real seconds,
                // so the rise speed stays the same in slow motion; the guard prevents a division
                // by zero while paused.
                if (Time.timeScale > 0)
                this.transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime*Speed/Time.timeScale, transform.position.z);
            }
            else
            {
                bFly = false;
                Reset();
                gameObject.SetActive( false );
            }
        }
    }
    
	public virtual void Reset()
	{
		Active = bFly = false;
		BaseItweenAlpha = 1;
		 Color curcolor = this.renderer.material.color;
					curcolor.a = BaseItweenAlpha;
					renderer.material.color = curcolor;
	
		this.transform.position = new Vector3(this.transform.position.x, BaseCompletionDisplayPoint.y, this.transform.position.z);
		
		DeathTime = DEFAULT_DEATHTIME_VALUE;
	}
	
	
	public virtual void Create( string Text)
	{
        gameObject.SetActive( true );
		m_SpriteText.Text = Text;
		BirthTime = Time.realtimeSinceStartup;
		Active = true;
	}
	
	public virtual void Fly( CompletionDisplay pCompletionDisplay)
	{
        // Abs(Min(0, a - b)) equals how far this popup's bottom sits below the other popup's top
        // in world space, so the shift is zero when there is no overlap and never moves it down.
        if ( ! (m_SpriteText.BottomRight.y >= pCompletionDisplay.m_SpriteText.TopLeft.y) ){ 
            this.transform.position = new Vector3(transform.position.x, transform.position.y + Mathf.Abs(Mathf.Min(0, (this.transform.position.y + m_SpriteText.BottomRight.y) - (pCompletionDisplay.transform.position.y + pCompletionDisplay.m_SpriteText.TopLeft.y))), transform.position.z);
		}
     
    	if (DeathTime == DEFAULT_DEATHTIME_VALUE)
    	DeathTime = Time.realtimeSinceStartup;
    	    
    	MovementStartPointY = this.transform.position.y;
		bFly = true;
	}
}

/*
 * Pops a text label in, holds it, then shrinks it out and deactivates it, with a brief random
 * shake at the start. Display resets the timer and the scale of the object and its children, and
 * Update derives a piecewise scale factor from the elapsed time and the shared static durations.
 * Awake records the initial scale and position that every frame is measured from, so the object's
 * placement at Awake is where it will always appear.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeOutDisplay : MonoBehaviour
{
    private SpriteText m_SpriteText;
    
	[NonSerialized]
	public static float WaitDuration = 1f;
    [NonSerialized]
	public static float ScaleDuration = 0.25f;
    [NonSerialized]
	public static float PopDuration = 0.1f;
    
    [NonSerialized]
	public static float ShakeDuration = 0.3f;
        
    [NonSerialized]
	public static float ShakeAmplitude = 0.3f;
    
    private float m_fDisplayTime;
    
    private float m_fInitialScale;
    
    private bool m_bPop;
    
    private Vector3 m_vInitialPos;
    
    // Awake is called when the script instance is being loaded.
    public virtual void Awake()
    {
        m_SpriteText = this.GetComponent("SpriteText") as SpriteText;
        m_fInitialScale = this.transform.localScale.x;
        m_vInitialPos = this.transform.position;
    }
    
    // Update is called once per frame
    public virtual void Update()
    {
        float k = 0;
        float step = 0;
        // Clamped to the total (0.1 * 2 + 1 + 0.25 = 1.45 s by default), so the time stops at the
        // end instead of growing.
        m_fDisplayTime = Mathf.Min(m_fDisplayTime + Time.deltaTime, PopDuration*2 + WaitDuration + ScaleDuration);
        
        // Scale goes from 1 to 1.25 over PopDuration, back to 1 over the next PopDuration, holds
        // at 1 for WaitDuration, then eases out as 1 - t^3 over ScaleDuration; e.g., halfway
        // through the shrink gives 1 - 0.125 = 0.875. At the clamped end k stays 0 and the object
        // deactivates.
        if ((m_fDisplayTime < PopDuration))
        {
            step = m_fDisplayTime;
            k = 1 + step / PopDuration * 0.25f;
        }
        else
        {
            
            if ( m_fDisplayTime < PopDuration*2 )
            {
                step = m_fDisplayTime - PopDuration;
                k = 1.25f - step / PopDuration * 0.25f;
            }
            else
            {
                
                if (m_fDisplayTime < PopDuration*2 + WaitDuration )
                    k = 1;
                else
                {
                    if ( m_fDisplayTime < (PopDuration*2 + WaitDuration + ScaleDuration)  )
                    {
                        step = m_fDisplayTime - PopDuration*2 - WaitDuration;
                        k = 1 - Mathf.Pow(step/ScaleDuration, 3);
                    }
                    else
                        gameObject.SetActive( false );
                }
            }
        }
        // For the first ShakeDuration seconds the label jitters from its stored position by 0 to
        // ShakeAmplitude in x and y, since Random.value lies in [0, 1].
        if ( m_fDisplayTime < ShakeDuration )
            this.transform.position = m_vInitialPos + new Vector3(UnityEngine.Random.value*ShakeAmplitude, UnityEngine.Random.value*ShakeAmplitude, 0);
        else
            this.transform.position = m_vInitialPos;
        this.transform.localScale = new Vector3( k * m_fInitialScale, k * m_fInitialScale, k * m_fInitialScale);
    }
    
    public virtual void Display()
    {
        Display( string.Empty);
    }
    
    public virtual void Display( string Text)
    {
        // An empty string keeps the current text, which the parameterless overload relies on.
        if ( Text != string.Empty )
			m_SpriteText.Text = Text;
        
        m_fDisplayTime = 0;

        gameObject.SetActive( true );
        this.transform.localScale = new Vector3( m_fInitialScale, m_fInitialScale, m_fInitialScale);
        
        // Child objects are reset to unit scale as well.
        foreach (Transform t in this.transform)
        {
            t.localScale = new Vector3(1, 1, 1);
        }
        
        m_bPop = true;
    }
}

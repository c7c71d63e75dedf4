/*
 * Pulses an object's scale. Show activates it, then x and y grow linearly from 1 to MaxScale over
 * ScalingDuration real-time seconds, shrink back over the same time, and the object deactivates.
 * The Reverse flag, together with restarting ShowStart, moves the pulse from its first half to its
 * second.
 */
using System;
using UnityEngine;

[Serializable]
public class ExpendAndReverseDisplay : MonoBehaviour
{
    private float BaseScale;
    public float MaxScale;
    public float ScalingDuration;
    private float ShowStart;
    private bool Reverse;
    
    public ExpendAndReverseDisplay()
    {
        BaseScale = 1;
    }
    
    // Update is called once per frame
    public virtual void Update()
    {
        // Fraction of the current half elapsed; e.g., with a duration of 0.5 and 0.25 s passed it
        // is 0.5, giving a scale midway between 1 and MaxScale.
        if ( ! (((Time.realtimeSinceStartup - ShowStart) / ScalingDuration) >= 1) )
        {
            float current;
            if ( Reverse )
            {
                current = Mathf.Lerp( MaxScale, BaseScale, (Time.realtimeSinceStartup - ShowStart) / ScalingDuration);
		        this.transform.localScale =  new Vector3(this.transform.localScale.x,  current,  this.transform.localScale.z);
		        this.transform.localScale =  new Vector3(current,  this.transform.localScale.y,  this.transform.localScale.z);
            }
            else
            {
                current = Mathf.Lerp( BaseScale, MaxScale, (Time.realtimeSinceStartup - ShowStart) / ScalingDuration);
		        this.transform.localScale =  new Vector3(this.transform.localScale.x,  current,  this.transform.localScale.z);
		        this.transform.localScale =  new Vector3(current,  this.transform.localScale.y,  this.transform.localScale.z);
            }
        }
        else
        {
            if ( Reverse )
                gameObject.SetActive( false );
            else
            {
                // Restarting the clock with Reverse set begins the shrinking half.
                ShowStart = Time.realtimeSinceStartup;
                Reverse = true;
            }
        }
    }
    
    public virtual void Show()
    {
        gameObject.SetActive( true );
        Reverse = false;
        ShowStart = Time.realtimeSinceStartup;
    }
}

/*
 * Shows one frozen frame of a sprite animation at a given position and scale, then fades the
 * material alpha from m_BaseAlpha to 0 over m_Energie seconds of game time and deactivates. Init
 * must run first, because it picks the frame and sets the birth time that the fade is measured
 * from.
 */
using System;
using UnityEngine;

[Serializable]
public class GlyphCompletionDisplay : DTMonoBehaviour
{
    public float m_Energie;
    
    public float m_BaseAlpha;
    
    public PackedSprite m_PackedSprite;
    
    private float BirthTime;
    
    public virtual void Init( Vector2 position, float scale, int SkillFrame)
    {
        gameObject.transform.position = position;
        this.transform.localScale = new Vector3( scale,  this.transform.localScale.y,  this.transform.localScale.z);
        this.transform.localScale =  new Vector3(this.transform.localScale.x,  scale,  this.transform.localScale.z);
        
        gameObject.SetActive( true );
        // Playing and then pausing leaves the sprite held on frame SkillFrame of animation 0.
        m_PackedSprite.PlayAnim( 0, SkillFrame );
        m_PackedSprite.PauseAnim();
        BirthTime = Time.time;
    }
    // Update is called once per frame
    public virtual void Update()
    {
        // E.g., with m_Energie 2 and 1 s elapsed this is 0.5, so alpha is half of m_BaseAlpha.
        var ProportionaLifeSpent = (Time.time - BirthTime) / m_Energie;
        if ( ! (ProportionaLifeSpent > 1) )
        {
            var alpha = Mathf.Lerp( m_BaseAlpha, 0, ProportionaLifeSpent);					 
				var  curcolor = this.renderer.material.color;
					curcolor.a = alpha;
					renderer.material.color = curcolor;

        }
        else
        {
            gameObject.SetActive( false ); 
        }
    }
}

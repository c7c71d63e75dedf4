/*
 * Shows a lightning sprite at a random x between -MaxX and MaxX, keeping its y and z, and plays
 * one of its animations picked at random.
 */
using System;
using UnityEngine;

[Serializable]
public class LightningStrike : MonoBehaviour
{
    public PackedSprite m_PackedSprite;
    
    public Camera m_Camera;
    
    public BackGroundManager2D m_BackGroundManager2D;

    public virtual void Strike( float MaxX)
    {
        gameObject.SetActive( true );
        var value = UnityEngine.Random.Range( -MaxX, MaxX);
        this.transform.position =  new Vector3(value,  this.transform.position.y,  this.transform.position.z);
        // The integer Random.Range excludes its upper bound, so any index from 0 to
        // animations.Length - 1 can be picked.
        m_PackedSprite.PlayAnim( UnityEngine.Random.Range(0, m_PackedSprite.animations.Length) );
    }
}

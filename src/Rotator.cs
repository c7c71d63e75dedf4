/*
 * Spins the object about its local z axis while its parent's x and y scale are briefly set to 1.
 */
using UnityEngine;

[System.Serializable]
public class Rotator : MonoBehaviour
{
	public float  m_fSpeed;
	
	float  m_fBaseScaleX;
	
	float  m_fBaseScaleY;
	
	public Rotator()
	{
		m_fSpeed = 1;
	}
	
	public virtual  void Start ()
	{
		// These Start values are restored every frame, overriding later outside changes to the
		// parent's scale.
		m_fBaseScaleX = transform.parent.localScale.x;
		
		m_fBaseScaleY = transform.parent.localScale.y;
	}
	
	public virtual  void Update ()
	{
		Vector3 parentScale = transform.parent.localScale;
		parentScale.x = 1;
		transform.parent.localScale = parentScale;
		
		parentScale = transform.parent.localScale;
		parentScale.y = 1;
		transform.parent.localScale = parentScale;
		
		// The angle is in degrees, so m_fSpeed is degrees per second.
		transform.localRotation = transform.localRotation * Quaternion.AngleAxis(m_fSpeed * Time.deltaTime, new Vector3(0, 0, 1));
		
		parentScale = transform.parent.localScale;
		parentScale.x = m_fBaseScaleX;
		transform.parent.localScale = parentScale;
		
		parentScale = transform.parent.localScale;
		parentScale.y = m_fBaseScaleY;
		transform.parent.localScale = parentScale;
	}
}

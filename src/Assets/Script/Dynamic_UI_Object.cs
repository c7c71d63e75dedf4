/*
 * Pins a UI object to the left or right screen edge. The right edge's world x is measured once
 * through the static UICamera and cached for every instance, and left alignment mirrors it around
 * x = 0. The resulting world and local x are recorded as base positions.
 */
using UnityEngine;

[System.Serializable]
public class Dynamic_UI_Object : MonoBehaviour {
	public enum HorizontalAllignment{
		Left,
		Right,
		None
	}
	
	public enum VerticalAllignment{
		Top,
		Bottom,
		None
	}
	
	[System.NonSerialized]
	public static Camera UICamera;
	
	[System.NonSerialized]
	private static float DEFAULT_VALUE = 9001;
	[System.NonSerialized]
	public static float RightOfScreenWorldPositionX = DEFAULT_VALUE;
	
	public HorizontalAllignment m_HorizontalAllignment = HorizontalAllignment.None;
	public float m_HorizontalPadding=0;
	
	private bool Placed=false;
	
	[System.NonSerialized]
	public float m_fBasePosition;
	[System.NonSerialized]
	public float m_fBaseLocalPosition;
	
	public virtual void Start(){
		SetDynamicPosition();
	}
		
	public virtual void SetDynamicPosition(){
		SetDynamicPosition(false);
	}
	
	public virtual void SetDynamicPosition( bool bForce ){
		
		// Runs once unless forced. None alignment leaves x unchanged but still records the base
		// positions.
		if(!Placed || bForce){
			
			Placed = true;
			
			if(RightOfScreenWorldPositionX == DEFAULT_VALUE){
				RightOfScreenWorldPositionX = UICamera.ScreenToWorldPoint(new Vector3(Screen.width , 0,0)).x;
			}
			
			if(m_HorizontalAllignment == HorizontalAllignment.Right){
				
				float fXPos = RightOfScreenWorldPositionX - m_HorizontalPadding;
				
				transform.position = new Vector3(fXPos, transform.position.y, transform.position.z);
				
			}
			else if(m_HorizontalAllignment == HorizontalAllignment.Left){
				
				// For example, with the right edge at 5 and padding 1, Right gives 4 and Left
				// gives -4.
				float fXPos = -1 * RightOfScreenWorldPositionX + m_HorizontalPadding;
				
				transform.position = new Vector3(fXPos, transform.position.y, transform.position.z);
				
			}
			
			m_fBasePosition = transform.position.x;
			m_fBaseLocalPosition = transform.localPosition.x;
			
		}
		
	}
	
}

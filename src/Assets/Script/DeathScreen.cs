/*
 * Fades a full-screen sprite. A timer runs between 0 and Energie, and the sprite's alpha is 1 -
 * time/Energie, so forward runs fade the sprite out and reverse runs fade it in. The Start methods
 * choose the direction and speed and restart the run. When the timer reaches its end,
 * EventToDispatch is sent if it has been set.
 */
using UnityEngine;

[System.Serializable]
public class DeathScreen : DTMonoBehaviour {
	
	private float BirthTime = 0;
	
	public float Energie;
	
	public PackedSprite DeathScreenSprite;
	
	private bool Reverse;
	
	private float Speed = 1;
	
	private float m_fTime = 0;
	
	[HideInInspector]
	public string EventToDispatch = string.Empty;
	
	private bool TaskOver;
	
	public virtual void Start()
	{
		// Centers the sprite horizontally and keeps its y and z.
		transform.position = new Vector3(0, transform.position.y, transform.position.z);
	}
	
	public virtual void StartRegularLong()
	{
		TaskOver = false;
		Reverse = false;
		Speed = .25f;
	}
	
	public virtual void StartRegular()
	{
		TaskOver = false;
		Reverse = false;
		Speed = 1;
	}
	
	public virtual void StartReverse()
	{
		TaskOver = false;
		Reverse = true;
		Speed = 1;
	}
	
	public virtual void StartReverseSlow()
	{
		TaskOver = false;
		Reverse = true;
		Speed = .5f;;
	}
	
	public virtual void StartReverseLong()
	{
		TaskOver = false;
		Reverse = true;
		Speed = .25f;
	}
	
	public virtual void StartReverseVeryLong()
	{
		TaskOver = false;
		Reverse = true;
		Speed = .04f;
	}
	
	public virtual void Update(){
		
		if (TaskOver == false) {
			if(Reverse){
				// Clamping lets the exact checks against 0 and Energie act as stop points. For
				// example, with Energie 1 and Speed .25, a run takes 4 seconds.
				m_fTime = Mathf.Max( m_fTime - (Time.deltaTime * Speed) , 0);
				if(m_fTime==0 ) TaskOver = true;
			}
			else{
				m_fTime = Mathf.Min( m_fTime + (Time.deltaTime * Speed) , Energie);
				if(m_fTime==Energie) TaskOver = true;
			}
			
			Color SpriteColor = DeathScreenSprite.renderer.material.color;
			// At time 0 the alpha is 1 (fully visible), and at Energie it is 0.
			SpriteColor.a = Mathf.Lerp(0,1,1-(m_fTime/Energie));
			DeathScreenSprite.renderer.material.color = SpriteColor;
			
			if(TaskOver){
				if(EventToDispatch!=string.Empty){
					DispatchEvent( EventToDispatch );
				}
			}
		}
		
	}
}

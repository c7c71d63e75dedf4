/*
 * Slides a notification from StartPosition to WaitPosition over ComeInOutDuration, holds it there
 * for WaitInPlaceDuration, slides it on to EndPosition over ComeInOutDuration, then deactivates
 * itself. OnEnable restarts the sequence, so enabling it again replays it from the start.
 */
using System;

[System.Serializable]
public class ChallengeCompleteNotification : UnityEngine.MonoBehaviour
{
	public float ComeInOutDuration;
	public float WaitInPlaceDuration;
	
	public UnityEngine.Transform StartPosition;
	public UnityEngine.Transform WaitPosition;
	public UnityEngine.Transform EndPosition;
	
	private float BirthTime;
	private bool WaitInPlaceOver;
	private bool ComeInOver;
	public SpriteText m_TitleText;
	public SpriteText m_LevelText;
	public float m_fMenuOffsetY;
	
    public virtual void OnEnable()
	{
		BirthTime = UnityEngine.Time.time;
		WaitInPlaceOver = false;
		ComeInOver = false;
		
		this.transform.position = StartPosition.position;
	}
	
	public virtual void Update()
	{
		// Progress through the current phase; only the hold phase uses WaitInPlaceDuration, and
		// Lerp clamps values past 1.
		var PercentWait = (UnityEngine.Time.time - BirthTime) / (ComeInOver && !WaitInPlaceOver ? WaitInPlaceDuration : ComeInOutDuration);
		
		if (!ComeInOver || WaitInPlaceOver)
		{
			this.transform.position = !WaitInPlaceOver ? UnityEngine.Vector3.Lerp(StartPosition.position, WaitPosition.position, PercentWait) :
				UnityEngine.Vector3.Lerp(WaitPosition.position, EndPosition.position, PercentWait);
				
			// The menu offset is applied after the position is recomputed from the lerp, so it
			// does not build up from frame to frame.
			if (Game.Instance.IsInMainMenu())	
			{
				this.transform.position = new UnityEngine.Vector3( 
					this.transform.position.x,
					this.transform.position.y - m_fMenuOffsetY,
					this.transform.position.z);
					
				
			}
		}
		
			
		
		if (PercentWait > 1)
		{
			if (ComeInOver && WaitInPlaceOver)
			{
				this.gameObject.SetActive(false);
			}
			
			// Advances the phase: the end of the slide in sets ComeInOver, the end of the hold
			// then sets WaitInPlaceOver, and the restarted clock times the next phase.
			WaitInPlaceOver = ComeInOver;
			ComeInOver = true;
			BirthTime = UnityEngine.Time.time;
		}
	
	}
}

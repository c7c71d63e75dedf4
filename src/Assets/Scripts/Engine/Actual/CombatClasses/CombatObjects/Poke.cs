/*
 * Scores a poke by how far a tap lands from the object's screen position, within PokeRange scaled
 * by the pixel scale. Tap distance, the tap test and tap scoring each project transform.position
 * to the screen on every call. Swipes score only through GlyphManager's area swipe, tested against
 * the object's world position.
 */
using System;
using UnityEngine;

[Serializable]
public class Poke : CombatObject
{
	[NonSerialized]
	public static float PokeRange = 70;
	
	[NonSerialized]
	public static bool itemOfClassWasDeafeatedInCombo = false;
	public PackedSprite m_PackedSprite;
	
	public override void SetHitsNeeded(int pHitsNeeded, bool bChangeVisual)
	{
		base.SetHitsNeeded(pHitsNeeded, bChangeVisual);
		if(bChangeVisual)
			SetCorrectAnim(pHitsNeeded);
	}
	
	protected override void SetCorrectAnim(int pHitsNeeded)
	{
		m_PackedSprite.PlayAnim(0, pHitsNeeded - 1);
		m_PackedSprite.PauseAnim();
	}
	
	public override void Awake ()
	{
		base.Awake();
		TypeOfAttack = ChallengeManager.AttackType.Poke;
	}
	
	public override float GetTapDistance(Vector2 ClickPosition)
	{
		Vector2 InstancePosition = Game.ConvertVector3ToVector2(Camera2D.WorldToScreenPoint(transform.position));
		return GetDist(ClickPosition, InstancePosition);
	}
	
	public override bool OnTapTest(Vector2 ClickPosition)
	{
		Vector2 InstancePosition = Game.ConvertVector3ToVector2(Camera2D.WorldToScreenPoint(transform.position));
		return IsInRange(ClickPosition, InstancePosition, PokeRange);
	}
	
	public override float OnTap(Vector2 ClickPosition)
	{
		// The area range is the world x of the screen point PokeRange pixels right of the screen's
		// horizontal centre, which turns the pixel reach into a world value for IsInAreaRange.
		if(GlyphManager.Instance.AreaSwipe && 
			IsInAreaRange(Camera2D.ScreenToWorldPoint(ClickPosition), 
				(Camera2D.ScreenToWorldPoint(new Vector3(
					Screen.width / 2f + PokeRange,
					0,
					Camera2D.nearClipPlane)).x))) {
			Score = MAX_COMPLETION_SCORE; 
			return Score;
		}
		
		Vector2 InstancePosition = Game.ConvertVector3ToVector2(Camera2D.WorldToScreenPoint(transform.position));
		WasFullyHit = IsInRange(ClickPosition, InstancePosition, PokeRange);
		
		if(WasFullyHit)
		{
			// Without AutoPerfect the score is distance over the scaled range. A tap 35 pixels off
			// with PokeRange 70 and a scale of 1 gives 0.5, and the result is clamped to 0..1.
			Score = Maths.Clamp(GlyphManager.Instance.AutoPerfect? MAX_COMPLETION_SCORE : Vector3.Distance(ClickPosition, InstancePosition) / (PokeRange * Game.Instance.m_fPixelScale), 0, 1);
			
			this.HitCount += 1;
			
			// Only the last needed hit returns Score; earlier hits set the sprite for the hits
			// still needed and return DEFAULT_RETURN_VALUE.
			if (this.HitCount >= this.HitsNeeded)
				return Score;
			else 
			{				
				//set the animation to be correct
				SetCorrectAnim(this.HitsNeeded - this.HitCount);
				GetHit();
				return DEFAULT_RETURN_VALUE;
			}
				
		}
		else
			return DEFAULT_RETURN_VALUE;
	}
	
	public override bool IsInSegmentRange(Vector3 vStart, Vector3 vEnd, float fRange)
	{ 
	    // World distance from the object's position to the nearest point on the swipe segment.
	    float dist = Mathf.Sqrt(PointSegmentDistanceSquared(transform.position.x, transform.position.y, vStart.x, vStart.y, vEnd.x, vEnd.y, m_TestT, m_TestQX, m_TestQY));
	    return (dist <= fRange);
	}
	
	public override float OnSwipe(Vector2 PreviousClickPosition)
	{
		//push the GlyphManager's position to see if the "area swipe" is on this object
		if(GlyphManager.Instance.AreaSwipe)
		{
			Vector2 MousePoint = Game.GetInputPosition();
			Vector3 vLast = Camera2D.ScreenToWorldPoint(new Vector3(PreviousClickPosition.x, PreviousClickPosition.y, Camera2D.nearClipPlane));
			Vector3 vNow = Camera2D.ScreenToWorldPoint(new Vector3(MousePoint.x, MousePoint.y, Camera2D.nearClipPlane));
			
			// Only area swipe can score a swipe; it uses AreaSwipeTapRange, unscaled, against the
			// world distance.
			if(IsInSegmentRange(vLast, vNow, GlyphManager.Instance.AreaSwipeTapRange)) {
				Score = MAX_COMPLETION_SCORE; 
				return Score;
			}
		}
		
		return DEFAULT_RETURN_VALUE;
	}
	
	public override void SpawnSparks()
	{
		base.SpawnSparks();
		int NumSparks = GetSparkCount();
		for (int i = 0; i < NumSparks; ++i)
		{
			// Every spark sits on the object's position, and only its z, taken from CurrentSparkZ,
			// differs.
			SparkList[CurrentSpark].transform.position = new Vector3(transform.position.x, transform.position.y, CurrentSparkZ);
			
			// Make sure the spark is in the correct state, including the red overlay
			SparkList[CurrentSpark].Reset();
			
			// Turn on the game object
			SparkList[CurrentSpark].gameObject.SetActive(true);
			IncrementCurrentSparkZ();
			IncrementCurrentSpark();
		}
	}
	
	public override bool IsInAreaRange(Vector2 ClickPosition, float Range)
	{
		// ClickPosition is a world point here, measured against transform.position.
		return IsInRange(ClickPosition, transform.position, Range);
	}
	
	public override void OnDisable()
	{
		//set this event to true if the object disables itself AND was fully hit
		if(WasFullyHit)
		{
			// The flag is static and shared by every Poke.
			Poke.itemOfClassWasDeafeatedInCombo = true;
		}
		base.OnDisable();
	}
}

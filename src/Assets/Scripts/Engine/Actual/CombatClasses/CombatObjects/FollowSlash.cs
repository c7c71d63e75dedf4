/*
 * Scores a slash that must cut across two gates within one press, where each gate is a
 * screen-space segment between a Min/Max pair of transforms. OnMouseDown clears the crossing
 * flags. Each OnSwipe step then tests the segment from the previous to the current input point
 * against the left gate (Min1–Max1) and then the right gate (Min2–Max2), and records where each
 * was crossed. Once both flags are set, the angle between the line joining the two crossings and
 * the MinCenter–MaxCenter line decides a hit. Repeated hits count down HitsNeeded through the
 * sprite. With GlyphManager's area swipe on, taps and swipes near the centre line score in full
 * instead.
 */
using System;
using UnityEngine;

[Serializable]
public class FollowSlash : CombatObject
{
	[NonSerialized]
	public static float FollowRange = 40;
	
	[NonSerialized]
	public static bool itemOfClassWasDeafeatedInCombo = false;
	
	[NonSerialized]
	public static float MAX_ANGLE = 35;
	public Transform Min1;
	public Transform Max1;
	public Transform Min2;
	public Transform Max2;
	public Transform MinCenter;
	public Transform MaxCenter;
	
	//Need world and screen positions for calcuations vs. drawing the object
	
	private Vector2 m_Min1Screen = new Vector2();
	private Vector2 m_Max1Screen = new Vector2();
	private Vector2 m_Min2Screen = new Vector2();
	private Vector2 m_Max2Screen = new Vector2();
	//cache the sides crossed
	private bool m_bCrossedLeftGate = false;
	/// <summary>
	/// Screen point where the current press crossed the left gate; it is only read while
	/// m_bCrossedLeftGate is true.
	/// </summary>
	private Vector2 m_vLeftGatePoint = new Vector2();
	private bool m_bCrossedRightGate = false;
	private Vector2 m_vRightGatePoint = new Vector2();
	public PackedSprite m_PackedSprite;
	
	public override void SetHitsNeeded(int pHitsNeeded, bool bChangeVisual)
	{
		base.SetHitsNeeded(pHitsNeeded, bChangeVisual);
		if(bChangeVisual)
			SetCorrectAnim(pHitsNeeded);
	}
	
	protected override void SetCorrectAnim(int pHitsNeeded)
	{
		// Plays animation 0 with pHitsNeeded - 1, so three hits needed passes 2 and one hit passes
		// 0; pausing straight away holds the sprite there.
		m_PackedSprite.PlayAnim(0, pHitsNeeded - 1);
		m_PackedSprite.PauseAnim();
	}
	
	public override void Awake (){
		base.Awake();
		TypeOfAttack = ChallengeManager.AttackType.FollowSlash;
	}
	
	public override void Start()
	{
		//have to convert to vector2 because WorldToScreen returns a vector3 with a 0 z param
		//this is not desired, math based on origin of 0, 0 of the screen
		m_Min1Screen = (Vector2) Camera2D.WorldToScreenPoint(Min1.position);
		// Only the gate ends are cached, so the gate tests in OnSwipe use where the gates were on
		// screen at Start, while MinCenter and MaxCenter are projected afresh on each swipe.
		m_Max1Screen = (Vector2) Camera2D.WorldToScreenPoint(Max1.position);
		m_Min2Screen = (Vector2) Camera2D.WorldToScreenPoint(Min2.position);
		m_Max2Screen = (Vector2) Camera2D.WorldToScreenPoint(Max2.position);
	}
	
	public override void OnMouseDown()
	{
		// A new press starts with neither gate crossed, so both crossings must come from the same
		// press.
		m_bCrossedRightGate = false;
		m_bCrossedLeftGate = false;
	}
	
	
	public override float GetTapDistance(Vector2 ClickPosition)
	{
		// The distance is measured in world units, from the tap's world point to the
		// MinCenter–MaxCenter segment.
		Vector2 worldPosition = Camera2D.ScreenToWorldPoint(new Vector3(ClickPosition.x, ClickPosition.y, Camera2D.nearClipPlane));
		return GetAreaDist(worldPosition);
	}
	
	public override bool OnTapTest(Vector2 ClickPosition)
	{
		Vector2 worldPosition = Camera2D.ScreenToWorldPoint(new Vector3(ClickPosition.x, ClickPosition.y, Camera2D.nearClipPlane));
		// Without area swipe a tap never registers on this object; the tap range is scaled by
		// m_fPixelScale inside IsInAreaRange.
		return GlyphManager.Instance.AreaSwipe && IsInAreaRange(worldPosition, GlyphManager.Instance.AreaSwipeTapRange);
	}
	
	public override float OnTap(Vector2 ClickPosition)
	{
		if(GlyphManager.Instance.AreaSwipe)
		{
			// The test uses the current input position from Game.GetInputPosition, not the
			// ClickPosition argument.
			Vector2 MousePoint = Game.GetInputPosition();
			Vector2 worldPosition = Camera2D.ScreenToWorldPoint(new Vector3(MousePoint.x, MousePoint.y, Camera2D.nearClipPlane));
			if(IsInAreaRange(worldPosition, GlyphManager.Instance.AreaSwipeTapRange)) {
				Score = MAX_COMPLETION_SCORE; 
				return Score;
			}
		}
		
		return DEFAULT_RETURN_VALUE; 
	}
	
	public override bool IsInSegmentRange(Vector3 vStart, Vector3 vEnd, float fRange)
	{ 
	    // World distance between the swipe segment and the segment joining the midpoint of gate 2
	    // to the midpoint of gate 1, compared with fRange without any pixel scaling.
	    float dist = Mathf.Sqrt(SegmentSegmentDistanceSquared(vStart.x, vStart.y, vEnd.x, vEnd.y, (Min2.position.x + Max2.position.x) / 2, (Min2.position.y + Max2.position.y) / 2, (Min1.position.x + Max1.position.x) / 2, (Min1.position.y + Max1.position.y) / 2, m_TestQX, m_TestQY));
	    return (dist <= fRange);
	}
	
	
	public override float OnSwipe(Vector2 PreviousMousePosition)
	{
		bool validIntersection = false;
		
		//first get the segment of the swipe
		Vector2 MousePoint = Game.GetInputPosition();
		
		// Area swipe scores in full as soon as one step passes within AreaSwipeRange of the
		// gate-midpoint line, skipping the gate tests.
		if(GlyphManager.Instance.AreaSwipe)
		{
			Vector3 vLast = Camera2D.ScreenToWorldPoint(new Vector3(PreviousMousePosition.x, PreviousMousePosition.y, Camera2D.nearClipPlane));
			Vector3 vNow = Camera2D.ScreenToWorldPoint(new Vector3(MousePoint.x, MousePoint.y, Camera2D.nearClipPlane));
			if(IsInSegmentRange(vLast, vNow, GlyphManager.Instance.AreaSwipeRange)) {
				Score = MAX_COMPLETION_SCORE; 
				return Score;
			}
		}
		
		//for the left pair
		//test if the point was bterween the sides or not based on left or right from line
		bool bLastLeftSide = IsLeft(m_Min1Screen, m_Max1Screen, MousePoint);
		// A change of side relative to the gate's line between the two points means this step
		// crossed that line; the intersection then decides whether it crossed inside the gate.
		bool bCurrentLeftSide = IsLeft(m_Min1Screen, m_Max1Screen, PreviousMousePosition);
		
		//test whether these points cross the line segment
		if(bCurrentLeftSide != bLastLeftSide)
		{
			//store the result in a member value
			validIntersection = storeIntersection(m_Min1Screen, m_Max1Screen, PreviousMousePosition, MousePoint);
			
			// m_vStoredIntersection is read only after storeIntersection returns true. Crossing
			// the line outside the gate, or a failed intersection, clears both flags, so the slash
			// has to begin again at the first gate.
			if(validIntersection)
			{
				if(inRange(m_Min1Screen.x,m_Min1Screen.y, m_Max1Screen.x, m_Max1Screen.y, m_vStoredIntersection.x, m_vStoredIntersection.y))
				{
					m_bCrossedLeftGate = true;
					m_vLeftGatePoint = m_vStoredIntersection;
				}
				else
				{
					m_bCrossedLeftGate = false;
					m_bCrossedRightGate = false;
				}
			}
			else
			{
				m_bCrossedLeftGate = false;
				m_bCrossedRightGate = false;
			}
		}
		
		//for the right pair
		bLastLeftSide = !IsLeft(m_Min2Screen, m_Max2Screen, MousePoint);
		// The right gate is tested after the left in the same call, so one long step that crosses
		// both can complete the slash at once.
		bCurrentLeftSide = !IsLeft(m_Min2Screen, m_Max2Screen, PreviousMousePosition);
		
		if(bCurrentLeftSide != bLastLeftSide)
		{
			validIntersection = storeIntersection(m_Min2Screen, m_Max2Screen, PreviousMousePosition, MousePoint);
			
			if(validIntersection)
			{
				if(inRange(m_Min2Screen.x, m_Min2Screen.y, m_Max2Screen.x, m_Max2Screen.y, m_vStoredIntersection.x, m_vStoredIntersection.y))
				{
					m_bCrossedRightGate = true;
					m_vRightGatePoint = m_vStoredIntersection;
				}
				else
				{
					m_bCrossedLeftGate = false;
					m_bCrossedRightGate = false;
				}
			}
			else
			{
				m_bCrossedLeftGate = false;
				m_bCrossedRightGate = false;
			}
		}
		
		
		// Both flags are cleared before scoring, so the next hit needs two new crossings.
		if(m_bCrossedLeftGate && m_bCrossedRightGate)
		{
			m_bCrossedRightGate = false;
			m_bCrossedLeftGate = false;
			
			//calc the angle (vector between them dot with center line)
			Vector2 vLine = (m_vRightGatePoint - m_vLeftGatePoint);
			Vector2 vCenterLine =  (Camera2D.WorldToScreenPoint(MaxCenter.position) - Camera2D.WorldToScreenPoint(MinCenter.position));
			
			vCenterLine = Game.ConvertVector3ToVector2(vCenterLine);
			
			// Abs makes the swipe direction irrelevant, and Min(1, …) keeps rounding above 1 out
			// of Acos, which returns NaN for such input. For example, |dot| 0.9 gives about 25.8
			// degrees, a hit under 35, while |dot| 0.5 gives 60 degrees, a miss.
			float angle = 180 / Mathf.PI * Mathf.Acos(Mathf.Min(1, Mathf.Abs(Vector3.Dot(vCenterLine.normalized, vLine.normalized))));
			WasFullyHit = angle <= MAX_ANGLE;
			
			if(WasFullyHit)
			{
				 // Without AutoPerfect the score is angle over MAX_ANGLE, so 25.8 degrees gives
				 // about 0.74; the result is clamped to 0..1.
				 Score = Maths.Clamp(GlyphManager.Instance.AutoPerfect? MAX_COMPLETION_SCORE : (angle / MAX_ANGLE), 0, 1);
				
				 this.HitCount += 1;
				
				// With HitsNeeded 3, the first hit makes HitCount 1 and sets the sprite for 2
				// remaining hits. Only the third hit returns Score; earlier ones return
				// DEFAULT_RETURN_VALUE.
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
		}
		
		return DEFAULT_RETURN_VALUE;
	}
	
	public static bool IsInRange(Vector2 ClickPosition, Vector2 TargetPosition)
	{
		// Plain pixel distance between two screen points, compared against the scaled FollowRange.
		return Vector2.Distance(ClickPosition, TargetPosition) <= FollowRange * Game.Instance.m_fPixelScale;
	}
	
	public override bool IsInRange(Vector2 ScreenClickPosition)
	{
		// Screen distance from the click to the centre segment, after projecting both of its ends
		// to the screen.
		float d = distToSegment(ScreenClickPosition, Camera2D.WorldToScreenPoint(MinCenter.position), Camera2D.WorldToScreenPoint(MaxCenter.position));
		return d <= FollowRange * Game.Instance.m_fPixelScale;
	}
	
	public override void SpawnSparks()
	{
		base.SpawnSparks();
		int NumSparks = GetSparkCount();
		// Dividing by NumSparks - 1 puts the first spark on MinCenter and the last on MaxCenter,
		// so 5 sparks step a quarter of the span each. Max(…, 1) keeps a single spark from
		// dividing by zero and places it on MinCenter.
		Vector2 Offset = (MaxCenter.position - MinCenter.position) / Mathf.Max(NumSparks - 1, 1);
		
		for (int i = 0; i < NumSparks; ++i)
		{
			SparkList[CurrentSpark].transform.position = MinCenter.position + (Vector3)(i * Offset);
			
			int midAdjustedZOrder = CurrentSparkZ;
			//keep all sparks on the same plane
			Vector3 originalPosition = SparkList[CurrentSpark].transform.position;
			originalPosition.z = midAdjustedZOrder;
			SparkList[CurrentSpark].transform.position = originalPosition;
			
			// Make sure the spark is in the correct state, including the red overlay
			SparkList[CurrentSpark].Reset();
			
			// Turn on the game object
			SparkList[CurrentSpark].gameObject.SetActive(true);
			IncrementCurrentSparkZ();
			IncrementCurrentSpark();
		}
	}
	
	public override float GetAreaDist(Vector2 ClickPosition)
	{
		// World distance from ClickPosition to the centre segment; the callers here pass world
		// points.
		return distToSegment(ClickPosition, MinCenter.position, MaxCenter.position);
	}
	
	public override bool IsInAreaRange(Vector2 ClickPosition, float Range)
	{
		float d = distToSegment(ClickPosition, MinCenter.position, MaxCenter.position);
		// Range is multiplied by m_fPixelScale before it is compared with the world distance.
		return d <= Range * Game.Instance.m_fPixelScale;
	}
	
	public override void OnDisable()
	{
		//set this event to true if the object disables itself AND was fully hit
		if(WasFullyHit)
		{
			// The flag is static, so it records that some FollowSlash was defeated, not which one.
			FollowSlash.itemOfClassWasDeafeatedInCombo = true;
		}
		base.OnDisable();
	}
}

/*
 * A slash target that the player cuts by swiping across two gate lines that are cached in screen
 * space at Start, or, with area swipe on, by tapping or swiping near the centre line. OnMouseDown
 * clears gate progress, so crossings made before it do not count. A full cut is scored by the
 * angle between the swipe across the gates and the target's centre line, and counts as one hit.
 * The sprite frame shows the hits still needed, and the score is returned only when HitsNeeded is
 * reached.
 */
using System;

[System.Serializable]
public class Slash : CombatObject
{
	/// <summary>
	/// Min1 to Max1 and Min2 to Max2 are the two gates; their midpoints also define the centre
	/// segment used by IsInSegmentRange.
	/// </summary>
	public UnityEngine.Transform Min1;
	public UnityEngine.Transform Max1;
		
	public UnityEngine.Transform Min2;
	public UnityEngine.Transform Max2;	
	
	/// <summary>
	/// MinCenter to MaxCenter is the target's centre line, used for tap distance and for the angle
	/// score.
	/// </summary>
	public UnityEngine.Transform MinCenter;
	public UnityEngine.Transform MaxCenter;
	
	public PackedSprite m_PackedSprite;
	
	/// <summary>
	/// Screen position where sparks spawn; it defaults to the object's own screen position from
	/// Awake and becomes the swipe midpoint on a full hit.
	/// </summary>
	private UnityEngine.Vector3 HitPosition;
	[System.NonSerialized]
	public static float MAX_ANGLE = 45.0f;
	[System.NonSerialized]
	public static bool itemOfClassWasDeafeatedInCombo;

	
	public override void SetHitsNeeded( int pHitsNeeded, bool bChangeVisual )
	{
		base.SetHitsNeeded(pHitsNeeded, bChangeVisual);
		
		// The sprite frame is updated only when bChangeVisual is true.
		if (bChangeVisual)
		{
			SetCorrectAnim(pHitsNeeded);		
		}
	}
	
	protected override void SetCorrectAnim( int pHitsNeeded)
	{
		// Shows frame pHitsNeeded-1 of animation 0 and freezes it, so 3 hits needed shows frame 2.
		m_PackedSprite.PlayAnim(0,pHitsNeeded-1);
		m_PackedSprite.PauseAnim();
	}
		
	public override void Awake()
	{
		base.Awake();
		
		TypeOfAttack = ChallengeManager.AttackType.Slash;
		// Default spark position for the case where no full hit records one.
		HitPosition = Camera2D.WorldToScreenPoint(this.transform.position);
	}
	
	public override void Start()
	{		
		// Gate ends are converted once, so the gates keep the screen positions they had at Start.
		m_Min1Screen = Camera2D.WorldToScreenPoint(Min1.position);
		m_Max1Screen = Camera2D.WorldToScreenPoint(Max1.position);			
		m_Min2Screen = Camera2D.WorldToScreenPoint(Min2.position);
		m_Max2Screen = Camera2D.WorldToScreenPoint(Max2.position);					
	}
		
	public override void OnMouseDown()
	{
		m_bCrossedRightGate = m_bCrossedLeftGate = false;
	}
	
	public override float GetTapDistance(UnityEngine.Vector2 ClickPosition)
	{
		// World distance to the centre segment, without the pixel scale that IsInAreaRange
		// applies.
		return GetAreaDist(Camera2D.ScreenToWorldPoint(ClickPosition));
	}
	
	public override bool OnTapTest(UnityEngine.Vector2 ClickPosition)
	{
		return (GlyphManager.Instance.AreaSwipe && IsInAreaRange(
			Camera2D.ScreenToWorldPoint(ClickPosition),
			GlyphManager.Instance.AreaSwipeTapRange));
	}
	
	public override float OnTap(UnityEngine.Vector2 ClickPosition)
	{
		// A tap within range scores the maximum at once, with no hit counting and no sprite
		// change.
		if (GlyphManager.Instance.AreaSwipe && IsInAreaRange(
			Camera2D.ScreenToWorldPoint(ClickPosition),
			GlyphManager.Instance.AreaSwipeTapRange))
		{
			Score = MAX_COMPLETION_SCORE;
			return Score;
		}
		
		return DEFAULT_RETURN_VALUE;
	}
	
	public override bool IsInSegmentRange(UnityEngine.Vector3 vStart, UnityEngine.Vector3 vEnd, float fRange)
	{
		// Distance between the swipe segment and the segment joining the gates' midpoints, in
		// world x and y; the helper returns it squared, hence the square root.
		float dist = (float)Math.Sqrt(SegmentSegmentDistanceSquared(
				vStart.x, vStart.y, vEnd.x, vEnd.y,
				(Min1.position.x + Min2.position.x)/2.0f,
				(Min1.position.y + Min2.position.y)/2.0f,
				(Max1.position.x + Max2.position.x)/2.0f,
				(Max1.position.y + Max2.position.y)/2.0f,
				m_TestQX,
				m_TestQY));
		return dist <= fRange;
	}
	
	public override float OnSwipe(UnityEngine.Vector2 PreviousMousePosition)
	{
		bool validIntersection = false;
		
		
		
		UnityEngine.Vector2 inputPos = Game.GetInputPosition();
		if (GlyphManager.Instance.AreaSwipe)
		{
			UnityEngine.Vector3 vLast = Camera2D.ScreenToWorldPoint(PreviousMousePosition);
			UnityEngine.Vector3 vNow = Camera2D.ScreenToWorldPoint(inputPos);
			
			// Area swipes use AreaSwipeRange, a separate setting from the tap range.
			if (IsInSegmentRange(vLast, vNow, GlyphManager.Instance.AreaSwipeRange))
			{
				Score = MAX_COMPLETION_SCORE;
				return Score;
			}
		}
		
		// Input points on different sides of the gate line mean the swipe crossed it; the crossing
		// must fall within the gate segment, and its point is kept for the angle score.
		bool bLastLeftSide = IsLeft( m_Min1Screen,
			   		 	  m_Max1Screen,
			 		 	  inputPos);
		bool bCurrentLeftSide = IsLeft( m_Min1Screen,
			 		 	  m_Max1Screen,
			 		 	  PreviousMousePosition);
		if (bCurrentLeftSide != bLastLeftSide )
		{
			validIntersection = storeIntersection(m_Min1Screen,
					 		 					m_Max1Screen,
				 		 						PreviousMousePosition,
		 			 								inputPos);
			if (validIntersection)
			{
				if (inRange( m_Min1Screen.x, m_Min1Screen.y, m_Max1Screen.x, m_Max1Screen.y, m_vStoredIntersection.x, m_vStoredIntersection.y))
				{
					m_bCrossedLeftGate = true;
					m_vLeftGatePoint = m_vStoredIntersection;
				}
				else
				{					
					this.m_bCrossedRightGate = false;
					this.m_bCrossedLeftGate = false;				
				}
			}
			else
			{
				this.m_bCrossedRightGate = false;
				this.m_bCrossedLeftGate = false;
			}
		}
		
				
		// Right gate test, with the side flipped.
		bool bLastRightSide = !IsLeft( m_Min2Screen,
					 		 m_Max2Screen,
					 		 inputPos);
		bool bCurrentRightSide = !IsLeft( m_Min2Screen,
					 		 m_Max2Screen,
					 		 PreviousMousePosition);
		
		if (bCurrentRightSide != bLastRightSide )
		{
			validIntersection = storeIntersection(m_Min2Screen,
					 		 					m_Max2Screen,
				 		 						PreviousMousePosition,
		 			 								inputPos);
	
			if (validIntersection)
			{
				if (inRange( m_Min2Screen.x, m_Min2Screen.y, m_Max2Screen.x, m_Max2Screen.y, m_vStoredIntersection.x, m_vStoredIntersection.y))
				{
					m_bCrossedRightGate = true;
					m_vRightGatePoint = m_vStoredIntersection;
				}
				else
				{					
					this.m_bCrossedRightGate = false;
					this.m_bCrossedLeftGate = false;				
				}
			}
			else
			{
				this.m_bCrossedRightGate = false;
				this.m_bCrossedLeftGate = false;
			}
		}
	
		if (m_bCrossedLeftGate && m_bCrossedRightGate)
		{
			m_bCrossedRightGate = m_bCrossedLeftGate = false;
			
			// Collision Detected
			// 1. Determine the angle of intersect relative to player center and middle of target
			UnityEngine.Vector2 vGateVector = m_vRightGatePoint - m_vLeftGatePoint;
			UnityEngine.Vector3 vTargetRealBaseVector = Camera2D.WorldToScreenPoint(MaxCenter.position) - Camera2D.WorldToScreenPoint(MinCenter.position);
			UnityEngine.Vector2 vTargetRealBaseVector2 = Game.ConvertVector3ToVector2(vTargetRealBaseVector);
			// Acos of the absolute dot product of the two unit vectors gives the angle between the
			// lines, 0 to 90 degrees whatever the swipe direction; 57.29578 converts radians to
			// degrees. A swipe perpendicular to the centre line gives 90, a parallel one gives 0.
			float IntersectAngle = (float)( 57.29578 * Math.Acos(UnityEngine.Mathf.Abs(UnityEngine.Vector3.Dot(vTargetRealBaseVector2.normalized, vGateVector.normalized))));
			WasFullyHit = IntersectAngle < MAX_ANGLE ? false : true;

			if (WasFullyHit)
			{
				// Midpoint of the previous and current pointer positions, using the first touch
				// when there is one and the mouse otherwise.
				HitPosition = UnityEngine.Input.touchCount <= 0 ? (Game.GetMousePosition() + PreviousMousePosition) / 2.0f : (UnityEngine.Input.touches[0].position + PreviousMousePosition) / 2.0f;
				if (GlyphManager.Instance.AutoPerfect)
				{
					// Auto perfect gives the maximum score, kept within 0 to 1.
					Score = UnityEngine.Mathf.Clamp(MAX_COMPLETION_SCORE, 0, 1);
				}
				else
				{
					// Linear in the angle: 45 degrees gives 1, 67.5 gives 0.5 and 90 gives 0.
					float cv = 1.0f - ((IntersectAngle - MAX_ANGLE) / (90.0f - MAX_ANGLE));
					Score = UnityEngine.Mathf.Clamp(cv, 0, 1);
				}

				// The hit is counted first; with HitsNeeded 3, the first two hits update the frame
				// and return DEFAULT_RETURN_VALUE, and the third returns the score.
				if (++HitCount >= HitsNeeded)
				{
					return Score; // no need to play the anim
				}
				
				
				SetCorrectAnim(HitsNeeded - HitCount);
				// keep track of the last combat object we hit, for glyphs purposes
				GetHit( );
			}
		}
		return DEFAULT_RETURN_VALUE;
	}
	
	public override void SpawnSparks()
	{
		base.SpawnSparks();
		int SparkCount = GetSparkCount();
		for( int iPos = 0; iPos < SparkCount; iPos++ )
		{
			// The stored hit position is in screen space, so it is converted to world space before
			// the spark's z is replaced with CurrentSparkZ.
			SparkList[CurrentSpark].transform.position = Camera2D.ScreenToWorldPoint(HitPosition);
			int SparkZ = CurrentSparkZ;
			UnityEngine.Vector3 SparkPosition = SparkList[CurrentSpark].transform.position;
			SparkPosition.z = SparkZ;
			SparkList[CurrentSpark].transform.position = SparkPosition;
			SparkList[CurrentSpark].Reset();
			SparkList[CurrentSpark].gameObject.SetActive(true);			
			IncrementCurrentSparkZ();
			IncrementCurrentSpark();
		}
	}
	

	public override float GetAreaDist( UnityEngine.Vector2 ClickPosition )
	{
		return distToSegment(ClickPosition, MinCenter.position,  MaxCenter.position);
	}
	
	public override bool IsInAreaRange( UnityEngine.Vector2 ClickPosition, float Range)
	{
		float fDist = distToSegment(ClickPosition, MinCenter.position,  MaxCenter.position);
		// Range is scaled by the game's pixel scale before the comparison.
		return (fDist <= (Range * Game.Instance.m_fPixelScale));
	}
	
	public override void OnDisable()
	{
		// keep track of class victories, for item credit purposes
		if (WasFullyHit)
		{
			itemOfClassWasDeafeatedInCombo = true;
		}
		base.OnDisable();
	}
			
	/// <summary>
	/// Gate progress and crossing points, kept across OnSwipe calls until a cut completes, a
	/// crossing misses, or OnMouseDown runs.
	/// </summary>
	private bool m_bCrossedLeftGate;
	private UnityEngine.Vector2 m_vLeftGatePoint;
	private bool m_bCrossedRightGate;
	private UnityEngine.Vector2 m_vRightGatePoint;	
	
	private UnityEngine.Vector2 m_Min1Screen;
	private UnityEngine.Vector2 m_Max1Screen;
	private UnityEngine.Vector2 m_Min2Screen;
	private UnityEngine.Vector2 m_Max2Screen;
}

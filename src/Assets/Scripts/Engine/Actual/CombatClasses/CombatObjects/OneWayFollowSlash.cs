/*
 * Scores a follow slash that must start near the Min end and trace along the Min–Max line toward
 * Max. After a valid start, each OnSwipe step must stay within FollowRange of that line. The
 * absolute cosine of the step against the line direction is added to Score, and FollowCount counts
 * the steps, so their ratio is the average alignment. Reaching Max with an average angle within
 * MAX_FOLLOW_ANGLE counts a hit. Leaving the line resets the slash, which then waits for a new
 * start near Min.
 */
using System;
using UnityEngine;

[Serializable]
public class OneWayFollowSlash : CombatObject
{
	[NonSerialized]
	public static float FollowRange = 40;
	
	[NonSerialized]
	public static bool itemOfClassWasDeafeatedInCombo = false;
	
	[NonSerialized]
	public static float MAX_FOLLOW_ANGLE = 35;
	
	public Transform Min;
	public Transform Max;
	
	/// <summary>
	/// True while a slash is in progress; while false, the next step only checks for a start near
	/// Min.
	/// </summary>
	private bool ValidFollowSlash = false;
	/// <summary>
	/// Number of steps summed into Score, used as the divisor for the average.
	/// </summary>
	private int FollowCount = 0;
	/// <summary>
	/// Screen positions of Min and Max, cached once in Awake; the follow and angle tests use these
	/// instead of the live transforms.
	/// </summary>
	private Vector2 MinScreenPosition;
	private Vector2 MaxScreenPosition;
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
		TypeOfAttack = ChallengeManager.AttackType.OneWayFollowSlash;
		MinScreenPosition = new Vector2(
			(Camera2D.WorldToScreenPoint(Min.position).x), 
			(Camera2D.WorldToScreenPoint(Min.position).y));
		
		MaxScreenPosition = new Vector2(
			(Camera2D.WorldToScreenPoint(Max.position).x), 
			(Camera2D.WorldToScreenPoint(Max.position).y));
	}
	
	public override float OnSwipe(Vector2 PreviousClickPosition)
	{
		//push the GlyphManager's position to see if the "area swipe" is on this object
		if(GlyphManager.Instance.AreaSwipe && IsInAreaRange(Camera2D.ScreenToWorldPoint(Game.GetInputPosition()), GlyphManager.Instance.AreaSwipeRange)) {
			Score = MAX_COMPLETION_SCORE;
			return Score;
		}
		
		WasFullyHit = false;
		
		Vector2 CurrentClickPosition = Game.GetMousePosition();
		Vector3 CurrentClickWorldPosition = Camera2D.ScreenToWorldPoint(new Vector3(CurrentClickPosition.x, CurrentClickPosition.y, Camera2D.nearClipPlane));
		
		// The step that starts a slash is not scored; it only resets the totals and arms the slash
		// if the point is within range of Min.
		if(!ValidFollowSlash)
		{
			Score = 0;
			FollowCount = 0;
			ValidFollowSlash = IsInRange(CurrentClickPosition, MinScreenPosition);
			return DEFAULT_RETURN_VALUE;
		}
		
		//first, check if the touch is within range of the object
		Vector3 direction = Camera2D.ScreenToWorldPoint(new Vector3(PreviousClickPosition.x, PreviousClickPosition.y, Camera2D.nearClipPlane)) - CurrentClickWorldPosition;
		// Straying from the line, or a step with no movement, ends the slash, so the next call
		// must start again near Min.
		ValidFollowSlash = IsInRange(CurrentClickPosition) && !(direction.x == 0 && direction.y == 0);
		if(ValidFollowSlash)
		{
			// Min(1, …) keeps each added term at or below 1, so the average stays inside Acos's
			// domain. Abs lets movement either way along the line count the same.
			float DotProduct = Mathf.Min(1, Mathf.Abs(Vector3.Dot((MaxScreenPosition - MinScreenPosition).normalized, (PreviousClickPosition - CurrentClickPosition).normalized)));
			FollowCount++;
			Score += DotProduct;
			
			//find out if this object has been combo'd
			WasFullyHit = IsInRange(CurrentClickPosition, MaxScreenPosition) 
					   && 180 / Mathf.PI * Mathf.Acos(Score / FollowCount) <= MAX_FOLLOW_ANGLE;
			
			// For example, three steps with cosines 1, 0.9 and 0.95 sum to 2.85 and average 0.95,
			// about 18.2 degrees. Ending near Max, that is a hit and scores about 0.52 without
			// AutoPerfect.
			if(WasFullyHit)
			{
				Score = Maths.Clamp(GlyphManager.Instance.AutoPerfect? MAX_COMPLETION_SCORE : (180 / Mathf.PI * Mathf.Acos(Score / FollowCount)) / MAX_FOLLOW_ANGLE, 0, 1);
				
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
		else
			return DEFAULT_RETURN_VALUE;
	}
	
	public static bool IsInRange(Vector2 ClickPosition, Vector2 TargetPosition)
	{
		return Vector2.Distance(ClickPosition, TargetPosition) <= FollowRange * Game.Instance.m_fPixelScale;
	}
	
	public override bool IsInRange(Vector2 ScreenClickPosition)
	{
		float d = distToSegment(ScreenClickPosition, MinScreenPosition, MaxScreenPosition);
		return d <= FollowRange * Game.Instance.m_fPixelScale;
	}
	
	public override void SpawnSparks()
	{
		base.SpawnSparks();
		int NumSparks = GetSparkCount();
		// Sparks are spaced evenly in screen space from Min to Max and then converted to world
		// positions; a single spark lands on Min.
		Vector2 Offset = (MaxScreenPosition - MinScreenPosition) / Mathf.Max(NumSparks - 1, 1);
		
		for (int i = 0; i < NumSparks; ++i)
		{
			SparkList[CurrentSpark].transform.position = Camera2D.ScreenToWorldPoint(MinScreenPosition + i * Offset);
			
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
	
	public override bool IsInAreaRange(Vector2 ClickPosition, float Range)
	{
		// Uses the world positions of Min and Max, unlike the instance IsInRange, which uses the
		// cached screen positions; Range is scaled by m_fPixelScale.
		float d = distToSegment(ClickPosition, Min.position, Max.position);
		return d <= Range * Game.Instance.m_fPixelScale;
	}
	
	public override void OnDisable()
	{
		//set this event to true if the object disables itself AND was fully hit
		if(WasFullyHit)
		{
			// The flag is static and shared by every OneWayFollowSlash.
			OneWayFollowSlash.itemOfClassWasDeafeatedInCombo = true;
		}
		base.OnDisable();
	}
}

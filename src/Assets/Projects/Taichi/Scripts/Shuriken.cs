/*
 * Moves a shuriken from a random height in the shared StartRegion toward a random height in the
 * shared EndRegion, spinning its m_Shuriken child as it goes. ComeAlive stamps the start time and
 * position, and Update then interpolates by real time over MovementDuration. When the time runs
 * out, a shuriken inside the end band hits the player, while one outside it drifts at its last
 * velocity until it is off screen and then deactivates. A tap, an area swipe, or a swipe across
 * both gate lines deflects it by starting a new 0.3 second leg aimed above or below the band.
 */
using System;

[System.Serializable]
public class Shuriken : CombatObject
{
	/// <summary>
	/// Min1 to Max1 and Min2 to Max2 are the left and right gate segments a swipe must cross; their
	/// positions are projected to screen space on every OnSwipe call, so the gates are tested where
	/// they are at that moment.
	/// </summary>
	public UnityEngine.Transform Min1;
	public UnityEngine.Transform Max1;
	public UnityEngine.Transform Min2;
	public UnityEngine.Transform Max2;
	public UnityEngine.Transform m_Shuriken;
	/// <summary>
	/// Only x and y are kept, and deflections rewrite y only, so the original x stays; it becomes a
	/// Vector3 with z of zero when interpolated.
	/// </summary>
	private UnityEngine.Vector2 Target;
	private UnityEngine.Vector3 StartPosition;
	[System.NonSerialized]
	public static UnityEngine.Collider EndRegion;
	[System.NonSerialized]
	public static UnityEngine.Collider StartRegion;
	/// <summary>
	/// Upper bound of how far past the end band's edge a deflected shuriken is aimed; the lower
	/// bound is a quarter of it.
	/// </summary>
	public float PerfectDeflectMaxDistance;
	/// <summary>
	/// Seconds for the current leg of the flight; each deflection replaces it with 0.3.
	/// </summary>
	public float MovementDuration;
	/// <summary>
	/// Real time (realtimeSinceStartup) at which the current leg began; Update measures progress
	/// from it.
	/// </summary>
	private float ShurikenBirthTime;
	public float HitStrenghtMultiplier = 1.0f;
	/// <summary>
	/// Set once the player deflects this shuriken; it blocks further tap and swipe deflections and
	/// is what WasCompleted reports.
	/// </summary>
	private bool WasHit;
	private UnityEngine.Vector3 SpeedAfterCompletion;
	/// <summary>
	/// Set when the current leg's time has run out; after that Update only drifts or releases the
	/// shuriken.
	/// </summary>
	private bool TaskCompleted;

	[System.NonSerialized]
	public static float ShurikenRange = 40.0f;
	[System.NonSerialized]
	public static float RotationSpeed = 1080.0f;
	[System.NonSerialized]
	public static Ninja m_Ninja;
	
	public override void Awake()
	{
		this.transform.position = StartRegion.transform.position;
		// Random offset within plus or minus half the start region's height; multiplying two
		// random values makes offsets near the centre more likely than near the edges. Example:
		// half height 2 with draws 0.5 and 1.2 gives +0.6.
		float randY = this.transform.position.y + UnityEngine.Random.Range(-1.0f, 1.0f) * UnityEngine.Random.Range(0.0f, StartRegion.bounds.size.y / 2.0f);
		this.transform.position = new UnityEngine.Vector3(
			this.transform.position.x,
			randY,
			this.transform.position.z);
		this.Target = EndRegion.transform.position;		
		this.Target.y = this.Target.y + UnityEngine.Random.Range(-1.0f, 1.0f) * UnityEngine.Random.Range(0.0f, EndRegion.bounds.size.y / 2.0f);
		// Set before base.Awake so the attack type is already in place when it runs.
		this.TypeOfAttack = ChallengeManager.AttackType.Shuriken;
			
		base.Awake();
			
	}
	
	public override void Start()
	{
	}
		
	
	public override void Update()
	{
		base.Update();
		// base.Update still runs while paused; only the spin and the movement stop.
		if( Game.Instance.IsPaused() )
		{
			return;
		}
		
		UnityEngine.Quaternion ShurikenRotation = this.m_Shuriken.rotation;
		UnityEngine.Vector3 ShurikenAngles = ShurikenRotation.eulerAngles;
		ShurikenAngles.z = this.m_Shuriken.rotation.eulerAngles.z + RotationSpeed * UnityEngine.Time.deltaTime;
		ShurikenRotation.eulerAngles = ShurikenAngles;
		this.m_Shuriken.rotation = ShurikenRotation;
		
		if (this.TaskCompleted) {
			// base.Deactivate is called directly because this class's own Deactivate override
			// deflects instead of releasing.
			if (!this.m_Shuriken.renderer.isVisible) {
				base.Deactivate(); // counted as destroyed when it was deflected
				Game.Instance.VerifyIfPlayerWonFight();
			} else {
				this.transform.position = 
					this.transform.position + (this.SpeedAfterCompletion * UnityEngine.Time.deltaTime);
					
			}
		} else if (UnityEngine.Time.realtimeSinceStartup - this.ShurikenBirthTime >= this.MovementDuration) {
			// The leg has used its full duration; setting TaskCompleted first makes this branch
			// run only once per leg.
			this.TaskCompleted = true;
			// Inside the end band, where the absolute y is under half the region's height, the
			// shuriken hits the player and is hidden and disabled; outside it, as after a
			// deflection, it flies on.
			if (UnityEngine.Mathf.Abs(this.transform.position.y) < EndRegion.bounds.size.y / 2) {
				this.enabled = this.m_Shuriken.renderer.enabled = false;
				Game.Instance.PlayerHitByShuriken();
			} else {
				// Keeps the leg's average velocity so the drift continues along the same path:
				// start (0,0), target (0,3) and duration 0.3 give 10 units per second upward.
				this.SpeedAfterCompletion = (this.Target - (UnityEngine.Vector2)this.StartPosition) / this.MovementDuration;
				this.transform.position = 
					this.transform.position + (this.SpeedAfterCompletion * UnityEngine.Time.deltaTime);
			}
		} else {
			// Lerp clamps its fraction to 0..1, so the shuriken is half way once half of
			// MovementDuration of real time has passed.
			this.transform.position = UnityEngine.Vector3.Lerp(this.StartPosition, this.Target, (UnityEngine.Time.realtimeSinceStartup - this.ShurikenBirthTime) / this.MovementDuration);
			// Adds this shuriken to the shared round total once, on the first frame it is seen
			// during flight.
			if (!this.WasVisible && this.m_Shuriken.renderer.isVisible) {
				ShurikensSeenInRound++;
				this.WasVisible = true;
			}
		}
	}
	
	public override void CompletePerfectly( bool bCanBackFire )
	{
		this.DeflectPerfectly();
	}
	
	/// <summary>
	/// Deactivation is turned into a perfect deflection, which also reports the attack destroyed.
	/// </summary>
	public override void Deactivate()
	{
		this.DeflectPerfectly();
	}
	
	public virtual void DeflectPerfectly()
	{
		// Reports the destruction first, then starts a new 0.3 second leg from the current
		// position.
		ChallengeManager.Instance.AttackWasDestroyed(TypeOfAttack, 
			HitsNeeded, 
			Disapearing, 
			LoopDisapearing);
		// Aims up or down at random, at half the end band's height plus a quarter to all of
		// PerfectDeflectMaxDistance: height 4 and maximum 2 give a y of 2.5 to 4 either way,
		// outside the band that the hit test in Update checks.
		this.Target.y = (UnityEngine.Random.value >= 0.5f ? 1 : -1) * (EndRegion.bounds.size.y / 2.0f + UnityEngine.Random.Range(this.PerfectDeflectMaxDistance * 0.25f, this.PerfectDeflectMaxDistance));
		this.StartPosition = this.transform.position;
		this.MovementDuration = 0.3f;
		// Restarting the clock makes Update interpolate the new leg from zero.
		this.ShurikenBirthTime = UnityEngine.Time.realtimeSinceStartup;
	}
	
	public virtual void DeflectPerfectlyToward( bool bUp )
	{
		ChallengeManager.Instance.AttackWasDestroyed(TypeOfAttack, 
			HitsNeeded, 
			Disapearing, 
			LoopDisapearing);
		
		// Same target rule as DeflectPerfectly, but the sign comes from bUp instead of a coin
		// flip.
		this.Target.y = (bUp == false ? -1 : 1) * (EndRegion.bounds.size.y/2.0f +
			UnityEngine.Random.Range(this.PerfectDeflectMaxDistance * 0.25f, this.PerfectDeflectMaxDistance));

		this.StartPosition = this.transform.position;
		this.MovementDuration = 0.3f;
		this.ShurikenBirthTime = UnityEngine.Time.realtimeSinceStartup;
	}
	
	public override void ComeAlive()
	{
		// The clock and start point are taken when the shuriken comes alive, not when it wakes.
		this.ShurikenBirthTime = UnityEngine.Time.realtimeSinceStartup;
		this.StartPosition = this.transform.position;
		base.ComeAlive();
	}
	
	private float ShurikenAgeBeforePause;
	public override void Pause()
	{
		// Flight uses unscaled real time, so the age is saved here and the birth time is rebased
		// in UnPause; paused at age 0.2 and resumed at time 10, the birth time becomes 9.8.
		ShurikenAgeBeforePause = UnityEngine.Time.realtimeSinceStartup - ShurikenBirthTime;
		base.Pause();
	}
	
	public override void UnPause()
	{
		ShurikenBirthTime = UnityEngine.Time.realtimeSinceStartup - ShurikenAgeBeforePause;
		base.UnPause();
	}
	
	public override float GetTapDistance(UnityEngine.Vector2 ClickPosition)
	{
		// World distance between the tap and the shuriken's centre.
		return GetDist(Camera2D.ScreenToWorldPoint(ClickPosition), this.transform.position);
	}
	
	public override bool OnTapTest(UnityEngine.Vector2 ClickPosition)
	{
		// Taps count only while the area swipe power is on.
		return (GlyphManager.Instance.AreaSwipe &&
		   IsInAreaRange(
			Camera2D.ScreenToWorldPoint(ClickPosition),
			GlyphManager.Instance.AreaSwipeTapRange));
	}
	
	public override float OnTap(UnityEngine.Vector2 ClickPosition)
	{
		// Tests the current input position rather than ClickPosition; every path returns
		// DEFAULT_RETURN_VALUE, so a hit shows only through the deflection itself.
		if (!WasHit && GlyphManager.Instance.AreaSwipe)
		{ 
			UnityEngine.Vector2 inputPos = Game.GetInputPosition();
			if (IsInAreaRange( Camera2D.ScreenToWorldPoint(inputPos), GlyphManager.Instance.AreaSwipeTapRange))
			{
				WasHit = true;
				PlayHitSFX();
				DeflectPerfectly();
				return DEFAULT_RETURN_VALUE;
			}
		}
		
		
		return DEFAULT_RETURN_VALUE;
	}
	
	public override bool IsInSegmentRange(UnityEngine.Vector3 vStart, UnityEngine.Vector3 vEnd, float fRange)
	{	
		// Distance from the shuriken's centre to the swipe segment in world x and y; the helper
		// returns a squared distance, hence the square root.
		float dist = (float)Math.Sqrt(PointSegmentDistanceSquared(this.transform.position.x,
		                                                          this.transform.position.y,
		                                                          vStart.x,
		                                                          vStart.y,
		                                                          vEnd.x,
		                                                          vEnd.y,
		                                                          m_TestT,
		                                                          m_TestQX,
		                                                          m_TestQY));
		return dist <= fRange;
	}
	
	public override float OnSwipe(UnityEngine.Vector2 PreviousMousePosition)
	{
		// Once deflected, further swipes are ignored.
		if (!WasHit)
		{
			bool validIntersection = false;
			
			UnityEngine.Vector2 inputPos = Game.GetInputPosition();
			// With area swipe on, any swipe step passing within AreaSwipeTapRange deflects at once
			// and skips the gate test.
			if (GlyphManager.Instance.AreaSwipe)
			{
				UnityEngine.Vector3 vLast = Camera2D.ScreenToWorldPoint(
						PreviousMousePosition);
				UnityEngine.Vector3 vNow = Camera2D.ScreenToWorldPoint(inputPos);
				
				if (IsInSegmentRange(vLast, vNow, GlyphManager.Instance.AreaSwipeTapRange))
				{
					WasHit = true;
					PlayHitSFX();
					DeflectPerfectly();
					return DEFAULT_RETURN_VALUE;
				}
			}
			
			m_Min1Screen = Camera2D.WorldToScreenPoint(Min1.position);
			m_Max1Screen = Camera2D.WorldToScreenPoint(Max1.position);			
			m_Min2Screen = Camera2D.WorldToScreenPoint(Min2.position);
			m_Max2Screen = Camera2D.WorldToScreenPoint(Max2.position);			
	
			
			// If the two input points lie on different sides of the gate's line, this swipe step
			// crossed it; the crossing point must also fall within the gate segment, or both flags
			// reset and the cut starts over.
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
						// Flags persist between OnSwipe calls, so the two gates may be crossed on
						// different frames and in either order.
						this.m_bCrossedLeftGate = true;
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
			
					
			// Same crossing test for the right gate, with the side flipped.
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
						this.m_bCrossedRightGate = true;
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
			
			// Both gates crossed: the flags reset and the shuriken is deflected toward the swipe's
			// vertical direction.
			if (this.m_bCrossedLeftGate && this.m_bCrossedRightGate) {
										
				m_bCrossedRightGate = m_bCrossedLeftGate = false;
				
				// Kill that shuriken!
				StartPosition = this.transform.position;
				MovementDuration -= (UnityEngine.Time.realtimeSinceStartup - ShurikenBirthTime);
				ShurikenBirthTime = UnityEngine.Time.realtimeSinceStartup;
				
				WasHit = WasFullyHit = true;
				
				PlayHitSFX();

				// do the deflect toward the direction of the swipe
				DeflectPerfectlyToward(inputPos.y > PreviousMousePosition.y);
				
				// Combo processing runs after WasFullyHit has been set.
				Game.Instance.ProcessCombo(this);
				// Starts the ninja's standing attack only if one is not already playing.
				if (!m_Ninja.InStandingAttack)
				{
					m_Ninja.StartStandingAttack(); // slashes front	
				}
			}
		}
		return DEFAULT_RETURN_VALUE;
	}
	
	public override void SpawnSparks()
	{
		// Sparks always report the full completion score.
		Score = MAX_COMPLETION_SCORE;
		int SparkCount = GetSparkCount();
		for( int iPos = 0; iPos < SparkCount; iPos++ )
		{
			// Each spark is placed at the shuriken's x and y with a fresh z, then reset and shown.
			SparkList[CurrentSpark].transform.position = new UnityEngine.Vector3(
				this.transform.position.x, 
				this.transform.position.y, 
				CurrentSparkZ);
			SparkList[CurrentSpark].Reset();
			SparkList[CurrentSpark].gameObject.SetActive(true);			
			IncrementCurrentSparkZ();
			IncrementCurrentSpark();
		}
	}
	
	public override void SpawnCompletionDisplay()
	{
	}
	
	public override bool IsInAreaRange(UnityEngine.Vector2 ClickPosition, float Range)
	{
		return IsInRange(ClickPosition, transform.position, Range);
	}
	
	public override bool WasCompleted()
	{
		return WasHit;
	}
	
	/// <summary>
	/// Empty, so base.OnDisable does not run for shurikens.
	/// </summary>
	public override void OnDisable()
	{
	}	
	
	public override UnityEngine.Renderer GetRenderer()
	{
		// The spinning child's renderer is also the one Update checks for visibility.
		return m_Shuriken.renderer;
	}

	
	[UnityEngine.HideInInspector] 
	public bool WasVisible;
	[System.NonSerialized]
	public static int ShurikensSeenInRound;
	
	public override void GetHit()
	{
	}

    public override bool SupportsFading()
    {
        return false;
    }


	
	/// <summary>
	/// Gate progress for the current swipe; cleared when a cut completes or when a crossing misses
	/// its gate.
	/// </summary>
	private bool m_bCrossedLeftGate;
	private bool m_bCrossedRightGate;
	
	/// <summary>
	/// Screen positions of the gate ends, refreshed on every OnSwipe call.
	/// </summary>
	private UnityEngine.Vector2 m_Min1Screen;
	private UnityEngine.Vector2 m_Max1Screen;
	private UnityEngine.Vector2 m_Min2Screen;
	private UnityEngine.Vector2 m_Max2Screen;	
}

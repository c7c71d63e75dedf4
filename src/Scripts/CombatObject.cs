/*
 * Base behaviour for targets the player taps or swipes. It plays appear and hit sounds and fades
 * its renderer out and in on timers counted from BirthTime in real time. On Deactivate it reports
 * completion, shows a rating and disables itself. Static fields hold a shared Spark pool, manager
 * references and scratch OutFloat holders that every instance's geometry helpers write into. The
 * hit tests (OnTap, OnSwipe, IsInRange and the like) return neutral values here and are virtual
 * for derived targets. InitSparkPool needs SparkPrefab, Camera2D, UI_ShardPosition and
 * m_ScoreManager set first, and Update does nothing until ComeAlive sets Alive.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CombatObject : MonoBehaviour
{
	public AudioClip[] HitSFX;
	public AudioClip[] AppearSFX;
	
	/// <summary>
	/// Template copied SPARK_COUNT times by InitSparkPool, so it must be assigned before that call.
	/// </summary>
	[System.NonSerialized]
	public static Spark SparkPrefab;
	// Position to move shards to.
	[System.NonSerialized]
	public static Transform UI_ShardPosition;
	/// <summary>
	/// Copied into Spark's own static field by InitSparkPool, so it must be set before the pool is
	/// built.
	/// </summary>
	[System.NonSerialized]
	public static ScoreManager m_ScoreManager;
	
	[System.NonSerialized]
	public static int CompletionDisplayCount = 9;
	
	[System.NonSerialized]
	public static int CurrentCompletionDisplay = 0;
	
	/// <summary>
	/// Filled by InitSparkPool; CurrentSpark indexes into it and wraps at SPARK_COUNT.
	/// </summary>
	[System.NonSerialized]
	public static List<Spark> SparkList = new List<Spark>();
	
	[System.NonSerialized]
	public static int MIN_SPARK_Z = 100;
	
	[System.NonSerialized]
	public static int SPARK_COUNT = 100;
	
	/// <summary>
	/// Computed once when the class initialises, so assigning MIN_SPARK_Z or SPARK_COUNT later
	/// leaves it unchanged; with the defaults the Z cycle covers 100 through 200, 101 values.
	/// </summary>
	[System.NonSerialized]
	public static int MAX_SPARK_Z = MIN_SPARK_Z+SPARK_COUNT;
	
	[System.NonSerialized]
	public static int CurrentSparkZ = MIN_SPARK_Z;
	
	[System.NonSerialized]
	public static int CurrentSpark = 0;
	
	protected ChallengeManager.AttackType TypeOfAttack;
	
	protected int HitCount;
	
	/// <summary>
	/// Defaults to 1, which makes the per-hit term of GetSpeedBonusTime zero.
	/// </summary>
	protected int HitsNeeded = 1;
	
	public bool WasFullyHit = false;
	
	/// <summary>
	/// Lower is better: the rating and the spark count both use 1-Score, and CompletePerfectly
	/// forces it to 0.
	/// </summary>
	protected float Score;
	
	public float HalfMaxCompletionScore;
	
	/// <summary>
	/// Routes to the two-argument overload with bChangeVisual true, so an override of that overload
	/// handles both calls.
	/// </summary>
	public virtual void SetHitsNeeded (int pHitsNeeded) 
	{
		SetHitsNeeded(pHitsNeeded, true);
	}
	
	/// <summary>
	/// The base only stores the count; bChangeVisual is not read here.
	/// </summary>
	public virtual void SetHitsNeeded (int pHitsNeeded, bool bChangeVisual) 
	{
		HitsNeeded = pHitsNeeded;
	}
	
	/// <summary>
	/// Scratch holders that SegmentSegmentDistanceSquared reuses for outputs it does not return;
	/// every instance shares them.
	/// </summary>
	[System.NonSerialized]
	public static OutFloat m_StaticT = new OutFloat();

	[System.NonSerialized]
	public static OutFloat m_StaticQX = new OutFloat();

	[System.NonSerialized]
	public static OutFloat m_StaticQY = new OutFloat();

	[System.NonSerialized]
	public static OutFloat m_TestT = new OutFloat();

	[System.NonSerialized]
	public static OutFloat m_TestQX = new OutFloat();

	[System.NonSerialized]
	public static OutFloat m_TestQY = new OutFloat();
	
	[System.NonSerialized]
	public static Camera Camera2D;

	[System.NonSerialized]
	protected static float MAX_COMPLETION_SCORE;

	
	/// <summary>
	/// Squared length under which a segment counts as a single point; its square root, 0.0001, is
	/// the matching linear tolerance.
	/// </summary>
	[System.NonSerialized] public static float EPSILON_MIN_VERTEX_DISTANCE_SQUARED = 0.00000001f;
	
	[System.NonSerialized] public static float EPSILON_TINY = 0.0000001f;
	
	/// <summary>
	/// Tolerance for treating the segment-segment denominator as zero.
	/// </summary>
	[System.NonSerialized] public static float EPSILON_GENERAL = 0.000119209290f;
	
	/// <summary>
	/// Length of each fade in seconds of real time: with Energie 2, alpha is 0.5 one second into a
	/// fade.
	/// </summary>
	public float Energie = 0;
	// Flashing
	public bool HasToDisapear = false;
	/// <summary>
	/// After a fade-in ends, Update sets this and HasToDisapear true together, so a fade-out and
	/// then another fade-in follow in a loop.
	/// </summary>
	public bool Reapearing = false;
	
	/// <summary>
	/// Start of the current phase (hold, fade-out or fade-in); every phase change resets it, and
	/// Pause/UnPause shift it to skip paused time.
	/// </summary>
	private float BirthTime;
	
	/// <summary>
	/// Update clears these holds once elapsed time divided by the hold duration reaches 1.
	/// </summary>
	[HideInInspector]
	public bool InWaitTimeBeforeReapearing = false;
	[HideInInspector]
	public bool InWaitTimeBeforeDisapearing = false;
	public bool WaitBeforeDisapearing = false;
	public bool WaitBeforeReapearing = false;
	public float InvisibilityDuration;
	public float VisibilityDuration;
	/// <summary>
	/// Forces a single visible hold even when WaitBeforeDisapearing is off; cleared when that hold
	/// ends.
	/// </summary>
	[HideInInspector]
	public bool WaitOnlyOnceBeforeDisapearing = false;
	
	
	/// <summary>
	/// Captured from HasToDisapear in Awake, before Update can clear it, and read by ResetFlashing.
	/// </summary>
	[HideInInspector]
	public bool Disappeared = false;
	
	public bool Alive = false;
	
	[HideInInspector]
	public bool Disapearing = false;
	
	[HideInInspector]
	public bool LoopDisapearing = false;
		
	[HideInInspector]
	public bool Dead = false;
	
	public float m_fSpeedBonusTimeBase = 0f;
	public float m_fSpeedBonusTimePerHits = 0f;
		
	public bool m_bAllowStandingAttack = true;
	
	protected Vector2 m_vStoredIntersection;
	
			
	/// <summary>
	/// Each frame advances at most one flashing phase, in priority order: a pending hold, else a
	/// fade-out, else a fade-in. The hit flash is applied last so it overrides the fade alpha.
	/// </summary>
	public virtual void Update ()
	{
		if (Game.Instance.IsPaused())
			return;
		
		if (Alive)
		{
			if( InWaitTimeBeforeReapearing || InWaitTimeBeforeDisapearing || WaitOnlyOnceBeforeDisapearing)
			{
				if ( InWaitTimeBeforeDisapearing || WaitOnlyOnceBeforeDisapearing)
				{
					// When the hold ends, BirthTime is reset so the fade-out that runs next frame
					// starts at alpha 1.
					InWaitTimeBeforeDisapearing = ((Time.realtimeSinceStartup-BirthTime)/VisibilityDuration < 1);
					if (InWaitTimeBeforeDisapearing==false)
					{
						WaitOnlyOnceBeforeDisapearing=false;
						BirthTime = Time.realtimeSinceStartup;
					}
										
				}
				else
				{
					InWaitTimeBeforeReapearing = ( (Time.realtimeSinceStartup-BirthTime)/InvisibilityDuration < 1);
					if (InWaitTimeBeforeReapearing==false)
					{
						BirthTime = Time.realtimeSinceStartup;
					}
					
				}
				
			}
			else if (HasToDisapear)
			{
				// Lerp clamps its factor, so alpha becomes exactly 0 once elapsed time reaches
				// Energie; that exact 0 is what ends this fade.
				m_fAlpha = Mathf.Lerp(1,0,(Time.realtimeSinceStartup-BirthTime)/Energie);
				float enCours = m_fAlpha;
				
				// Only the alpha channel is replaced; the material's RGB is kept.
				var couleurObjet = GetRenderer().material.color;
				GetRenderer().material.color = new Color(couleurObjet.r ,couleurObjet.g,couleurObjet.b, enCours);
				
				HasToDisapear = (m_fAlpha != 0);
				if (HasToDisapear==false)
				{
					// Finishing a fade ends any forced reappearance begun by ResetFlashing and
					// clears the manager's count of kills made during it.
					InForcedReapear = false;
					ChallengeManager.Instance.ResetCO_KilledInForcedReapearCount();
					
					BirthTime = Time.realtimeSinceStartup;
					// Without WaitBeforeReapearing there is no invisible hold and the fade-in
					// starts on the next frame.
					InWaitTimeBeforeReapearing = WaitBeforeReapearing;
				}
				
			}
			else if (Reapearing)
			{
				m_fAlpha = Mathf.Lerp(0,1,(Time.realtimeSinceStartup-BirthTime)/Energie);
				float enCours = m_fAlpha;
				
				var couleurObjet = GetRenderer().material.color;
				GetRenderer().material.color = new Color(couleurObjet.r ,couleurObjet.g,couleurObjet.b, enCours);
				
				Reapearing = (m_fAlpha != 1);
				if (Reapearing==false)
				{
					InForcedReapear = false;
					ChallengeManager.Instance.ResetCO_KilledInForcedReapearCount();
					
					BirthTime = Time.realtimeSinceStartup;
					InWaitTimeBeforeDisapearing = WaitBeforeDisapearing;
					
					// HasToDisapear restarts the loop with a fade-out, after an optional visible
					// hold; Reapearing stays true so a fade-in follows it.
					Reapearing=HasToDisapear=true;
				}
			}
			
			// The flash falls by 5 per second, so a flash of 1 from GetHit lasts 0.2 s, blending
			// alpha from 1 back to the fade alpha.
			if (m_fHitFlashValue > 0)
			{
				m_fHitFlashValue = Mathf.Max(m_fHitFlashValue - (5*Time.deltaTime), 0);
				float enCours = Mathf.Lerp(m_fAlpha,1,m_fHitFlashValue);
				
				var couleurObjet = GetRenderer().material.color;
				GetRenderer().material.color = new Color(couleurObjet.r ,couleurObjet.g,couleurObjet.b,enCours);
			}
		}
	}
	
	/// <summary>
	/// Starts the phase clock, beginning with a visible hold if WaitBeforeDisapearing is set.
	/// </summary>
	public virtual void ComeAlive()
	{
		Alive = true;
		
		BirthTime = Time.realtimeSinceStartup;
		
		InWaitTimeBeforeDisapearing = WaitBeforeDisapearing;	
	}
	
	/// <summary>
	/// True from ResetFlashing until the next fade finishes; OnDisable uses it to count kills made
	/// in that window.
	/// </summary>
	private bool InForcedReapear;
	
	/// <summary>
	/// Snaps m_fAlpha to 1 and cancels all holds; the renderer picks up the change when Update next
	/// writes alpha. If the loop is running it restarts from a fade-out; otherwise HasToDisapear is
	/// restored from Disappeared with a fresh BirthTime.
	/// </summary>
	public virtual void ResetFlashing()
	{
		m_fAlpha = 1;
		InForcedReapear = true;
		
		WaitOnlyOnceBeforeDisapearing = InWaitTimeBeforeReapearing = InWaitTimeBeforeDisapearing = false;
		if( Reapearing==true)
		{
			BirthTime = Time.realtimeSinceStartup;				
			InWaitTimeBeforeDisapearing = WaitBeforeDisapearing;
			
			Reapearing=HasToDisapear=true;
		}
		else
		{
			/* Au cas ou a disapparu a ce moment la */
			HasToDisapear = Disappeared;
			
			BirthTime = Time.realtimeSinceStartup;
		}
	}
	
	public virtual void SetBirthTime(float pBirthTime)
	{
		BirthTime=pBirthTime;
	}
	
	/// <summary>
	/// Also clears the configured waits, so later ComeAlive or ResetFlashing calls start no holds.
	/// </summary>
	public virtual void StopAllFlashing()
	{
		WaitOnlyOnceBeforeDisapearing =Reapearing = HasToDisapear = InWaitTimeBeforeReapearing = InWaitTimeBeforeDisapearing = WaitBeforeDisapearing=WaitBeforeReapearing =false;
		m_fAlpha = 1;
	}
	
	private float AgeBeforePause;
	
	/// <summary>
	/// Stores how far into its phase the target is; e.g. age 1.5 s resumed at time 30 gives
	/// BirthTime 28.5, so the paused span is skipped.
	/// </summary>
	public virtual void Pause()
	{
		AgeBeforePause = Time.realtimeSinceStartup - BirthTime;
	}
	
	public virtual void UnPause()
	{
		BirthTime = Time.realtimeSinceStartup - AgeBeforePause;
	}
	
	/// <summary>
	/// Creates SPARK_COUNT inactive sparks at the 2D camera's position, each turned about Z by a
	/// random whole degree from 0 to 89, parented to the Game object and moved 1 unit toward
	/// negative Z. A second call appends another full set, but CurrentSpark cycles only indices
	/// below SPARK_COUNT.
	/// </summary>
	public static void InitSparkPool ()
	{
		Spark.UI_ShardPosition = UI_ShardPosition;
		Spark.m_ScoreManager = m_ScoreManager;
		for (int i = 0; i < SPARK_COUNT; ++i)
		{
			SparkList.Add ((Spark) Instantiate(SparkPrefab, Camera2D.transform.position, Quaternion.Euler(0,0,Random.Range(0,90))));
			SparkList[SparkList.Count-1].transform.parent = Game.Instance.transform;
			SparkList[SparkList.Count-1].transform.position = new Vector3(
					SparkList[SparkList.Count-1].transform.position.x,
					SparkList[SparkList.Count-1].transform.position.y,
					SparkList[SparkList.Count-1].transform.position.z-1);
			
			SparkList[SparkList.Count-1].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// From MAX_SPARK_Z, e.g. 200, it steps to 201 and is reset to MIN_SPARK_Z.
	/// </summary>
	public static void IncrementCurrentSparkZ ()
	{
		CurrentSparkZ++;
		
		if (CurrentSparkZ > MAX_SPARK_Z)
			CurrentSparkZ = MIN_SPARK_Z;
	}
	/// <summary>
	/// Round-robin index into SparkList: with 100 sparks, 99 wraps to 0.
	/// </summary>
	public static void IncrementCurrentSpark ()
	{
		CurrentSpark++;
		
		if(CurrentSpark >= SPARK_COUNT)
			CurrentSpark = 0;
	}
	
	
	public virtual void Awake() {
		Disappeared = HasToDisapear;
		
		PlayAppearSFX();
	}
	
	/// <summary>
	/// The integer Random.Range excludes its upper bound, so every clip index is reachable and none
	/// past the end; playback goes through this object's AudioSource.
	/// </summary>
	public virtual void PlayAppearSFX() {
		audio.clip = AppearSFX[Random.Range(0, AppearSFX.Length)];
		audio.volume = Game.Instance.SFXVolume;
		audio.Play();
	}
	
	public virtual void PlayHitSFX() {
		audio.clip = HitSFX[Random.Range(0, HitSFX.Length)];
		audio.volume = Game.Instance.SFXVolume;
		audio.Play();
	}
	
	private float m_fHitFlashValue;
	
	/// <summary>
	/// Reports the destruction, forces the best rating by zeroing Score, then runs the normal
	/// Deactivate path; bCanBackFire is not read here.
	/// </summary>
	public virtual void CompletePerfectly (bool bCanBackFire)
	{
		ChallengeManager.Instance.AttackWasDestroyed(TypeOfAttack, HitsNeeded, Disapearing, LoopDisapearing);
		Score = 0;
		Deactivate();
	}
	
	private float m_fAlpha = 1;
	
	/// <summary>
	/// The rating and spark steps read Score, so it must be final before this runs.
	/// </summary>
	public virtual void Deactivate ()
	{
		Game.Instance.AddCompletionTimeBonus();
		
		GetHit();

		SpawnCompletionDisplay();
		SpawnSparks();
		Dead = true;

		// Disabling the component stops Update, makes WasCompleted return true and raises
		// OnDisable.
		enabled = GetRenderer().enabled = false;		
	}
	
	/// <summary>
	/// Update decays this flash, and only while Alive.
	/// </summary>
	public virtual void GetHit ()
	{
		 m_fHitFlashValue = 1;
		PlayHitSFX();

	}
	
	public virtual void OnMouseDown () { }

	public virtual float GetTapDistance (Vector2 ClickPosition) { return 0; }

	public virtual bool OnTapTest (Vector2 V) { return false; }

	[System.NonSerialized]
	public static float DEFAULT_RETURN_VALUE = 9001;

	public virtual float OnTap (Vector2 V) { return DEFAULT_RETURN_VALUE; }

	public virtual float OnSwipe (Vector2 V) { return DEFAULT_RETURN_VALUE; }

	public virtual void Start () { }

	protected virtual void SetCorrectAnim (int pHitsNeeded) { }

	public virtual bool IsInSegmentRange (Vector3 vStart, Vector3 vEnd, float fRange) { return false; }

	public virtual float GetAreaDist (Vector2 ClickPosition) { return DEFAULT_RETURN_VALUE; }

	public virtual bool IsInRange (Vector2 ScreenClickPosition) { return false; }

	/// <summary>
	/// Ranges from 1 spark at Score 1 to 5 at Score 0; Score 0.5 gives 1+2 = 3.
	/// </summary>
	public virtual int GetSparkCount ()
	{
		return Mathf.RoundToInt(1+(1-Score)*4);
	}

	public virtual void SpawnSparks () { }
	
	/// <summary>
	/// Maps Score linearly onto CompletionTypes with the best at the end: with five types, Score 0
	/// gives index 4 and Score 0.6 gives RoundToInt(1.6) = 2. Score must stay within 0..1 for a
	/// valid index; index 4 calls OnPerfect whatever the array length.
	/// </summary>
	public virtual void SpawnCompletionDisplay ()
	{
		int CompletionType = Mathf.RoundToInt((1-Score)*(CompletionDisplayManager.CompletionTypes.Length-1));
		CompletionDisplayManager.Instance.StartDisplay(CompletionDisplayManager.CompletionTypes[CompletionType]);
		if (CompletionType == 4)
			ChallengeManager.Instance.OnPerfect();
	}

	public static float GetDist (Vector2 ClickPosition, Vector2 TargetPosition)
	{
		return Mathf.Sqrt(Mathf.Pow(Mathf.Abs(ClickPosition.x-TargetPosition.x),2)+Mathf.Pow(Mathf.Abs(ClickPosition.y-TargetPosition.y),2));
	}

	/// <summary>
	/// Range is multiplied by Game.Instance.m_fPixelScale first, and a distance equal to the scaled
	/// range counts as in range.
	/// </summary>
	public static bool IsInRange (Vector2 ClickPosition, Vector2 TargetPosition, float Range)
	{
		float dist = GetDist(ClickPosition, TargetPosition);

		return dist <= Range*Game.Instance.m_fPixelScale;
	}

	/// <summary>
	/// Sign of the cross product of b-a and c-a: e.g. a(0,0), b(1,0), c(0,1) gives 1 &gt; 0, so
	/// true; collinear points give false.
	/// </summary>
	public static bool IsLeft(Vector2 a, Vector2 b, Vector2 c)
	{
		return ((b.x - a.x)*(c.y - a.y) - (b.y - a.y)*(c.x - a.x)) > 0;
	}

	public static float sqr (float x)
	{
		return x * x;
	}

	public static float dist2 (Vector2 v, Vector2 w )
	{
		return sqr(v.x - w.x) + sqr(v.y - w.y);
	}
	
	/// <summary>
	/// Projects p onto the line as t, returns the nearer endpoint's distance when t is outside
	/// 0..1, and treats a zero-length segment as a point. E.g. p(1,1), v(0,0), w(2,0): t = 2/4 =
	/// 0.5, nearest (1,0), result 1.
	/// </summary>
	public static float distToSegmentSquared (Vector2 p, Vector2 v, Vector2 w)
	{
	  float l2 = dist2(v, w);
	  if (l2 == 0)
		return dist2(p, v);
	  float t = ((p.x - v.x) * (w.x - v.x) + (p.y - v.y) * (w.y - v.y)) / l2;
	  if (t < 0)
		return dist2(p, v);
	  if (t > 1)
		return dist2(p, w);
	  
	  return dist2(p, new Vector2(v.x  + t * (w.x - v.x), v.y + t * (w.y - v.y)));
	}

	public static float distToSegment(Vector2 p, Vector2 v, Vector2 w)
	{
		return Mathf.Sqrt(distToSegmentSquared(p, v, w));
	}
	
	/// <summary>
	/// Any disable, not only Deactivate, makes this return true.
	/// </summary>
	public virtual bool WasCompleted ()
	{
		return !enabled;
	}

	public virtual bool IsInAreaRange (Vector2 ClickPosition, float Range)
	{
		return false;
	}

	/// <summary>
	/// Unity calls this on disable or destroy, so it also runs after Deactivate.
	/// </summary>
	public virtual void OnDisable ()
	{
		if (WasFullyHit)
		{
			ChallengeManager.Instance.AttackWasDestroyed(TypeOfAttack, HitsNeeded, Disapearing, LoopDisapearing);
			if (InForcedReapear)
				ChallengeManager.Instance.IncrementCO_KilledInForcedReapearCount();
		}
	}

	/// <summary>
	/// E.g. base 2, per-hit 0.5 and HitsNeeded 3 give 2 + 2*0.5 = 3.
	/// </summary>
	public virtual float GetSpeedBonusTime()
	{
		return m_fSpeedBonusTimeBase + (HitsNeeded-1)*m_fSpeedBonusTimePerHits;
	}
	
	public virtual Renderer GetRenderer()
	{
		return renderer;
	}
	
	/// <summary>
	/// True when the point's projection falls within the segment, ends included: the dot product
	/// must lie between 0 and the squared length. Perpendicular distance is not checked.
	/// </summary>
	public virtual bool inRange(float start_x, float start_y, float end_x, float end_y, float point_x, float point_y){
		float start_to_end_x = end_x - start_x;
		float start_to_end_y = end_y - start_y;
		float start_to_p_x = point_x - start_x;
		float start_to_p_y = point_y - start_y;
		float dot = start_to_p_x * start_to_end_x + start_to_p_y * start_to_end_y;
		return ! (0 > dot)
		&& !(dot > start_to_end_x*start_to_end_x + start_to_end_y * start_to_end_y);
	}

	/// <summary>
	/// Parallel or collinear segments give an exact zero cross product and return false; both
	/// parameters must lie in 0..1, ends included.
	/// </summary>
	public virtual bool storeIntersection(Vector2 start1, Vector2 end1, Vector2 start2, Vector2 end2)
	{
		Vector2 p = start1;
		Vector2 r = end1 - start1;
		Vector2 q = start2;
		Vector2 s = end2 - start2;
		
		float r_cross_s = cross2d(r,s);

		float q_minus_p_cross_r = cross2d(q-p,r);
		
		if(r_cross_s == 0){ // line segments are parallel
			return false;
		}
		
		float t = q_minus_p_cross_r/r_cross_s;
		float u = cross2d(q-p,s) / r_cross_s;
		if(u < 0 || u > 1 || t < 0 || t > 1){
			return false;
		}
		m_vStoredIntersection = p + r * u;
		return true;

	}
	
	public virtual float cross2d(Vector2 v1, Vector2 v2)
	{
		return v1.x*v2.y - v1.y*v2.x;
	}

	/// <summary>
	/// Projects onto the infinite line through p1 and p2 without clamping; equal p1 and p2 divide
	/// by zero and give non-finite coordinates.
	/// </summary>
	public virtual Vector2 project(Vector2 p1, Vector2 p2, Vector3 p3)
	{
		Vector2 v0 = p2 - p1;
		return p1 + (v0 * Vector2.Dot(v0, (Vector2)p3-p1) / len2(v0));
	}

	public virtual float len2(Vector2 v) { return (v.x * v.x) + (v.y * v.y); }
	
	/// <summary>
	/// Inclusive: values exactly tolerance apart still count as equal.
	/// </summary>
	public virtual bool AreValuesEqual(float val1, float val2, float tolerance) {
			return ( (val1 < val2-tolerance) || (val1 > val2+tolerance) )  ? false : true;
	}

	
	/* returns squared distance between two points */
	public virtual float PointToPointDistanceSquared(float p1x, float p1y, float p2x, float p2y) {
		/* calculate differences between points */
		float dx = p2x-p1x;
		float dy = p2y-p1y;
		return (dx * dx) + (dy * dy);
	}

	/* returns squared distance between a point and a segment */
	public virtual float PointSegmentDistanceSquared(float px, float py, float p1x, float p1y, float p2x, float p2y, OutFloat t, OutFloat qx, OutFloat qy) {
		/* vector of segment */
		float vx = p2x-p1x;
		float vy = p2y-p1y;
		/* vector from 1st point of segment to point p */
		float wx = px-p1x;
		float wy = py-p1y;

		/* calculate squared length of segment */
		float c1 = (vx * vx) + (vy * vy);

		// Every path also writes t and the closest point into the OutFloat holders.
		float dist = 0;
		
		/* check if segment's length zero. if so, return distance between 1st or
		 * 2nd point and p(x, y) */
		if(AreValuesEqual(c1, 0, EPSILON_MIN_VERTEX_DISTANCE_SQUARED))
		{	/* it's actually 1 point (no segment) */
			qx.value = p1x;
			qy.value = p1y;
			t.value = 0.0f;
			dist = (wx * wx) + (wy * wy);
		}
		else
		{
			/* parameter of the projection of p onto the segment's line */
			t.value = ((wx * vx) + (wy * vy)) / c1;

			/* check if possible intersection is within segment's extent */
			if(t.value <= EPSILON_TINY){
				// Parameters within EPSILON_TINY of 0 or 1 snap to exactly that value; ones
				// farther outside keep their raw t, though the point is clamped to the endpoint.
				if(t.value >= -EPSILON_TINY)
					t.value = 0.0f;
				qx.value = p1x;
				qy.value = p1y;
			}else if(t.value >= 1.0f - EPSILON_TINY){
				if(t.value <= 1.0f + EPSILON_TINY)
					t.value = 1.0f;
				qx.value = p2x;
				qy.value = p2y;
			}else{

				/* get intersection point coordinates */
				float qxt = (1 - t.value) * p1x + t.value * (p2x);
				float qyt = (1 - t.value) * p1y + t.value * p2y;

				qx.value = qxt;
				qy.value = qyt;
			}

			/* return squared distance between this point and p(x, y) */
			float dx = px - qx.value;
			float dy = py - qy.value;
			dist = (dx * dx) + (dy * dy);
		}
		return dist;
	}

	/// <summary>
	/// Returns 0 with the crossing point in qx/qy when the segments meet; otherwise the smallest
	/// endpoint-to-segment distance with qx/qy set to the matching point. Segments shorter than the
	/// vertex epsilon are treated as points.
	/// </summary>
	public virtual float SegmentSegmentDistanceSquared(float p1x, float p1y, float p2x, float p2y, float p3x, float p3y, float p4x, float p4y, OutFloat qx, OutFloat qy)
	{
		float dist = 0;
		float d1 = PointToPointDistanceSquared(p1x, p1y, p2x, p2y);
		float d2 = PointToPointDistanceSquared(p3x, p3y, p4x, p4y);
		m_StaticT.value = 0;
		float result = 1e16F;
		
		if(d1 <= EPSILON_MIN_VERTEX_DISTANCE_SQUARED)
		{	
			qx.value = p1x;
			qy.value = p1y;
			if(d2 <= EPSILON_MIN_VERTEX_DISTANCE_SQUARED)
				result = PointToPointDistanceSquared(p1x, p1y, p3x, p3y);
			else
				result = PointSegmentDistanceSquared(p1x, p1y, p3x, p3y, p4x, p4y, m_StaticT, m_StaticQX, m_StaticQY);
		}
		else if (d2 <= EPSILON_MIN_VERTEX_DISTANCE_SQUARED)
		{
			result = PointSegmentDistanceSquared(p3x, p3y, p1x, p1y, p2x, p2y, m_StaticT, qx, qy);
		}
		else
		{
			/* calculate intersection between two segments */
			float r_denom = (p4y - p3y)*(p1x - p2x) - (p1y-p2y)*(p4x - p3x);

			/* if denominator is zero, it means two segments are
			 * parallel it's same as if they are collinear so just
			 * get minimal distance between vertices of given segments */
			if(!(AreValuesEqual(r_denom, 0, EPSILON_GENERAL))){
				// Parameter along the first segment at the crossing; tolr turns the 0.0001 linear
				// tolerance into parameter units, so a segment of length 10 accepts t from
				// -0.00001 to 1.00001.
				m_StaticT.value = 1-((p4y-p3y)*(p4x-p2x)-(p4y-p2y)*(p4x-p3x))/r_denom;
				float tolr = Mathf.Sqrt(EPSILON_MIN_VERTEX_DISTANCE_SQUARED/d1);
				if( ( -tolr <= m_StaticT.value ) && (m_StaticT.value <=  (1 + tolr)) ){
					/* if r_denominator is not zero, calculate
					 * parameter t for intersection between two
					 * segments */
					float t2= 1.0f - (((p4y - p2y)*(p1x - p2x) - (p1y-p2y)*(p4x-p2x))/r_denom);
					// The same check along the second segment; the crossing is accepted only when
					// both parameters pass.
					float tol2 = Mathf.Sqrt(EPSILON_MIN_VERTEX_DISTANCE_SQUARED/d2);
					if(((-tol2 <= t2) &&  (t2 <= (1 + tol2)))){

						/* if possible intersection is valid and doesn't
						 * lie in extend of segments, find out minimal 
						 * distance between interecting point and segment */
						 
						dist = 0.0f;
						/* calculate coordinates of intersection point */
						qx.value = (1-m_StaticT.value) * p1x + m_StaticT.value*p2x;
						qy.value = (1-m_StaticT.value) * p1y + m_StaticT.value*p2y;
						return dist;
					}
				}
			}
			
			/* if segments are parallel or possible intersection
			  point lies outside of segments calculate shortests
			  distance bteween vertices and segments */
			float dist2 = 0.0f;
			// Strict less-than keeps the earlier candidate on ties; qx/qy end up on segment one
			// for the p3/p4 cases and at p1 or p2 for the others.
			dist = PointSegmentDistanceSquared(p3x, p3y, p1x, p1y, p2x, p2y, m_StaticT, qx, qy);
			dist2 = PointSegmentDistanceSquared(p4x, p4y, p1x, p1y, p2x, p2y, m_StaticT, m_StaticQX, m_StaticQY);

			/* get minimum of this four distances */
			if(dist2 < dist){
				qx.value = m_StaticQX.value;
				qy.value = m_StaticQY.value;
				dist = dist2;
			}
			dist2 = PointSegmentDistanceSquared(p1x, p1y, p3x, p3y, p4x, p4y, m_StaticT, m_StaticQX, m_StaticQY);
			if(dist2 < dist){
				qx.value = p1x;
				qy.value = p1y;
				dist = dist2;
			}
			dist2 = PointSegmentDistanceSquared(p2x, p2y, p3x, p3y, p4x, p4y, m_StaticT, m_StaticQX, m_StaticQY);
			if(dist2 < dist){
				qx.value = p2x;
				qy.value = p2y;
				dist = dist2;
			}
			
			result = dist;
		}
		
	    return result;
	}

	public virtual bool SupportsFading()
	{
		return true;
	}
}

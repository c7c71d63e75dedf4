/*
 * A spark that flies to the UI spark counter and pays out score. Reset passes the spark's worth
 * and the current combo to the round score and rolls a random velocity, scale and timing. Update
 * then blends two paths: a free flight driven by velocity, drag and gravity, and a line from that
 * flight toward UI_ShardPosition. When the blend completes, the worth times the game's sparks
 * multiplier is added and the object is deactivated, so Reset must run before each reuse.
 */
using UnityEngine;

[System.Serializable]
public class Spark : MonoBehaviour {
	
	[System.NonSerialized]
	public static Transform UI_ShardPosition;
	
	[System.NonSerialized]
	public static ScoreManager m_ScoreManager;
	
	public int ComboAtSpawn = 0;
	
	/// <summary>
	/// x and y hold the free-flight position and z carries the scale, so one vector feeds both the
	/// position blend and the scale blend.
	/// </summary>
	private Vector3 VelocityMouvementPosition = Vector3.zero;
	private Vector3 ToFinalPointMouvementPosition = Vector3.zero;
	private Vector3 StartPosition = Vector3.zero;
	
	public float SparkScoreWorth = 0;
	
	public float MaxXVelocity = 10;
	public float MaxYVelocity = 10;
	public float MinScale = .25f;
	public float MaxScale = .75f;
	
	public float m_fFinalScaleRatio = 1;
	
	[System.NonSerialized]
	public static float DRAG = 0.3f;
	[System.NonSerialized]
	public static float Z_DRAG = 0.3f;
	
	private float MouvementDuration = 0;
	public float MinLerpMouvementStartTimeInMoveMent = .3f;
	public float MaxLerpMouvementStartTimeInMoveMent = .7f;
	public float MinMouvementDuration = .8f;
	public float MaxMouvementDuration = 1.2f;
	
	/// <summary>
	/// The blend starts this many seconds after birth and lasts for the rest of MouvementDuration.
	/// For example, a duration of 1.0 and a start of 0.4 give a 0.6 s blend.
	/// </summary>
	private float LerpMouvementStartTimeInMoveMent;
	private float LerpMouvementDuration;
	
	private float BirthTime = 0;
	
	private float CurrentXVelocity;
	private float CurrentYVelocity;
   
	public float gravity = 0.3f;

	
	public virtual void Reset()
	{
          // The combo is captured at spawn so the later payout uses the same combo count.
          ComboAtSpawn = m_ScoreManager.GetComboCount();
          m_ScoreManager.AddToRoundScore(SparkScoreWorth , ComboAtSpawn);
		
			CurrentXVelocity = Random.Range(-1 * MaxXVelocity, MaxXVelocity);
			// Upward speed can reach MaxYVelocity, but downward speed only half of it.
			CurrentYVelocity = Random.Range(-0.5f * MaxYVelocity , MaxYVelocity);
		
		
		float Scale = Random.Range(MinScale, MaxScale);
		transform.localScale = new Vector3(Scale, Scale, Scale);
		VelocityMouvementPosition = new Vector3(transform.position.x,transform.position.y , transform.localScale.x );
		
		MouvementDuration = Random.Range(MinMouvementDuration,MaxMouvementDuration);
		LerpMouvementStartTimeInMoveMent = Random.Range(MinLerpMouvementStartTimeInMoveMent,MaxLerpMouvementStartTimeInMoveMent);
		LerpMouvementDuration = MouvementDuration - LerpMouvementStartTimeInMoveMent;
		
		// Real time is used so that time scaling does not stretch the flight.
		BirthTime = Time.realtimeSinceStartup;
	}
	
	public virtual void Update()
	{
			// Pays out and hides the spark once the blend fraction reaches 1. The rest of Update
			// still runs this frame.
			if( ((Time.realtimeSinceStartup - (BirthTime + LerpMouvementStartTimeInMoveMent)) / LerpMouvementDuration )  >= 1 ){
                m_ScoreManager.AddToScore(SparkScoreWorth * Game.Instance.GetSparksMultiplier(), ComboAtSpawn);
				this.gameObject.SetActive(false);
			}
			
			// From the blend start onward, the line's start is re-copied every frame from the
			// free-flight point, so it follows that flight.
			if( Time.realtimeSinceStartup >= BirthTime + LerpMouvementStartTimeInMoveMent ){
				StartPosition = VelocityMouvementPosition;
			}
			
			UpdateVelocityMouvementPosition();
			UpdateToFinalPointMouvementPosition();
			
			// Before the blend starts this fraction is negative, and Mathf.Lerp clamps it to 0, so
			// the spark follows the free flight. At 1 it sits on the target path.
			float LerpPosition = ((Time.realtimeSinceStartup - (BirthTime + LerpMouvementStartTimeInMoveMent)) / LerpMouvementDuration);
			
			transform.position = new Vector3( Mathf.Lerp( VelocityMouvementPosition.x , ToFinalPointMouvementPosition.x , LerpPosition ) , transform.position.y , transform.position.z );
			transform.position = new Vector3( transform.position.x , Mathf.Lerp( VelocityMouvementPosition.y , ToFinalPointMouvementPosition.y , LerpPosition ) , transform.position.z );
			
			float LerpScale = Mathf.Lerp( VelocityMouvementPosition.z , ToFinalPointMouvementPosition.z , LerpPosition );
			transform.localScale = new Vector3( transform.localScale.x , transform.localScale.y , LerpScale );
			// Together with the line above, this leaves all three axes at LerpScale.
			transform.localScale = new Vector3( LerpScale , LerpScale , transform.localScale.z );
	}
	
	public virtual void UpdateXVelocity(){
		if( CurrentXVelocity != 0 ){
			if( CurrentXVelocity > 0 ){
				// Drag moves the velocity toward zero by DRAG each frame and stops at zero rather
				// than flipping the sign.
				CurrentXVelocity -= DRAG;
				if( CurrentXVelocity < 0 ){
					CurrentXVelocity = 0;
				}
			}
			else{
				CurrentXVelocity += DRAG;
				if( CurrentXVelocity > 0 ){
					CurrentXVelocity = 0;
				}
			}
		}
	}
	
	public virtual void UpdateYVelocity()
	{
			// Gravity is subtracted once per frame and is not scaled by time.
			CurrentYVelocity -= gravity;
	}
	
	public virtual void UpdateVelocityMouvementPosition(){
		// Dividing by timeScale undoes the time scaling, so slow motion does not slow the spark.
		// For example, at timeScale 0.5 the step is doubled back.
		VelocityMouvementPosition.x = VelocityMouvementPosition.x + (( Time.deltaTime * CurrentXVelocity )/Time.timeScale);
		VelocityMouvementPosition.y = VelocityMouvementPosition.y + (( Time.deltaTime * CurrentYVelocity )/Time.timeScale);
		UpdateXVelocity();
		UpdateYVelocity();
	}
	
	public virtual void UpdateToFinalPointMouvementPosition(){
		ToFinalPointMouvementPosition.x = Mathf.Lerp( StartPosition.x , UI_ShardPosition.position.x, (Time.realtimeSinceStartup - (BirthTime + LerpMouvementStartTimeInMoveMent)) / LerpMouvementDuration );
		ToFinalPointMouvementPosition.y = Mathf.Lerp( StartPosition.y , UI_ShardPosition.position.y, (Time.realtimeSinceStartup - (BirthTime + LerpMouvementStartTimeInMoveMent)) / LerpMouvementDuration );
		// z blends the scale toward the counter's x scale multiplied by m_fFinalScaleRatio.
		ToFinalPointMouvementPosition.z = Mathf.Lerp( StartPosition.z , (UI_ShardPosition.localScale.x * m_fFinalScaleRatio), (Time.realtimeSinceStartup - (BirthTime + LerpMouvementStartTimeInMoveMent)) / LerpMouvementDuration );
	}
}

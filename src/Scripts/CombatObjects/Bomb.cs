/*
 * Moves a bomb that spawns on an arc below the origin, flies toward the other side under drag and
 * gravity, and explodes when tapped or swiped within BombRange of its screen position. ComeAlive
 * stamps the birth time. Update then waits Delay seconds of real time before moving the bomb, and
 * Pause and UnPause shift that time so paused seconds are not counted. A bomb that was seen and
 * then leaves view is reported to ChallengeManager and parked far off-screen.
 */
using System;
using UnityEngine;

[Serializable]
public class Bomb : CombatObject
{
	
	public float BombRange = 30;
	
	public float SpawnAngle = 100;
	public float SpawnDistance = 13;
	
	public float MinYVelocity;
	public float MaxYVelocity;
	
	public float MinXVelocity;
	public float MaxXVelocity;
	
	public float Gravity = 0.3f;
	public float Drag = 0.04f;
	
	private float XVelocity;
	private float YVelocity;
	private float Delay;
	
	private bool WasVisible;
	
	//=========================
	//MOVEMENT
	//=========================
	
	public float MovementDuration;
	
	private float BombBirthTime;
	private bool TaskCompleted;
	
	[NonSerialized] public static SingleParticleEmitterControllerWithSound m_ExplosionParticleController;
	
	[NonSerialized] public static int BombsSeenInRound;
	
	[NonSerialized] public static float MinDelay = 0.5f;
	[NonSerialized] public static float MaxDelay = 1f;
	
	[NonSerialized] public static float MaxRotationSpeed = 360;

    public Renderer m_BombRender;
    bool m_bDangling;
    public float m_RotationSpeed;
	
	public override void Awake()
	{
		// With SpawnAngle 100 the angle is drawn from 230 to 310 degrees, where the sine is
		// negative, so the bomb starts SpawnDistance below the origin side; 270 gives (0, -13).
		float Angle = UnityEngine.Random.Range( 180 + SpawnAngle/2, 360 - SpawnAngle/2 );
		
		transform.position = new Vector3( SpawnDistance * Mathf.Cos( Mathf.Deg2Rad * Angle ), SpawnDistance * Mathf.Sin( Mathf.Deg2Rad * Angle ), transform.position.z );
		
		// The horizontal speed points toward the opposite side: a spawn at x = -5 gets a positive
		// XVelocity, and one at x = 0 or above gets a negative one.
		XVelocity = ((transform.position.x <= 0) ? 1 : (-1)) * UnityEngine.Random.Range(MinXVelocity, MaxXVelocity);
		
		YVelocity = UnityEngine.Random.Range(MinYVelocity, MaxYVelocity);
		
		Delay = UnityEngine.Random.Range(MinDelay, MaxDelay);
		
		TypeOfAttack = ChallengeManager.AttackType.Bomb;
		
		m_RotationSpeed = UnityEngine.Random.Range(-MaxRotationSpeed, MaxRotationSpeed);

		base.Awake();
	}
	
	public virtual void UpdateMovement()
	{
		transform.position = transform.position.SetX( transform.position.x + XVelocity * Time.deltaTime );
		transform.position = transform.position.SetY( transform.position.y + YVelocity * Time.deltaTime );
	}
	
	public virtual void UpdateVelocity()
	{
		// Drag is taken off once per frame and clamped at zero, so the sign never flips: 0.1
		// becomes 0.06, then 0.02, then 0. Gravity lowers YVelocity every frame with no clamp.
		if( XVelocity != 0 )
		{
			if( XVelocity > 0 )
			{
				XVelocity -= Drag;
				if( XVelocity < 0 ) XVelocity = 0;	
			}
			else
			{
				XVelocity += Drag;
				if( XVelocity > 0 ) XVelocity = 0;	
			}
		}
		
		YVelocity -= Gravity;
	}
	
	public override void Update()
	{
		if (Game.Instance.IsPaused())
			return;
	    // The rotation runs on every unpaused frame, even during the launch delay.
	    Quaternion rotation = transform.rotation;
	    Vector3 eulerAngles = rotation.eulerAngles;
	    eulerAngles.z = transform.rotation.eulerAngles.z + m_RotationSpeed*Time.deltaTime;
	    rotation.eulerAngles = eulerAngles;
	    transform.rotation = rotation;
		if( Time.realtimeSinceStartup - BombBirthTime <= Delay) return; // like a gyromite bomb
		
		UpdateMovement();
		
		// To now sure there's no crash when it's very far away but still inside the cam
		if( m_BombRender.isVisible ){
			if( !WasVisible )
			{
				BombsSeenInRound++;
				WasVisible = true;
			}
		}
		else if( WasVisible )
		{
			ChallengeManager.Instance.AttackWasDestroyed(TypeOfAttack, HitsNeeded, Disapearing, LoopDisapearing);
			// Disabling the component stops later Update calls, so the report and the position
			// shift happen once.
			enabled = m_BombRender.enabled = false;
			transform.position = transform.position.SetX( transform.position.x - 9999 );
		}
		
		UpdateVelocity();

        // A bomb marked by SetDangling skips the win check.
        if (!m_bDangling)
		    Game.Instance.VerifyIfPlayerWonFight();
	}
	
	public override void CompletePerfectly(bool bCanBackFire)
	{
		// Let's see if the explosion will be on the screen
		if( m_BombRender.isVisible )
			Explode(bCanBackFire);
		else 
			DeactiveWithoutExplosion();
	}
	
	public override void Deactivate()
	{ 
		Explode(true);
	}
	
	public virtual void Explode(bool bCanBackFire)
	{	
		// An enabled renderer marks a bomb that has not yet exploded; a repeat call only disables
		// the component.
		if( m_BombRender.enabled ) 
		{
			GetHit();
			m_ExplosionParticleController.Emit( transform.position );
			if( bCanBackFire )
			{
				Game.Instance.HurtBothNinjas();
				Game.Instance.ResetCombo();
			}
			m_BombRender.enabled = false;
		}
		
		enabled = false;
	}
	
	public virtual void DeactiveWithoutExplosion()
	{
		if( m_BombRender.enabled ) m_BombRender.enabled = false;
		
		enabled = false;
	}

	public override void ComeAlive()
	{
		BombBirthTime = Time.realtimeSinceStartup;
		
		base.ComeAlive(); 
	}
	
	float BombAgeBeforePause;
	public override void Pause(){
		BombAgeBeforePause = Time.realtimeSinceStartup - BombBirthTime;
		base.Pause();
	}
	
	public override void UnPause(){
		// A bomb 0.8 s old that was paused for 5 s resumes with its birth time 0.8 s before now,
		// so its age is still 0.8 s.
		BombBirthTime = Time.realtimeSinceStartup - BombAgeBeforePause;
		base.UnPause();
	}
		
	public override float OnSwipe(Vector2 PreviousMousePosition)
	{
		return OnTap( Game.GetInputPosition() );
	}
	
	public override float GetTapDistance( Vector2 ClickPosition ) 
	{
		Vector3 ObjectScreenPosition = CombatObject.Camera2D.WorldToScreenPoint(transform.position);
		return CombatObject.GetDist( ClickPosition, ObjectScreenPosition );
	}
	
	public override bool OnTapTest (Vector2 ClickPosition){
				
		if( !GlyphManager.Instance.AreaSwipe ) return false;
		
		Vector3 ObjectScreenPosition = CombatObject.Camera2D.WorldToScreenPoint(transform.position);
		
		return CombatObject.IsInRange(ClickPosition, ObjectScreenPosition, BombRange);
	}
	
	public override float OnTap (Vector2 ClickPosition){
		
		Vector3 ObjectScreenPosition = CombatObject.Camera2D.WorldToScreenPoint(transform.position);
		
		// With AreaSwipe on, a hit in range explodes without setting WasFullyHit. Otherwise
		// WasFullyHit records whether the tap was in range.
		if( GlyphManager.Instance.AreaSwipe && CombatObject.IsInRange(ClickPosition, ObjectScreenPosition, BombRange) ) 
		{
			Explode(true);
			return CombatObject.DEFAULT_RETURN_VALUE;
		}
		
		WasFullyHit = CombatObject.IsInRange(ClickPosition, ObjectScreenPosition, BombRange);
		
		if(WasFullyHit) Explode(true);
		
		return CombatObject.DEFAULT_RETURN_VALUE;
	}
	
	public override bool IsInAreaRange(Vector2 ClickPosition, float Range)
	{
		return CombatObject.IsInRange(ClickPosition, transform.position , Range);
	}
	
	public override bool WasCompleted () { return true; }
	
	public override void OnDisable () {}
	
	public override Renderer GetRenderer()
	{
		return m_BombRender;
	}
	
	public override bool SupportsFading () { return false; }

    public virtual void SetDangling()
    {
        m_bDangling = true;
    }

}

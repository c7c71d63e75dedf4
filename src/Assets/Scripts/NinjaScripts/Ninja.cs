/*
 * Drives the player ninja on top of the base ninja behaviour. After each state change it repeats
 * the body's current clip and speed on separate chest and leg Animation components, so the worn
 * armor stays in step with the body. Hits are absorbed by an instantiated Armor while it is alive,
 * and then clear an extra alive flag. Last-chance uses are counted against an allowance stored in
 * PlayerPrefsObscured. Awake must run before Start: Awake sets shared static references and
 * creates the armor, and Start seeds the preference key, builds the random voice hats and makes
 * the ninja stand.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.Events;

using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityScript.Lang;

[System.Serializable]
public class Ninja : BaseNinja
{
	[HideInInspector]
	public Armor NinjaArmor;
	
	/// <summary>
	/// Real time at which SurviveAttack began; Update compares the time elapsed since then with
	/// EnemyAttackDuration.
	/// </summary>
	private float EnemyAttackStart;
	public float EnemyAttackDuration;
	
	public Armor ArmorPrefab;
	public ArmorPeice ArmorPiecePrefab;
	public Animation ChestAnimation;
	public Animation LegAnimation;
	public SingleParticleEmitterController m_DustLandingParticleController;
  
	/// <summary>
	/// LastChanceCount counts the uses consumed, and LastChanceBaseCount is the allowance read from
	/// preferences; the number remaining is their difference.
	/// </summary>
	private int LastChanceCount;
	private int LastChanceBaseCount;

	public AudioClip[] FootStepSounds;
	public AudioClip[] LandingSounds;
	public AudioClip[] JumpSounds;
	public AudioClip[] SwordImpactSounds;
	public AudioClip[] ShurikenHitSounds;
	
	public AudioClip[] JumpVoiceAudio;
    private RandomHat JumpRH;
	public AudioClip[] HurtVoiceAudio;
    private RandomHat HurtRH;
    public AudioClip LastChanceVoiceAudio;
	
	public AudioSource StepAudioSource;

	public List<ParticleEffect> m_LastChanceParticleEffects;
	
	public Renderer m_BodyRenderer;
	public Renderer m_KatanaRenderer;
	public Renderer m_ScabbardRenderer;
    public AudioSource m_GlyphAudioSource;
	public ParticleSystem m_MenuJumpDust;
	
	/// <summary>
	/// Name of the animation to resume after a fake shuriken hit; an empty string means nothing is
	/// pending.
	/// </summary>
	private string m_szAnimBeforeFakeHitByShuriken;


	public Ninja(){
		m_szAnimBeforeFakeHitByShuriken = string.Empty;
	}

	/// <summary>
	/// Deactivates the body, katana and scabbard objects; each armor component is told to disappear
	/// only if it exists.
	/// </summary>
	public virtual void Disappear()
	{
		m_BodyRenderer.gameObject.SetActive( false );
		m_KatanaRenderer.gameObject.SetActive( false );
		m_ScabbardRenderer.gameObject.SetActive( false );

		if( NinjaArmor.HeadArmorComponant )
 			NinjaArmor.HeadArmorComponant.Disappear();
		if( NinjaArmor.ChestArmorComponant )
 			NinjaArmor.ChestArmorComponant.Disappear();
		if( NinjaArmor.ArmArmorComponant )
 			NinjaArmor.ArmArmorComponant.Disappear();
		if( NinjaArmor.LegsArmorComponant )
 			NinjaArmor.LegsArmorComponant.Disappear();
	}
	
	public virtual void Reappear()
	{
		m_BodyRenderer.gameObject.SetActive( true );
		m_KatanaRenderer.gameObject.SetActive( true );
		m_ScabbardRenderer.gameObject.SetActive( true );

		if(	NinjaArmor.HeadArmorComponant )
 			NinjaArmor.HeadArmorComponant.Reappear();
		if(	NinjaArmor.ChestArmorComponant )
 			NinjaArmor.ChestArmorComponant.Reappear();
		if(	NinjaArmor.ArmArmorComponant )
 			NinjaArmor.ArmArmorComponant.Reappear();
		if(	NinjaArmor.LegsArmorComponant )
 			NinjaArmor.LegsArmorComponant.Reappear();
	}
	
	/// <summary>
	/// Either argument may be null; equipping means deactivating the old object and activating the
	/// new one.
	/// </summary>
	public virtual void EquipArmorComponant( ArmorComponant NewArmorComponant, ArmorComponant OldArmorComponant )
	{
		if(OldArmorComponant)
			 OldArmorComponant.gameObject.SetActive( false );
		if(NewArmorComponant)
			NewArmorComponant.gameObject.SetActive( true );
	}

	/// <summary>
	/// Copies the body's current clip name and speed onto the chest and leg animations and
	/// cross-fades them with the base duration. Both must contain a clip with the same name.
	/// </summary>
	public virtual void UpdateArmorAnimation()
	{
		if(ChestAnimation)
		{
			ChestAnimation[CurrentAnimation].speed = CurrentAnimationSpeed;
			ChestAnimation.CrossFade( CurrentAnimation, BaseNinja.CrossFadeDuration );
		}
		if(LegAnimation)
		{
			LegAnimation[CurrentAnimation].speed = CurrentAnimationSpeed;
			LegAnimation.CrossFade( CurrentAnimation, BaseNinja.CrossFadeDuration );
		}
	}
	
	/// <summary>
	/// Each state override calls the base first, because the base chooses CurrentAnimation; only
	/// afterwards can the armor be synced to it.
	/// </summary>
	public override void Stand()
	{
		base.Stand();
		UpdateArmorAnimation();
	}
	
	public override void MenuJump()
	{
		base.MenuJump();
		
		UpdateArmorAnimation();
	}
	
	public override void StartStartingToJump()
	{
		base.StartStartingToJump();
		
		UpdateArmorAnimation();
	}
	
	public override void StartJumping()
	{
		base.StartJumping();
		
		UpdateArmorAnimation();
	}
	
	public override void StartAttacking()
	{
		base.StartAttacking();
		
		if(ChestAnimation) ChestAnimation[CurrentAnimation].speed = CurrentAnimationSpeed;
		if(LegAnimation) LegAnimation[CurrentAnimation].speed = CurrentAnimationSpeed;
		UpdateArmorAnimation();
	}

	public override void StartStandingAttack()
	{
		base.StartStandingAttack();
		
		if(ChestAnimation) ChestAnimation[CurrentAnimation].speed = CurrentAnimationSpeed;
		if(LegAnimation) LegAnimation[CurrentAnimation].speed = CurrentAnimationSpeed;
		UpdateArmorAnimation();
	}
	
	public override void StartFalling()
	{
		base.StartFalling();
		
		UpdateArmorAnimation();
	}

	public override void StartLanding()
	{
		base.StartLanding();
		UpdateArmorAnimation();
	}

	public override void StartLandingToRun()
	{
		base.StartLandingToRun();
		UpdateArmorAnimation();

                // Game is notified only after the armor animation has been synced.
                Game.Instance.OnNinjaStartLandingToRun();
	}

	public override void StartRunning()
	{
		base.StartRunning();
		
		UpdateArmorAnimation();
	}
	
	public override void StartHurt()
	{
		base.StartHurt();
		
		UpdateArmorAnimation();
	}
	
	public override void StartDying( string Attack, bool bFromSword )
	{
		base.StartDying(Attack ,bFromSword);
		
		UpdateArmorAnimation();
	}

	/// <summary>
	/// While awaiting death the ninja keeps drifting forward. Otherwise, once a standing attack
	/// clip has finished, the armor is resynced to whatever clip the base fight logic chose.
	/// </summary>
	public override void UpdateFight()
	{
		base.UpdateFight();
		
		if( AwaitingDeath )
		{
			MoveForwardSlowly();
		}
		else if(InStandingAttack && animation[CurrentAnimation].time > animation[CurrentAnimation].length)
			UpdateArmorAnimation();
	}
	
	public override void StartIdle()
	{
		base.StartIdle();
		UpdateArmorAnimation();
	}
	
	public override void StartMiniHurt()
	{
		base.StartMiniHurt();
		
		PlayHurtVoiceAudio();
	}
	
	[HideInInspector]
	public bool HasNoArmor;
	private bool m_bAlive;
	
	/// <summary>
	/// While the armor is alive it takes the hit and the hurt voice plays. Once it is gone, the
	/// next hit clears m_bAlive, and IsAlive then returns false.
	/// </summary>
	public virtual void GetHit(){
		if( NinjaArmor.IsAlive())
		{
			NinjaArmor.GetHit();

			PlayHurtVoiceAudio();
		}
		else
		{
			m_bAlive = false;
		}
	}
	
	public virtual int GetArmorRating(){
		return NinjaArmor.GetArmorRating();
	}
	
	public virtual void PlayLastChanceVoice()
	{
		VoiceAudioSource.clip = LastChanceVoiceAudio;
		VoiceAudioSource.volume = Game.Instance.VoiceVolume * BaseVoiceSound;
		VoiceAudioSource.Play();
	}

	public virtual void PlayHurtVoiceAudio()
	{
		// The hat value is parsed into an index into HurtVoiceAudio, and the hat was sized from
		// that array in Start.
		VoiceAudioSource.clip = HurtVoiceAudio[UnityBuiltins.parseInt(HurtRH.GetRandomValue().ToString())];
		VoiceAudioSource.volume = Game.Instance.VoiceVolume * BaseVoiceSound;
		VoiceAudioSource.Play();
	}
	
	public virtual void PlayJumpVoiceAudio()
	{
		VoiceAudioSource.clip = JumpVoiceAudio[UnityBuiltins.parseInt(JumpRH.GetRandomValue().ToString())];
		VoiceAudioSource.volume = Game.Instance.VoiceVolume * BaseVoiceSound;
		VoiceAudioSource.Play();
	}

	/// <summary>
	/// Pieces are reset before HasNoArmor is computed, so the flag reflects the refreshed armor.
	/// </summary>
	public virtual void ResetNinja(){
        NinjaArmor.ResetPeices();
        ResetLastChance();
        HasNoArmor = !NinjaArmor.IsAlive();
        m_bAlive = true;
	}

	/// <summary>
	/// Raises the used count, so the number remaining drops by one. For example, with an allowance
	/// of 2, one call leaves 1 remaining, and LastChanceAvailable turns false after the second
	/// call.
	/// </summary>
	public virtual void DecrementLastChance() {
		LastChanceCount++;
		PlayLastChanceParticleEffects();
		PlayLastChanceVoice();
	}
	public virtual void PlayLastChanceParticleEffects()
	{
		foreach( ParticleEffect Current in m_LastChanceParticleEffects )
		{
			Current.Play();
		}
	}
	
	public virtual void StopLastChanceParticleEffects()
	{
		foreach( ParticleEffect Current in m_LastChanceParticleEffects )
		{
			Current.Stop();
		}
	}
	
	/// <summary>
	/// Unlike Stop, Clear also removes particles already emitted.
	/// </summary>
	public virtual void KillLastChanceParticleEffects()
	{
		foreach( ParticleEffect Current in m_LastChanceParticleEffects )
		{
			Current.Stop();
			Current.Clear();
		}
	}
	
	/// <summary>
	/// Restores the saved clip on the body and the armor, then clears the saved name so a second
	/// call does nothing.
	/// </summary>
	public virtual void EndFakeHitByShuriken(){
		if( m_szAnimBeforeFakeHitByShuriken != string.Empty )
		{
			CurrentAnimation = m_szAnimBeforeFakeHitByShuriken;
			animation.Play(CurrentAnimation);
			UpdateArmorAnimation();
			
			m_szAnimBeforeFakeHitByShuriken = string.Empty;
		}
	}
	
	/// <summary>
	/// A single time and speed is kept for both armor animations; it comes from the leg animation,
	/// or from the chest only when there is no leg animation.
	/// </summary>
	private float ArmorAnimationTimeBeforePause;
	private float ArmorAnimationSpeedBeforePause;
	/// <summary>
	/// Setting the speed to zero freezes the armor clips. UnPause writes the saved time and speed
	/// back to both, so CurrentAnimation must not change while paused.
	/// </summary>
	public override void Pause(){
		base.Pause();
		
		if(LegAnimation){
			ArmorAnimationTimeBeforePause = LegAnimation[CurrentAnimation].time;
			ArmorAnimationSpeedBeforePause =  LegAnimation[CurrentAnimation].speed;
			LegAnimation[CurrentAnimation].speed = 0;
		}
		if(ChestAnimation){
			if(!LegAnimation){
			ArmorAnimationTimeBeforePause = ChestAnimation[CurrentAnimation].time;
			ArmorAnimationSpeedBeforePause =  ChestAnimation[CurrentAnimation].speed;
		}
 			ChestAnimation[CurrentAnimation].speed = 0;
 		} 
	}
	
	public override void UnPause(){
		base.UnPause();
		
		if(LegAnimation){
			LegAnimation[CurrentAnimation].time = ArmorAnimationTimeBeforePause;
			LegAnimation[CurrentAnimation].speed = ArmorAnimationSpeedBeforePause;
		}
		if(ChestAnimation) {
 			ChestAnimation[CurrentAnimation].time = ArmorAnimationTimeBeforePause;
			ChestAnimation[CurrentAnimation].speed = ArmorAnimationSpeedBeforePause;
		}
 	}
 	
 	public virtual void ResetLastChance(){
        LastChanceCount= 0;
        // With no stored value the allowance is 0, so LastChanceAvailable returns false.
        LastChanceBaseCount = PlayerPrefsObscured.GetInt( LastChanceSkillDisplay.LastChanceCountKey , 0 );
	}

 	/// <summary>
 	/// Refreshes the allowance without touching the used count.
 	/// </summary>
 	public virtual void UpdateLastChanceBaseCount() {
		LastChanceBaseCount = PlayerPrefsObscured.GetInt( LastChanceSkillDisplay.LastChanceCountKey , 0 );
	}

 	public virtual bool LastChanceAvailable()
 	{
 		return LastChanceCount < LastChanceBaseCount;
 	}
 	
 	/// <summary>
 	/// Goes negative if the allowance is lowered below the uses already consumed.
 	/// </summary>
 	public virtual int GetNbLastChanceAvailable()
 	{
 		return LastChanceBaseCount - LastChanceCount;
 	}
 	
 	public virtual int GetNbBaseLastChanceAvailable()
 	{
 		return LastChanceBaseCount;
 	}
 	
 	/// <summary>
 	/// The ninja counts as alive while its armor is alive, and after that only until GetHit clears
 	/// m_bAlive.
 	/// </summary>
 	public virtual bool IsAlive(){
 		bool bRet;
 		
		bRet = NinjaArmor.IsAlive();
		if(!bRet)
		{
			bRet = m_bAlive;
		}
		
		return bRet;
	}
	
	public override void Awake()
	{
		base.Awake();
        // These static fields are assigned before Instantiate, so the shared piece prefab is
        // already in place when the armor copy is created; parenting the copy makes it follow the
        // ninja.
        Glyph.m_AudioSource = m_GlyphAudioSource;
        Armor.ArmorPiecePrefab = ArmorPiecePrefab;
        NinjaArmor = (Armor)Instantiate(ArmorPrefab);
        NinjaArmor.transform.parent = transform;
	}

	public override void Start() 
	{
		base.Start();

        // Seeds the key with 0 on first run so that later reads find it.
        if( !PlayerPrefsObscured.HasKey( LastChanceSkillDisplay.LastChanceCountKey ) )
	       PlayerPrefsObscured.SetInt(LastChanceSkillDisplay.LastChanceCountKey,0);

        ResetLastChance();

        // Each hat is sized from its clip array's length, so its values can index that array.
        JumpRH = ScriptableObject.CreateInstance(typeof(RandomHat)) as RandomHat;
        Game.Instance.FillRH( JumpRH, JumpVoiceAudio.Length );

        HurtRH = ScriptableObject.CreateInstance(typeof(RandomHat)) as RandomHat;
        Game.Instance.FillRH( HurtRH, HurtVoiceAudio.Length );

        Stand();
	}
	
	/// <summary>
	/// For a bomb, X is set to minus HIT_STRENGHT times a random factor in [2.9, 3.5], Z to
	/// HIT_STRENGHT, and Y to HIT_STRENGHT times a factor in [-1, 1]. Every attack then adds
	/// HIT_STRENGHT to X; with a factor of 3.0, X ends at -2 times HIT_STRENGHT.
	/// </summary>
	public override void ApplyCorrectHitVelocity( string Attack )
	{
		if( Attack == Game.BombEvent )
		{
			X_Velocity = BaseNinja.HIT_STRENGHT * -1 * Random.Range( 2.9f, 3.5f );
			Z_Velocity = BaseNinja.HIT_STRENGHT;
            Y_Velocity = BaseNinja.HIT_STRENGHT * Random.Range( -1f, 1f );
		}
		else
		{
			base.ApplyCorrectHitVelocity( Attack );
		}

        X_Velocity += BaseNinja.HIT_STRENGHT;
	}
	
	public override void UpdateForwardJump()
	{
		base.UpdateForwardJump();
		
		MoveForwardSlowly();
	}
	
	/// <summary>
	/// Sets the state directly and records the start time. realtimeSinceStartup ignores
	/// Time.timeScale, so the wait runs on wall-clock time.
	/// </summary>
	public virtual void SurviveAttack()
	{
		CurrentState = BaseNinja.State.SurvivingAttack;
		EnemyAttackStart = Time.realtimeSinceStartup;
	}
	
	public override void PlayFootStepSFX()
	{
		// The integer Random.Range excludes its upper bound, so the index stays within [0,
		// Length).
		StepAudioSource.clip = FootStepSounds[ Random.Range(0, FootStepSounds.Length) ];
		StepAudioSource.volume = Game.Instance.SFXVolume;
		StepAudioSource.Play();
	}
	
	public override void PlayLandingSFX()
	{
		StepAudioSource.clip = LandingSounds[ Random.Range(0, LandingSounds.Length) ];
		StepAudioSource.volume = Game.Instance.SFXVolume;
		StepAudioSource.Play();
	}
	
	/// <summary>
	/// The voice line is skipped during the ending dialog. A menu jump plays dust; any other jump
	/// dispatches the jump start event.
	/// </summary>
	public override void PlayJumpSFX()
	{
		if( !Game.Instance.IsInEndingDialog() )
 			PlayJumpVoiceAudio();
			
		ActionAudioSource.clip = JumpSounds[ Random.Range(0, JumpSounds.Length) ];
		ActionAudioSource.volume = Game.Instance.SFXVolume;
		ActionAudioSource.Play();
		
		if( CurrentState == BaseNinja.State.JumpingInMenu )
			m_MenuJumpDust.Play();
		else
		 	DispatchEvent( BaseNinja.JUMP_START_EVENT);
	}
	
	public virtual void StopMenuJumpDust()
	{
		m_MenuJumpDust.Stop();
		m_MenuJumpDust.Clear();
	}
	
	public virtual void PlaySwordImpactSFX()
	{
		StepAudioSource.clip = SwordImpactSounds[ Random.Range(0, SwordImpactSounds.Length) ];
		StepAudioSource.volume = Game.Instance.SFXVolume;
		StepAudioSource.Play();
	}
	
	public virtual void PlayShurikenHitSFX()
	{
		StepAudioSource.clip = ShurikenHitSounds[ Random.Range(0, ShurikenHitSounds.Length) ];
		StepAudioSource.volume = Game.Instance.SFXVolume;
		StepAudioSource.Play();
	}
	
	/// <summary>
	/// The local CurrentState hides the field; each frame runs one branch, and unlisted states fall
	/// through to the base update.
	/// </summary>
	public override void Update(){				
 		BaseNinja.State CurrentState = GetCurrentState();

		if (CurrentState == BaseNinja.State.StartingToJump)
		{
			// Past the clip's length the jump starts; after the halfway point the forward arc is
			// applied; before that the ninja only creeps forward.
			if( animation[CurrentAnimation].time > animation[CurrentAnimation].length )
				StartJumping();
			else if( animation[CurrentAnimation].normalizedTime > 0.5f )
				UpdateForwardJump();
			else
				MoveForwardSlowly();
		}
		else if( CurrentState == BaseNinja.State.Fighting )
		{
			MoveForwardSlowly();
			UpdateFight();
		}
		else if( CurrentState == BaseNinja.State.Landing )
		{
			// Once the height is at or below LANDING_START, dust is emitted at x plus this frame's
			// movement; the base update then carries on with the landing itself.
			if( transform.position.y <= BaseNinja.LANDING_START )
				m_DustLandingParticleController.Emit( transform.position.x + GetMovement() );
	
			base.Update();
		}
		else if( CurrentState == BaseNinja.State.VerticalyLanding )
		{
			if( transform.position.y <= BaseNinja.LANDING_START )
				m_DustLandingParticleController.Emit( transform.position.x + GetMovement() );
			
			base.Update();
		}
		else if( CurrentState ==  BaseNinja.State.Dying )
		{
			// Renderers stay enabled only while visible; the ninja drifts forward while falling,
			// and Die runs once its height reaches zero.
			m_Renderer.enabled = m_Katana.enabled = m_Scabbard.enabled = m_Renderer.isVisible;
			
			if( transform.position.y > 0 )
			{
				UpdateDeathVelocity();
				MoveForwardVeryVerySlowly();
			}
			else
				Die();
		}
		else if( CurrentState == BaseNinja.State.Dead )
		{
			UpdateHeight();
			MoveForwardVeryVerySlowly();
		}
		
		else if( CurrentState == BaseNinja.State.SurvivingAttack )
		{
			MoveForwardVerySlowly();
			
			// After EnemyAttackDuration seconds of real time, the surviving ninja starts falling.
			if( Time.realtimeSinceStartup - EnemyAttackStart > EnemyAttackDuration )
				StartFalling();
		}	
		else if( CurrentState == BaseNinja.State.Hurt )
			MoveForwardVeryVerySlowly();
		else if( CurrentState == BaseNinja.State.Paused ) 
		{
			// A ninja paused while fighting, jumping or mini-hurt keeps inching forward instead of
			// freezing.
			if( StateBeforePause == BaseNinja.State.Fighting ||
				StateBeforePause == BaseNinja.State.Jumping ||
				StateBeforePause == BaseNinja.State.MiniHurt )
			{
				MoveForwardVerySlowly();
			}
		}
		else
			base.Update();
	}
}

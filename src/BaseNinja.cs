/*
 * Drives one ninja as a state machine over Unity's legacy Animation component. Start* methods set
 * CurrentState and CurrentAnimation and cross-fade the clip, while Update runs per-frame movement
 * for the current state and moves on when a clip finishes or a height is reached. Jump, attack,
 * idle and landing clip names end in a pose digit, and each transition reads the last character of
 * CurrentAnimation to pick the next clip in that pose. X, Y and Z velocities are shared by
 * jumping, landing and death knockback, and Pause/UnPause save and restore the clip time, speed
 * and state.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class BaseNinja : DTMonoBehaviour {
	/// <summary>
	/// Event names sent through DispatchEvent by SwordHit and BloodSplat.
	/// </summary>
	[NonSerialized]
	public static string KILL_DEAD_CHARACTER_EVENT = "KillDeadCharacter";
	[NonSerialized]
	public static string JUMP_START_EVENT = "JumpStart";
	[NonSerialized]
	public static string SWORD_HIT_EVENT = "SwordHit";

	/// <summary>
	/// Static, so shared by every ninja; StartStandingAttack sets it to true and nothing in this
	/// class sets it back.
	/// </summary>
	[NonSerialized]
	public static bool CanSpnawnSpark = false;

	[NonSerialized]
	public static float CrossFadeDuration = 0.1f;
	/// <summary>
	/// Base knockback speed; ApplyCorrectHitVelocity sets X_Velocity to it and uses it or its
	/// negative for Y and Z.
	/// </summary>
	[NonSerialized]
	public static float HIT_STRENGHT = 7.5f;
	/// <summary>
	/// Subtracted from Y_Velocity per second of frame time in UpdateHeight.
	/// </summary>
	[NonSerialized]
	public static float GRAVITY = 20;
	/// <summary>
	/// Subtracted from X_Velocity and Z_Velocity once per call, not scaled by Time.deltaTime, so
	/// the slowdown depends on frame rate.
	/// </summary>
	[NonSerialized]
	public static float DRAG = 0.3f;

	[NonSerialized]
	public static float ATTACKING_VELOCITY_START = 2;
	/// <summary>
	/// Height at or below which Landing and VerticalyLanding switch to the landing-to-run clip.
	/// </summary>
	[NonSerialized]
	public static float LANDING_START = 1;

	protected Renderer m_Renderer;
	public Renderer m_Katana;
	public Renderer m_Scabbard;

	public float MaxAttackSpeed = 0;
	/// <summary>
	/// Clip speed for attacks; StartHurt plays its attack clip at a tenth of this.
	/// </summary>
	public float AttackSpeed = 1.25f;

	/// <summary>
	/// Set by StartHurt; while true, UpdateFight only creeps the ninja forward.
	/// </summary>
	public bool AwaitingDeath = false;

	[HideInInspector]
	public bool InStandingAttack = false;

	/// <summary>
	/// Read by Update every frame to choose what movement and transition to run.
	/// </summary>
	public State CurrentState;
	protected State StateBeforePause;
	public float Speed = 0;

	/// <summary>
	/// Units per second, positive upward; turned into a per-frame step by multiplying by
	/// Time.deltaTime.
	/// </summary>
	public float Y_Velocity = 0;
	protected float Z_Velocity = 0;
	protected float X_Velocity = 0;

	public float JUMP_VELOCITY = 35;
	public float START_HEIGHT = 10;

	/// <summary>
	/// The run clip's fractional position on the previous frame, used by Update to detect when the
	/// run cycle wraps.
	/// </summary>
	public float RunningAnimationTime = 0;

	public float SLOW_MULTIPLIER = 0.7f;

	/// <summary>
	/// Entry n-1 is the alternate attack leaving idle pose n; the array length of 5 is also where
	/// ChooseAttack wraps its sequential attack back to pose 1.
	/// </summary>
	private UnityScript.Lang.Array RandomJumpAttacks = new UnityScript.Lang.Array( new object[]{"jumpattack1to4", "jumpattack2to5", "jumpattack3to1", "jumpattack4to2", "jumpattack5to3"});

	/// <summary>
	/// Its last character must be a pose digit, because most transitions build the next clip name
	/// from it.
	/// </summary>
	public string CurrentAnimation = "jumpidle1";
	/// <summary>
	/// Records the intended speed; the speed actually used is whatever is written to
	/// animation[CurrentAnimation].speed.
	/// </summary>
	protected float CurrentAnimationSpeed = 1;
	protected bool bIsJumping = false;
	protected bool bIsLanding = false;
	/// <summary>
	/// True from StartAttacking or StartStandingAttack until StartIdle; read by IsAttackDone and
	/// IsInAttack.
	/// </summary>
	private bool m_bInAttack = false;

	public AudioClip[] SwordSounds;
	public AudioClip[] HitSounds;

	public AudioClip[] AttackVoiceAudio;
	/// <summary>
	/// Each RandomHat is filled in Start with one value per clip in the matching voice array.
	/// </summary>
	private RandomHat AttackRH;
	public AudioClip[] DeathVoiceAudio;
	private RandomHat DeathRH;
	public AudioClip[] KillVoiceAudio;
	private RandomHat KillRH;

	public AudioSource ActionAudioSource;
	public AudioSource SwordAudioSource;
	public AudioSource BodyAudioSource;
	public AudioSource VoiceAudioSource;
	public AudioSource Voice2AudioSource;
	/// <summary>
	/// The voice source's volume from the scene, captured in Awake and later scaled by
	/// Game.Instance.VoiceVolume.
	/// </summary>
	protected float BaseVoiceSound;

	public ParticleSystem m_BloodParticleSystem;

	/// <summary>
	/// Saved by Pause and written back by UnPause.
	/// </summary>
	private float AnimationSpeedBeforePause;
	private float AnimationTimeBeforePause;

	/// <summary>
	/// Reads the voice volume before any Play* call overwrites it, so BaseVoiceSound holds the
	/// original level.
	/// </summary>
	public virtual void Awake() {
		BaseVoiceSound = VoiceAudioSource.volume;
		m_Renderer = transform.FindChild("Ninja_Body_V01_001").renderer;
	}

	/// <summary>
	/// Each hat is sized by Game.Instance.FillRH to its clip count; the Play*VoiceAudio methods
	/// index clips with its values, so they depend on Start having run.
	/// </summary>
	public virtual void Start() {
		AttackRH = ScriptableObject.CreateInstance(typeof(RandomHat)) as RandomHat;
		Game.Instance.FillRH(AttackRH, AttackVoiceAudio.Length);
		DeathRH = ScriptableObject.CreateInstance(typeof(RandomHat)) as RandomHat;
		Game.Instance.FillRH(DeathRH, DeathVoiceAudio.Length);
		KillRH = ScriptableObject.CreateInstance(typeof(RandomHat)) as RandomHat;
		Game.Instance.FillRH(KillRH, KillVoiceAudio.Length);
	}

	public virtual State GetCurrentState() {return CurrentState;}

	public virtual float GetCurrentStateProgress() {return animation[CurrentAnimation].normalizedTime;}

	public virtual bool IsJumping() {return bIsJumping;}

	public virtual void SetIsJumping() {bIsJumping = true;}

	public virtual void OnTriggerStay(Collider other) {	}

	/// <summary>
	/// Move methods shift X by Speed * Time.deltaTime times a factor of 1, 0.7, 0.35 or 0.14; with
	/// Speed 10 at 0.02 s a frame, MoveForward moves 0.2 and MoveForwardSlowly 0.14.
	/// </summary>
	public virtual void MoveForward() {
		transform.position = new Vector3(transform.position.x + GetMovement(), transform.position.y, transform.position.z);
	}

	public virtual void MoveBackward() {
		transform.position = new Vector3(transform.position.x - GetMovement(), transform.position.y, transform.position.z);
	}

	public virtual void MoveBackwardSlowly() {
		transform.position = new Vector3(transform.position.x - GetSlowMovement(), transform.position.y, transform.position.z);
	}

	public virtual void MoveBackwardVerySlowly() {
		transform.position = new Vector3(transform.position.x - GetSlowMovement()*0.5f, transform.position.y, transform.position.z);
	}

	public virtual void MoveForwardSlowly() {
		transform.position = new Vector3(transform.position.x + GetSlowMovement(), transform.position.y, transform.position.z);
	}

	public virtual void MoveForwardVerySlowly() {
		transform.position = new Vector3(transform.position.x + GetSlowMovement()*0.5f, transform.position.y, transform.position.z);
	}

	public virtual void MoveForwardVeryVerySlowly() {
		transform.position = new Vector3(transform.position.x + GetSlowMovement()*0.2f, transform.position.y, transform.position.z);
	}

	public virtual void MoveY() {
		// Moves if the next step stays above ground or the ninja is Dead; otherwise pins Y to 0
		// and sets Y_Velocity to minus JUMP_VELOCITY.
		if((transform.position.y + GetYMovement()) > 0 || GetCurrentState() == State.Dead) {
			transform.position = new Vector3(transform.position.x, transform.position.y + GetYMovement(), transform.position.z);
		} else {
			Y_Velocity = 0 - JUMP_VELOCITY;
			transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		}
	}

	/// <summary>
	/// At 0.02 s a frame with Y_Velocity 35, the velocity becomes 34.6 and the ninja rises about
	/// 0.69.
	/// </summary>
	public virtual void UpdateHeight() {
		Y_Velocity = Y_Velocity - (GRAVITY * Time.deltaTime);
		MoveY();
	}

	/// <summary>
	/// Applies only the vertical update; forward X movement is not added here.
	/// </summary>
	public virtual void UpdateForwardJump() {
		UpdateHeight();
	}

	public virtual float GetYMovement() { return Time.deltaTime * Y_Velocity; }
	public virtual float GetZMovement() { return Time.deltaTime * Z_Velocity; }
	public virtual float GetX_VelocityMovement() { return Time.deltaTime * X_Velocity; }
	public virtual float GetMovement() { return Time.deltaTime * Speed; }
	public virtual float GetSlowMovement() { return GetMovement() * SLOW_MULTIPLIER; }

	/// <summary>
	/// iRand is 1 or 2 in practice; an even roll gives the sequential attack from the current pose,
	/// an odd one the table entry.
	/// </summary>
	public virtual string ChooseAttack(int CurrentIdle) {
		int iRand = Mathf.FloorToInt(UnityEngine.Random.value * 2 + 1);
		if(iRand % 2 == 0) {
			// With CurrentIdle 3 this gives "jumpattack3to4"; with 5, the array length, it wraps
			// to "jumpattack5to1".
			return (CurrentIdle != RandomJumpAttacks.length) ? "jumpattack" + CurrentIdle + "to" + (CurrentIdle + 1) : "jumpattack" + CurrentIdle + "to1";
		}else{
			return RandomJumpAttacks[CurrentIdle - 1] as String;
		}
	}

	public virtual void Stand() {
		bIsJumping = false;
		bIsLanding = false;

		RunningAnimationTime = 0;
		CurrentState = State.Standing;
		CurrentAnimation = "Menuidle";
		CurrentAnimationSpeed = 1;

		animation.Play(CurrentAnimation);
	}

	public virtual void MenuJump() {
		CurrentState = State.JumpingInMenu;
		CurrentAnimation = "Menujump";
		CurrentAnimationSpeed = 1;

		animation.CrossFade(CurrentAnimation, CrossFadeDuration);
	}

	/// <summary>
	/// Sets upward velocity now, but Update has no StartingToJump case, so height is not integrated
	/// until the state changes.
	/// </summary>
	public virtual void StartStartingToJump() {
		Y_Velocity = JUMP_VELOCITY;
		bIsJumping = true;
		bIsLanding = false;
		CurrentState = State.StartingToJump;
		// Range with int bounds excludes the upper one, so the pose digit is 1 to 5.
		int iRand = UnityEngine.Random.Range(1, 6);
		CurrentAnimation = "jumpstart" + iRand;
		CurrentAnimationSpeed = 1.2f;
		animation[CurrentAnimation].speed = 1.2f;

		animation.CrossFade(CurrentAnimation, 0.2f);
	}

	public virtual void StartJumping() {
		// Coming from a jump start keeps its pose digit, so "jumpstart3" leads to "jumpidle3";
		// otherwise a pose from 1 to 4 is picked.
		if(GetCurrentState() == State.StartingToJump)	CurrentAnimation = "jumpidle" + CurrentAnimation[CurrentAnimation.Length - 1];
		else CurrentAnimation = "jumpidle" + UnityEngine.Random.Range(1, 5);
		CurrentAnimationSpeed = 1;

		CurrentState = State.Jumping;

		animation.CrossFade(CurrentAnimation, CrossFadeDuration);
	}

	public virtual void StartIdle() {
		// After an attack the digit is the attack's target pose, so "jumpattack3to1" returns to
		// "jumpidle1".
		CurrentAnimation = "jumpidle" + CurrentAnimation[CurrentAnimation.Length - 1];
		CurrentAnimationSpeed = 1;
		animation.CrossFade(CurrentAnimation, CrossFadeDuration);
		
		m_bInAttack = false;
	}

	public virtual void StartAttacking() {
		InStandingAttack = false;
		PlayKillVoiceAudio();
		CurrentState = State.Attacking;
		// Subtracting 48 turns the digit character into its number, so '3' becomes 3.
		CurrentAnimation = ChooseAttack(CurrentAnimation[CurrentAnimation.Length - 1] - 48);
		CurrentAnimationSpeed = AttackSpeed;
		animation[CurrentAnimation].speed = AttackSpeed;

		animation.CrossFade(CurrentAnimation, CrossFadeDuration);
		
		m_bInAttack = true;
	}

	public virtual void StartStandingAttack() {
		// Marks a standing attack, which UpdateFight ends and StartHurt leaves its clip untouched
		// for.
		CanSpnawnSpark = InStandingAttack = true;

		PlayAttackVoiceAudio();

		CurrentAnimation = ChooseAttack(CurrentAnimation[CurrentAnimation.Length - 1] - 48);
		CurrentAnimationSpeed = AttackSpeed;
		animation[CurrentAnimation].speed = AttackSpeed;
		
		animation.CrossFade(CurrentAnimation, CrossFadeDuration);
		
		m_bInAttack = true;
	}

	public virtual void StartFalling() {
		// A menu jump becomes a vertical fall with a random pose; other states go to Falling.
		if(GetCurrentState() == State.JumpingInMenu) {

			int iRand = UnityEngine.Random.Range(1, 6);
			CurrentAnimation = "jumpidle" + iRand;

			CurrentState = State.VerticalyFalling;
		}else {
			// After attack or fight states the current clip ends in a pose digit worth keeping;
			// from other states a pose from 1 to 4 is picked.
			if(GetCurrentState() == State.Attacking || GetCurrentState() == State.Fighting || GetCurrentState() == State.PausedInFight) CurrentAnimation = "jumpidle" + CurrentAnimation[CurrentAnimation.Length - 1];
			else CurrentAnimation = "jumpidle" + UnityEngine.Random.Range(1, 5);

			CurrentState = State.Falling;
		}
		CurrentAnimationSpeed = 1;

		animation.CrossFade(CurrentAnimation, CrossFadeDuration);

	}

	public virtual void StartLanding() {
		if(GetCurrentState() == State.VerticalyFalling) CurrentState = State.VerticalyLanding;
		else CurrentState = State.Landing;

		// The pose digit of the falling idle clip picks the matching landing pose.
		CurrentAnimation = "landingpose" + CurrentAnimation[CurrentAnimation.Length - 1];
		CurrentAnimationSpeed = 1.2f;
		animation[CurrentAnimation].speed = 1.2f;

		animation.CrossFade(CurrentAnimation, CrossFadeDuration);
	}

	/// <summary>
	/// Keeps the vertical or normal branch so Update later integrates height with the matching
	/// method.
	/// </summary>
	public virtual void StartLandingToRun() { 
		if(GetCurrentState() == State.VerticalyLanding) CurrentState = State.VerticalyLandingToRun;
		else CurrentState = State.LandingToRun;
		
		CurrentAnimation = "landingtorun";
		CurrentAnimationSpeed = 1.2f;
		animation[CurrentAnimation].speed = 1.2f;

		animation.CrossFade("landingtorun", CrossFadeDuration);
	}

	public virtual void StartRunning() {
		CurrentState = State.Running;

		CurrentAnimation = "run";
		CurrentAnimationSpeed = 1.1f;
		animation[CurrentAnimation].speed = 1.1f;

		animation.CrossFade("run", CrossFadeDuration);

		// Clears the jump flags so a later jump request starts from a fresh run cycle.
		bIsJumping = false;
		bIsLanding = false;

	}

	public virtual void StartFighting() {
		CurrentState = State.Fighting;
		// Zeroes all velocities so the fight starts with the ninja held in place.
		Z_Velocity = 0;
		Y_Velocity = 0;
		X_Velocity = 0;
	}

	public virtual void StartLastChance() {
		CurrentState = State.Fighting;
		InStandingAttack = false;
	}

	/// <summary>
	/// Applies Z drift, then X drift, then gravity, all from the velocities set by
	/// ApplyCorrectHitVelocity.
	/// </summary>
	public virtual void UpdateDeathVelocity() {
		UpdateZ_Movement();
		UpdateX_VelocityMovement();
		UpdateHeight();
	}

	public virtual void UpdateZ_Movement() {
		// Z_Velocity has no floor, so after reaching zero it keeps decreasing and the drift
		// reverses.
		Z_Velocity -= DRAG;
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + GetZMovement());
	}

	public virtual void UpdateX_VelocityMovement() {
		X_Velocity -= DRAG;
		// Stops X at 0 and clears its velocity instead of letting drag carry the ninja past it.
		if((transform.position.x + GetX_VelocityMovement()) <= 0) {
			X_Velocity = 0;
			transform.position = new Vector3(0, transform.position.y, transform.position.z);
		}else {
			transform.position = new Vector3(transform.position.x + GetX_VelocityMovement(), transform.position.y, transform.position.z);
		}
	}

	/// <summary>
	/// Outside a standing attack, the attack clip is played at a tenth of AttackSpeed for a slowed
	/// swing.
	/// </summary>
	public virtual void StartHurt() {
		AwaitingDeath = true;
		CurrentState = State.Hurt;
		if(!InStandingAttack) {
			CurrentAnimation = ChooseAttack(CurrentAnimation[CurrentAnimation.Length - 1] - 48);
			CurrentAnimationSpeed = AttackSpeed * 0.1f;
			animation[CurrentAnimation].speed = AttackSpeed * 0.1f;

			animation.CrossFade(CurrentAnimation, CrossFadeDuration);
		}
	}

	public virtual void StartMiniHurt() {
		CurrentState = State.MiniHurt;
		CurrentAnimation = "jumptakedamage" + CurrentAnimation[CurrentAnimation.Length - 1];
		// Only the field records 10; the animation state's speed is not changed here.
		CurrentAnimationSpeed = 10;

		animation.CrossFade(CurrentAnimation, CrossFadeDuration);
	}

	public virtual void StartDying(String Attack, bool bFromSword) {
		PlayDeathVoiceAudio();
		m_BloodParticleSystem.Play();
		CurrentState = State.Dying;
		// The hit clip name is built from the current pose before knockback is applied.
		CurrentAnimation = "jumptakedamage" + CurrentAnimation[CurrentAnimation.Length - 1];
		CurrentAnimationSpeed = 1;

		ApplyCorrectHitVelocity(Attack);

		animation.CrossFade(CurrentAnimation, CrossFadeDuration);

		if(bFromSword) PlayHitSFX();
	}

	public virtual void PlayDeathVoiceAudio() {
		// Stops the main voice and plays on the second source, so the death cry is never skipped
		// like attack and kill lines.
		VoiceAudioSource.Stop();
		// The hat's value is turned into a clip index through ToString and int.Parse.
		Voice2AudioSource.clip = DeathVoiceAudio[int.Parse(DeathRH.GetRandomValue().ToString())];
		Voice2AudioSource.volume = Game.Instance.VoiceVolume * BaseVoiceSound;
		Voice2AudioSource.Play();
	}

	public virtual void PlayAttackVoiceAudio() {
		// Skips the line if a voice clip is still playing, so lines never overlap on this source.
		if(VoiceAudioSource.isPlaying)
			return;
		VoiceAudioSource.clip = AttackVoiceAudio[int.Parse(AttackRH.GetRandomValue().ToString())];
		VoiceAudioSource.volume = Game.Instance.VoiceVolume * BaseVoiceSound;
		VoiceAudioSource.Play();
	}

	public virtual void PlayKillVoiceAudio() {
		if(VoiceAudioSource.isPlaying)
			return;
		VoiceAudioSource.clip = KillVoiceAudio[int.Parse(KillRH.GetRandomValue().ToString())];
		VoiceAudioSource.volume = Game.Instance.VoiceVolume * BaseVoiceSound;
		VoiceAudioSource.Play();
	}

	public virtual void Die() {
		// In Dead state MoveY no longer stops at the ground.
		CurrentState = State.Dead;
	}

	public virtual void ApplyCorrectHitVelocity(String Attack) {
		// X is always set; Y and Z are set only by the listed cases, so unlisted attacks keep
		// their earlier values; for "jumpattack5to3" Y becomes 7.5 * 0.7 = 5.25.
		X_Velocity = HIT_STRENGHT;

		switch(Attack) {
		case "jumpattack1to2":
			Z_Velocity = -1 * HIT_STRENGHT;
			break;
		case "jumpattack2to3":
			Z_Velocity = -1 * HIT_STRENGHT;
			Y_Velocity = -1 * HIT_STRENGHT;
			break;
		case "jumpattack3to4":
			Z_Velocity = -1 * HIT_STRENGHT;
			Y_Velocity = -1 * HIT_STRENGHT;
			break;
		case "jumpattack4to5":
			Z_Velocity = HIT_STRENGHT;
			Y_Velocity = HIT_STRENGHT;
			break;
		case "jumpattack5to1":
			Y_Velocity = -1 * HIT_STRENGHT;
			break;
		case "jumpattack1to4":
			Z_Velocity = -1 * HIT_STRENGHT;
			Y_Velocity = -1 * HIT_STRENGHT;
			break;
		case "jumpattack2to5":
			Z_Velocity = HIT_STRENGHT;
			break;
		case "jumpattack3to1":
			Z_Velocity = HIT_STRENGHT;
			break;
		case "jumpattack4to2":
			Z_Velocity = -1 * HIT_STRENGHT;
			Y_Velocity = -1 * HIT_STRENGHT;
			break;
		case "jumpattack5to3":
			Z_Velocity = -1 * HIT_STRENGHT;
			Y_Velocity = HIT_STRENGHT * SLOW_MULTIPLIER;
			break;
		default:
			if(Attack == Game.BombEvent) {
				// A bomb multiplies X to about 21.75 to 26.25 and gives Y a random value from -7.5
				// to 7.5.
				X_Velocity *= UnityEngine.Random.Range(2.9f, 3.5f);
				Z_Velocity = HIT_STRENGHT;
				Y_Velocity = HIT_STRENGHT * UnityEngine.Random.Range(-1f, 1f);
			}
			break;
		}
	}

	public virtual void Update() {
		switch(GetCurrentState()) {
		case State.Running:
			// Time over length counts whole loops; removing the integer part leaves the position
			// in the current cycle, so 2.3 becomes 0.3.
			float currentAnimationNormalizedTime = animation[CurrentAnimation].time / animation[CurrentAnimation].length;
			currentAnimationNormalizedTime -= Mathf.FloorToInt(currentAnimationNormalizedTime);
			if(bIsJumping) {
				// A pending jump waits for the cycle to wrap, for example from 0.95 to 0.05, so
				// the jump starts at the beginning of a stride.
				if(currentAnimationNormalizedTime < RunningAnimationTime || currentAnimationNormalizedTime == 1) {
					StartStartingToJump();
					RunningAnimationTime = 0;
					MoveForward();
				}else {
					MoveForward();
				}
			}else {
				MoveForward();
			}
			RunningAnimationTime = currentAnimationNormalizedTime;
			break;
		case State.Jumping:
			UpdateForwardJump();
			break;
		case State.Attacking:
			MoveForwardSlowly();
			break;
		case State.Falling:
			StartLanding();
			break;
		case State.Landing:
			// Once the landing pose has played through, switches to the landing idle clip while
			// still descending.
			if(CurrentAnimation != "landingidle" && animation[CurrentAnimation].time > animation[CurrentAnimation].length) {
				CurrentAnimation = "landingidle";
				CurrentAnimationSpeed = 1;
				animation.CrossFade(CurrentAnimation, CrossFadeDuration);
			}
			if(transform.position.y <= LANDING_START ) {
				StartLandingToRun();
				UpdateForwardJump();
			}else {
				UpdateForwardJump();
			}
			break;
		case State.LandingToRun:
			if(animation[CurrentAnimation].time > animation[CurrentAnimation].length) {
				StartRunning();
				UpdateForwardJump();
			}else {
				UpdateForwardJump();
			}
			break;
		case State.Standing: return; 
		case State.JumpingInMenu:
			if(animation[CurrentAnimation].time > animation[CurrentAnimation].length) {
				// After the menu jump clip ends, the ninja is placed at START_HEIGHT and falls
				// from rest.
				transform.position = new Vector3(-2, START_HEIGHT, 0);
				StartFalling();
				Z_Velocity = 0;
				Y_Velocity = 0;
				X_Velocity = 0;
			}
			break;
		case State.VerticalyFalling:
			StartLanding();
			break;
		case State.VerticalyLanding:
			// Vertical landing only integrates height, with no forward movement.
			if(transform.position.y <= LANDING_START ) {
				StartLandingToRun();
				UpdateHeight();
			}else {
				UpdateHeight();
			}
			break;
		case State.VerticalyLandingToRun:
			if(animation[CurrentAnimation].time > animation[CurrentAnimation].length) {
				StartRunning();
				UpdateHeight();
			}else {
				UpdateHeight();
			}
			break;
		case State.Dead:
				UpdateHeight();
			break;
		case State.Hurt:
			MoveForwardSlowly();
			break;
		}
	}
	
	public virtual void UpdateFight() {
		
		// Separate from Update; while awaiting death the ninja creeps forward, otherwise a
		// finished standing attack returns to idle.
		if(AwaitingDeath) MoveForwardSlowly();
		else if(InStandingAttack && animation[CurrentAnimation].time > animation[CurrentAnimation].length) {
			InStandingAttack = false;
			StartIdle();
		}
		
	}

	public virtual void PauseInFight() {
		// Saves the state but not the clip time or speed, so a later UnPause restores those from
		// the last Pause.
		StateBeforePause = CurrentState;
		CurrentState = State.PausedInFight;
	}

	public virtual void Pause() {
		AnimationTimeBeforePause = animation[CurrentAnimation].time;
		AnimationSpeedBeforePause = animation[CurrentAnimation].speed;
		// The clip is frozen except during a fight, where it keeps playing.
		if(CurrentState != State.Fighting) animation[CurrentAnimation].speed = 0;
		StateBeforePause = CurrentState;
		CurrentState = State.Paused;
	}

	public virtual void UnPause() {
		// Clip time is rewound only when the saved state was not Fighting, matching Pause leaving
		// fight clips running.
		if(StateBeforePause != State.Fighting) animation[CurrentAnimation].time = AnimationTimeBeforePause;
		animation[CurrentAnimation].speed = AnimationSpeedBeforePause;
		CurrentState = StateBeforePause;
	}

	public virtual void PlayFootStepSFX() {
	}

	public virtual void PlayLandingSFX() {
	}

	public virtual void PlayJumpSFX() {
	}

	public virtual void PlaySwordSFX() {
		// Range with int bounds excludes the upper one, so any clip index can be chosen.
		SwordAudioSource.clip = SwordSounds[UnityEngine.Random.Range(0, SwordSounds.Length)];
		SwordAudioSource.volume = Game.Instance.SFXVolume;
		SwordAudioSource.Play();
	}

	public virtual void PlayHitSFX() {
		BodyAudioSource.clip = HitSounds[UnityEngine.Random.Range(0, HitSounds.Length)];
		BodyAudioSource.volume = Game.Instance.SFXVolume;
		BodyAudioSource.Play();
	}

	public virtual void SwordHit() {
		DispatchEvent(KILL_DEAD_CHARACTER_EVENT);
	}

	public virtual void BloodSplat() {
		if(GetCurrentState() == State.Attacking || InStandingAttack) DispatchEvent(BaseNinja.SWORD_HIT_EVENT);
	}

	public virtual void DisableNinjaOnScreen() {
		// Disabling the component stops Update; the three renderers hide the body, katana and
		// scabbard.
		enabled = m_Renderer.enabled = m_Katana.enabled = m_Scabbard.enabled = false;
	}

	public virtual void EnableNinjaOnScreen() {
		enabled = m_Renderer.enabled = m_Katana.enabled = m_Scabbard.enabled = true;
	}

	public virtual void StopBleeding() {
		m_BloodParticleSystem.Stop();
		m_BloodParticleSystem.Clear();
	}

	public virtual void SetPauseForMenu() {
		// A later UnPause then returns to Paused instead of the state saved by Pause.
		StateBeforePause = State.Paused;
	}

	public virtual bool IsAttackDone() {
		// Done when the attack flag is cleared or the clip has played past its length, and only in
		// Attacking.
		return CurrentState == State.Attacking && (!m_bInAttack || animation[CurrentAnimation].time > animation[CurrentAnimation].length);
	}

	public virtual bool IsInAttack() {
		return CurrentState == State.Attacking && m_bInAttack;
	}

	/// <summary>
	/// Update does nothing per frame in states it has no case for, such as StartingToJump,
	/// Fighting, Dying, Paused and MiniHurt.
	/// </summary>
	[Serializable]
	public enum State {
		Running,
		StartingToJump,
		Jumping,
		SurvivingAttack,
		Attacking,
		Falling,
		Landing,
		LandingToRun,
		Hurt,
		Dying,
		Dead,
		Standing,
		JumpingInMenu,
		VerticalyFalling,
		VerticalyLanding,
		VerticalyLandingToRun,
		Fighting,
		Paused,
		PausedInFight,
		MiniHurt
	}
}

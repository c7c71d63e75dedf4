/*
 * Drives an opposing ninja that moves in the opposite direction to the base ninja and runs its own
 * per-state movement each frame. It is built falling and immediately paused, so it stays frozen
 * until other code resumes it. Each fight clears a flag so that one randomly chosen
 * start-of-combat voice line plays the first time the jumping body becomes visible. While dying or
 * attacking, it hides its renderers once they leave the camera's view.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityScript.Lang;

[System.Serializable]
public class EnemyNinja : BaseNinja
{ 
	/// <summary>
	/// Clips for the start-of-combat line; the random hat below is sized from this array's length.
	/// </summary>
	public AudioClip[] StartCombatVoiceAudio;

    private RandomHat StartCombatRH;
    /// <summary>
    /// Cleared by StartFighting and set when the line plays, so the line plays at most once per
    /// fight.
    /// </summary>
    private bool StartCombatVoiceAudioSaid;

	/// <summary>
	/// Negating the base movement sends this ninja the opposite way along the lane.
	/// </summary>
	public override float GetMovement(){
		return -1 * base.GetMovement();
	}
		
	public override void Start() 
	{
		base.Start();

        // The hat is filled with as many entries as there are clips, so a drawn value can index
        // StartCombatVoiceAudio.
        StartCombatRH = ScriptableObject.CreateInstance(typeof(RandomHat)) as RandomHat;
        Game.Instance.FillRH( StartCombatRH, StartCombatVoiceAudio.Length );

		StartFalling();
		Pause();
	} 

    public override void StartFighting()
    {
        StartCombatVoiceAudioSaid = false;
        base.StartFighting();
    }

    public virtual void PlayStartCombatVoiceAudio()
    {
        StartCombatVoiceAudioSaid = true;

        // The hat's drawn value goes through ToString and parseInt to get an int index; it must
        // stay below the clip count.
        int VoiceIndex = UnityBuiltins.parseInt( StartCombatRH.GetRandomValue().ToString() );

        VoiceAudioSource.clip = StartCombatVoiceAudio[ VoiceIndex ];
        VoiceAudioSource.volume = Game.Instance.VoiceVolume * BaseVoiceSound;
        VoiceAudioSource.Play();
    }

	public override void UpdateForwardJump()
	{
		UpdateHeight();
		MoveForwardSlowly();
	}
	
	/// <summary>
	/// The local CurrentState hides any field of that name; each frame exactly one branch runs, and
	/// unlisted states fall through to the base update.
	/// </summary>
	public override void Update(){
 		BaseNinja.State CurrentState = GetCurrentState();

		if (CurrentState == BaseNinja.State.StartingToJump)
		{
			// Once the clip has run past its length the jump starts; after the halfway point the
			// forward arc is applied; before that the ninja only creeps forward.
			if( animation[CurrentAnimation].time > animation[CurrentAnimation].length )
				StartJumping();
			else if( animation[CurrentAnimation].normalizedTime > 0.5f )
				UpdateForwardJump();
			else
				MoveForwardSlowly();
		}
		else if( CurrentState == BaseNinja.State.Fighting )
		{
			// The arc keeps being applied only while the ninja is still rising, and it backs away
			// on every fighting frame.
			if( Y_Velocity > 0 )
				UpdateForwardJump();
			MoveBackwardSlowly();
			
			UpdateFight();
		}
		else if( CurrentState == BaseNinja.State.Jumping )
		{
            // Needs a child named exactly as given; the voice waits until that body renderer is on
            // screen.
            if (!StartCombatVoiceAudioSaid && transform.FindChild("Ninja_Body_V01_001").renderer.isVisible)
                PlayStartCombatVoiceAudio();
		} 
		else if( CurrentState == BaseNinja.State.Dying )
		{
			// Renderers stay enabled only while visible, and the ninja keeps falling until its
			// height reaches zero, then Die runs.
			m_Renderer.enabled = m_Katana.enabled = m_Scabbard.enabled = m_Renderer.isVisible;
			
			if( transform.position.y > 0 )
				UpdateDeathVelocity();
			else
				Die();
		}
		else if (CurrentState == BaseNinja.State.Attacking )
		{
	 		if(!m_Renderer.isVisible){
	 			m_Renderer.enabled = m_Katana.enabled = m_Scabbard.enabled = false;
	 			animation.Stop();
	 		}	
			MoveForwardVerySlowly();
		}			
		else if( CurrentState == BaseNinja.State.Paused ) 
		{
			// A ninja paused mid-fight or mid-jump keeps drifting backward so it does not freeze
			// in place.
			if( StateBeforePause == BaseNinja.State.Fighting || StateBeforePause == BaseNinja.State.Jumping )
			{
				MoveBackwardVerySlowly();
			}
		}
		else if (CurrentState == BaseNinja.State.Hurt){
			MoveBackwardVerySlowly();
		}			
		else 
			base.Update();
	}
}

/*
 * Extends the emitter so each Emit also plays the component's audio source at the game's current
 * SFX volume.
 */
using UnityEngine;

[System.Serializable]
public class SingleParticleEmitterControllerWithSound : SingleParticleEmitterController
{
	public override void Emit (float X_pos)
	{
		base.Emit(X_pos);
		audio.volume=Game.Instance.SFXVolume;
		audio.Play();
	}
	
	public override void Emit (Vector2 pos)
	{
		base.Emit(pos);
		audio.volume=Game.Instance.SFXVolume;
		audio.Play();
	}
	
}

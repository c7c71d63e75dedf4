/*
 * Forwards Play, Stop and Clear to the assigned ParticleSystem, which must be set before any call.
 */
using UnityEngine;

[System.Serializable]
public class ParticleEffectWithParticleSystem : ParticleEffect {
	public ParticleSystem m_ParticleSystem;

	public override void Play() {
		m_ParticleSystem.Play();
	}

	public override void Stop() {
		m_ParticleSystem.Stop();
	}

	public override void Clear() {
		m_ParticleSystem.Clear();
	}
}

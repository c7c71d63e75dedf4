/*
 * Keeps one particle system behind a static Instance and plays it at a requested position;
 * Instance refers to whichever object awoke last.
 */
using UnityEngine;

[System.Serializable]
public class SingleParticleEmitterController : MonoBehaviour
{
	[System.NonSerialized]
	public static SingleParticleEmitterController Instance;
	public ParticleSystem m_ParticleEmitter;
	public virtual void Awake ()
	{
		Instance = this;
	}
	public virtual void Emit (float X_pos)
	{
		// Only x changes; y and z keep the emitter's current values.
		m_ParticleEmitter.transform.position = new Vector3 (X_pos, m_ParticleEmitter.transform.position.y, m_ParticleEmitter.transform.position.z);
		m_ParticleEmitter.Play ();
	}
	public virtual void Emit (Vector2 pos)
	{
		// Sets x and y from the vector and keeps the current z.
		m_ParticleEmitter.transform.position = new Vector3 (pos.x, m_ParticleEmitter.transform.position.y, m_ParticleEmitter.transform.position.z);
		m_ParticleEmitter.transform.position = new Vector3 (m_ParticleEmitter.transform.position.x, pos.y, m_ParticleEmitter.transform.position.z);
		m_ParticleEmitter.Play ();
	}
}

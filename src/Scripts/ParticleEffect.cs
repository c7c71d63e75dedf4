/*
 * Base effect with empty Play, Stop and Clear that subclasses override.
 */
using UnityEngine;

[System.Serializable]
public class ParticleEffect : MonoBehaviour {
	public virtual void Play() {
	}

	public virtual void Stop() {
	}

	public virtual void Clear() {
	}
}

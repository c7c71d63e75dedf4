/*
 * Keeps two wrapping counters: an index into ParticleList and a depth value that cycles between
 * 100 and 200.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class ParticleController : UnityEngine.MonoBehaviour {
	public UnityEngine.Transform SmokePrefab;
	public UnityEngine.Camera m_Camera2D;
	public float ParticleFrequency;
	public int ParticleCount;
	private List<UnityEngine.Transform> ParticleList = new List<UnityEngine.Transform>();
	private int CurrentParticle;
	private int MaxCurrentParticleZ = 200;
	private int BaseCurrentParticleZ = 100;
	private int CurrentParticleZ = 100;
	public int CurrentAnim;

	public virtual void Awake() {
		CurrentParticle = 0;
	}

	public virtual void IncrementCurrentParticleZ() {
		// Counts 100, 101, ... 200, then returns to 100.
		CurrentParticleZ = (CurrentParticleZ < MaxCurrentParticleZ) ? CurrentParticleZ + 1 : BaseCurrentParticleZ;
	}

	public virtual void IncrementCurrentParticle() {
		// Wraps to 0 after the last index; with an empty list the test 1 <= -1 fails, so the index
		// stays 0.
		CurrentParticle = (CurrentParticle + 1 <= ParticleList.Count - 1) ? CurrentParticle + 1 : 0;
	}

	public virtual void Emit(UnityEngine.Vector2 PreviousMousePosition, UnityEngine.Vector2 CurrentMousePosition) {}
}

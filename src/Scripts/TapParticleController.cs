/*
 * Pools a fixed number of tap-effect instances and reuses them in turn. Awake makes ParticleCount
 * inactive copies of the prefab under this object. Emit places the current copy at the tapped
 * screen point in world space and sets its depth. It then activates the copy, restarts its
 * PackedSprite animation and moves to the next slot. Depth rises from 100 by one per tap and wraps
 * back to 100 after 200.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TapParticleController : MonoBehaviour {
	public Transform TapParticlePrefab;
	public Camera m_Camera2D;
	public int ParticleCount;

	List<Transform> ParticleList;
	int CurrentParticle;

	int MaxCurrentParticleZ = 200;
	int BaseCurrentParticleZ = 100;
	int CurrentParticleZ;

	public TapParticleController() {
		ParticleList = new System.Collections.Generic.List<UnityEngine.Transform>();
		MaxCurrentParticleZ = 200;
		BaseCurrentParticleZ = 100;
		CurrentParticleZ = BaseCurrentParticleZ;
	}

	public virtual void IncrementCurrentParticleZ() {
		CurrentParticleZ = (CurrentParticleZ < MaxCurrentParticleZ) ? (CurrentParticleZ + 1) : BaseCurrentParticleZ;
	}

	public virtual void IncrementCurrentParticle() {
		// With 3 particles the slot goes 0, 1, 2, 0.
		CurrentParticle = (((CurrentParticle + 1) <= (ParticleList.Count - 1)) ? (CurrentParticle + 1) : 0);
	}

	public virtual void Awake() {
		for (int i = 0; i < ParticleCount; i++) {
			ParticleList.Add(((Transform)(UnityEngine.Object.Instantiate(TapParticlePrefab))));
			ParticleList[(ParticleList.Count - 1)].transform.parent = base.transform;
			ParticleList[(ParticleList.Count - 1)].gameObject.SetActive(false);
		}
		CurrentParticle = 0;
	}

	public virtual void Emit(Vector2 CurrentMousePosition) {
		ParticleList[CurrentParticle].position = m_Camera2D.ScreenToWorldPoint(CurrentMousePosition);
		var temp_Position = ParticleList[CurrentParticle].position;
		// This overwrites the z from the conversion, since a Vector2 input carries z 0.
		temp_Position.z = CurrentParticleZ;
		ParticleList[CurrentParticle].position = temp_Position;
		IncrementCurrentParticleZ();
		ParticleList[CurrentParticle].gameObject.SetActive(true);
		(((ParticleList[CurrentParticle].GetComponent("PackedSprite")) as PackedSprite)).PlayAnim(0);
		IncrementCurrentParticle();
	}
}

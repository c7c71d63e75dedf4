/*
 * Turns its object off once Energie seconds of real time, not affected by timeScale, have passed
 * since it was last enabled.
 */
using UnityEngine;

[System.Serializable]
public class TouchTrailParticle : MonoBehaviour {
	public float Energie;

	float BirthTime;

	public TouchTrailParticle() {
		Energie = 0.3f;
	}

	public virtual void OnEnable() {
		BirthTime = Time.realtimeSinceStartup;
	}

	public virtual void Update() {
		if (!((Time.realtimeSinceStartup - BirthTime) <= Energie)) {
			gameObject.SetActive(false);
		}
	}
}

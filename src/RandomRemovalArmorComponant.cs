/*
 * Armor that removes groups in random order: Start puts one index per group into RH, OnEnable
 * calls Reset on it, and hits below the group count deactivate RH-chosen groups.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomRemovalArmorComponant : ArmorComponant {
	private RandomHat RH;

	public override void Awake() {
		RH = ScriptableObject.CreateInstance(typeof(RandomHat)) as RandomHat;
		base.Awake();
	}

	public override void Start() {
		int i = 0;
		foreach (ArmorRemovalGroup arg in Componants) {
			RH.AddValue(i++);
		}
	}

	public override void OnEnable() {
		RH.Reset();
		base.OnEnable();
	}

	public override void GetHit() {
		if ((--HP) < Componants.Length) Componants[int.Parse(RH.GetRandomValue().ToString())].gameObject.SetActive(false);
	}
}

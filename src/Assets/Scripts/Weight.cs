/*
 * Holds a weight's base, step and cap, with CurrentWeight set to BaseValue when constructed.
 */
using System;

[System.Serializable]
public class Weight
{
	public float BaseValue;
	public float Increment;
	public float MaxValue;
	[UnityEngine.HideInInspector]
	public float CurrentWeight;

	public Weight()
	{
		CurrentWeight = BaseValue;
	}
}

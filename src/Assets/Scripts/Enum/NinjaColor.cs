/*
 * Lists the colour variants a ninja can have.
 */
using UnityEngine;

[System.Serializable]
public enum NinjaColor
{
	Grey,
	Blue,
	Red,
	White
}

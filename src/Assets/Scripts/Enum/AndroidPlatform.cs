/*
 * Lists the Android store builds the game can target.
 */
using UnityEngine;

[System.Serializable]
public enum AndroidPlatform
{
	Google,
	Amazon
}

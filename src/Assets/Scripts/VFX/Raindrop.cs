/*
 * Moves one raindrop down and recycles it. Once below EndHeight it waits a random delay, then
 * jumps back to BaseHeight at a new random x and speed. The static ranges are shared by every
 * raindrop and must be set before the drops awake, since Awake samples them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Raindrop : MonoBehaviour
{
	[System.NonSerialized]
	public static float BaseHeight;
	[System.NonSerialized]
	public static float EndHeight;
	[System.NonSerialized]
	public static float MinX;
	[System.NonSerialized]
	public static float MaxX;
	[System.NonSerialized]
	public static float MinDelay;
	[System.NonSerialized]
	public static float MaxDelay;
	[System.NonSerialized]
	public static float MinScale;
	[System.NonSerialized]
	public static float MaxScale;
	/// <summary>
	/// Both values are negative so the drop moves down; Random.Range accepts them in either order,
	/// giving speeds between 40 and 60 units per second.
	/// </summary>
	[System.NonSerialized]
	public static float MinVelocity = -40;
	[System.NonSerialized]
	public static float MaxVelocity = -60;
	   float CurrentVelocity;
	   bool Spawning;
	public virtual void Awake ()
	{
		float scale = Random.Range (MinScale, MaxScale);
		transform.localScale = new Vector3 (transform.localScale.x, scale, transform.localScale.z);
		transform.localScale=new Vector3 (scale,transform.localScale.y, transform.localScale.z);
		float pos = Random.Range (MinX, MaxX);
		transform.localPosition = new Vector3 (pos, transform.localPosition.y, transform.localPosition.z);
		CurrentVelocity = Random.Range (MinVelocity, MaxVelocity);
	}
	public virtual IEnumerator Spawn ()
	{
		yield return new WaitForSeconds(Random.Range (MinDelay, MaxDelay));
		CurrentVelocity = Random.Range (MinVelocity, MaxVelocity);
		transform.localPosition = new Vector3 (transform.localPosition.x, BaseHeight, transform.localPosition.z);
		transform.localPosition = new Vector3 (Random.Range (MinX, MaxX), transform.localPosition.y, transform.localPosition.z);
		// Clearing the flag lets the next fall below EndHeight trigger another respawn.
		Spawning = false;
	}
	public virtual void Update ()
	{
		if (transform.localPosition.y > EndHeight) {
			UpdateMovement ();
		} else {
			// The flag ensures only one respawn coroutine runs while the drop waits below
			// EndHeight.
			if (!Spawning) {
				Spawning = true;
				StartCoroutine (Spawn());
			}
		}
	}
	public virtual void UpdateMovement ()
	{
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + CurrentVelocity * Time.deltaTime, transform.localPosition.z);
	}
}

/*
 * Each frame, after regular updates, copies the target's x position onto this object, keeping its
 * own y and z.
 */
using UnityEngine;




[System.Serializable]
public class Follower : MonoBehaviour
{
	public Transform target ;
	
	public Follower()
	{
	}
	
	public virtual  void LateUpdate ()
	{
		Vector3 position = transform.position ;
		position.x = target.position.x ;
		transform.position = position ;
	}
	
	public virtual void Main ()
	{
	}
}

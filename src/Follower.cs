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
		float _transform_position_x_1 = target.position.x ;
		
		Vector3 _transform_position_2 = transform.position ;
		
		float _transform_position_x_3;
		_transform_position_2.x = _transform_position_x_3 = _transform_position_x_1 ;
		
		Vector3 _transform_position_4;
		transform.position = _transform_position_4 = _transform_position_2 ;
	}
	
	public virtual void Main ()
	{
	}
}

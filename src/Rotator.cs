using UnityEngine;

[System.Serializable]
public class Rotator : MonoBehaviour
{
	public float  m_fSpeed;
	
	float  m_fBaseScaleX;
	
	float  m_fBaseScaleY;
	
	public Rotator()
	{
		m_fSpeed = 1;
	}
	
	public virtual  void Start ()
	{
		m_fBaseScaleX = transform.parent.localScale.x;
		
		m_fBaseScaleY = transform.parent.localScale.y;
	}
	
	public virtual  void Update ()
	{
		int _local1 = 1;
		
		Vector3 _transform_parent_localScale_2 = transform.parent.localScale;
		
		float _localScale_x_3;
		_transform_parent_localScale_2.x = _localScale_x_3 = _local1;
		
		Vector3 _transform_parent_transform_parent_localScale_4;
		
		transform.parent.localScale = _transform_parent_transform_parent_localScale_4 = _transform_parent_localScale_2;
		
		int _local2 = 1;
		
		Vector3 _transform_parent_transform_parent_localScale_5 = transform.parent.localScale;
		
		float _localScale_y_6;
		_transform_parent_transform_parent_localScale_5.y = _localScale_y_6 = _local2;
		
		Vector3 _transform_parent_transform_parent_transform_parent_localScale_7;
		
		transform.parent.localScale = _transform_parent_transform_parent_transform_parent_localScale_7 = _transform_parent_transform_parent_localScale_5;
		
		Quaternion _transform_localRotation_8 = transform.localRotation;
		
		Quaternion _transform_localRotation_9;
		transform.localRotation = _transform_localRotation_9 = _transform_localRotation_8 * Quaternion.AngleAxis(m_fSpeed * Time.deltaTime, new Vector3((float)0, (float)0, (float)1));
		
		float _m_fBaseScaleX_10 = m_fBaseScaleX;
		
		Vector3 _transform_parent_transform_parent_transform_parent_localScale_11 = transform.parent.localScale;
		
		float _localScale_x_12;
		_transform_parent_transform_parent_transform_parent_localScale_11.x = _localScale_x_12 = _m_fBaseScaleX_10;
		
		Vector3 _transform_parent_transform_parent_transform_parent_transform_parent_localScale_13;
		
		transform.parent.localScale = _transform_parent_transform_parent_transform_parent_transform_parent_localScale_13 = _transform_parent_transform_parent_transform_parent_localScale_11;
		
		float _m_fBaseScaleY_14 = m_fBaseScaleY;
		
		Vector3 _transform_parent_transform_parent_transform_parent_transform_parent_localScale_15 = transform.parent.localScale;
		
		float _localScale_y_16;
		_transform_parent_transform_parent_transform_parent_transform_parent_localScale_15.y = _localScale_y_16 = _m_fBaseScaleY_14;
		
		Vector3 _transform_parent_transform_parent_transform_parent_transform_parent_transform_parent_localScale_17;
		
		transform.parent.localScale = _transform_parent_transform_parent_transform_parent_transform_parent_transform_parent_localScale_17 = _transform_parent_transform_parent_transform_parent_transform_parent_localScale_15;
	}
}

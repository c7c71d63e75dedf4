/*
 * Keeps this object under the camera and slides a second background transform left at a steady
 * rate. Start stores both starting positions so ResetBGM can put them back. LateUpdate runs after
 * all Update calls, so it sees where the camera ended up. It runs three steps in order: follow the
 * camera, shift the background, then call MoveInvisibleBackgroundIntoPlace, which is empty here
 * and overridden to recycle tiles.
 */
using UnityEngine;

[System.Serializable]
public class BackGroundManager : MonoBehaviour {
	public float MovementSpeed;
	public Transform m_Camera;
	public Transform m_FullBackground;
	public float HeightDiffrence;

	protected bool bBackgroundNowVisible;
	public bool m_XOnly;

	Vector3 BasePosition;
	Vector3 Base_m_FullBackgroundPosition;

	public BackGroundManager() {
		MovementSpeed = 0.5f;
	}

	public virtual void Start() {
		BasePosition = transform.position;
		Base_m_FullBackgroundPosition = m_FullBackground.transform.position;
	}

	public virtual void ResetBGM() {
		transform.position = BasePosition;
		m_FullBackground.transform.position = Base_m_FullBackgroundPosition;
	}

	public virtual void LateUpdate() {
		MoveBackground();
		ShiftBackground();
		MoveInvisibleBackgroundIntoPlace();
	}

	public virtual void MoveBackground() {
		var temp_position = transform.position;
		temp_position.x = m_Camera.position.x;
		transform.position = temp_position;
		if (!m_XOnly) {
			var temp_position_2 = transform.position;
			// Y follows the camera plus HeightDiffrence, and with m_XOnly set y stays where it
			// was.
			temp_position_2.y = (m_Camera.position.y + HeightDiffrence);
			transform.position = temp_position_2;
		}
	}

	public virtual void ShiftBackground() {
		var temp_position = m_FullBackground.position;
		temp_position.x = (m_FullBackground.position.x - GetMovement());
		m_FullBackground.position = temp_position;
	}

	public virtual float GetMovement() {
		// At 60 fps with speed 0.5 this is about 0.0083 units a frame, which is 0.5 units a second
		// at any frame rate.
		return (Time.deltaTime * MovementSpeed);
	}

	public virtual void MoveInvisibleBackgroundIntoPlace() {
	}
}

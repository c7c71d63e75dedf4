/*
 * Moves a background holder by a fraction of each camera step for parallax, and keeps a row of
 * tiles edge to edge, moving tiles that leave view up behind their predecessor. Awake stores the
 * camera position, lines the tiles up from tile 0 and marks them all moved. LateUpdate moves the
 * holder by the camera change since the last frame. Once any tile has been seen, it also
 * repositions hidden tiles from m_MovementStartIndex on, then stores the camera position for the
 * next frame's change. ResetBGM rebuilds the row and restores the holder to where Init recorded
 * it.
 */
using UnityEngine;

[System.Serializable]
public class BackGroundManager2D : MonoBehaviour {
	public Transform m_MovingCamera;
	public float X_MovementRatio;
	public float Y_MovementRatio;

	protected bool bBackgroundNowVisible;

	Vector3 BasePosition;
	Vector3 LastCameraPosition;

	public Transform[] m_BackgroundArray;
	bool[] m_BackgroundMovedArray;
	public int m_MovementStartIndex;

	Vector3 FirstBackgroundBasePosition;

	public virtual void Init() {
		BasePosition = transform.position;
	}

	public virtual void Awake() {
		LastCameraPosition = m_MovingCamera.position;
		m_BackgroundMovedArray = new System.Boolean[m_BackgroundArray.Length];
		if (m_BackgroundArray.Length != 0) {
			FirstBackgroundBasePosition = m_BackgroundArray[0].localPosition;
		}
		SetBackGroundPositionAtStart();
	}

	public virtual void SetBackGroundPositionAtStart() {
		if (m_BackgroundMovedArray.Length != 0) {
			m_BackgroundMovedArray[0] = true;
		}
		for (int i = 1; i < m_BackgroundArray.Length; i++) {
			m_BackgroundMovedArray[i] = true;
			var temp_position = m_BackgroundArray[i].position;
			// Places tile i edge to edge with tile i-1: if the previous tile is at x=0 with width
			// 10 and this one is 8 wide, x becomes 0+5+4=9, so the edges meet at 5.
			temp_position.x = ((m_BackgroundArray[(i - 1)].position.x + (m_BackgroundArray[(i - 1)].renderer.bounds.size.x / 2)) + (m_BackgroundArray[i].renderer.bounds.size.x / 2));
			m_BackgroundArray[i].position = temp_position;
		}
	}

	public virtual void ResetBGM() {
		if (m_BackgroundArray.Length != 0) {
			m_BackgroundArray[0].localPosition = FirstBackgroundBasePosition;
		}
		SetBackGroundPositionAtStart();
		LastCameraPosition = m_MovingCamera.position;
		transform.position = BasePosition;
	}

	public virtual void LateUpdate() {
		MoveBackground();
		if (bBackgroundNowVisible) {
			MoveInvisibleBackgroundIntoPlace(m_MovementStartIndex);
		}
		else {
			foreach(Transform t in m_BackgroundArray) {
				bBackgroundNowVisible = ((bBackgroundNowVisible == true) ? bBackgroundNowVisible : t.renderer.isVisible);
			}
		}
		LastCameraPosition = m_MovingCamera.position;
	}

	public virtual void MoveBackground() {
		var translation = (m_MovingCamera.position - LastCameraPosition);
		var temp_position = transform.position;
		temp_position.x = (transform.position.x + (translation.x * X_MovementRatio));
		transform.position = temp_position;
		var temp_position_2 = transform.position;
		temp_position_2.y = (transform.position.y + (translation.y * Y_MovementRatio));
		transform.position = temp_position_2;
	}

	public virtual void MoveInvisibleBackgroundIntoPlace(int FirstToMoveIndex) {
		int PreviousIndex = 0;
		for (int i = FirstToMoveIndex; i < m_BackgroundArray.Length; i++) {
			if (!m_BackgroundArray[i].renderer.isVisible) {
				// A tile jumps once per trip out of view, because the flag clears only while the
				// tile is visible, so a tile that stays hidden is not pushed on every frame.
				if (!m_BackgroundMovedArray[i]) {
					m_BackgroundMovedArray[i] = true;
					PreviousIndex = GetPreviousBackGroundIndex(i);
					var temp_position = m_BackgroundArray[i].position;
					temp_position.x = ((m_BackgroundArray[PreviousIndex].position.x + (m_BackgroundArray[PreviousIndex].renderer.bounds.size.x / 2)) + (m_BackgroundArray[i].renderer.bounds.size.x / 2));
					m_BackgroundArray[i].position = temp_position;
				}
			}
			else {
				m_BackgroundMovedArray[i] = false;
			}
		}
	}

	public virtual int GetPreviousBackGroundIndex(int CurrentIndex) {
		// Wraps to the last tile. With 4 tiles and a start index of 0, tile 0 follows tile 3 and
		// tile 2 follows tile 1.
		return ((CurrentIndex <= m_MovementStartIndex) ? (m_BackgroundArray.Length - 1) : (CurrentIndex - 1));
	}
}

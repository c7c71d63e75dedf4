/*
 * Extends the camera-following background with an array of tiles kept edge to edge. After any tile
 * has been visible, a tile that goes out of view is placed just right of its predecessor, and tile
 * 0 follows the last tile. Awake lines the tiles up from tile 0 and marks tiles 1 onward as moved,
 * so hidden tiles are not shifted again before they have been seen.
 */
using UnityEngine;

[System.Serializable]
public class BackGroundManagerWithoutRare : BackGroundManager {
	public Transform[] m_BackgroundArray;
	bool[] m_BackgroundMovedArray;

	public virtual void Awake() {
		m_BackgroundMovedArray = new System.Boolean[m_BackgroundArray.Length];
		int PreviousIndex = 0;
		for (int i = 1; i < m_BackgroundArray.Length; i++) {
			PreviousIndex = GetPreviousBackGroundIndex(i);
			var temp_position = m_BackgroundArray[i].position;
			temp_position.x = ((m_BackgroundArray[PreviousIndex].position.x + (m_BackgroundArray[PreviousIndex].renderer.bounds.size.x / 2)) + (m_BackgroundArray[i].renderer.bounds.size.x / 2));
			m_BackgroundArray[i].position = temp_position;
			m_BackgroundMovedArray[i] = true;
		}
	}

	public override void MoveInvisibleBackgroundIntoPlace() {
		if (!bBackgroundNowVisible) {
			foreach(Transform t in m_BackgroundArray) {
				bBackgroundNowVisible = ((bBackgroundNowVisible == true) ? bBackgroundNowVisible : t.renderer.isVisible);
			}
		}
		if (bBackgroundNowVisible) {
			int PreviousIndex = 0;
			for (int i = 0; i < m_BackgroundArray.Length; i++) {
				if (!m_BackgroundArray[i].renderer.isVisible) {
					// The flag allows one move per time out of view, and visibility clears it.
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
	}

	public virtual int GetPreviousBackGroundIndex(int CurrentIndex) {
		// With 3 tiles, index 0 gives 2 and index 2 gives 1.
		return ((CurrentIndex < 1) ? (m_BackgroundArray.Length - 1) : (CurrentIndex - 1));
	}
}

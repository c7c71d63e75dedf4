/*
 * Cycles three background tiles end to end in local space and inserts a rare tile once. After tile
 * 1 has first been seen, each hidden tile moves right of its neighbour: 2 after 1, 3 after 2, and
 * 1 after 3. The first time tile 1 leaves view, it goes after the rare tile instead.
 */
using UnityEngine;

[System.Serializable]
public class BackGroundManagerWithRare : BackGroundManager {
	public Transform m_Background1;
	public Transform m_Background2;
	public Transform m_Background3;
	public Transform m_RareBackground;

	bool bRareBackGroundWasSeen;

	public override void MoveInvisibleBackgroundIntoPlace() {
		if (!bBackgroundNowVisible) {
			bBackgroundNowVisible = m_Background1.renderer.isVisible;
		}
		if (bBackgroundNowVisible) {
			// Tile 1 moves first, so tiles 2 and 3, if hidden too, chain off its new spot in the
			// same frame.
			if (!m_Background1.renderer.isVisible) {
				if (!bRareBackGroundWasSeen) {
					var temp_localPosition = m_Background1.localPosition;
					temp_localPosition.x = (m_RareBackground.localPosition.x + m_RareBackground.renderer.bounds.size.x);
					m_Background1.localPosition = temp_localPosition;
					bRareBackGroundWasSeen = true;
				}
				else {
					var temp_localPosition_2 = m_Background1.localPosition;
					temp_localPosition_2.x = (m_Background3.localPosition.x + m_Background3.renderer.bounds.size.x);
					m_Background1.localPosition = temp_localPosition_2;
				}
			}
			if (!m_Background2.renderer.isVisible) {
				var temp_localPosition_3 = m_Background2.localPosition;
				temp_localPosition_3.x = (m_Background1.localPosition.x + m_Background1.renderer.bounds.size.x);
				m_Background2.localPosition = temp_localPosition_3;
			}
			if (!m_Background3.renderer.isVisible) {
				var temp_localPosition_4 = m_Background3.localPosition;
				temp_localPosition_4.x = (m_Background2.localPosition.x + m_Background2.renderer.bounds.size.x);
				m_Background3.localPosition = temp_localPosition_4;
			}
		}
	}
}

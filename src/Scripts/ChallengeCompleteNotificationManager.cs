/*
 * Queues challenge-complete notifications and shows them one at a time. AddNotification appends to
 * three parallel lists, which stay index-aligned. Each frame, Update takes the front entry only
 * when the notification object is inactive and the in-game skill tree is not open. It then fills
 * in the title and level texts, adds the points to the score, activates the object and plays its
 * sound.
 */
using UnityEngine;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[System.Serializable]
public class ChallengeCompleteNotificationManager : MonoBehaviour {
	List<string> NotificationTitleList;
	List<string> NotificationLevelList;
	List<int> NotificationPointsList;
	public ChallengeCompleteNotification m_ChallengeCompleteNotification;

	public ChallengeCompleteNotificationManager() {
		NotificationTitleList = new System.Collections.Generic.List<string>();
		NotificationLevelList = new System.Collections.Generic.List<string>();
		NotificationPointsList = new System.Collections.Generic.List<int>();
	}

	public virtual void Start() {
		m_ChallengeCompleteNotification.gameObject.SetActive(false);
	}

	public virtual void Update() {
		if ((NotificationTitleList.Count > 0 && !m_ChallengeCompleteNotification.gameObject.activeSelf) && !Game.Instance.m_MenuScript.IsInInGameSkillTree()) {
			m_ChallengeCompleteNotification.m_TitleText.Text = NotificationTitleList[0];
			m_ChallengeCompleteNotification.m_LevelText.Text = NotificationLevelList[0];
			Game.Instance.m_ScoreManager.AddToScore(NotificationPointsList[0], 1);
			m_ChallengeCompleteNotification.gameObject.SetActive(true);
			// Removing from the front of all three lists together keeps the next entry aligned at
			// index 0.
			NotificationTitleList.RemoveAt(0);
			NotificationLevelList.RemoveAt(0);
			NotificationPointsList.RemoveAt(0);
			m_ChallengeCompleteNotification.audio.Play();
		}
	}

	public virtual void AddNotification(string szTitle, string szLevel, int iPoints) {
		NotificationTitleList.Add(szTitle);
		NotificationLevelList.Add(szLevel);
		NotificationPointsList.Add(iPoints);
	}
}

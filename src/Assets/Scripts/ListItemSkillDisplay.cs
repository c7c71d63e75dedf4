/*
 * Shows the list item only when its linked skill is unlocked and reports whether it is now active.
 */
using System;
using UnityEngine;

[Serializable]
  public class ListItemSkillDisplay : MonoBehaviour {
  	public SkillDisplay LinkedDisplay;
    public UIListItem   m_UIListItem;

  public virtual bool UpdateDisplay() {
    gameObject.SetActive( LinkedDisplay.IsUnlocked() );
    return gameObject.activeSelf;
  }

}

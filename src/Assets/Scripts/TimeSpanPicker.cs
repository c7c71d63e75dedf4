/*
 * Button that sets the highscore time span, clears and refetches the list, toggles the parent's
 * DDL panel and plays a click.
 */
using System;
using UnityEngine;

[Serializable]
  public class TimeSpanPicker : MonoBehaviour {
    
    public int           m_TimeSpan;
    public HSDisplay     m_HSDisplay;
    
    public virtual void Onclick() {
      m_HSDisplay.m_CurrentTimeSpan = m_TimeSpan;
      m_HSDisplay.EmptyScrollList();
      m_HSDisplay.FillScrollList();

      ( transform.parent.GetComponent("DDL") as DDL ).TogglePanel();

      Game.Instance.PlayButtonSound();
    }

    public virtual void Main() {}

}

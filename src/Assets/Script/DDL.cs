/*
 * Drop-down for picking a time span. The button toggles the item list and its background together,
 * and only the top item that matches HSDisplay's current time span is shown.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DDL : MonoBehaviour {
	
	public List<UIButton> Items;
	public UIButton DDL_Button;
	public GameObject m_BG;
	
	public List<UIButton> TopItems;
	
	private bool Active;
	
	public virtual void Start(){
		
		foreach( UIButton Item in Items){
			Item.gameObject.SetActive(false);
		}
		
		m_BG.SetActive(false);
		
		UpdateTopButton();
	}
	
	public virtual void UpdateTopButton(){
		
		foreach( UIButton Item in TopItems){
			Item.gameObject.SetActive(false);
		}
		
		// m_CurrentTimeSpan is used as an index, so TopItems needs one entry for each span.
		TopItems[HSDisplay.Instance.m_CurrentTimeSpan].gameObject.SetActive(true);
		
	}
	
	public virtual void OnDisable(){
		// Closes an open panel on disable, so the list starts closed the next time it is shown.
		if(Active)
			TogglePanel();
	}
	
	public virtual void DDL_ButtonOnclick(){
		TogglePanel();
		Game.Instance.PlayButtonSound();
	}
	
	public virtual void TogglePanel(){
		Active = !Active;
		
		foreach( UIButton Item in Items){
			Item.gameObject.SetActive(Active);
		}
		
		m_BG.SetActive(Active);
		
		UpdateTopButton();
	}
}

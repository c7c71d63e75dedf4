/*
		BackToMenuConfirmationDisplay.cs
		
	Attach this script as a component of any game object
	with a panel and buttons that represent yes/no
	confirmation for going back to previous screen	
	
	INPUT:
	
	Drag a button representing the YES option
	onto the object variable
	
*/

using System;

[System.Serializable]
public class BackToMenuConfirmationDisplay : UnityEngine.MonoBehaviour
{	
	/// <summary>
	/// MenuScript.BackToMenuButtonClick disables this button when it shows the display. Both
	/// answers here enable it again.
	/// </summary>
	public UIButton BackToMenuButton;

    public virtual void MenuButtonClick()
	{		
		// set the button control to enabled so it can actually be 
		// clicked again for another purpose in the future
		BackToMenuButton.controlIsEnabled = true;
		// do what it was normally supposed to do
		Game.Instance.ReturnToMenu();
		
		// disable this screen so it doesn't show anymore
		this.gameObject.SetActive(false);
		Game.Instance.PlayButtonSound();
	}
	
    public virtual void GameButtonClick()
	{
		// set the button control to enabled so it can actually be 
		// clicked again for another purpose in the future
		BackToMenuButton.controlIsEnabled = true;
	
		// resume the game if we were paused when we came in
		if (!Game.Instance.m_MenuScript.m_bAlreadyPaused)		
		{
			// m_bAlreadyPaused is true when the game was already paused before the display opened,
			// so only the pause MenuScript added is undone.
			Game.Instance.UnPause();
		
		}

		// disable this screen so it doesn't show anymore
		this.gameObject.SetActive(false);
		Game.Instance.PlayButtonSound();
	}
}

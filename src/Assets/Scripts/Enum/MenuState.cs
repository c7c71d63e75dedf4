/*
 * Names each menu screen or game phase the interface can be in.
 */
using UnityEngine;

[System.Serializable]
public enum MenuState
{
    None,
	MainMenu,
	Armory,
	SkillTree,
	Challenges,
	Highscores,
	Options,
	Fight,
	Tutorial,
	InGame,
	Play,
	Shop,
    Confirmation,
	Tapjoy,
	Credits,
}

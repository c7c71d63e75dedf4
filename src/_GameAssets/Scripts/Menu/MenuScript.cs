/*
 * Handles menu button presses with small hand-written generator classes, one per button, each of
 * which MenuScript can run as a coroutine. Each outer routine only holds the MenuScript and hands
 * out a fresh Enumerator. On its first MoveNext the Enumerator plays sounds, sets
 * m_UIManager.blockInput and bumps the pressed button's scale, then yields a WaitForSeconds of
 * ButtonWaitTime. On the next MoveNext it sets m_eNextMenuState and starts a Move coroutine on the
 * menu, or does the button's own work, and then finishes. Only the daily reward routine turns
 * blockInput off itself.
 */
using System;

using Boo.Lang;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using AndroidND;

using CodeStage.AntiCheat.ObscuredTypes;

using P31RestKit;

using PlayerPrefs = CodeStage.AntiCheat.PlayerPrefsObscured;

#pragma warning disable 219

public partial class MenuScript : DTMonoBehaviour
{
	
	internal sealed partial class TutorialRoutine : GenericGenerator<WaitForSeconds>
	{
		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			/// <summary>
			/// The menu whose fields this enumerator reads and writes; set once by the constructor
			/// and shared with the outer routine that created it.
			/// </summary>
			internal MenuScript menu;
			
			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}
			
			/// <summary>
			/// Runs one step per call and switches on _state. Yield(2, ...) records state 2 and
			/// returns, so the second call lands in case 2. After that step YieldDefault(1) moves
			/// the state to 1, and a call in state 1 returns false.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					// The opening step, taken when _state matches neither 1 nor 2. Input is
					// blocked here, before the delay, so the player cannot press a second button
					// while this one is animating.
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_TutorialButton, 1);
						// Hands the WaitForSeconds to Unity, which waits ButtonWaitTime seconds
						// before calling MoveNext again in state 2.
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					// Finished state: once the routine has done its work, any later call ends the
					// enumeration.
					case 1:
						break;
					case 2:
					{
						// The next state is set before the coroutine starts, because
						// StartCoroutine_Auto runs the coroutine's body at once, up to its first
						// yield.
						menu.m_eNextMenuState = MenuState.Tutorial;
						menu.StartCoroutine_Auto(menu.MoveMenuPlay(false, true));
						// Moves to the finished state, so this step runs only once per enumerator.
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}

	[Serializable]
	internal sealed partial class TutorialRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		/// <summary>
		/// Only stores the menu; no sound or animation happens until the routine is enumerated.
		/// </summary>
		public TutorialRoutine(MenuScript self_)
		{
			menu = self_;
		}

		/// <summary>
		/// Each call builds a new Enumerator starting in the opening state, so the same routine
		/// object can be run again for a later press.
		/// </summary>
		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.TutorialRoutine.Enumerator(menu);
		}
	}


	[Serializable]
	internal sealed class PlayRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public PlayRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.PlayRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						// Same opening as the tutorial button, but bumps the play button instead.
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_PlayButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// Only the presence of the SeenTutorial key is checked, not its value. Any
						// stored value counts as having seen the tutorial.
						if (PlayerPrefs.HasKey("SeenTutorial"))
						{
							menu.m_eNextMenuState = MenuState.Play;
							// A returning player goes straight to the Play state, and MoveMainMenu
							// gets false as its second argument.
							menu.StartCoroutine_Auto(menu.MoveMainMenu(false, false));
						}
						else
						{
							// Without the key, pressing Play sends the player to the tutorial, and
							// MoveMainMenu gets true as its second argument.
							menu.m_eNextMenuState = MenuState.Tutorial;
							menu.StartCoroutine_Auto(menu.MoveMainMenu(false, true));
						}
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class MissionContinueRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public MissionContinueRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.MissionContinueRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						// The gong and main theme start in the opening step, before the delay, so
						// the music changes as soon as the button is pressed.
						Game.Instance.PlayButtonSound();
						Game.Instance.PlayGongSound();
						Game.Instance.PlayMainTheme();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_MissionContinueButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// Continuing a mission uses difficulty value 3. The confirmed restart at
						// step 289 uses the same value, while the three difficulty buttons use 0
						// to 2.
						menu.SetActualDifficulty(3);
						menu.m_eNextMenuState = MenuState.Fight;
						menu.StartCoroutine_Auto(menu.MoveMenuPlay(false, true));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class MissionRestartRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public MissionRestartRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.MissionRestartRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_MissionRestartButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// Restart does not reset anything itself. It only leads to the
						// Confirmation state, and the reset happens in the Yes routine.
						menu.m_eNextMenuState = MenuState.Confirmation;
						menu.StartCoroutine_Auto(menu.MoveMenuPlay(false, false));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class ConfirmationYesRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ConfirmationYesRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ConfirmationYesRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						Game.Instance.PlayGongSound();
						Game.Instance.PlayMainTheme();
						// The mission is reset in the opening step, so it has already happened by
						// the time the delay ends.
						Game.Instance.ResetMission();
						// The label is set by hand to match the reset mission rather than read
						// back from the game.
						menu.m_MissionMenuLabel.Text = "Mission 1";
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_ConfirmationYesButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						menu.SetActualDifficulty(3);
						menu.m_eNextMenuState = MenuState.Fight;
						// Yes leaves the confirmation screen through MoveMenuConfirmation with
						// true as its second argument and heads for Fight.
						menu.StartCoroutine_Auto(menu.MoveMenuConfirmation(false, true));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class ConfirmationNoRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ConfirmationNoRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ConfirmationNoRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_ConfirmationNoButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// No goes back to the Play state, and MoveMenuConfirmation gets false as
						// its second argument.
						menu.m_eNextMenuState = MenuState.Play;
						menu.StartCoroutine_Auto(menu.MoveMenuConfirmation(false, false));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class ShopRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ShopRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ShopRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_ShopButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// The main menu slides out toward the Shop state through MoveMainMenu, the
						// same way Credits does at step 768.
						menu.m_eNextMenuState = MenuState.Shop;
						menu.StartCoroutine_Auto(menu.MoveMainMenu(false, false));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class ShopArmoryRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ShopArmoryRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ShopArmoryRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_ShopArmoryButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// The next state stays Shop while MoveArmory(false) runs. ShopBackRoutine
						// later reads m_ePreviousMenuState to decide where the shop returns to.
						menu.m_eNextMenuState = MenuState.Shop;
						menu.StartCoroutine_Auto(menu.MoveArmory(false));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class ShopSkillTreeRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ShopSkillTreeRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ShopSkillTreeRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_ShopSkillTreeButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// Same pattern as the armory button, but MoveSkillTree(false) is started
						// instead.
						menu.m_eNextMenuState = MenuState.Shop;
						menu.StartCoroutine_Auto(menu.MoveSkillTree(false));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class DifficultyEasyRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public DifficultyEasyRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.DifficultyEasyRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						Game.Instance.PlayGongSound();
						Game.Instance.PlayMainTheme();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_DifficultyEasyButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// Easy passes 0 to SetActualDifficulty before the move to Fight starts.
						menu.SetActualDifficulty(0);
						menu.m_eNextMenuState = MenuState.Fight;
						menu.StartCoroutine_Auto(menu.MoveMenuPlay(false, true));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class DifficultyNormalRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public DifficultyNormalRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.DifficultyNormalRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						Game.Instance.PlayGongSound();
						Game.Instance.PlayMainTheme();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_DifficultyNormalButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// Normal passes 1; the rest of the step matches the Easy routine.
						menu.SetActualDifficulty(1);
						menu.m_eNextMenuState = MenuState.Fight;
						menu.StartCoroutine_Auto(menu.MoveMenuPlay(false, true));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class DifficultyHardRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public DifficultyHardRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.DifficultyHardRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						Game.Instance.PlayGongSound();
						Game.Instance.PlayMainTheme();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_DifficultyHardButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// Hard passes 2; the rest of the step matches the Easy routine.
						menu.SetActualDifficulty(2);
						menu.m_eNextMenuState = MenuState.Fight;
						menu.StartCoroutine_Auto(menu.MoveMenuPlay(false, true));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class DifficultyBackRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public DifficultyBackRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.DifficultyBackRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_DifficultyBackButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// Back from the difficulty screen goes to MainMenu, and MoveMenuPlay gets
						// false as its second argument.
						menu.m_eNextMenuState = MenuState.MainMenu;
						menu.StartCoroutine_Auto(menu.MoveMenuPlay(false, false));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class CreditsRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public CreditsRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.CreditsRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_CreditsButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						menu.m_eNextMenuState = MenuState.Credits;
						menu.StartCoroutine_Auto(menu.MoveMainMenu(false, false));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class CreditsBackRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public CreditsBackRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.CreditsBackRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_CreditsBackButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						menu.m_eNextMenuState = MenuState.MainMenu;
						// Leaving the credits always targets MainMenu; MoveMenuCredits takes only
						// the single flag.
						menu.StartCoroutine_Auto(menu.MoveMenuCredits(false));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class ShopBackRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ShopBackRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ShopBackRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_ShopBackButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// The shop returns to whichever screen opened it. For example, if
						// m_ePreviousMenuState is SkillTree the next state is SkillTree. If it is
						// MainMenu or any other state, the next state is MainMenu.
						if (menu.m_ePreviousMenuState == MenuState.Armory)
						{
							menu.m_eNextMenuState = MenuState.Armory;
						}
						else if (menu.m_ePreviousMenuState == MenuState.SkillTree)
						{
							menu.m_eNextMenuState = MenuState.SkillTree;
						}
						else
						{
							menu.m_eNextMenuState = MenuState.MainMenu;
						}
						menu.StartCoroutine_Auto(menu.MoveMenuShop(false));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class ShopDailyRewardRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ShopDailyRewardRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ShopDailyRewardRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						// This button field is passed through .gameObject, while the other
						// routines pass their button fields to DoButtonScaleBump as they are.
						Game.Instance.DoButtonScaleBump(menu.m_ShopDailyRewardButton.gameObject, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// No transition coroutine is started in this step, so input is unblocked
						// here rather than left for a Move coroutine to handle.
						menu.m_UIManager.blockInput = false;
						Game.Instance.PlayBuySound();
						// Stores the current day of the year, 1 to 366, through the obscured
						// prefs. UpdateDailyRewardButton can compare against it, and the stored
						// day is written before the sparks are granted.
						CodeStage.AntiCheat.PlayerPrefsObscured.SetInt("DailyRewardDay", DateTime.Now.DayOfYear);
						// Grants 2500 to the score, with 1 as the second argument, and SaveScore
						// is called straight afterwards, followed by an explicit prefs Save.
						Game.Instance.m_ScoreManager.AddToScore(2500, 1);
						Game.Instance.m_ScoreManager.SaveScore();
						CodeStage.AntiCheat.PlayerPrefsObscured.Save();
						// The score is floored and turned into text by concatenating it to an
						// empty string. For example, a score of 1234.7 shows as "1234".
						menu.m_ShopSparks.Text = string.Empty + Mathf.FloorToInt(Game.Instance.m_ScoreManager.GetScore());
						// Refreshes the button only after the day key and score are written, so it
						// sees the claimed state.
						menu.UpdateDailyRewardButton();
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class ShopFreeSparksRoutine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ShopFreeSparksRoutine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ShopFreeSparksRoutine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_ShopFreeSparksButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// Free sparks leaves the shop toward the Tapjoy state through the same
						// MoveMenuShop call that the Back button uses.
						menu.m_eNextMenuState = MenuState.Tapjoy;
						menu.StartCoroutine_Auto(menu.MoveMenuShop(false));
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed class BuyBundle1Routine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public BuyBundle1Routine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.BuyBundle1Routine.Enumerator(menu);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_ShopBundle1Button, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						// Shop buttons are disabled and the server message with its loading icon
						// is shown before the purchase starts, so nothing else in the shop can be
						// pressed while it is pending.
						menu.EnableShopButtons(false);
						menu.m_ServerMessage.gameObject.SetActive(true);
						menu.m_ServerMessage.Text = "Contacting server...";
						menu.m_ServerMessageLoadIcon.SetActive(true);
						// The store is chosen from Game.Instance.m_AndroidPlatform. Google uses
						// the IAP plugin, and every other platform value uses MoVendAndroid.
						if (Game.Instance.m_AndroidPlatform == AndroidPlatform.Google)
						{
							// Buys the "smallbundle" product as a consumable. The result comes
							// back later as a bool to menu.onPurchaseBundle1 rather than to this
							// routine.
							IAP.purchaseConsumableProduct("smallbundle", (Action<bool>)menu.onPurchaseBundle1);
						}
						else
						{
							// This path passes no callback. It buys the product whose ID is stored
							// in menu.m_MovendBoostBundleID.
							MoVendAndroid.purchaseProduct(menu.m_MovendBoostBundleID);
						}
						// The routine ends while blockInput is still true and the shop buttons are
						// still disabled. Neither is restored in this routine.
						YieldDefault(1);
						break;
					}
				}
				return false;
			}
		}
	}


	[Serializable]
	internal sealed partial class BuyBundle2Routine : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public BuyBundle2Routine(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			// Returns a new Enumerator bound to the same menu on every call, like the other
			// routines.
			return new MenuScript.BuyBundle2Routine.Enumerator(menu);
		}

		[Serializable]
		internal sealed partial class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;

			/// <summary>
			/// Stores the menu for the stepping logic of this partial Enumerator class.
			/// </summary>
			public Enumerator(MenuScript self_)
			{
				menu = self_;
			}
		}
	}
	
}

using System;

using Boo.Lang;
using Boo.Lang.Runtime;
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
	
	internal sealed partial class dm : GenericGenerator<WaitForSeconds>
	{
		[Serializable]
		internal sealed class dn : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript menu;
			
			public dn(MenuScript self_)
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
						Game.Instance.DoButtonScaleBump(menu.m_TutorialButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						menu.m_eNextMenuState = MenuState.Tutorial;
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
	internal sealed partial class dm : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public dm(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.dm.dn(menu);
		}
	}


	[Serializable]
	internal sealed class dp : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public dp(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.dp.Enumerator(menu);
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
						Game.Instance.DoButtonScaleBump(menu.m_PlayButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						if (PlayerPrefs.HasKey("SeenTutorial"))
						{
							menu.m_eNextMenuState = MenuState.Play;
							menu.StartCoroutine_Auto(menu.MoveMainMenu(false, false));
						}
						else
						{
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
	internal sealed class dr : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public dr(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.dr.Enumerator(menu);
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
						Game.Instance.DoButtonScaleBump(menu.m_MissionContinueButton, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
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
	internal sealed class dt : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public dt(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.dt.Enumerator(menu);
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
	internal sealed class dv : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public dv(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.dv.Enumerator(menu);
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
						Game.Instance.ResetMission();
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
	internal sealed class dx : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public dx(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.dx.Enumerator(menu);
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
	internal sealed class dz : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public dz(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.dz.Enumerator(menu);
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
	internal sealed class eb : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public eb(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.eb.Enumerator(menu);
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
	internal sealed class ed : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ed(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ed.Enumerator(menu);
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
	internal sealed class ef : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ef(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ef.Enumerator(menu);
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
	internal sealed class eh : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public eh(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.eh.Enumerator(menu);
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
	internal sealed class ej : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ej(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ej.Enumerator(menu);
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
	internal sealed class el : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public el(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.el.Enumerator(menu);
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
	internal sealed class en : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public en(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.en.Enumerator(menu);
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
	internal sealed class ep : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ep(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ep.Enumerator(menu);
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
	internal sealed class er : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public er(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.er.Enumerator(menu);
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
	internal sealed class et : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public et(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.et.Enumerator(menu);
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
						Game.Instance.DoButtonScaleBump(menu.m_ShopDailyRewardButton.gameObject, 1);
						return Yield(2, new WaitForSeconds(ButtonWaitTime));
					}
					case 1:
						break;
					case 2:
					{
						menu.m_UIManager.blockInput = false;
						Game.Instance.PlayBuySound();
						CodeStage.AntiCheat.PlayerPrefsObscured.SetInt("DailyRewardDay", DateTime.Now.DayOfYear);
						Game.Instance.m_ScoreManager.AddToScore(2500, 1);
						Game.Instance.m_ScoreManager.SaveScore();
						CodeStage.AntiCheat.PlayerPrefsObscured.Save();
						menu.m_ShopSparks.Text = RuntimeServices.op_Addition(string.Empty, Mathf.FloorToInt(Game.Instance.m_ScoreManager.GetScore()));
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
	internal sealed class ev : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ev(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ev.Enumerator(menu);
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
	internal sealed class ex : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript menu;

		public ex(MenuScript self_)
		{
			menu = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ex.Enumerator(menu);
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
						menu.EnableShopButtons(false);
						menu.m_ServerMessage.gameObject.SetActive(true);
						menu.m_ServerMessage.Text = "Contacting server...";
						menu.m_ServerMessageLoadIcon.SetActive(true);
						if (Game.Instance.m_AndroidPlatform == AndroidPlatform.Google)
						{
							IAP.purchaseConsumableProduct("smallbundle", (Action<bool>)menu.onPurchaseBundle1);
						}
						else
						{
							MoVendAndroid.purchaseProduct(menu.m_MovendBoostBundleID);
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
	internal sealed partial class ez : GenericGenerator<WaitForSeconds>
	{
		internal MenuScript op;

		public ez(MenuScript self_)
		{
			op = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new MenuScript.ez.fa(op);
		}

		[Serializable]
		internal sealed partial class fa : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal MenuScript oq;

			public fa(MenuScript self_)
			{
				oq = self_;
			}
		}
	}
	
}

/*
 * Each nested routine drives one menu button as a Unity coroutine written as a state machine:
 * MoveNext switches on _state, runs a first step while the state is still initial, yields a
 * WaitForSeconds and records state 2, then on the next call runs a second step and records state
 * 1, after which every call returns false. In most routines the first step plays the click sound,
 * blocks UI input and bumps the button's scale, and the ButtonWaitTime wait lets that feedback
 * play before the action. The actions start a store purchase, close or follow the rating prompt,
 * or query, open or leave the Tapjoy screens, all through the MenuScript held in menu.
 */
using System;

public partial class MenuScript : DTMonoBehaviour {
	internal sealed partial class BuyBundle2Routine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds> {
		internal sealed partial class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator {
			/// <summary>
			/// Second step of the medium-bundle purchase: it disables the shop buttons, shows
			/// "Contacting server..." with a load icon, then buys through IAP with
			/// onPurchaseBundle2 as the result callback when the platform is Google, or through
			/// MoVend with the configured bundle ID otherwise. Input stays blocked; this routine
			/// never sets blockInput back to false.
			/// </summary>
			public override bool MoveNext() {
				switch (_state) {
				// State 1 is the finished state set by YieldDefault(1), so further calls keep
				// reporting the end of the sequence.
				case 1:
					{
						return false;
					}
				case 2:
					{
						menu.EnableShopButtons(false);
						menu.m_ServerMessage.gameObject.SetActive(true);
						menu.m_ServerMessage.Text = "Contacting server...";
						menu.m_ServerMessageLoadIcon.SetActive(true);
						if (Game.Instance.m_AndroidPlatform == AndroidPlatform.Google)
							{
								IAP.purchaseConsumableProduct("mediumbundle", new System.Action<bool>(menu.onPurchaseBundle2));
							}
						else
							{
								MoVendAndroid.purchaseProduct(menu.m_MovendAwesomeBundleID);
							}
						// Marks the routine finished; returning false ends the coroutine as soon
						// as the purchase request is sent, without waiting for its result.
						YieldDefault(1);
						return false;
					}
				// Initial state on the first MoveNext: feedback runs first, then Yield stores
				// state 2 and hands the wait to Unity, so the purchase code runs only after
				// ButtonWaitTime.
				default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_ShopBundle2Button, 1);
						return Yield(2, new UnityEngine.WaitForSeconds(ButtonWaitTime));
					}
				}
			}
		}
	}

	/// <summary>
	/// Enumerable wrapper for the large-bundle purchase; each GetEnumerator call builds a new
	/// Enumerator bound to the same MenuScript, so every start of the sequence begins from its
	/// initial state.
	/// </summary>
	[System.Serializable]
	internal sealed class BuyBundle3Routine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds> {
		internal MenuScript menu;

		public BuyBundle3Routine(MenuScript self_) {
			menu = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator() {
			return new MenuScript.BuyBundle3Routine.Enumerator(menu);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator {
			internal MenuScript menu;

			public Enumerator(MenuScript self_) {
				menu = self_;
			}

			public override bool MoveNext() {
				switch (_state) {
				case 1:
					{
						return false;
					}
				// Same flow as the medium bundle, but with the "bigbundle" product, the
				// onPurchaseBundle3 callback and the epic-bundle MoVend ID.
				case 2:
					{
						menu.EnableShopButtons(false);
						menu.m_ServerMessage.gameObject.SetActive(true);
						menu.m_ServerMessage.Text = "Contacting server...";
						menu.m_ServerMessageLoadIcon.SetActive(true);
						if (Game.Instance.m_AndroidPlatform == AndroidPlatform.Google)
							{
								IAP.purchaseConsumableProduct("bigbundle", new System.Action<bool>(menu.onPurchaseBundle3));
							}
						else
							{
								MoVendAndroid.purchaseProduct(menu.m_MovendEpicBundleID);
							}
						YieldDefault(1);
						return false;
					}
				default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_ShopBundle3Button, 1);
						return Yield(2, new UnityEngine.WaitForSeconds(ButtonWaitTime));
					}
				}
			}
		}
	}

	/// <summary>
	/// Closes the rating panel after the press feedback and, unlike the purchase routines, releases
	/// the input block in its second step.
	/// </summary>
	[System.Serializable]
	internal sealed class RateNoRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds> {
		internal MenuScript menu;

		public RateNoRoutine(MenuScript self_) {
			menu = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator() {
			return new MenuScript.RateNoRoutine.Enumerator(menu);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator {
			internal MenuScript menu;

			public Enumerator(MenuScript self_) {
				menu = self_;
			}

			public override bool MoveNext() {
				switch (_state) {
				case 1:
					{
						return false;
					}
				case 2:
					{
						menu.m_UIManager.blockInput = false;
						menu.m_RatePanel.SetActive(false);
						YieldDefault(1);
						return false;
					}
				default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_RateNoButton, 1);
						return Yield(2, new UnityEngine.WaitForSeconds(ButtonWaitTime));
					}
				}
			}
		}
	}

	/// <summary>
	/// Releases input and opens the game's store page through Application.OpenURL; the rating panel
	/// is left active.
	/// </summary>
	[System.Serializable]
	internal sealed class RateYesRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds> {
		internal MenuScript menu;

		public RateYesRoutine(MenuScript self_) {
			menu = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator() {
			return new MenuScript.RateYesRoutine.Enumerator(menu);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator {
			internal MenuScript menu;

			public Enumerator(MenuScript self_) {
				menu = self_;
			}

			public override bool MoveNext() {
				switch (_state) {
				case 1:
					{
						return false;
					}
				case 2:
					{
						menu.m_UIManager.blockInput = false;
						UnityEngine.Application.OpenURL("https://play.google.com/store/apps/details?id=com.solmeno.ninjayubi");
						YieldDefault(1);
						return false;
					}
				default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_RateYesButton, 1);
						return Yield(2, new UnityEngine.WaitForSeconds(ButtonWaitTime));
					}
				}
			}
		}
	}

	/// <summary>
	/// Unlike the button routines, the first step does no scale bump or input block and waits a
	/// fixed 1 second, so "You got free sparks!" shows before the amount appears.
	/// </summary>
	[System.Serializable]
	internal sealed class TapjoyRewardRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds> {
		internal MenuScript menu;

		public TapjoyRewardRoutine(MenuScript self_) {
			menu = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator() {
			return new MenuScript.TapjoyRewardRoutine.Enumerator(menu);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator {
			internal MenuScript menu;

			public Enumerator(MenuScript self_) {
				menu = self_;
			}

			public override bool MoveNext() {
				switch (_state) {
				case 1:
					{
						return false;
					}
				case 2:
					{
						Game.Instance.PlayBuySound();
						menu.m_TapjoyReward.gameObject.SetActive(true);
						menu.m_TapjoyReward.Text = string.Empty + menu.m_iReceivedTapJoySparks;
						menu.m_TapjoySpark.SetActive(true);
						menu.EnableTapjoyButtons(true);
						menu.m_UIManager.blockInput = false;
						// Cleared only after the text above has used it, so a later run of this
						// routine cannot credit the same sparks twice.
						menu.m_iReceivedTapJoySparks = 0;
						YieldDefault(1);
						return false;
					}
				default:
					{
						// Credits with combo 1, so the factor 1 + (1 - 1) * ComboMultiplier is
						// exactly 1; the score and the obscured prefs are saved before any UI
						// changes.
						Game.Instance.m_ScoreManager.AddToScore(menu.m_iReceivedTapJoySparks, 1);
						Game.Instance.m_ScoreManager.SaveScore();
						CodeStage.AntiCheat.PlayerPrefsObscured.Save();
						Game.Instance.PlayButtonSound();
						menu.m_TapjoyMessage.Text = "You got free sparks!";
						menu.m_TapjoyLoadIcon.SetActive(false);
						return Yield(2, new UnityEngine.WaitForSeconds(1));
					}
				}
			}
		}
	}

	/// <summary>
	/// Asks Tapjoy for the point balance: buttons disabled, "Contacting Server..." with the load
	/// icon, reward display hidden, then getTapPoints is called and the routine ends without
	/// waiting for an answer.
	/// </summary>
	[System.Serializable]
	internal sealed class TapjoyRetryRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds> {
		internal MenuScript menu;

		public TapjoyRetryRoutine(MenuScript self_) {
			menu = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator() {
			return new MenuScript.TapjoyRetryRoutine.Enumerator(menu);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator {
			internal MenuScript menu;

			public Enumerator(MenuScript self_) {
				menu = self_;
			}

			public override bool MoveNext() {
				switch (_state) {
				case 1:
					{
						return false;
					}
				case 2:
					{
						menu.EnableTapjoyButtons(false);
						menu.m_TapjoyMessage.Text = "Contacting Server...";
						menu.m_TapjoyLoadIcon.SetActive(true);
						menu.m_TapjoyReward.gameObject.SetActive(false);
						menu.m_TapjoySpark.SetActive(false);
						TapjoyAndroid.getTapPoints();
						YieldDefault(1);
						return false;
					}
				default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_TapjoyRetryButton.gameObject, 1);
						return Yield(2, new UnityEngine.WaitForSeconds(ButtonWaitTime));
					}
				}
			}
		}
	}

	/// <summary>
	/// Same screen reset as the retry routine, but it sets m_bAccessedTapjoy and opens the Tapjoy
	/// offer wall instead of querying points.
	/// </summary>
	[System.Serializable]
	internal sealed class TapjoyOfferWallRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds> {
		internal MenuScript menu;

		public TapjoyOfferWallRoutine(MenuScript self_) {
			menu = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator() {
			return new MenuScript.TapjoyOfferWallRoutine.Enumerator(menu);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator {
			internal MenuScript menu;

			public Enumerator(MenuScript self_) {
				menu = self_;
			}

			public override bool MoveNext() {
				switch (_state) {
				case 1:
					{
						return false;
					}
				case 2:
					{
						menu.EnableTapjoyButtons(false);
						menu.m_TapjoyMessage.Text = "Contacting Server...";
						menu.m_TapjoyLoadIcon.SetActive(true);
						menu.m_TapjoyReward.gameObject.SetActive(false);
						menu.m_TapjoySpark.SetActive(false);
						menu.m_bAccessedTapjoy = true;
						TapjoyAndroid.showOffers();
						YieldDefault(1);
						return false;
					}
				default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_TapjoyShowOfferWallButton.gameObject, 1);
						return Yield(2, new UnityEngine.WaitForSeconds(ButtonWaitTime));
					}
				}
			}
		}
	}

	/// <summary>
	/// Leaves the Tapjoy screen: m_eNextMenuState is set to Shop before MoveMenuTapjoy(false)
	/// starts as a separate coroutine, which this routine does not wait for.
	/// </summary>
	[System.Serializable]
	internal sealed class TapjoyBackRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds> {
		internal MenuScript menu;

		public TapjoyBackRoutine(MenuScript self_) {
			menu = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator() {
			return new MenuScript.TapjoyBackRoutine.Enumerator(menu);
		}

		[System.Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator {
			internal MenuScript menu;

			public Enumerator(MenuScript self_) {
				menu = self_;
			}

			public override bool MoveNext() {
				switch (_state) {
				case 1:
					{
						return false;
					}
				case 2:
					{
						menu.m_eNextMenuState = MenuState.Shop;
						menu.StartCoroutine_Auto(menu.MoveMenuTapjoy(false));
						YieldDefault(1);
						return false;
					}
				default:
					{
						Game.Instance.PlayButtonSound();
						menu.m_UIManager.blockInput = true;
						Game.Instance.DoButtonScaleBump(menu.m_TapjoyBackButton.gameObject, 1);
						return Yield(2, new UnityEngine.WaitForSeconds(ButtonWaitTime));
					}
				}
			}
		}
	}
}

/*
 * Tests MenuScript through its button handlers: each test builds a MenuTestScene for a billing
 * platform, clicks, and advances frames with scene.Run. A purchase pays out only when IAP or
 * MoVendAndroid has been told to grant the next one. Otherwise the click must grant nothing. The
 * shop tests also check that the shop is usable again afterwards: every button enabled and input
 * not blocked. The run tests check the mode, round, prefs keys and ninja state that starting a run
 * leaves behind.
 */
using CodeStage.AntiCheat;
using UnityEngine;
using Xunit;

namespace NinjaYubi.Tests
{
	// MenuScript's rules that the shop and the start of a run rest on, through the menu's own buttons.
	[Collection("Engine")]
	public class MenuScriptTests
	{
		/// <summary>
		/// The panel change takes time. The 1.5 s of frames lets it finish before the Shop state is
		/// checked.
		/// </summary>
		static void OpenShop(MenuTestScene scene)
		{
			scene.Menu.ShopButtonClick();
			scene.Run(1.5f);
			Assert.Equal(MenuState.Shop, scene.Menu.m_eMenuState);
		}

		[Fact]
		public void UnpaidPurchaseGrantsNothingAndGivesTheShopBack()
		{
			using (MenuTestScene scene = new MenuTestScene(AndroidPlatform.Google))
			{
				OpenShop(scene);
				// Starting from a known score of 100 makes any grant show up as an exact sum.
				scene.ScoreManager.SetScore(100);

				scene.Menu.ShopBundle3ButtonClick();
				scene.Run(1);

				Assert.Equal(100, scene.ScoreManager.GetScore());
				Assert.False(PlayerPrefsObscured.HasKey(Game.AddsRemovedKey));
				Assert.Equal(1, scene.Game.GetSparksMultiplier());
				Assert.True(scene.ShopButtonsEnabled());
				Assert.False(scene.Menu.m_UIManager.blockInput);
			}
		}

		[Fact]
		public void PaidPurchaseGrantsItsBundle()
		{
			using (MenuTestScene scene = new MenuTestScene(AndroidPlatform.Google))
			{
				OpenShop(scene);
				scene.ScoreManager.SetScore(100);

				// The grant is armed before the click. Bundle 3 is then expected to add
				// EpicBundleSparks, set the ads-removed key and double the sparks multiplier.
				IAP.GrantNextPurchaseForTest("bigbundle");
				scene.Menu.ShopBundle3ButtonClick();
				scene.Run(1);

				Assert.Equal(100 + MenuTestScene.EpicBundleSparks, scene.ScoreManager.GetScore());
				Assert.True(PlayerPrefsObscured.HasKey(Game.AddsRemovedKey));
				Assert.Equal(2, scene.Game.GetSparksMultiplier());
				// The shop's spark label must show the new total, here 100 + 50000.
				Assert.Equal((100 + MenuTestScene.EpicBundleSparks).ToString(), scene.Menu.m_ShopSparks.Text);
				Assert.True(scene.ShopButtonsEnabled());
				Assert.False(scene.Menu.m_UIManager.blockInput);
			}
		}

		[Fact]
		public void MoVendPurchaseGrantsOnlyWhenPaid()
		{
			// With the Amazon platform, bundle 1 is expected to go through MoVendAndroid.
			using (MenuTestScene scene = new MenuTestScene(AndroidPlatform.Amazon))
			{
				OpenShop(scene);
				scene.ScoreManager.SetScore(100);

				scene.Menu.ShopBundle1ButtonClick();
				scene.Run(1);
				Assert.Equal(100, scene.ScoreManager.GetScore());
				Assert.False(PlayerPrefsObscured.HasKey(Game.AddsRemovedKey));

				// The grant is keyed on the menu's boost bundle ID ("boost"). Bundle 1 adds
				// BoostBundleSparks and sets the ads-removed key, but the multiplier stays at 1.
				MoVendAndroid.GrantNextPurchaseForTest(scene.Menu.m_MovendBoostBundleID);
				scene.Menu.ShopBundle1ButtonClick();
				scene.Run(1);
				Assert.Equal(100 + MenuTestScene.BoostBundleSparks, scene.ScoreManager.GetScore());
				Assert.True(PlayerPrefsObscured.HasKey(Game.AddsRemovedKey));
				Assert.Equal(1, scene.Game.GetSparksMultiplier());
			}
		}

		[Fact]
		public void DifficultyButtonSetsTheModeAndStartsTheRun()
		{
			using (MenuTestScene scene = new MenuTestScene(AndroidPlatform.Google, () => PlayerPrefs.SetInt("SeenTutorial", 1)))
			{
				// Both flags are set beforehand so the test can show that starting a run clears
				// them.
				scene.GlyphManager.AreaSwipe = scene.GlyphManager.KeenEye2IsActive = true; // left over from a former run
				scene.Menu.PlayButtonClick();
				scene.Run(1.5f);
				Assert.Equal(MenuState.Play, scene.Menu.m_eMenuState);

				scene.Menu.DifficultyHardButtonClick();
				scene.Run(1.5f);

				Assert.Equal(2, scene.Game.m_CurrentMode);
				Assert.Equal(2, PlayerPrefsObscured.GetInt(MenuScript.DifficultyKey));
				// A run starts one below the mode's entry in DifficultyStartRounds: for hard, 8 -
				// 1 = 7.
				Assert.Equal(MenuTestScene.DifficultyStartRounds[2] - 1, scene.Difficulty.GetCurrentRound());
				Assert.True(PlayerPrefsObscured.HasKey("HighScore2"));
				Assert.True(scene.Ninja.IsAlive());
				Assert.False(scene.GlyphManager.AreaSwipe || scene.GlyphManager.KeenEye2IsActive);
				Assert.Equal(BaseNinja.State.JumpingInMenu, scene.Ninja.GetCurrentState());
				Assert.True(scene.Game.MenuButton.gameObject.activeSelf);
				Assert.True(scene.Game.SparksDisplay.gameObject.activeSelf);
				Assert.True(scene.Game.KillsDisplay.gameObject.activeSelf);
				Assert.Equal(MenuState.Fight, scene.Menu.m_eMenuState);
				Assert.False(scene.Menu.m_UIManager.blockInput);
			}
		}

		[Fact]
		public void MissionContinuePlaysTheSavedMissionAtItsRound()
		{
			using (MenuTestScene scene = new MenuTestScene(AndroidPlatform.Google, () =>
			{
				PlayerPrefs.SetInt("SeenTutorial", 1);
				// Saved mission 5 is labelled "Mission 6". Continuing it runs mode 3 at round 5.
				PlayerPrefsObscured.SetInt("Mission", 5);
			}))
			{
				scene.Menu.PlayButtonClick();
				scene.Run(1.5f);
				Assert.Equal("Mission 6", scene.Menu.m_MissionMenuLabel.Text);

				scene.Menu.MissionContinueButtonClick();
				scene.Run(1.5f);

				Assert.Equal(3, scene.Game.m_CurrentMode);
				Assert.Equal(5, scene.Difficulty.GetCurrentRound());
				Assert.Equal(BaseNinja.State.JumpingInMenu, scene.Ninja.GetCurrentState());
			}
		}
	}
}

/*
 * Each button handler in the first group starts a routine object, and each button in the second
 * group runs MenuButtonRoutine. MenuButtonRoutine locks m_UIManager.blockInput, waits for the
 * button bump, records the target in m_eNextMenuState and slides the current panel out. When that
 * move ends, EndMove either slides the next panel in through OpenMenuPanel or hands over to the
 * tutorial or the run through LeaveMenu. The lock is lifted when an incoming panel lands, when the
 * run starts, when the menu returns to the fight, or when a purchase or Tapjoy answer arrives.
 * OnGoBack does nothing while the lock is set, so a second transition cannot start halfway through
 * a move.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

// The body of MenuScript: its fields, the button handlers that start the routines of MenuScript.cs and
// MenuScriptBundleRateTapjoyRoutines.cs, the panel moves, the states that open the game's other screens (armory,
// skill tree, challenges, high scores, options, tutorial, shop, Tapjoy), the start of a run and the purchase results.
// A menu panel slides between an "in" and an "out" local position set in the scene; once out, the menu opens what
// m_eNextMenuState names.
public partial class MenuScript
{
	/// <summary>
	/// MenuButtonRoutine and InGameTechniquesRoutine both wait this long before changing state, so
	/// the bump is seen before the panel starts to leave.
	/// </summary>
	[NonSerialized]
	public static float ButtonWaitTime = 0.2f;		// the length of Game.DoButtonScaleBump's bump

	/// <summary>
	/// Holds the chosen mode, 0 to 3. SetActualDifficulty writes it through PlayerPrefsObscured.
	/// </summary>
	[NonSerialized]
	public static string DifficultyKey = "DifficultyKey";

	/// <summary>
	/// Set to 1 and saved each time the tutorial panel slides out in MoveTutorial.
	/// </summary>
	[NonSerialized]
	public static string SeenTutorialKey = "SeenTutorial";

	/// <summary>
	/// Its blockInput flag is the menu's lock for the length of each transition, and OnGoBack reads
	/// it as well.
	/// </summary>
	public UIManager m_UIManager;

	/// <summary>
	/// MovePanel uses this both as the iTween time and as its own wait, so the final snap to the
	/// target comes after the tween has run its course.
	/// </summary>
	public float m_fMenuMoveDuration = 0.5f;

	/// <summary>
	/// The screen now shown. OpenMenuPanel, LeaveMenu and ReturnToFight set it, and OnGoBack
	/// dispatches on it.
	/// </summary>
	[HideInInspector]
	public MenuState m_eMenuState;
	/// <summary>
	/// MenuButtonRoutine and InGameTechniquesRoutine set this after the wait. OpenMenuPanel,
	/// LeaveMenu and MoveSkillTree read it once the outgoing panel is gone.
	/// </summary>
	[HideInInspector]
	public MenuState m_eNextMenuState;
	/// <summary>
	/// OpenMenuPanel records it only when the shop is opened from somewhere other than Tapjoy, so a
	/// trip from the shop to Tapjoy and back keeps the first origin.
	/// </summary>
	[HideInInspector]
	public MenuState m_ePreviousMenuState;		// where the shop was opened from

	/// <summary>
	/// Set by BackToMenuButtonClick from Game.IsPaused before it pauses, so it records whether the
	/// game was paused before the menu button was pressed.
	/// </summary>
	[HideInInspector]
	public bool m_bAlreadyPaused;
	/// <summary>
	/// Update polls this flag. When it is true, the flag is cleared and the Tapjoy points are
	/// requested once.
	/// </summary>
	[HideInInspector]
	public bool m_bAccessedTapjoy;
	/// <summary>
	/// The point count from the last positive tapPointsReceivedEvent, stored before
	/// TapjoyRewardRoutine starts.
	/// </summary>
	[HideInInspector]
	public int m_iReceivedTapJoySparks;

	// Round of the Difficulty the first enemy of each mode starts at (easy, normal, hard).
	public int[] m_DifficultyStartRounds;

	// Scene the Back key leads to from the main menu (the outro ad, then quit).
	public string m_szOutroScene;

	// Scene parts the intro hides and the run shows
	public Transform BackGround;
	public Transform BackGroundClouds;
	public UIButton BackToMenuButton;
	public Transform ScoreDisplay;
	public Transform ScoreCountDisplay;
	public Transform SparkDisplay;
	public Transform SparkCountDisplay;
	public BackToMenuConfirmationDisplay m_BackToMenuConfirmationDisplay;

	// Panels
	public GameObject m_MainMenu;
	/// <summary>
	/// Every In/Out pair is a local position. MovePanel and ResetMenu assign them to
	/// transform.localPosition.
	/// </summary>
	public Vector3 m_MainMenuInPosition;
	public Vector3 m_MainMenuOutPosition;
	public GameObject m_MenuPlay;
	public Vector3 m_MenuPlayInPosition;
	public Vector3 m_MenuPlayOutPosition;
	public GameObject m_MenuConfirmation;
	public Vector3 m_MenuConfirmationInPosition;
	public Vector3 m_MenuConfirmationOutPosition;
	public GameObject m_MenuCredits;
	public Vector3 m_MenuCreditsInPosition;
	public Vector3 m_MenuCreditsOutPosition;
	public GameObject m_MenuShop;
	public Vector3 m_MenuShopInPosition;
	public Vector3 m_MenuShopOutPosition;
	public GameObject m_MenuTapjoy;
	public Vector3 m_MenuTapjoyInPosition;
	public Vector3 m_MenuTapjoyOutPosition;
	public GameObject m_Armory;
	public Vector3 m_ArmoryInPosition;
	public Vector3 m_ArmoryOutPosition;
	public GameObject m_SkillTree;
	public Vector3 m_SkillTreeInPosition;
	public Vector3 m_SkillTreeOutPosition;
	public ChallengeManager m_ChallengeManager;
	public Vector3 m_ChallengesInPosition;
	public Vector3 m_ChallengesOutPosition;
	public HSDisplay m_HSDisplay;
	public Vector3 m_HighscoresInPosition;
	public Vector3 m_HighscoresOutPosition;
	public OptionsManager m_OptionsManager;
	public Vector3 m_OptionsInPosition;
	public Vector3 m_OptionsOutPosition;
	public Tutorial m_Tutorial;
	public Vector3 m_TutorialInPosition;
	public Vector3 m_TutorialOutPosition;

	// Main menu
	public GameObject m_PlayButton;
	public GameObject m_ShopButton;
	public GameObject m_CreditsButton;
	public GameObject m_ArmoryButton;
	public GameObject m_SkillTreeButton;
	public GameObject m_ChallengesButton;
	public GameObject m_HighscoresButton;
	public GameObject m_OptionsButton;

	// Play (difficulty and missions)
	public GameObject m_TutorialButton;
	public GameObject m_DifficultyEasyButton;
	public GameObject m_DifficultyNormalButton;
	public GameObject m_DifficultyHardButton;
	public GameObject m_DifficultyBackButton;
	public GameObject m_MissionContinueButton;
	public GameObject m_MissionRestartButton;
	public SpriteText m_MissionMenuLabel;

	// Mission restart confirmation
	public GameObject m_ConfirmationYesButton;
	public GameObject m_ConfirmationNoButton;

	// Credits
	public GameObject m_CreditsBackButton;

	// Armory
	public List<ArmoringDisplay> m_ArmoringDisplays;
	public ArmorDetailsDisplay m_ArmorDetailsDisplay;
	public SpriteText m_TotalArmorRatingDisplay;
	public GameObject m_ShopArmoryButton;
	public GameObject m_ArmoryBackButton;

	// Skill tree
	public List<SkillDisplay> m_SkillDisplays;
	public PowerList m_PowerList;
	public GameObject m_ShopSkillTreeButton;
	public GameObject m_SkillTreeBackButton;

	// High scores, options, tutorial
	public GameObject m_HighscoresBackButton;
	public GameObject m_OptionsConfirmButton;
	public GameObject m_OptionsCancelButton;
	public GameObject m_TutorialBackButton;

	// Shop
	public SpriteText m_ShopSparks;
	public GameObject m_ShopBackButton;
	public UIButton m_ShopDailyRewardButton;
	public GameObject m_ShopFreeSparksButton;
	public GameObject m_ShopBundle1Button;
	public GameObject m_ShopBundle2Button;
	public GameObject m_ShopBundle3Button;
	public SpriteText m_ServerMessage;
	public GameObject m_ServerMessageLoadIcon;
	/// <summary>
	/// The sparks OnPurchaseBundle adds for bundles 1, 2 and 3, in that order.
	/// </summary>
	public int m_iBoostBundleSparks;
	public int m_iAwesomeBundleSparks;
	public int m_iEpicBundleSparks;
	/// <summary>
	/// OnMoVendPurchaseCompleted compares the completed product ID against these three IDs to
	/// decide which bundle was paid.
	/// </summary>
	public string m_MovendBoostBundleID;
	public string m_MovendAwesomeBundleID;
	public string m_MovendEpicBundleID;

	// Rate the app
	public GameObject m_RatePanel;
	public GameObject m_RateYesButton;
	public GameObject m_RateNoButton;

	// Tapjoy
	public SpriteText m_TapjoyMessage;
	public GameObject m_TapjoyLoadIcon;
	public SpriteText m_TapjoyReward;
	public GameObject m_TapjoySpark;
	public UIButton m_TapjoyRetryButton;
	public UIButton m_TapjoyShowOfferWallButton;
	public UIButton m_TapjoyBackButton;

	/// <summary>
	/// The two static displays of ArmoringDisplay are set before any display runs SetCost or
	/// EquipAtStart. ResetMenu then puts the panels in their starting places.
	/// </summary>
	public virtual void Start()
	{
		ArmoringDisplay.m_ArmorDetailsDisplay = m_ArmorDetailsDisplay;
		ArmoringDisplay.TotalArmorRatingDisplay = m_TotalArmorRatingDisplay;

		// SetCost runs for every piece before any piece is equipped in the second loop.
		foreach (ArmoringDisplay display in m_ArmoringDisplays)
			display.SetCost();

		foreach (ArmoringDisplay display in m_ArmoringDisplays)
			display.EquipAtStart();

		ResetMenu();
	}

	/// <summary>
	/// The handlers are attached while this object is active. ReturnToFight deactivates it, and
	/// OnDisable then detaches them for as long as the run lasts.
	/// </summary>
	public virtual void OnEnable()
	{
		MoVendAndroid.purchaseCompletedEvent += OnMoVendPurchaseCompleted;
		TapjoyAndroid.tapPointsReceivedEvent += OnTapPointsReceived;
	}

	public virtual void OnDisable()
	{
		MoVendAndroid.purchaseCompletedEvent -= OnMoVendPurchaseCompleted;
		TapjoyAndroid.tapPointsReceivedEvent -= OnTapPointsReceived;
	}

	public virtual void Update()
	{
		// Back from the Tapjoy offer wall: ask Tapjoy for the points the offers gave.
		if (m_bAccessedTapjoy)
		{
			// The flag is cleared before the request, so one return from the offer wall sends
			// exactly one points request.
			m_bAccessedTapjoy = false;
			TapjoyAndroid.getTapPoints();
		}
	}

	// The menu as it is when the game scene starts and after each run: the main menu in, every other panel out,
	// the run's displays off.
	public virtual void ResetMenu()
	{
		// Both states are set to the same value, so no transition is pending.
		m_eMenuState = m_eNextMenuState = MenuState.MainMenu;

		// The panels are placed directly, without a tween: the main menu at its in position and
		// every other panel at its out position.
		m_MainMenu.transform.localPosition = m_MainMenuInPosition;
		m_MenuPlay.transform.localPosition = m_MenuPlayOutPosition;
		m_MenuConfirmation.transform.localPosition = m_MenuConfirmationOutPosition;
		m_MenuCredits.transform.localPosition = m_MenuCreditsOutPosition;
		m_MenuShop.transform.localPosition = m_MenuShopOutPosition;
		m_MenuTapjoy.transform.localPosition = m_MenuTapjoyOutPosition;
		m_Armory.transform.localPosition = m_ArmoryOutPosition;
		m_SkillTree.transform.localPosition = m_SkillTreeOutPosition;
		m_ChallengeManager.transform.localPosition = m_ChallengesOutPosition;
		m_HSDisplay.transform.localPosition = m_HighscoresOutPosition;
		m_OptionsManager.transform.localPosition = m_OptionsOutPosition;
		m_Tutorial.transform.localPosition = m_TutorialOutPosition;

		ShowRunDisplays(false);
		m_BackToMenuConfirmationDisplay.gameObject.SetActive(false);

		// The label shows the next mission, clamped to the last one. If Game.MaxMission were 10, a
		// GetMission of 4 would show "Mission 5", and a GetMission of 10 would show Min(11, 10),
		// which is "Mission 10".
		m_MissionMenuLabel.Text = "Mission " + Mathf.Min(Game.Instance.GetMission() + 1, Game.MaxMission);

		// Input is unlocked right away, because the main menu is already in place and no move will
		// end with EndMove.
		m_UIManager.blockInput = false;
	}

	/// <summary>
	/// Turns on or off both the menu's own run displays and the ones Game holds.
	/// </summary>
	public virtual void ShowRunDisplays(bool bShow)
	{
		BackToMenuButton.gameObject.SetActive(bShow);
		ScoreDisplay.gameObject.SetActive(bShow);
		ScoreCountDisplay.gameObject.SetActive(bShow);
		SparkDisplay.gameObject.SetActive(bShow);
		SparkCountDisplay.gameObject.SetActive(bShow);

		Game.Instance.MenuButton.gameObject.SetActive(bShow);
		Game.Instance.SparksDisplay.gameObject.SetActive(bShow);
		Game.Instance.KillsDisplay.gameObject.SetActive(bShow);
	}

//--------------------------------------------------------------------
// Button handlers of the routines

	public virtual void PlayButtonClick()
	{
		// Each handler in this group builds a routine object around this menu and runs its
		// enumerator as a coroutine. The handler itself changes no state.
		StartCoroutine_Auto(new PlayRoutine(this).GetEnumerator());
	}

	public virtual void TutorialButtonClick()
	{
		StartCoroutine_Auto(new TutorialRoutine(this).GetEnumerator());
	}

	public virtual void MissionContinueButtonClick()
	{
		StartCoroutine_Auto(new MissionContinueRoutine(this).GetEnumerator());
	}

	public virtual void MissionRestartButtonClick()
	{
		StartCoroutine_Auto(new MissionRestartRoutine(this).GetEnumerator());
	}

	public virtual void ConfirmationYesButtonClick()
	{
		StartCoroutine_Auto(new ConfirmationYesRoutine(this).GetEnumerator());
	}

	public virtual void ConfirmationNoButtonClick()
	{
		StartCoroutine_Auto(new ConfirmationNoRoutine(this).GetEnumerator());
	}

	public virtual void ShopButtonClick()
	{
		StartCoroutine_Auto(new ShopRoutine(this).GetEnumerator());
	}

	public virtual void ShopArmoryButtonClick()
	{
		StartCoroutine_Auto(new ShopArmoryRoutine(this).GetEnumerator());
	}

	public virtual void ShopSkillTreeButtonClick()
	{
		StartCoroutine_Auto(new ShopSkillTreeRoutine(this).GetEnumerator());
	}

	public virtual void DifficultyEasyButtonClick()
	{
		StartCoroutine_Auto(new DifficultyEasyRoutine(this).GetEnumerator());
	}

	public virtual void DifficultyNormalButtonClick()
	{
		StartCoroutine_Auto(new DifficultyNormalRoutine(this).GetEnumerator());
	}

	public virtual void DifficultyHardButtonClick()
	{
		StartCoroutine_Auto(new DifficultyHardRoutine(this).GetEnumerator());
	}

	public virtual void DifficultyBackButtonClick()
	{
		StartCoroutine_Auto(new DifficultyBackRoutine(this).GetEnumerator());
	}

	public virtual void CreditsButtonClick()
	{
		StartCoroutine_Auto(new CreditsRoutine(this).GetEnumerator());
	}

	public virtual void CreditsBackButtonClick()
	{
		StartCoroutine_Auto(new CreditsBackRoutine(this).GetEnumerator());
	}

	public virtual void ShopBackButtonClick()
	{
		StartCoroutine_Auto(new ShopBackRoutine(this).GetEnumerator());
	}

	public virtual void ShopDailyRewardButtonClick()
	{
		StartCoroutine_Auto(new ShopDailyRewardRoutine(this).GetEnumerator());
	}

	public virtual void ShopFreeSparksButtonClick()
	{
		StartCoroutine_Auto(new ShopFreeSparksRoutine(this).GetEnumerator());
	}

	public virtual void ShopBundle1ButtonClick()
	{
		StartCoroutine_Auto(new BuyBundle1Routine(this).GetEnumerator());
	}

	public virtual void ShopBundle2ButtonClick()
	{
		StartCoroutine_Auto(new BuyBundle2Routine(this).GetEnumerator());
	}

	public virtual void ShopBundle3ButtonClick()
	{
		StartCoroutine_Auto(new BuyBundle3Routine(this).GetEnumerator());
	}

	public virtual void RateNoButtonClick()
	{
		StartCoroutine_Auto(new RateNoRoutine(this).GetEnumerator());
	}

	public virtual void RateYesButtonClick()
	{
		StartCoroutine_Auto(new RateYesRoutine(this).GetEnumerator());
	}

	public virtual void TapjoyRetryButtonClick()
	{
		StartCoroutine_Auto(new TapjoyRetryRoutine(this).GetEnumerator());
	}

	public virtual void TapjoyShowOfferWallButtonClick()
	{
		StartCoroutine_Auto(new TapjoyOfferWallRoutine(this).GetEnumerator());
	}

	public virtual void TapjoyBackButtonClick()
	{
		StartCoroutine_Auto(new TapjoyBackRoutine(this).GetEnumerator());
	}

//--------------------------------------------------------------------
// Buttons of the armory, skill tree, challenges, high scores, options and tutorial

	public virtual void ArmoryButtonClick()
	{
		// The main menu slides out with bLeaveMenu false, so EndMove calls OpenMenuPanel, which
		// brings in the Armory set as the next state. The other main-menu buttons below work the
		// same way.
		StartCoroutine_Auto(MenuButtonRoutine(m_ArmoryButton, MenuState.Armory, MoveMainMenu(false, false)));
	}

	public virtual void ArmoryBackButtonClick()
	{
		// Each back button slides its own panel out, and EndMove then opens the main menu.
		StartCoroutine_Auto(MenuButtonRoutine(m_ArmoryBackButton, MenuState.MainMenu, MoveArmory(false)));
	}

	public virtual void SkillTreeButtonClick()
	{
		StartCoroutine_Auto(MenuButtonRoutine(m_SkillTreeButton, MenuState.SkillTree, MoveMainMenu(false, false)));
	}

	// In a run (the in-game skill tree) it goes back to the fight.
	public virtual void SkillTreeBackButtonClick()
	{
		// The in-game check is made at click time. When the next state is Fight, MoveSkillTree
		// calls ReturnToFight instead of EndMove.
		StartCoroutine_Auto(MenuButtonRoutine(m_SkillTreeBackButton, IsInInGameSkillTree() ? MenuState.Fight : MenuState.MainMenu, MoveSkillTree(false)));
	}

	public virtual void ChallengesButtonClick()
	{
		StartCoroutine_Auto(MenuButtonRoutine(m_ChallengesButton, MenuState.Challenges, MoveMainMenu(false, false)));
	}

	// ChallengeManager's ExitButton
	public virtual void ChallengesBackButtonClick()
	{
		// The button that bumps is the ChallengeManager's ExitButton, because this menu holds no
		// challenges back button of its own.
		StartCoroutine_Auto(MenuButtonRoutine(m_ChallengeManager.ExitButton.gameObject, MenuState.MainMenu, MoveChallenges(false)));
	}

	public virtual void HighscoresButtonClick()
	{
		StartCoroutine_Auto(MenuButtonRoutine(m_HighscoresButton, MenuState.Highscores, MoveMainMenu(false, false)));
	}

	public virtual void HighscoresBackButtonClick()
	{
		StartCoroutine_Auto(MenuButtonRoutine(m_HighscoresBackButton, MenuState.MainMenu, MoveHighscores(false)));
	}

	public virtual void OptionsButtonClick()
	{
		StartCoroutine_Auto(MenuButtonRoutine(m_OptionsButton, MenuState.Options, MoveMainMenu(false, false)));
	}

	public virtual void OptionsConfirmButtonClick()
	{
		// The options are confirmed at once, at the click, before the wait and the slide out.
		m_OptionsManager.Comfirm();
		StartCoroutine_Auto(MenuButtonRoutine(m_OptionsConfirmButton, MenuState.MainMenu, MoveOptions(false)));
	}

	public virtual void OptionsCancelButtonClick()
	{
		// The options are cancelled at once, at the click; the Back key also comes here from the
		// Options state.
		m_OptionsManager.Cancel();
		StartCoroutine_Auto(MenuButtonRoutine(m_OptionsCancelButton, MenuState.MainMenu, MoveOptions(false)));
	}

	public virtual void TutorialBackButtonClick()
	{
		// Leaving the tutorial returns to the Play panel, the one that holds the tutorial button.
		StartCoroutine_Auto(MenuButtonRoutine(m_TutorialBackButton, MenuState.Play, MoveTutorial(false)));
	}

	// GlyphManager's techniques button, in a fight (the game is paused): the skill tree over the run.
	public virtual void OnInGameTechniquesButtonClick()
	{
		// No menu panel is on screen during a fight, so this routine opens the skill tree directly
		// and does not slide anything out first.
		StartCoroutine_Auto(InGameTechniquesRoutine());
	}

	/// <summary>
	/// The move enumerator is created by the caller at click time, but as a C# iterator its body
	/// does not run until it is started here. Its sounds and its slide therefore come after the
	/// wait, and m_eNextMenuState is already set when its EndMove reads it.
	/// </summary>
	public virtual IEnumerator MenuButtonRoutine(GameObject button, MenuState eNextMenuState, IEnumerator move)
	{
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(button, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = eNextMenuState;
		StartCoroutine_Auto(move);
	}

	/// <summary>
	/// OpenMenuPanel sets m_eMenuState to InGame, which hides the skill tree's shop button and
	/// makes the back button return to the fight.
	/// </summary>
	public virtual IEnumerator InGameTechniquesRoutine()
	{
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.InGame;
		OpenMenuPanel();
	}

	// The in-game menu button of a run.
	public virtual void BackToMenuButtonClick()
	{
		// This handler does not touch blockInput. It turns off the button itself instead, so
		// repeated taps cannot stack, and it shows the confirmation display.
		Game.Instance.PlayButtonSound();
		Game.Instance.DoButtonScaleBump(BackToMenuButton.gameObject, 1);

		// The game is paused only if it is not paused already.
		m_bAlreadyPaused = Game.Instance.IsPaused();
		if (!m_bAlreadyPaused)
			Game.Instance.Pause();

		BackToMenuButton.controlIsEnabled = false;
		m_BackToMenuConfirmationDisplay.gameObject.SetActive(true);
	}

	// The Back key while in the menu (or in the in-game skill tree): what the screen's back button does.
	public virtual void OnGoBack()
	{
		// Ignored during transitions, so the Back key cannot start a second routine while a panel
		// is moving.
		if (m_UIManager.blockInput)
			return;

		switch (m_eMenuState)
		{
			// From the main menu the Back key loads the outro scene at once, with no routine and
			// no panel move.
			case MenuState.MainMenu:
				Application.LoadLevel(m_szOutroScene);
				break;
			case MenuState.Play:
				DifficultyBackButtonClick();
				break;
			case MenuState.Confirmation:
				ConfirmationNoButtonClick();
				break;
			case MenuState.Credits:
				CreditsBackButtonClick();
				break;
			case MenuState.Shop:
				ShopBackButtonClick();
				break;
			case MenuState.Tapjoy:
				TapjoyBackButtonClick();
				break;
			case MenuState.Armory:
				ArmoryBackButtonClick();
				break;
			// The menu skill tree and the in-game skill tree share a back button, and that
			// button's handler picks MainMenu or Fight. A state with no case here, such as Fight,
			// does nothing.
			case MenuState.SkillTree:
			case MenuState.InGame:
				SkillTreeBackButtonClick();
				break;
			case MenuState.Challenges:
				ChallengesBackButtonClick();
				break;
			case MenuState.Highscores:
				HighscoresBackButtonClick();
				break;
			case MenuState.Options:
				OptionsCancelButtonClick();
				break;
			case MenuState.Tutorial:
				TutorialBackButtonClick();
				break;
		}
	}

	public virtual bool IsInInGameSkillTree()
	{
		return m_eMenuState == MenuState.InGame;
	}

	// Whether a screen position (pixels) is on a button of the run's interface rather than on the fight.
	public virtual bool IsPositionOnInterface(Vector2 vPosition)
	{
		return IsPositionOnButton(BackToMenuButton, vPosition) || IsPositionOnButton(Game.Instance.PowerButton, vPosition);
	}

	public virtual bool IsPositionOnButton(UIButton button, Vector2 vPosition)
	{
		// A button that is not active in the hierarchy never counts as a hit.
		if (!button.gameObject.activeInHierarchy)
			return false;

		// The box is TopLeft added to and subtracted from the button's world position, so it is
		// centred on that position. For example, if the corners land on screen at (350, 260) and
		// (450, 220), the point (420, 230) is inside.
		Vector3 vTopLeft = Game.Instance.m_Camera2D.WorldToScreenPoint(button.transform.position + button.TopLeft);
		Vector3 vBottomRight = Game.Instance.m_Camera2D.WorldToScreenPoint(button.transform.position - button.TopLeft);

		// Screen y grows upward, so the top corner has the larger y, and the y tests run the other
		// way from the x tests.
		return vPosition.x >= vTopLeft.x && vPosition.x <= vBottomRight.x && vPosition.y <= vTopLeft.y && vPosition.y >= vBottomRight.y;
	}

//--------------------------------------------------------------------
// Panel moves

	public virtual IEnumerator MovePanel(GameObject panel, Vector3 vInPosition, Vector3 vOutPosition, bool bIn)
	{
		// An incoming panel first jumps to its out position, so it always slides in from the out
		// side. An outgoing panel starts from wherever it is.
		if (bIn)
			panel.transform.localPosition = vOutPosition;

		// Panels come in decelerating and leave accelerating.
		iTween.MoveTo(panel, iTween.Hash("position", bIn ? vInPosition : vOutPosition, "islocal", true, "time", m_fMenuMoveDuration,
			"easetype", bIn ? iTween.EaseType.easeOutQuad : iTween.EaseType.easeInQuad));

		// A fixed wait of the tween's own duration decides when the move is over; no tween
		// callback is used.
		yield return new WaitForSeconds(m_fMenuMoveDuration);

		// The exact target is set after the wait, so the code that follows reads the final
		// position whatever frame the tween ended on.
		panel.transform.localPosition = bIn ? vInPosition : vOutPosition;
	}

	// bLeaveMenu: the next screen is not a menu panel but the tutorial or the run.
	public virtual IEnumerator MoveMainMenu(bool bIn, bool bLeaveMenu)
	{
		// The main-menu sound plays only when the panel comes in.
		if (bIn)
			Game.Instance.PlayMainMenuSound();
		// Yielding the nested enumerator makes Unity run MovePanel as a coroutine and resume here
		// only after it finishes.
		yield return MovePanel(m_MainMenu, m_MainMenuInPosition, m_MainMenuOutPosition, bIn);
		EndMove(bIn, bLeaveMenu);
	}

	public virtual IEnumerator MoveMenuPlay(bool bIn, bool bLeaveMenu)
	{
		yield return MovePanel(m_MenuPlay, m_MenuPlayInPosition, m_MenuPlayOutPosition, bIn);
		EndMove(bIn, bLeaveMenu);
	}

	public virtual IEnumerator MoveMenuConfirmation(bool bIn, bool bLeaveMenu)
	{
		yield return MovePanel(m_MenuConfirmation, m_MenuConfirmationInPosition, m_MenuConfirmationOutPosition, bIn);
		EndMove(bIn, bLeaveMenu);
	}

	/// <summary>
	/// Credits, shop and Tapjoy pass false, since they lead only to other menu panels.
	/// </summary>
	public virtual IEnumerator MoveMenuCredits(bool bIn)
	{
		yield return MovePanel(m_MenuCredits, m_MenuCreditsInPosition, m_MenuCreditsOutPosition, bIn);
		EndMove(bIn, false);
	}

	public virtual IEnumerator MoveMenuShop(bool bIn)
	{
		yield return MovePanel(m_MenuShop, m_MenuShopInPosition, m_MenuShopOutPosition, bIn);
		EndMove(bIn, false);
	}

	public virtual IEnumerator MoveMenuTapjoy(bool bIn)
	{
		yield return MovePanel(m_MenuTapjoy, m_MenuTapjoyInPosition, m_MenuTapjoyOutPosition, bIn);
		EndMove(bIn, false);
	}

	public virtual IEnumerator MoveArmory(bool bIn)
	{
		if (bIn)
			Game.Instance.PlayArmorySound();
		yield return MovePanel(m_Armory, m_ArmoryInPosition, m_ArmoryOutPosition, bIn);
		// The armor details are cleared once the armory is out; OpenMenuPanel clears them again on
		// entry.
		if (!bIn)
			m_ArmorDetailsDisplay.Reset();
		EndMove(bIn, false);
	}

	public virtual IEnumerator MoveSkillTree(bool bIn)
	{
		if (bIn)
			Game.Instance.PlaySkillTreeSound();
		yield return MovePanel(m_SkillTree, m_SkillTreeInPosition, m_SkillTreeOutPosition, bIn);
		if (!bIn)
		{
			// On the way out, the skill nodes are removed, the power list is deactivated and the
			// description display is reset and hidden, before the next screen is chosen.
			foreach (SkillDisplay display in m_SkillDisplays)
				display.Die();
			m_PowerList.Deactivate();
			Game.Instance.m_SkillDescriptionDisplay.Reset();
			Game.Instance.m_SkillDescriptionDisplay.gameObject.SetActive(false);

			// yield break skips EndMove, so no menu panel opens and ReturnToFight lifts the lock
			// instead.
			if (m_eNextMenuState == MenuState.Fight)
			{
				ReturnToFight();
				yield break;
			}
		}
		EndMove(bIn, false);
	}

	public virtual IEnumerator MoveChallenges(bool bIn)
	{
		yield return MovePanel(m_ChallengeManager.gameObject, m_ChallengesInPosition, m_ChallengesOutPosition, bIn);
		// The challenge displays are hidden only after the panel has finished sliding out.
		if (!bIn)
			m_ChallengeManager.HideDisplays();
		EndMove(bIn, false);
	}

	public virtual IEnumerator MoveHighscores(bool bIn)
	{
		yield return MovePanel(m_HSDisplay.gameObject, m_HighscoresInPosition, m_HighscoresOutPosition, bIn);
		if (!bIn)
		{
			// After the board leaves, HSDisplay's Cancel runs and its list is emptied; entering
			// empties and refills it.
			m_HSDisplay.Cancel();
			m_HSDisplay.EmptyScrollList();
		}
		EndMove(bIn, false);
	}

	public virtual IEnumerator MoveOptions(bool bIn)
	{
		yield return MovePanel(m_OptionsManager.gameObject, m_OptionsInPosition, m_OptionsOutPosition, bIn);
		EndMove(bIn, false);
	}

	public virtual IEnumerator MoveTutorial(bool bIn)
	{
		yield return MovePanel(m_Tutorial.gameObject, m_TutorialInPosition, m_TutorialOutPosition, bIn);
		if (!bIn)
		{
			// The tutorial counts as seen each time its panel leaves, and the key is saved at
			// once.
			m_Tutorial.Hide();
			PlayerPrefs.SetInt(SeenTutorialKey, 1);
			PlayerPrefs.Save();
		}
		EndMove(bIn, false);
	}

	// A panel is in: the menu takes input again. A panel is out: open what comes next.
	public virtual void EndMove(bool bIn, bool bLeaveMenu)
	{
		// Only an incoming move unlocks input. An outgoing move goes on to LeaveMenu or
		// OpenMenuPanel, and input stays locked until the next panel lands.
		if (bIn)
			m_UIManager.blockInput = false;
		else if (bLeaveMenu)
			LeaveMenu();
		else
			OpenMenuPanel();
	}

	// Slides in the panel of m_eNextMenuState, made ready for it.
	public virtual void OpenMenuPanel()
	{
		// For example, going from Armory to Shop records Armory. Going from Shop to Tapjoy and
		// back to Shop keeps Armory.
		if (m_eNextMenuState == MenuState.Shop && m_eMenuState != MenuState.Tapjoy)
			m_ePreviousMenuState = m_eMenuState;
		// The state changes before the panel starts moving in, so once EndMove unlocks input,
		// OnGoBack acts on the new screen.
		m_eMenuState = m_eNextMenuState;

		switch (m_eNextMenuState)
		{
			case MenuState.MainMenu:
				StartCoroutine_Auto(MoveMainMenu(true, false));
				break;
			case MenuState.Play:
				StartCoroutine_Auto(MoveMenuPlay(true, false));
				break;
			case MenuState.Confirmation:
				StartCoroutine_Auto(MoveMenuConfirmation(true, false));
				break;
			case MenuState.Credits:
				StartCoroutine_Auto(MoveMenuCredits(true));
				break;
			case MenuState.Shop:
				// The shop's message and load icon are hidden, its sparks refreshed and its
				// buttons enabled before it slides in.
				m_ServerMessage.gameObject.SetActive(false);
				m_ServerMessageLoadIcon.SetActive(false);
				UpdateShopSparks();
				EnableShopButtons(true);
				StartCoroutine_Auto(MoveMenuShop(true));
				break;
			case MenuState.Tapjoy:
				// The Tapjoy buttons stay off while the points request is pending.
				// OnTapPointsReceived turns them on again when no points came.
				EnableTapjoyButtons(false);
				m_TapjoyMessage.Text = "Contacting Server...";
				m_TapjoyLoadIcon.SetActive(true);
				m_TapjoyReward.gameObject.SetActive(false);
				m_TapjoySpark.SetActive(false);
				TapjoyAndroid.getTapPoints();
				StartCoroutine_Auto(MoveMenuTapjoy(true));
				break;
			case MenuState.Armory:
				m_ArmorDetailsDisplay.Reset();
				ActivateMenuDisplay();
				StartCoroutine_Auto(MoveArmory(true));
				break;
			case MenuState.SkillTree:
			case MenuState.InGame:
				// m_eMenuState already holds the new state here, so the shop button shows in the
				// menu's skill tree and is hidden in the in-game one.
				m_ShopSkillTreeButton.SetActive(m_eMenuState == MenuState.SkillTree);
				Game.Instance.m_SkillDescriptionDisplay.gameObject.SetActive(true);
				Game.Instance.m_SkillDescriptionDisplay.Reset();
				UpdateSkillTree();
				StartCoroutine_Auto(MoveSkillTree(true));
				break;
			case MenuState.Challenges:
				m_ChallengeManager.SetChallengeDisplaysProgress();
				m_ChallengeManager.ShowDisplays();
				StartCoroutine_Auto(MoveChallenges(true));
				break;
			case MenuState.Highscores:
				// The list is emptied before FillScrollList, so entries from an earlier visit do
				// not stay.
				m_HSDisplay.EmptyScrollList();
				m_HSDisplay.FillScrollList();
				StartCoroutine_Auto(MoveHighscores(true));
				break;
			case MenuState.Options:
				m_OptionsManager.Init();
				StartCoroutine_Auto(MoveOptions(true));
				break;
		}
	}

	// The menu gives way to the tutorial or to the run.
	public virtual void LeaveMenu()
	{
		// Tutorial and Fight have no case in OpenMenuPanel; they are reached only through here.
		m_eMenuState = m_eNextMenuState;

		if (m_eNextMenuState == MenuState.Tutorial)
		{
			m_Tutorial.Show();
			StartCoroutine_Auto(MoveTutorial(true));
		}
		else if (m_eNextMenuState == MenuState.Fight)
		{
			StartFight();
		}
	}

//--------------------------------------------------------------------
// The run

	// Mode 0 easy, 1 normal, 2 hard, 3 missions: makes the run of that mode ready.
	public virtual void SetActualDifficulty(int iDifficulty)
	{
		// For modes 0 to 2, iDifficulty indexes m_DifficultyStartRounds, so that array needs at
		// least three entries. With a start round of 5, the round is set to 4.
		Game.Instance.m_CurrentMode = iDifficulty;
		CodeStage.AntiCheat.PlayerPrefsObscured.SetInt(DifficultyKey, iDifficulty);

		// A mission is played at its own round (Game moves one round on per mission); the other modes count one round
		// per enemy from their start round.
		if (iDifficulty == 3)
			Game.Instance.m_Difficulty.SetRound(Game.Instance.GetMission());
		else
			Game.Instance.m_Difficulty.SetRound(m_DifficultyStartRounds[iDifficulty] - 1);

		// The high score, the ninja and GlyphManager are reset after the round is set, so the new
		// run starts from the chosen round.
		Game.Instance.m_ScoreManager.InitHighScore();
		Game.Instance.m_Ninja.ResetNinja();
		GlyphManager.Instance.StartGame();
	}

	// The menu is out: the ninja jumps off the roof and the run's displays come on.
	public virtual void StartFight()
	{
		// StartFight runs after the menu panel is out. It turns the run displays on, starts the
		// ninja's jump and unlocks input.
		ShowRunDisplays(true);

		Game.Instance.m_Ninja.MenuJump();

		m_UIManager.blockInput = false;
	}

	// The in-game skill tree is out: back to the fight's technique panel.
	public virtual void ReturnToFight()
	{
		// Deactivating this object last also runs OnDisable, which detaches the purchase and
		// Tapjoy handlers until the menu is shown again.
		m_eMenuState = MenuState.Fight;
		m_UIManager.blockInput = false;

		GlyphManager.Instance.OnSkillTreeOut();

		gameObject.SetActive(false);
	}

//--------------------------------------------------------------------
// Armory and skill tree

	// Refreshes the armory's pieces (owned, affordable) after a piece was bought or equipped.
	public virtual void ActivateMenuDisplay()
	{
		// Each piece gets its saved value under its key, or 0 when the key was never saved.
		foreach (ArmoringDisplay display in m_ArmoringDisplays)
			display.EnableDisplay(CodeStage.AntiCheat.PlayerPrefsObscured.GetInt(display.PeiceKey, 0));
	}

	public virtual void UpdateSkillCost()
	{
		// Recomputes the cost shown on every skill node.
		foreach (SkillDisplay display in m_SkillDisplays)
			display.SetCost();
	}

	// Refreshes the skill tree and the list of unlocked skills (on entering it and after an unlock).
	public virtual void UpdateSkillTree()
	{
		foreach (SkillDisplay display in m_SkillDisplays)
			display.UpdateDisplay();

		// The power list is deactivated and then activated again, so it is rebuilt from the
		// current unlocks rather than added to.
		m_PowerList.Deactivate();
		m_PowerList.Activate();
	}

//--------------------------------------------------------------------
// Shop

	public virtual void UpdateShopSparks()
	{
		// The shop shows the score as whole sparks; for example, a score of 1234.7 is shown as
		// "1234".
		m_ShopSparks.Text = string.Empty + Mathf.FloorToInt(Game.Instance.m_ScoreManager.GetScore());
	}

	public virtual void UpdateDailyRewardButton()
	{
		// Enabled only while Game allows a daily reward.
		m_ShopDailyRewardButton.controlIsEnabled = Game.Instance.CanHaveDailyReward();
	}

	public virtual void EnableShopButtons(bool bEnable)
	{
		(m_ShopBundle1Button.GetComponent(typeof(UIButton)) as UIButton).controlIsEnabled = bEnable;
		(m_ShopBundle2Button.GetComponent(typeof(UIButton)) as UIButton).controlIsEnabled = bEnable;
		(m_ShopBundle3Button.GetComponent(typeof(UIButton)) as UIButton).controlIsEnabled = bEnable;
		(m_ShopFreeSparksButton.GetComponent(typeof(UIButton)) as UIButton).controlIsEnabled = bEnable;
		(m_ShopBackButton.GetComponent(typeof(UIButton)) as UIButton).controlIsEnabled = bEnable;

		// When enabling, the daily reward button follows Game's rule; when disabling, it is turned
		// off with the others.
		if (bEnable)
			UpdateDailyRewardButton();
		else
			m_ShopDailyRewardButton.controlIsEnabled = false;
	}

	// Results of the billing (IAP calls them; MoVend's purchaseCompletedEvent leads to them).
	public virtual void onPurchaseBundle1(bool bSuccess)
	{
		// Bundles 1 and 2 give their sparks without doubling; only bundle 3 passes true.
		OnPurchaseBundle(bSuccess, m_iBoostBundleSparks, false);
	}

	public virtual void onPurchaseBundle2(bool bSuccess)
	{
		OnPurchaseBundle(bSuccess, m_iAwesomeBundleSparks, false);
	}

	public virtual void onPurchaseBundle3(bool bSuccess)
	{
		OnPurchaseBundle(bSuccess, m_iEpicBundleSparks, true);
	}

	// A paid bundle gives its sparks and removes the ads; the epic bundle also doubles the sparks earned.
	// Unpaid: nothing is given. Either way the shop is usable again.
	public virtual void OnPurchaseBundle(bool bSuccess, int iSparks, bool bDoubledSparks)
	{
		if (bSuccess)
		{
			// The sparks are added with a factor of 1 and saved at once.
			Game.Instance.m_ScoreManager.AddToScore(iSparks, 1);
			Game.Instance.m_ScoreManager.SaveScore();

			CodeStage.AntiCheat.PlayerPrefsObscured.SetInt(Game.AddsRemovedKey, 1);
			if (bDoubledSparks)
				Game.Instance.EnableDoubledSparks();
			// The ads-removed key and any doubling are saved in one call after both are set.
			CodeStage.AntiCheat.PlayerPrefsObscured.Save();

			// The AdMob banner is destroyed as soon as the purchase succeeds.
			AdMob.destroyBanner();

			Game.Instance.PlayBuySound();
			m_ServerMessage.Text = "Thank you for your purchase!";
		}
		else
		{
			Game.Instance.PlayErrorSound();
			m_ServerMessage.Text = "The purchase was not completed.";
		}

		// Whatever the result, the load icon is hidden, the sparks refreshed, the shop buttons
		// enabled and input unlocked.
		m_ServerMessageLoadIcon.SetActive(false);
		UpdateShopSparks();
		EnableShopButtons(true);
		m_UIManager.blockInput = false;
	}

	public virtual void OnMoVendPurchaseCompleted(string szProductID, bool bSuccess)
	{
		// An ID that matches none of the three bundle IDs is ignored.
		if (szProductID == m_MovendBoostBundleID)
			onPurchaseBundle1(bSuccess);
		else if (szProductID == m_MovendAwesomeBundleID)
			onPurchaseBundle2(bSuccess);
		else if (szProductID == m_MovendEpicBundleID)
			onPurchaseBundle3(bSuccess);
	}

//--------------------------------------------------------------------
// Tapjoy

	public virtual void EnableTapjoyButtons(bool bEnable)
	{
		m_TapjoyRetryButton.controlIsEnabled = bEnable;
		m_TapjoyShowOfferWallButton.controlIsEnabled = bEnable;
		m_TapjoyBackButton.controlIsEnabled = bEnable;
	}

	public virtual void OnTapPointsReceived(int iPoints)
	{
		// Positive points are stored and handed to TapjoyRewardRoutine. Zero or fewer show a
		// message and give control back to the player: the icon is hidden, the buttons enabled and
		// input unlocked.
		if (iPoints > 0)
		{
			m_iReceivedTapJoySparks = iPoints;
			StartCoroutine_Auto(new TapjoyRewardRoutine(this).GetEnumerator());
		}
		else
		{
			m_TapjoyMessage.Text = "No free sparks yet.\nComplete an offer to earn some!";
			m_TapjoyLoadIcon.SetActive(false);
			EnableTapjoyButtons(true);
			m_UIManager.blockInput = false;
		}
	}
}

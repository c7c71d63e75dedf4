// The "Game" scene, second part: the menu (MenuScript and its panels) and the screens it opens: play and missions,
// armory, skill tree, shop, Tapjoy, challenges, high scores, options, tutorial, credits (J4, J5, J14-J22).
// Each panel is a child of the menu; MenuScript slides it between its "in" position (the middle of the screen) and
// its "out" position (off screen to the right; the main menu goes out to the left).
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	public partial class GameScene
	{
		/// <summary>
		/// Panel positions shared by every menu screen: each panel stores In as its in position and
		/// one of the two side points as its out position, 30 units off the middle. Every panel
		/// except the main menu is built at OutRight, so only the main menu starts at In.
		/// </summary>
		static readonly Vector3 In = new Vector3(0, 0, 0);
		static readonly Vector3 OutRight = new Vector3(30, 0, 0);
		static readonly Vector3 OutLeft = new Vector3(-30, 0, 0);

		/// <summary>
		/// Every panel is made as a child of the menu root that Build creates, which also carries
		/// MenuScript; the point given is where the panel starts.
		/// </summary>
		GameObject Panel(string name, Vector3 at)
		{
			return I.Make(name, m_MenuRoot, at.x, at.y, at.z);
		}

		/// <summary>
		/// Returns the SpriteText of the button's child named after the button plus " label".
		/// FindChild returns null when no such child exists, and GetComponent on that null then
		/// throws NullReferenceException.
		/// </summary>
		static SpriteText Label(UIButton button)
		{
			return button.transform.FindChild(button.name + " label").GetComponent<SpriteText>();
		}

		/// <summary>
		/// Builds the main menu and then each screen. The call order matters where one builder
		/// reads another's result. PlayPanels parents the rate panel to m_MainMenu, which is set
		/// below. ArmoryPanel reads m_ArmorParts and SkillTreePanel reads m_Glyphs; Build fills
		/// these in Ninjas and Glyphs, both before Menu. The closing dialog reads
		/// m_Game.MenuButton, which Hud makes.
		/// </summary>
		void Menu()
		{
			MenuScript m = m_Menu;
			m.m_DifficultyStartRounds = new[] { 0, 5, 10 };
			m.m_szOutroScene = Scenes.Outro;

			// The main menu is the only panel built at In, so it is on screen from the start, and
			// the only one whose out position is OutLeft.
			GameObject main = Panel("Main Menu", In);
			m.m_MainMenu = main;
			m.m_MainMenuInPosition = In;
			m.m_MainMenuOutPosition = OutLeft;
			Text("Title", main.transform, 0, 6, "Ninja Yubi", 12, 2.5f);
			// Two columns of four buttons, at x -9 and 9, stepping down by 2 from y 3 to -3. At
			// the default width of 4, each column ends 7 units from the middle, which leaves the
			// middle free for the rate panel. MenuScript keeps each button's GameObject.
			m.m_PlayButton = Button("Play Button", main.transform, -9, 3, "Play", m.PlayButtonClick).gameObject;
			m.m_ArmoryButton = Button("Armory Button", main.transform, -9, 1, "Armory", m.ArmoryButtonClick).gameObject;
			m.m_SkillTreeButton = Button("Skill Tree Button", main.transform, -9, -1, "Skill Tree", m.SkillTreeButtonClick).gameObject;
			m.m_ShopButton = Button("Shop Button", main.transform, -9, -3, "Shop", m.ShopButtonClick).gameObject;
			m.m_ChallengesButton = Button("Challenges Button", main.transform, 9, 3, "Challenges", m.ChallengesButtonClick).gameObject;
			m.m_HighscoresButton = Button("High Scores Button", main.transform, 9, 1, "High Scores", m.HighscoresButtonClick).gameObject;
			m.m_OptionsButton = Button("Options Button", main.transform, 9, -1, "Options", m.OptionsButtonClick).gameObject;
			m.m_CreditsButton = Button("Credits Button", main.transform, 9, -3, "Credits", m.CreditsButtonClick).gameObject;

			PlayPanels();
			ShopPanels();
			ArmoryPanel();
			SkillTreePanel();
			ChallengesPanel();
			HighScoresPanel();
			OptionsPanel();
			TutorialPanel();

			// Asked when the run's menu button is pressed.
			BackToMenuConfirmationDisplay back = I.Share(I.Add<BackToMenuConfirmationDisplay>(I.Make("Back To Menu Dialog", null, 0, 0, -3, Inspector.UILayer)));
			// The back-to-menu dialog is made with no parent at z -3 on the UI layer, so it is not
			// under the menu root and does not slide with the panels. This 14 by 6 icon is its
			// backdrop; the question sits above its middle and the two 4-wide buttons below, at x
			// -3 and 3.
			Icon("Back To Menu Panel", back.transform, 0, 0, 14, 6);
			Text("Back To Menu Question", back.transform, 0, 1.2f, "Leave this run?", 10);
			Button("Back To Menu Yes", back.transform, -3, -1.5f, "Menu", back.MenuButtonClick, 4);
			Button("Back To Menu No", back.transform, 3, -1.5f, "Fight on", back.GameButtonClick, 4);
			// This is the same UIButton that Hud made for the run and also handed to MenuScript,
			// so this line needs Hud to have run first.
			back.BackToMenuButton = m_Game.MenuButton;
			m.m_BackToMenuConfirmationDisplay = back;
		}

		/// <summary>
		/// Builds the play screen with difficulty and mission choices, the restart confirmation,
		/// the credits and the rate panel. The first three are panels under the menu root, built at
		/// OutRight. The rate panel is a child of the main menu instead.
		/// </summary>
		void PlayPanels()
		{
			MenuScript m = m_Menu;
			// The play screen has the difficulty buttons in a left column at x -8. The mission
			// label and buttons form a right column at x 8. Both columns step down by 2 from y
			// 1.5, with Tutorial above them and Back at the bottom.
			Transform play = Panel("Play Menu", OutRight).transform;
			m.m_MenuPlay = play.gameObject;
			m.m_MenuPlayInPosition = In;
			m.m_MenuPlayOutPosition = OutRight;
			Text("Play Title", play, 0, 6, "Choose your path", 12, 1.5f);
			m.m_TutorialButton = Button("Tutorial Button", play, 0, 4, "Tutorial", m.TutorialButtonClick).gameObject;
			m.m_DifficultyEasyButton = Button("Easy Button", play, -8, 1.5f, "Easy", m.DifficultyEasyButtonClick).gameObject;
			m.m_DifficultyNormalButton = Button("Normal Button", play, -8, -0.5f, "Normal", m.DifficultyNormalButtonClick).gameObject;
			m.m_DifficultyHardButton = Button("Hard Button", play, -8, -2.5f, "Hard", m.DifficultyHardButtonClick).gameObject;
			m.m_MissionMenuLabel = Text("Mission Label", play, 8, 1.5f, "Mission 1", 6);
			m.m_MissionContinueButton = Button("Continue Button", play, 8, -0.5f, "Continue", m.MissionContinueButtonClick).gameObject;
			m.m_MissionRestartButton = Button("Restart Button", play, 8, -2.5f, "Restart", m.MissionRestartButtonClick).gameObject;
			m.m_DifficultyBackButton = Button("Play Back Button", play, 0, -6, "Back", m.DifficultyBackButtonClick).gameObject;

			// The restart question is a panel of its own, not a child of the play screen, with its
			// own In and out positions on MenuScript.
			Transform confirm = Panel("Restart Confirmation", OutRight).transform;
			m.m_MenuConfirmation = confirm.gameObject;
			m.m_MenuConfirmationInPosition = In;
			m.m_MenuConfirmationOutPosition = OutRight;
			// The question text is 20 wide. Yes and No, 4 wide each at x -4 and 4, span -6 to -2
			// and 2 to 6, leaving 4 units between them.
			Text("Restart Question", confirm, 0, 2, "Start the missions again from Mission 1?", 20, 1.5f);
			m.m_ConfirmationYesButton = Button("Restart Yes Button", confirm, -4, -2, "Yes", m.ConfirmationYesButtonClick).gameObject;
			m.m_ConfirmationNoButton = Button("Restart No Button", confirm, 4, -2, "No", m.ConfirmationNoButtonClick).gameObject;

			// Credits panel: the title at y 5, the version and thanks text under it, and Back at
			// the bottom.
			Transform credits = Panel("Credits", OutRight).transform;
			m.m_MenuCredits = credits.gameObject;
			m.m_MenuCreditsInPosition = In;
			m.m_MenuCreditsOutPosition = OutRight;
			Text("Credits Title", credits, 0, 5, "Ninja Yubi", 12, 2);
			// Game.VersionNumber is joined into the text once, when this object is built; the line
			// break splits it into two lines in a 16 by 3 box.
			Text("Credits Text", credits, 0, 1, "Version " + Game.VersionNumber + "\nThank you for playing!", 16, 3);
			m.m_CreditsBackButton = Button("Credits Back Button", credits, 0, -6, "Back", m.CreditsBackButtonClick).gameObject;

			// No script shows the rate panel, so the scene starts with it on, in the main menu's free middle column;
			// No switches it off for the session.
			GameObject rate = I.Make("Rate Panel", m.m_MainMenu.transform);
			// Made under the main menu rather than the menu root, so the rate panel moves with the
			// main menu and leaves with it to the left.
			Text("Rate Question", rate.transform, 0, 1, "Enjoying Ninja Yubi? Rate it!", 10, 2);
			m.m_RatePanel = rate;
			// Inside the panel, the 10-wide question spans x -5 to 5 and the two 4-wide buttons at
			// -2.5 and 2.5 span -4.5 to 4.5. While the panel sits at the main menu's origin, all
			// of this fits between the main-menu columns, which end at -7 and 7.
			m.m_RateYesButton = Button("Rate Yes Button", rate.transform, -2.5f, -1.5f, "Rate", m.RateYesButtonClick).gameObject;
			m.m_RateNoButton = Button("Rate No Button", rate.transform, 2.5f, -1.5f, "No thanks", m.RateNoButtonClick).gameObject;
		}

		/// <summary>
		/// Builds the shop screen and the free sparks screen, both panels built at OutRight. It
		/// also sets the spark amounts and IDs that MenuScript holds for the three bundles.
		/// </summary>
		void ShopPanels()
		{
			MenuScript m = m_Menu;
			Transform shop = Panel("Shop", OutRight).transform;
			m.m_MenuShop = shop.gameObject;
			m.m_MenuShopInPosition = In;
			m.m_MenuShopOutPosition = OutRight;
			Text("Shop Title", shop, 0, 6.5f, "Shop", 8, 1.5f);
			// The spark counter on row y 5: the icon at x -1.5 and the count, starting at "0", at
			// x 1.
			Icon("Shop Spark Icon", shop, -1.5f, 5);
			m.m_ShopSparks = Text("Shop Sparks", shop, 1, 5, "0", 4);
			// The daily reward button is kept as the UIButton itself, like the three buttons of
			// the free sparks screen below. The other shop fields take the button's GameObject.
			m.m_ShopDailyRewardButton = Button("Daily Reward Button", shop, -7, 2.5f, "Daily reward", m.ShopDailyRewardButtonClick, 6);
			m.m_ShopFreeSparksButton = Button("Free Sparks Button", shop, 7, 2.5f, "Free sparks", m.ShopFreeSparksButtonClick, 6).gameObject;
			// The three 6-wide bundle buttons at x -8, 0 and 8 span -11 to -5, -3 to 3 and 5 to
			// 11, leaving 2 units between each pair.
			m.m_ShopBundle1Button = Button("Boost Bundle Button", shop, -8, -0.5f, "Boost bundle", m.ShopBundle1ButtonClick, 6).gameObject;
			m.m_ShopBundle2Button = Button("Awesome Bundle Button", shop, 0, -0.5f, "Awesome bundle", m.ShopBundle2ButtonClick, 6).gameObject;
			m.m_ShopBundle3Button = Button("Epic Bundle Button", shop, 8, -0.5f, "Epic bundle", m.ShopBundle3ButtonClick, 6).gameObject;
			// The server message starts empty; its load icon sits just under it at y -4.2, above
			// Back at -6.5.
			m.m_ServerMessage = Text("Server Message", shop, 0, -3, "", 16);
			m.m_ServerMessageLoadIcon = Icon("Server Load Icon", shop, 0, -4.2f).gameObject;
			m.m_ShopBackButton = Button("Shop Back Button", shop, 0, -6.5f, "Back", m.ShopBackButtonClick).gameObject;
			// Bundles 1, 2 and 3 are the boost, awesome and epic bundles throughout: in the button
			// labels, in these spark amounts (5000, 15000, 40000) and in the m_Movend IDs below,
			// all given in that order.
			m.m_iBoostBundleSparks = 5000;
			m.m_iAwesomeBundleSparks = 15000;
			m.m_iEpicBundleSparks = 40000;
			m.m_MovendBoostBundleID = "com.solmeno.ninjayubi.boostbundle";
			m.m_MovendAwesomeBundleID = "com.solmeno.ninjayubi.awesomebundle";
			m.m_MovendEpicBundleID = "com.solmeno.ninjayubi.epicbundle";

			// Free sparks screen: a two-line message at y 3, then a row at y 0.5, then Retry,
			// Offers and Back at x -7, 0 and 7. On the y 0.5 row, the load icon at x 0 lies
			// between the spark icon at -1.2 and the reward text at 1.
			Transform tapjoy = Panel("Free Sparks", OutRight).transform;
			m.m_MenuTapjoy = tapjoy.gameObject;
			m.m_MenuTapjoyInPosition = In;
			m.m_MenuTapjoyOutPosition = OutRight;
			Text("Free Sparks Title", tapjoy, 0, 6.5f, "Free sparks", 8, 1.5f);
			m.m_TapjoyMessage = Text("Tapjoy Message", tapjoy, 0, 3, "", 18, 2);
			m.m_TapjoyLoadIcon = Icon("Tapjoy Load Icon", tapjoy, 0, 0.5f).gameObject;
			m.m_TapjoySpark = Icon("Tapjoy Spark", tapjoy, -1.2f, 0.5f).gameObject;
			m.m_TapjoyReward = Text("Tapjoy Reward", tapjoy, 1, 0.5f, "", 3);
			m.m_TapjoyRetryButton = Button("Tapjoy Retry Button", tapjoy, -7, -3, "Retry", m.TapjoyRetryButtonClick);
			m.m_TapjoyShowOfferWallButton = Button("Tapjoy Offers Button", tapjoy, 0, -3, "Offers", m.TapjoyShowOfferWallButtonClick);
			m.m_TapjoyBackButton = Button("Tapjoy Back Button", tapjoy, 7, -3, "Back", m.TapjoyBackButtonClick);
		}

		// Armory (J16): per slot, no armor (value 0, nothing on the ninja) and three pieces of growing value and cost.
		void ArmoryPanel()
		{
			MenuScript m = m_Menu;
			Transform armory = Panel("Armory", OutRight).transform;
			m.m_Armory = armory.gameObject;
			m.m_ArmoryInPosition = In;
			m.m_ArmoryOutPosition = OutRight;
			// The title is at x -5 because the right half of the screen holds the details block at
			// x 7.5.
			Text("Armory Title", armory, -5, 6.5f, "Armory", 8, 1.5f);

			// Slot names and their order must match ArmorParts in GameScene.cs. The worn parts are
			// stored under the slot name followed by the armor value, and the lookup below
			// rebuilds that same key.
			string[] slots = { "Head", "Arm", "Chest", "Leg" };
			string[][] names =
			{
				new[] { "No Helmet", "Leather Hood", "Iron Helmet", "Dragon Kabuto" },
				new[] { "No Bracers", "Leather Bracers", "Iron Bracers", "Dragon Kote" },
				new[] { "No Chest Armor", "Padded Vest", "Iron Cuirass", "Dragon Do" },
				new[] { "No Greaves", "Leather Greaves", "Iron Greaves", "Dragon Suneate" },
			};
			// Cost of each armor value, indexed by value: 0 for no armor, then 500, 2000 and 6000.
			int[] costs = { 0, 500, 2000, 6000 };
			// Displays are filled slot by slot, four values each, so the sixteen sit in the order
			// Head 0..3, Arm 0..3, Chest 0..3, Leg 0..3. The display for slot s and value v is at
			// index s * 4 + v.
			m.m_ArmoringDisplays = new List<ArmoringDisplay>();
			for (int s = 0; s < slots.Length; s++)
			{
				// One row per slot: y = 4 - s * 2.6 gives 4, 1.4, -1.2 and -3.8 for Head, Arm,
				// Chest and Leg. The slot name sits at x -12.2.
				Text(slots[s] + " Label", armory, -12.2f, 4 - s * 2.6f, slots[s], 2);
				for (int value = 0; value < 4; value++)
				{
					// Buttons sit at x = -9.5 + value * 3, that is -9.5, -6.5, -3.5 and -0.5. Each
					// is 2.4 wide, leaving 0.6 between them. Each object is named by slot and
					// value, for example "Chest 2".
					UIButton button = I.Sprite<UIButton>(slots[s] + " " + value, armory, -9.5f + value * 3, 4 - s * 2.6f, 2.4f, 1.6f);
					ArmoringDisplay d = I.Add<ArmoringDisplay>(button.gameObject);
					I.Calls(button, d.Onclick);
					d.PeiceKey = slots[s];
					d.ArmorValue = value;
					d.mName = names[s][value];
					// Value 0 reads "Nothing to slow you down." and value 1 "Absorbs 1 hit.";
					// values 2 and 3 take the plural, for example "Absorbs 3 hits.".
					d.m_Description = value == 0 ? "Nothing to slow you down." : "Absorbs " + value + (value == 1 ? " hit." : " hits.");
					// The cost text and the locked marker are children of the button. The cost is
					// costs[value] as text ("2000" for the iron pieces), 1.1 below the button; the
					// marker covers the button's full 2.4 by 1.6.
					d.CostSpriteText = Text(slots[s] + " " + value + " Cost", d.transform, 0, -1.1f, costs[value].ToString(), 2.4f, 0.7f);
					d.DisabledMarker = Icon(slots[s] + " " + value + " Locked", d.transform, 0, 0, 2.4f, 1.6f).transform;
					// Only values 1 to 3 have worn parts: m_ArmorParts holds keys "Head1" to
					// "Leg3", so looking up "Head0" would throw KeyNotFoundException. The value-0
					// display gets KeepNull for m_ArmorComponant instead.
					if (value == 0)
						I.KeepNull(d, "m_ArmorComponant");
					else
						d.m_ArmorComponant = m_ArmorParts[slots[s] + value];
					m.m_ArmoringDisplays.Add(d);
				}
			}

			// The details block sits at x 7.5, to the right of the grid. Its texts, rating icon
			// and Equip button are all its children, placed from that point.
			ArmorDetailsDisplay details = I.Share(I.Add<ArmorDetailsDisplay>(I.Make("Armor Details", armory, 7.5f, 0)));
			details.m_ArmorPeiceNameDisplay = Text("Armor Name", details.transform, 0, 4, "Armor", 9);
			details.m_ArmorPeiceDescriptionDisplay = Text("Armor Description", details.transform, 0, 2.5f, "Each piece absorbs hits. Buy and equip one per slot.", 9, 2);
			details.m_ArmorRatingTitleDisplay = Text("Armor Rating Title", details.transform, -1.5f, 1, "Rating", 4);
			details.m_ArmorRatingDisplay = Text("Armor Rating", details.transform, 1.5f, 1, "0", 2);
			details.m_ArmorRatingIcon = Icon("Armor Rating Icon", details.transform, 3, 1);
			UIButton equip = Button("Equip Button", details.transform, 0, -1.5f, "Equip", details.EquipButtonClick);
			details.m_EquipButton = equip.gameObject;
			// Label finds the Equip button's text through its child name; it is kept alongside the
			// button's GameObject.
			details.m_EquipButtonText = Label(equip);
			// One marker for the whole grid, parented to the armory rather than to any button. At
			// 2.8 by 2 it is 0.4 larger each way than a 2.4 by 1.6 button.
			details.SelectedArmoringDisplayMarker = Icon("Selected Armor Marker", armory, 0, 0, 2.8f, 2).transform;
			m.m_ArmorDetailsDisplay = details;
			// The total armor rating sits on row y -4 under the details block: the label at x 5
			// and the value, starting at "0", at x 9.
			Text("Total Armor Label", armory, 5, -4, "Armor rating", 5);
			m.m_TotalArmorRatingDisplay = Text("Total Armor Rating", armory, 9, -4, "0", 2);
			m.m_ShopArmoryButton = Button("Armory Shop Button", armory, 7, -6.5f, "Shop", m.ShopArmoryButtonClick).gameObject;
			m.m_ArmoryBackButton = Button("Armory Back Button", armory, -7, -6.5f, "Back", m.ArmoryBackButtonClick).gameObject;
		}

		// Skill tree (J17): the ten techniques and the passive skills; the name shown is the skill's key.
		void SkillTreePanel()
		{
			MenuScript m = m_Menu;
			// The title at x -6 is over the node grid on the left. The right side holds the
			// description and the list of unlocked skills, both at x 7.5.
			Transform tree = Panel("Skill Tree", OutRight).transform;
			m.m_SkillTree = tree.gameObject;
			m.m_SkillTreeInPosition = In;
			m.m_SkillTreeOutPosition = OutRight;
			Text("Skill Tree Title", tree, -6, 6.5f, "Skill Tree", 8, 1.5f);

			// GlyphObjects must run first: it makes the ten technique nodes on the top rows and
			// adds them to m_Techniques, which the next line copies. The copy is a new list, so
			// adding the passive nodes to it leaves m_Techniques holding only the techniques.
			GlyphObjects(tree);
			List<SkillDisplay> nodes = new List<SkillDisplay>(m_Techniques);
			// Passive nodes on row y -2, at x -11.5, -8.9 and -6.3, the same x values as the first
			// three technique columns. They cost 0 to activate and take glyph frames 10 to 12,
			// after the techniques' 0 to 9.
			HourGlassSkillDisplay hourglass = SkillNode<HourGlassSkillDisplay>(tree, -11.5f, -2, "Hourglass", 0, "1000", "Each technique adds a second to the timer.", 10);
			hourglass.BonusCompletionTime = 1;
			AdrenalineRushSkillDisplay rush = SkillNode<AdrenalineRushSkillDisplay>(tree, -8.9f, -2, "Adrenaline Rush", 0, "1500", "Every attack you strike gives back a quarter second.", 11);
			rush.CompletionTimeBonus = 0.25f;
			TechniqueDurationSkillDisplay lasting = SkillNode<TechniqueDurationSkillDisplay>(tree, -6.3f, -2, "Long Techniques", 0, "2000", "Lasting techniques last half as long again.", 12);
			lasting.DurationBonus = 1.5f;
			nodes.Add(hourglass);
			nodes.Add(rush);
			nodes.Add(lasting);
			// Three last-chance nodes on row y -4.8 at those same x values. Node i costs 2000 * (i
			// + 1) to unlock (2000, 4000, 6000) and gives i + 1 last chances. Its text reads "1
			// time", "2 times" or "3 times", and it uses frame 13 + i.
			string[] chances = { "Last Chance", "Second Chance", "Third Chance" };
			for (int i = 0; i < chances.Length; i++)
			{
				LastChanceSkillDisplay chance = SkillNode<LastChanceSkillDisplay>(tree, -11.5f + i * 2.6f, -4.8f, chances[i], 0, (2000 * (i + 1)).ToString(),
					"Out of armor, duel for your life " + (i + 1) + (i == 0 ? " time" : " times") + " a run.", 13 + i);
				chance.LastChanceCount = i + 1;
				nodes.Add(chance);
			}
			// m_SkillDisplays holds sixteen nodes in this order: the ten techniques, Hourglass,
			// Adrenaline Rush, Long Techniques, then the three last chances.
			m.m_SkillDisplays = nodes;

			// The description block sits at (7.5, 1). The activation label, cost and spark icon
			// share its row y 0, and Unlock is below at -1.6.
			SkillDescriptionDisplay description = I.Share(I.Add<SkillDescriptionDisplay>(I.Make("Skill Description", tree, 7.5f, 1)));
			description.m_TopScroll = Icon("Description Top Roll", description.transform, 0, 4.8f, 11, 1).gameObject;
			description.NameText = Text("Skill Name", description.transform, 0, 3.5f, "Skills", 9);
			description.DescriptionText = Text("Skill Text", description.transform, 0, 1.8f, "Choose a skill to see what it does.", 10, 2);
			description.ActivationCostLabelText = Text("Activation Label", description.transform, -2, 0, "Activation", 4);
			description.ActivationCostText = Text("Activation Cost", description.transform, 1.2f, 0, "0", 2);
			description.ActivationSparks = Icon("Activation Sparks", description.transform, 2.8f, 0).gameObject;
			description.BuyButton = Button("Unlock Button", description.transform, 0, -1.6f, "Unlock", description.BuyButtonClick).transform;
			// The description block and the selected-skill marker go to Game, not MenuScript. The
			// marker is 2.4 square, a little larger than a 2 by 1.8 node.
			m_Game.m_SkillDescriptionDisplay = description;
			m_Game.SelectedSkillMarker = Icon("Selected Skill Marker", tree, 0, 0, 2.4f, 2.4f).transform;

			// The skills unlocked so far, as a list.
			PowerList powers = I.Add<PowerList>(I.Make("Unlocked Skills", tree, 7.5f, -4.3f));
			// The list shows a 10 by 3 area. Items are 0.7 high with 0.1 spacing, a pitch of 0.8,
			// so three and three quarter items fit in view.
			powers.m_ScrollList = I.Add<UIScrollList>(I.Make("Unlocked Skills List", powers.transform));
			powers.m_ScrollList.viewableArea = new Vector2(10, 3);
			powers.m_ScrollList.itemSpacing = 0.1f;
			powers.ListItemSkillDisplayList = new List<ListItemSkillDisplay>();
			// One list item per node, all sixteen built here. Each is named "Unlocked " plus the
			// node's key, linked back to its node, and wired with I.Calls to the node's Onclick,
			// as the node's own button is.
			foreach (SkillDisplay node in nodes)
			{
				ListItemSkillDisplay item = I.Add<ListItemSkillDisplay>(I.Make("Unlocked " + node.Key, powers.transform));
				item.m_UIListItem = I.Calls(I.Add<UIListItem>(item.gameObject), node.Onclick);
				I.Size(item.m_UIListItem, 10, 0.7f);
				Text("Unlocked " + node.Key + " Name", item.transform, 0, 0, node.Key, 8, 0.6f);
				item.LinkedDisplay = node;
				powers.ListItemSkillDisplayList.Add(item);
			}
			m.m_PowerList = powers;
			// Shop and Back are 3 wide, at x 10 and 5 on the bottom row y -6.8, under the list on
			// the right.
			m.m_ShopSkillTreeButton = Button("Skill Tree Shop Button", tree, 10, -6.8f, "Shop", m.ShopSkillTreeButtonClick, 3).gameObject;
			m.m_SkillTreeBackButton = Button("Skill Tree Back Button", tree, 5, -6.8f, "Back", m.SkillTreeBackButtonClick, 3).gameObject;
		}

		/// <summary>
		/// Makes one skill node: a 2 by 1.8 UIButton named by the key, with a T component that
		/// takes the key, activation cost, description and glyph frame. The unlock cost arrives as
		/// a string and is only shown, as a text 1.2 below the node. A locked marker covers the
		/// whole node. Callers set the fields of their own subtype after it returns.
		/// </summary>
		T SkillNode<T>(Transform tree, float x, float y, string key, int activationCost, string unlockCost, string description, int frame) where T : SkillDisplay
		{
			UIButton button = I.Sprite<UIButton>(key, tree, x, y, 2, 1.8f);
			T node = I.Add<T>(button.gameObject);
			I.Calls(button, node.Onclick);
			// The key is also the object's name and the name shown in the unlocked list.
			node.Key = key;
			node.ActivationCost = activationCost;
			node.Description = description;
			node.GlyphSpriteFrame = frame;
			node.m_CostText = Text(key + " Cost", node.transform, 0, -1.2f, unlockCost, 2.2f, 0.6f);
			node.DisabledMarker = Icon(key + " Locked", node.transform, 0, 0, 2, 1.8f).transform;
			// Every node starts with an empty SkillDisplaysOver, and nothing in this scene adds to
			// it.
			node.SkillDisplaysOver = new List<SkillDisplay>();
			return node;
		}

		// Challenges (J18): field of ChallengeManager, title, objective, reward in sparks. The key saved with the
		// progress is the field's name without "m_" and "ChallengeDisplay".
		static readonly object[][] Challenges =
		{
			new object[] { "m_KillNinjasChallengeDisplay", "Kill 100 ninjas", 100, 1000 },
			new object[] { "m_KillGreyNinjasChallengeDisplay", "Kill 50 grey ninjas", 50, 300 },
			new object[] { "m_KillBlueNinjasChallengeDisplay", "Kill 30 blue ninjas", 30, 500 },
			new object[] { "m_KillRedNinjasChallengeDisplay", "Kill 20 red ninjas", 20, 800 },
			new object[] { "m_KillWhiteNinjasChallengeDisplay", "Kill 10 white ninjas", 10, 1500 },
			new object[] { "m_DefeatAttacksChallengeDisplay", "Defeat 500 attacks", 500, 1000 },
			new object[] { "m_DefeatSlashAttacksChallengeDisplay", "Defeat 100 slashes", 100, 300 },
			new object[] { "m_DefeatPokeAttacksChallengeDisplay", "Defeat 100 pokes", 100, 300 },
			new object[] { "m_DefeatFollowSlashAttacksChallengeDisplay", "Defeat 100 follow slashes", 100, 400 },
			new object[] { "m_DefeatBombAttacksChallengeDisplay", "Let 20 bombs go by", 20, 400 },
			new object[] { "m_DefeatShurikenAttacksChallengeDisplay", "Deflect 30 shurikens", 30, 400 },
			new object[] { "m_Defeat2HitsAttacksChallengeDisplay", "Defeat 50 two-hit attacks", 50, 400 },
			new object[] { "m_Defeat3HitsAttacksChallengeDisplay", "Defeat 30 three-hit attacks", 30, 600 },
			new object[] { "m_DefeatDisapearingAttacksChallengeDisplay", "Defeat 50 fading attacks", 50, 500 },
			new object[] { "m_Defeat2AttackRoundChallengeDisplay", "Win 20 rounds of 2 attacks", 20, 200 },
			new object[] { "m_Defeat3AttackRoundChallengeDisplay", "Win 15 rounds of 3 attacks", 15, 300 },
			new object[] { "m_Defeat4AttackRoundChallengeDisplay", "Win 10 rounds of 4 attacks", 10, 400 },
			new object[] { "m_Defeat5AttackRoundChallengeDisplay", "Win 10 rounds of 5 attacks", 10, 600 },
			new object[] { "m_Defeat6AttackRoundChallengeDisplay", "Win 5 rounds of 6 attacks", 5, 800 },
			new object[] { "m_Defeat7AttackRoundChallengeDisplay", "Win 5 rounds of 7 attacks", 5, 1000 },
			new object[] { "m_AcheiveA2HitComboChallengeDisplay", "Make 20 combos of 2 hits", 20, 200 },
			new object[] { "m_AcheiveA3HitComboChallengeDisplay", "Make 10 combos of 3 hits", 10, 300 },
			new object[] { "m_AcheiveA4HitComboChallengeDisplay", "Make 10 combos of 4 hits", 10, 400 },
			new object[] { "m_AcheiveA5HitComboChallengeDisplay", "Make 5 combos of 5 hits", 5, 600 },
			new object[] { "m_AcheiveA6HitComboChallengeDisplay", "Make 3 combos of 6 hits", 3, 800 },
			new object[] { "m_AcheiveA7HitComboChallengeDisplay", "Make a combo of 7 hits", 1, 1000 },
			new object[] { "m_AcheiveAAllEndRoundBonusesChallengeDisplay", "Earn every end-of-round bonus", 1, 1000 },
			new object[] { "m_KillNinjasWithNoArmorChallengeDisplay", "Kill 20 ninjas with no armor", 20, 500 },
			new object[] { "m_KillNinjasWithNoGlyphChallengeDisplay", "Kill 50 ninjas without techniques", 50, 500 },
			new object[] { "m_Defaet2ShirukenRoundChallengeDisplay", "Deflect 2 shurikens in a round 10 times", 10, 300 },
			new object[] { "m_Defaet3ShirukenRoundChallengeDisplay", "Deflect 3 shurikens in a round 5 times", 5, 500 },
			new object[] { "m_Defaet2BombsRoundChallengeDisplay", "Survive 2 bombs in a round 10 times", 10, 300 },
			new object[] { "m_Defaet3BombsRoundChallengeDisplay", "Survive 3 bombs in a round 5 times", 5, 500 },
			new object[] { "m_Defaet1Shiruken1BombRoundChallengeDisplay", "A shuriken and a bomb in a round, 10 times", 10, 300 },
			new object[] { "m_Defaet2Shiruken2BombRoundChallengeDisplay", "2 shurikens and 2 bombs in a round, 5 times", 5, 600 },
			new object[] { "m_Defaet3Shiruken3BombRoundChallengeDisplay", "3 shurikens and 3 bombs in a round, 3 times", 3, 1000 },
			new object[] { "m_AcheiveA4HitComboWithRazorBladeChallengeDisplay", "5 combos of 4 hits with the Razor Blade", 5, 400 },
			new object[] { "m_AcheiveA5HitComboWithRazorBladeChallengeDisplay", "5 combos of 5 hits with the Razor Blade", 5, 600 },
			new object[] { "m_AcheiveA6HitComboWithRazorBladeChallengeDisplay", "3 combos of 6 hits with the Razor Blade", 3, 800 },
			new object[] { "m_AcheiveA7HitComboWithRazorBladeChallengeDisplay", "A combo of 7 hits with the Razor Blade", 1, 1000 },
			new object[] { "m_KillPokeSlashFollowSlashOneWayFollowSlashInComboChallengeDisplay", "Every kind of attack in one combo, 5 times", 5, 800 },
			new object[] { "m_FullComboChallengeDisplay", "Make 20 full combos", 20, 600 },
			new object[] { "m_CloseCallChallengeDisplay", "Win 10 close calls", 10, 500 },
			new object[] { "m_DoPerfectsChallengeDisplay", "Make 200 perfect strikes", 200, 800 },
			new object[] { "m_WinLastChancesChallengeDisplay", "Win 5 last chances", 5, 800 },
			new object[] { "m_RevealFadingAttacksChallengeDisplay", "Reveal 30 fading attacks", 30, 400 },
		};

		/// <summary>
		/// Number of challenge rows made so far. ChallengeRow places each row at y = -1.4 times
		/// this count and then raises it. It starts at 0 and is never reset, so the 46 table rows
		/// plus the five made after them end at row 50, y -70.
		/// </summary>
		int m_ChallengeRow;

		void ChallengesPanel()
		{
			MenuScript m = m_Menu;
			// The Challenges panel itself carries the ChallengeManager, so MenuScript gets the
			// manager and the positions rather than a panel GameObject.
			ChallengeManager cm = I.Share(I.Add<ChallengeManager>(Panel("Challenges", OutRight)));
			m.m_ChallengeManager = cm;
			m.m_ChallengesInPosition = In;
			m.m_ChallengesOutPosition = OutRight;
			// The two 22-wide rolls sit at the top (y 6.5) and bottom (y -5.8), framing the
			// 9.5-high list at y -0.3. Both go into m_Scrolls, and the top one also into
			// m_TopScroll.
			PackedSprite top = Icon("Challenges Top Roll", cm.transform, 0, 6.5f, 22, 1.2f);
			PackedSprite bottom = Icon("Challenges Bottom Roll", cm.transform, 0, -5.8f, 22, 1.2f);
			cm.m_TopScroll = top.gameObject;
			cm.m_Scrolls = new[] { top.transform, bottom.transform };
			Text("Challenges Title", cm.transform, 0, 5.2f, "Challenges", 8, 1.2f);
			cm.m_ChallengeScrollList = I.Add<UIScrollList>(I.Make("Challenge List", cm.transform, 0, -0.3f));
			cm.m_ChallengeScrollList.viewableArea = new Vector2(22, 9.5f);
			// Rows are children of this one object, which holds the UIListItemContainer; it is
			// separate from the UIScrollList made just above.
			Transform rows = I.Make("Challenge Rows", cm.transform).transform;
			cm.m_UIListItemContainer = I.Add<UIListItemContainer>(rows.gameObject);
			cm.ExitButton = Button("Challenges Back Button", cm.transform, 0, -7.2f, "Back", m.ChallengesBackButtonClick).transform;

			// Each table entry becomes a row, stored in the ChallengeManager field it names
			// through reflection. GetField(string) finds only public fields; for any other name it
			// returns null and SetValue throws NullReferenceException. The objective and reward
			// must be boxed ints, since unboxing any other number type throws
			// InvalidCastException.
			foreach (object[] c in Challenges)
			{
				ChallengeDisplay d = ChallengeRow<ChallengeDisplay>(rows, (string)c[0], (string)c[1], (int)c[2], (int)c[3]);
				typeof(ChallengeManager).GetField((string)c[0]).SetValue(cm, d);
			}
			// Five rows need a subtype with extra values, so they are made after the table. There
			// is one AreaUsed row tied to Clear1, which is Target Strike in the technique table,
			// then two PowerUsed rows and two ComboWithoutLiftingFinger rows. Their keys carry no
			// "m_" or "ChallengeDisplay", so they are kept as written.
			AreaUsedChallengeDisplay area = ChallengeRow<AreaUsedChallengeDisplay>(rows, "AreaUsed3", "Strike 3 attacks with one Target Strike, 5 times", 5, 500);
			area.Count = 3;
			area.GlyphToUse = GlyphManager.ActiveGlyph.Clear1;
			cm.m_AreaUsedChallengeDisplays = new[] { area };
			// Count is the number the title names: 2 and 3 techniques in a round, then 3 and 5
			// hits in one stroke.
			cm.m_PowerUsedChallengeDisplays = new[]
			{
				Counted(rows, "PowerUsed2", "Use 2 techniques in a round, 10 times", 10, 300, 2),
				Counted(rows, "PowerUsed3", "Use 3 techniques in a round, 5 times", 5, 600, 3),
			};
			cm.m_ComboWithoutLiftingFingerChallengeDisplays = new[]
			{
				Counted(rows, "ComboWithoutLiftingFinger3", "A 3 hit combo in one stroke, 10 times", 10, 400, 3),
				Counted(rows, "ComboWithoutLiftingFinger5", "A 5 hit combo in one stroke, 3 times", 3, 800, 5),
			};
		}

		/// <summary>
		/// ChallengeRow places the row and gives it its key, objective and reward; Count is set
		/// afterwards.
		/// </summary>
		ChallengeDisplayWithCount Counted(Transform rows, string key, string title, int objective, int reward, int count)
		{
			ChallengeDisplayWithCount d = ChallengeRow<ChallengeDisplayWithCount>(rows, key, title, objective, reward);
			d.Count = count;
			return d;
		}

		/// <summary>
		/// Makes one challenge row under the rows object, named by its title. The key drops every
		/// "m_" and "ChallengeDisplay" anywhere in the field name, not only the prefix and suffix:
		/// "m_Defeat2HitsAttacksChallengeDisplay" becomes "Defeat2HitsAttacks". In the row, the
		/// 12-wide title sits at x -4.5, the 4-wide bar at 4.5, and the progress text, empty at
		/// first, at 8.8.
		/// </summary>
		T ChallengeRow<T>(Transform rows, string key, string title, int objective, int reward) where T : ChallengeDisplay
		{
			// m_ChallengeRow++ is a postfix increment, so the first row gets y 0, the second -1.4
			// and the third -2.8.
			T d = I.Add<T>(I.Make(title, rows, 0, -1.4f * m_ChallengeRow++));
			d.ChallengeKey = key.Replace("m_", "").Replace("ChallengeDisplay", "");
			d.Objective = objective;
			d.Reward = reward;
			d.m_Title = Text(key + " Title", d.transform, -4.5f, 0, title, 12, 0.8f);
			d.m_UIProgressBar = I.Sprite<UIProgressBar>(key + " Bar", d.transform, 4.5f, 0, 4, 0.5f);
			d.m_ProgressText = Text(key + " Progress", d.transform, 8.8f, 0, "", 3.5f, 0.8f);
			return d;
		}

		// High scores (J14): the board of the last played mode, over all time, the week or the day.
		void HighScoresPanel()
		{
			MenuScript m = m_Menu;
			// The High Scores panel itself carries the HSDisplay. The list is 18 by 9.5 at y -0.5,
			// and the board message and loading icon sit near its middle.
			HSDisplay board = I.Share(I.Add<HSDisplay>(Panel("High Scores", OutRight)));
			m.m_HSDisplay = board;
			m.m_HighscoresInPosition = In;
			m.m_HighscoresOutPosition = OutRight;
			board.m_TopScroll = Icon("High Scores Top Roll", board.transform, 0, 6.5f, 22, 1.2f).gameObject;
			Text("High Scores Title", board.transform, -5, 5.2f, "High Scores", 8, 1.2f);
			board.m_HighscoresList = I.Add<UIScrollList>(I.Make("High Score List", board.transform, 0, -0.5f));
			board.m_HighscoresList.viewableArea = new Vector2(18, 9.5f);
			board.m_HighscoresList.itemSpacing = 0.1f;
			board.m_HighscoreBoardMessage = Text("Board Message", board.transform, 0, 0, "", 12);
			board.m_LoadingIcon = Icon("Board Loading Icon", board.transform, 0, -1.2f).gameObject;

			// Template for one score row, made with no parent on the UI layer and handed to
			// HSDisplay as a prefab. Across the list's width of 18 (-9 to 9), the rank spans -8.5
			// to -6.5, the name -6 to 3 and the score 5 to 8; all three start empty.
			GameObject row = I.Make("High Score Row", null, 0, 0, 0, Inspector.UILayer);
			HSListItem item = I.Add<HSListItem>(row);
			I.Add<UIListItemContainer>(row);
			item.m_RankText = Text("Rank", row.transform, -7.5f, 0, "", 2, 0.8f);
			item.m_PlayerNameText = Text("Player Name", row.transform, -1.5f, 0, "", 9, 0.8f);
			item.m_ScoreText = Text("Player Score", row.transform, 6.5f, 0, "", 3, 0.8f);
			board.m_HSListItemPrefab = I.Prefab(item);

			// The time span picker: a drop-down of three buttons, the chosen one shown on top.
			DDL picker = I.Add<DDL>(I.Make("Time Span", board.transform, 7, 5.2f));
			// The picker sits at (7, 5.2), on the title's row. Its own button has a null label,
			// and the three "Shown" buttons made below lie at its origin on top of it.
			picker.DDL_Button = Button("Time Span Button", picker.transform, 0, 0, null, picker.DDL_ButtonOnclick, 5, 1);
			picker.m_BG = Icon("Time Span Panel", picker.transform, 0, -2.3f, 5, 3.6f).gameObject;
			// spans holds the labels and names the object-name suffixes, in the same order. The
			// index i becomes m_TimeSpan: 0 for all time, 1 for this week, 2 for today.
			string[] spans = { "All time", "This week", "Today" };
			string[] names = { "AllTime", "Week", "Day" };
			picker.Items = new List<UIButton>();
			picker.TopItems = new List<UIButton>();
			for (int i = 0; i < spans.Length; i++)
			{
				// Choice buttons sit at y = -1.2 - i * 1.1, that is -1.2, -2.3 and -3.4. Each is 1
				// high, so together they span -3.9 to -0.7, inside the 3.6-high background at -2.3
				// (-4.1 to -0.5). They get no click of their own; the TimeSpanPicker added next is
				// wired to each instead.
				UIButton button = Button("TimeSpan" + names[i], picker.transform, 0, -1.2f - i * 1.1f, spans[i], null, 5, 1);
				TimeSpanPicker span = I.Add<TimeSpanPicker>(button.gameObject);
				I.Calls(button, span.Onclick);
				span.m_TimeSpan = i;
				span.m_HSDisplay = board;
				picker.Items.Add(button);
				// Items and TopItems share the index i. Each span has a choice button in the
				// drop-down and a "Shown" button at the picker's origin, which calls
				// DDL_ButtonOnclick like the picker's own button.
				picker.TopItems.Add(Button("Shown" + names[i], picker.transform, 0, 0, spans[i], picker.DDL_ButtonOnclick, 5, 1));
			}
			m.m_HighscoresBackButton = Button("High Scores Back Button", board.transform, 0, -7, "Back", m.HighscoresBackButtonClick).gameObject;
		}

		// Options (J21): three volume sliders.
		void OptionsPanel()
		{
			MenuScript m = m_Menu;
			// The Options panel itself carries the OptionsManager. The sliders at y 3, 1 and -1
			// are each wired to their update method. The two Test buttons at x 10 sit on the
			// sound-effects row (y 1) and the voices row (y -1).
			OptionsManager options = I.Share(I.Add<OptionsManager>(Panel("Options", OutRight)));
			m.m_OptionsManager = options;
			m.m_OptionsInPosition = In;
			m.m_OptionsOutPosition = OutRight;
			options.m_TopScroll = Icon("Options Top Roll", options.transform, 0, 6.5f, 22, 1.2f).gameObject;
			Text("Options Title", options.transform, 0, 5.2f, "Options", 8, 1.2f);
			options.MusicVolumeSlider = I.Calls(Slider(options.transform, "Music", 3), options.UpdateMusicVolume);
			options.SFXVolumeSlider = I.Calls(Slider(options.transform, "Sound effects", 1), options.UpdateSFXVolume);
			options.VoiceVolumeSlider = I.Calls(Slider(options.transform, "Voices", -1), options.UpdateVoiceVolume);
			options.m_TestSoundButton = Button("Test Sound Button", options.transform, 10, 1, "Test", options.TestSFX, 2.5f).gameObject;
			options.m_TestVoiceButton = Button("Test Voice Button", options.transform, 10, -1, "Test", options.TestVoice, 2.5f).gameObject;
			// Default sits alone at y -3.5. OK and Cancel below it call MenuScript, not
			// OptionsManager.
			options.m_DefaultButton = Button("Default Button", options.transform, 0, -3.5f, "Default", options.ResetToDefault).gameObject;
			options.SFXTestAudioSource = Source("Test Audio", options.transform);
			m.m_OptionsConfirmButton = Button("Options OK Button", options.transform, -5, -6, "OK", m.OptionsConfirmButtonClick).gameObject;
			m.m_OptionsCancelButton = Button("Options Cancel Button", options.transform, 5, -6, "Cancel", m.OptionsCancelButtonClick).gameObject;
		}

		/// <summary>
		/// One labelled volume slider. The 5-wide label at x -7 spans -9.5 to -4.5, and the 10-wide
		/// bar at x 2 spans -3 to 7.
		/// </summary>
		UISlider Slider(Transform parent, string label, float y)
		{
			Text(label + " Label", parent, -7, y, label, 5);
			return Line(label + " Slider", parent, 2, y, 10);
		}

		// A slider with its knob (the tutorial's hands follow the knob).
		UISlider Line(string name, Transform parent, float x, float y, float width)
		{
			// The bar is 0.4 high. The 0.6-square knob is its child at -width / 2, the bar's left
			// end: -5 for a 10-wide slider.
			UISlider slider = I.Sprite<UISlider>(name, parent, x, y, width, 0.4f);
			I.Sprite<UIScrollKnob>(name + " Knob", slider.transform, -width / 2, 0, 0.6f, 0.6f);
			return slider;
		}

		// Tutorial (J22): four pages with their demonstrations.
		void TutorialPanel()
		{
			MenuScript m = m_Menu;
			// The Tutorial panel itself carries the Tutorial component. Each page is an object
			// under the panel, and a page's demo sprites are its children. Next and Back are
			// children of the panel, shared by all pages.
			Tutorial tutorial = I.Share(I.Add<Tutorial>(Panel("Tutorial", OutRight)));
			m.m_Tutorial = tutorial;
			m.m_TutorialInPosition = In;
			m.m_TutorialOutPosition = OutRight;
			Transform t = tutorial.transform;
			Text("Tutorial Title", t, 0, 6.5f, "How to fight", 10, 1.5f);

			Transform easy = Page(t, "Easy Page", "Tap the dots, swipe across the slashes, follow the arrows.");
			tutorial.m_PanelEasy = easy.gameObject;
			// The easy page has three demos at x -6, 0 and 6: a 3.2-wide cross, a 3.6-wide follow
			// and a 1.6-square poke. Under the first two, at y -2, are lines of the same widths,
			// and each hand starts at its line's middle. The poke has a tap sprite at its own spot
			// and a hand up and to the right at (6.5, 0.8).
			tutorial.m_Cross = Icon("Cross Demo", easy, -6, 0, 3.2f, 0.8f).gameObject;
			tutorial.m_Follow = Icon("Follow Demo", easy, 0, 0, 3.6f, 0.8f).gameObject;
			tutorial.m_Poke = Icon("Poke Demo", easy, 6, 0, 1.6f, 1.6f).gameObject;
			tutorial.m_CrossLine = Line("Cross Line", easy, -6, -2, 3.2f);
			tutorial.m_FollowLine = Line("Follow Line", easy, 0, -2, 3.6f);
			tutorial.m_PokeTap = Icon("Poke Tap", easy, 6, 0, 2, 2);
			// The tap ends with Hide, whereas the fight's tap template in CombatObjects ends with
			// Deactivate.
			tutorial.m_PokeTap.animations = new[] { I.Anim("Tap", 4, 20, UVAnimation.ANIM_END_ACTION.Hide) };
			tutorial.m_CrossHand = Icon("Cross Hand", easy, -6, -2).gameObject;
			tutorial.m_FollowHand = Icon("Follow Hand", easy, 0, -2).gameObject;
			tutorial.m_PokeHand = Icon("Poke Hand", easy, 6.5f, 0.8f).gameObject;

			Transform normal = Page(t, "Normal Page", "Swipe the shurikens away before they reach you.");
			tutorial.m_PanelNormal = normal.gameObject;
			// The normal page shows one shuriken at (2.5, 0), with a 3-wide line and its hand one
			// unit lower at x 0.
			tutorial.m_Shuriken = Icon("Shuriken Demo", normal, 2.5f, 0, 1.2f, 1.2f).gameObject;
			tutorial.m_ShurikenLine = Line("Shuriken Line", normal, 0, -1, 3);
			tutorial.m_ShurikenHand = Icon("Shuriken Hand", normal, 0, -1).gameObject;

			Transform hard = Page(t, "Hard Page", "Some attacks fade away. Strike them anyway!");
			tutorial.m_PanelHard = hard.gameObject;
			// The hard page repeats the easy page's three symbols at the same places, as their
			// fading versions, with no lines or hands.
			tutorial.m_HardCross = Icon("Fading Cross", hard, -6, 0, 3.2f, 0.8f).gameObject;
			tutorial.m_HardFollow = Icon("Fading Follow", hard, 0, 0, 3.6f, 0.8f).gameObject;
			tutorial.m_HardPoke = Icon("Fading Poke", hard, 6, 0, 1.6f, 1.6f).gameObject;

			tutorial.m_PanelOther = Page(t, "Other Page", "Spend your sparks on techniques, armor and skills.").gameObject;
			// Next is on the right at x 6 and Back on the left at x -6, both on row y -6. Next
			// calls the Tutorial component; Back calls MenuScript.
			tutorial.m_NextButton = Button("Tutorial Next Button", t, 6, -6, "Next", tutorial.OnNext).gameObject;
			m.m_TutorialBackButton = Button("Tutorial Back Button", t, -6, -6, "Back", m.TutorialBackButtonClick).gameObject;
		}

		/// <summary>
		/// A page is an empty object under the tutorial panel with a 22 by 1.5 text at y 4.5, below
		/// the panel's title at 6.5.
		/// </summary>
		Transform Page(Transform tutorial, string name, string text)
		{
			Transform page = I.Make(name, tutorial).transform;
			Text(name + " Text", page, 0, 4.5f, text, 22, 1.5f);
			return page;
		}
	}
}

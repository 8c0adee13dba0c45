/*
 * Drives the lobby through whole player tasks in a booted game: each test boots into the menu,
 * taps screen objects by their hierarchy path, and checks GameManager's state, the pop-up manager
 * and the rendered screen text. Reusing a prefs folder in a later Boot or BootToMenu reloads the
 * same save, which is how persistence is checked. Changes made straight on gameSave reach the next
 * boot only after SaveGame or an action that saves. Tap runs no frames, so a transition can be
 * caught half-way, while TapAndWait lets the scene change finish.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The lobby's jobs walked through as a player does them: the game booted as the host boots it,
/// then taps on the screens' objects (start, moving between screens, picking a table, titles and
/// the coin tier, settings, history).
/// </summary>
public class MenuJobsTests
{
	[Fact]
	public void AFirstStartTakesTheSystemLanguageMakesANewSaveAndOpensTheMenu()
	{
		// The folder holds this test's prefs; passing it to the later Boot reopens the same save.
		string folder = NewPrefsFolder();
		NewEngine(folder);
		// The setting is forced to English before loading, so the assertions can pass only if the
		// first boot replaces it with the system's language.
		EngineHost.SystemLanguage = SystemLanguage.ChineseTraditional;
		JalreTo.LanguageSetting = JalreTo.Language.EN_US;
		MenuScene.Load();
		// firstBootUp is true before any frame runs; the 30 frames let the first-boot work finish,
		// after which both it and the stored FirstBootUp flag read false.
		Assert.True(GameManager.firstBootUp);
		EngineHost.RunFrames(30);

		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		// The system's ChineseTraditional maps to ZH_TW in both the string and the enum form.
		Assert.Equal("ZH_TW", GameManager.language_Type);
		Assert.Equal(JalreTo.Language.ZH_TW, JalreTo.LanguageSetting);
		Assert.False(GameManager.firstBootUp);
		Assert.False(ObscuredPrefs.GetBool("FirstBootUp", true));
		// A fresh save is written at data version 1, so no conversion pop-up appears; 30,000 coins
		// and 0 diamonds are the starting amounts.
		Assert.Equal(1, JalreTo.GetGameDataVersion());
		Assert.False(PopUpShows());
		Assert.Contains("MenuManager/coin_Text: 30,000\n", Screen());
		Assert.Contains("MenuManager/diamond_Text: 0\n", Screen());
		NoErrors();

		// The stored language wins over the system's from now on.
		Boot(folder);
		Assert.Equal("ZH_TW", GameManager.language_Type);
		Assert.False(GameManager.firstBootUp);
	}

	[Fact]
	public void AnOldSaveIsConvertedOnceWithItsRefundsShownBeforeTheMenu()
	{
		string folder = NewPrefsFolder();
		BootToMenu(folder);
		// The save is edited directly and written, then the data version is set back to 0 so the
		// next boot treats it as an old save that needs converting.
		GameSave save = GameManager.gameSave;
		save.CurrencyLevel = 2;
		save.Currency = 3;
		save.CurrentTitle = 3;
		save.Level_5_Unlocked = true;
		save.Level_6_Unlocked = true;
		GameManager.SaveGame();
		JalreTo.SetGameDataVersion(0);

		Boot(folder);
		// Conversion keeps the game in the Init scene while its three notices (types 15, 16 and
		// 17) show one after another, each dismissed with No.
		Assert.Equal(CurrentScene.Init, GameManager.currentScene);
		Assert.Equal(15, GameManager.popUp_Manager.popUpMessage_Type);
		// With 3 coins at coin level 2, converting to level 1 gives 3 × 100,000 = 300,000 coins,
		// so the notice reports the gain, 300,000 − 3 = 299,997.
		Assert.Equal("Coin levels are gone: 299,997 coins were returned to you.", PopUpText());
		Tap(PopUp + "btn_pop_No");

		// Titles 2 and 3 gave back 25,000 coins; the unlocked tables 300 diamonds.
		Assert.Equal(16, GameManager.popUp_Manager.popUpMessage_Type);
		Assert.True(PopUpShows());
		Tap(PopUp + "btn_pop_No");
		Assert.Equal(17, GameManager.popUp_Manager.popUpMessage_Type);
		Assert.Equal("Tables no longer need unlocking: 300 diamonds were returned to you.", PopUpText());
		Assert.Equal(CurrentScene.Init, GameManager.currentScene);
		// Only the last notice's dismissal lets the menu load, so TapAndWait runs the frames for
		// that scene change.
		TapAndWait(PopUp + "btn_pop_No");

		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		Assert.False(PopUpShows());
		// 325,000 is the 300,000 from the coin level plus the 25,000 title refund.
		Assert.Contains("MenuManager/coin_Text: 325,000\n", Screen());
		Assert.Contains("MenuManager/diamond_Text: 300\n", Screen());
		NoErrors();

		// Saved once: the next start goes straight to the menu with the same amounts.
		BootToMenu(folder);
		Assert.False(PopUpShows());
		Assert.Equal(325000, GameManager.GetCurrency());
		Assert.Equal(300, GameManager.GetDiamond());
		// Conversion also sets the title and coin level back to 1 and clears the table unlock
		// flags, and those values are what the reboot reads.
		Assert.Equal(1, (int)GameManager.gameSave.CurrentTitle);
		Assert.Equal(1, (int)GameManager.gameSave.CurrencyLevel);
		Assert.False(GameManager.gameSave.Level_5_Unlocked);
		NoErrors();
	}

	[Fact]
	public void TheMenuBarBackAndExitButtonsMoveBetweenScreensAndTheQuitPopUpHasThreeButtons()
	{
		BootToMenu(NewPrefsFolder());
		// Kept in a local because its animation and root object are checked after the scene has
		// changed.
		MenuManager menu = GameManager.menu_Manager;

		// Out of the menu: its out-animation plays before the shop opens on the coin page.
		Tap("MenuManager/btn_menuCurrency_Coin");
		// A plain Tap runs no frames, so the scene is caught mid-transition with the menu's
		// out-animation playing; 30 frames finish it and hide menu_Obj.
		Assert.Equal(State.Transition, GameManager.sceneState);
		Assert.True(menu.menu_Anim.isPlaying);
		EngineHost.RunFrames(30);
		Assert.Equal(CurrentScene.Purchase, GameManager.currentScene);
		Assert.Equal(Page.Coin, GameManager.purchase_Manager.page);
		Assert.False(menu.menu_Obj.activeSelf);

		// A page of the same screen changes at once, without a transition.
		Tap("MenuManager/btn_menuCurrency_Diamond");
		Assert.Equal(Page.Diamond, GameManager.purchase_Manager.page);
		Assert.Equal(State.Idle, GameManager.sceneState);

		// Back home, then to the settings and its quit pop-up.
		TapAndWait("MenuManager/btn_menuPersonal_Home");
		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		// Going home shows the menu root again and hides the shop's root.
		Assert.True(menu.menu_Obj.activeSelf);
		Assert.False(GameManager.purchase_Manager.purchase_Obj.activeSelf);
		TapAndWait("MenuManager/btn_menuCurrency_Setting");
		Assert.Equal(CurrentScene.Setting, GameManager.currentScene);

		// Home on the settings screen opens the quit prompt instead of changing scene, and all
		// three of Yes, No and Leave are shown.
		Tap("SettingManager/setting_Obj/btn_Home");
		Assert.True(PopUpShows());
		Assert.Equal("Do you want to quit the game?", PopUpText());
		Assert.True(GameManager.popUp_Manager.btn_Yes_Obj.activeSelf);
		Assert.True(GameManager.popUp_Manager.btn_No_Obj.activeSelf);
		Assert.True(GameManager.popUp_Manager.btn_Leave_Obj.activeSelf);
		// While it shows, the screen under it takes no touches.
		Tap("SettingManager/setting_Obj/btn_Exit");
		// The Exit tap under the pop-up leaves both the scene and the state unchanged.
		Assert.Equal(CurrentScene.Setting, GameManager.currentScene);
		Assert.Equal(State.Idle, GameManager.sceneState);

		Tap(PopUp + "btn_pop_No");
		Assert.False(PopUpShows());
		// No closes the prompt without asking to quit; Exit then returns to the menu and hides the
		// settings root.
		Assert.False(EngineHost.QuitRequested);
		TapAndWait("SettingManager/setting_Obj/btn_Exit");
		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		Assert.False(GameManager.setting_Manager.setting_Obj.activeSelf);
		NoErrors();
	}

	[Fact]
	public void PlayShowsTheTablesAroundTheCurrentOneAndTheTutorialQuestionLeadsThroughTheRulesToTheTable()
	{
		BootToMenu(NewPrefsFolder());

		TapAndWait("MenuManager/menu_Obj/btn_menu_Play");
		Assert.Equal(CurrentScene.Level, GameManager.currentScene);
		// 30,000 coins cover table 37's buy-in of 28,950 but not table 38's.
		string screen = Screen();
		// Tables 36 and 38 are shown on either side of table 37, and 38's condition of 30,400 is
		// above the 30,000 coins.
		Assert.Contains("level_Anchor/36/Texts/Section: Table 36\n", screen);
		Assert.Contains("level_Anchor/37/Texts/Section: Table 37\n", screen);
		Assert.Contains("level_Anchor/37/Texts/Price: 579\n", screen);
		Assert.Contains("level_Anchor/37/Texts/Entry: Buy-in\n", screen);
		Assert.Contains("level_Anchor/37/Texts/Condition: 28,950\n", screen);
		Assert.Contains("level_Anchor/38/Texts/Condition: 30,400\n", screen);

		Tap("LevelManager/level_Obj/level_Anchor/37/btn_Level");
		// On the first play, tapping a table asks the tutorial question (type 5), and the stored
		// Tutorial flag already reads false before the question is answered.
		Assert.Equal(5, GameManager.popUp_Manager.popUpMessage_Type);
		Assert.Equal("Ready to play Show Hand? Choose No to read the rules first.", PopUpText());
		Assert.False(ObscuredPrefs.GetBool("Tutorial", true));

		// No: the rules first, then their exit sits down at the chosen table.
		TapAndWait(PopUp + "btn_pop_No");
		Assert.Equal(CurrentScene.Daily, GameManager.currentScene);
		Assert.Equal(Page.All, GameManager.daily_Manager.page);
		TapAndWait("DailyManager/daily_Obj/btn_Rules_Exit");

		// The rules screen keeps the chosen table: its exit goes to Gameplay at table 37, creates
		// the GamePlay object and gambleBehavior, and clears enteredFromLevel.
		Assert.Equal(CurrentScene.Gameplay, GameManager.currentScene);
		Assert.Equal(37, GameManager.currentLevel);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<GamePlay>());
		Assert.NotNull(GameManager.gambleBehavior);
		Assert.False(GameManager.daily_Manager.enteredFromLevel);
		NoErrors();
	}

	[Fact]
	public void BelowFiveThousandCoinsATableOffersTheCoinGuideInstead()
	{
		BootToMenu(NewPrefsFolder());
		// 4,999 is one coin under the 5,000 in the test's name; it is set in memory only, since
		// this session alone needs it.
		GameManager.gameSave.Currency = 4999;

		TapAndWait("MenuManager/menu_Obj/btn_menu_Play");
		// Table 1 is the lowest: there is no previous one.
		Assert.False(GameManager.level_Manager.level_Transforms[0].gameObject.activeSelf);
		// Slot 0 is hidden, so table 1 sits in slot 1 of level_Transforms.
		Assert.Equal("1", GameManager.level_Manager.level_Transforms[1].name);
		Tap("LevelManager/level_Obj/level_Anchor/1/btn_Level");

		// The shortage message shows instead of the tutorial question, and the Tutorial flag stays
		// at its default, so the tutorial question is still pending.
		Assert.Equal("Not enough coins. Get more coins?", PopUpText());
		Assert.True(ObscuredPrefs.GetBool("Tutorial", true));
		// Yes opens the daily guide on its coin page, and no game table is created.
		TapAndWait(PopUp + "btn_pop_Yes");
		Assert.Equal(CurrentScene.Daily, GameManager.currentScene);
		Assert.Equal(Page.Coin, GameManager.daily_Manager.page);
		Assert.Null(UnityEngine.Object.FindObjectOfType<GamePlay>());
		NoErrors();
	}

	[Fact]
	public void TheNextTitleIsBoughtWithCoinsFromItsCardAndKept()
	{
		string folder = NewPrefsFolder();
		BootToMenu(folder);

		// From the coin page to the titles page of the same screen.
		TapAndWait("MenuManager/menu_Obj/btn_UpgradeCoin");
		TapAndWait("TitlesManager/title_Obj/btn_UpgradeTitle");
		Assert.Equal(CurrentScene.Titles, GameManager.currentScene);
		Assert.Equal(Page.Titles, GameManager.titles_Manager.upgradePage);
		string screen = Screen();
		// Only the next title, 2, has an upgrade button; title 3's is absent until title 2 is
		// owned.
		Assert.Contains("title_Anchor/2/Texts/Name: Bronze II\n", screen);
		Assert.Contains("title_Anchor/2/Texts/Price: 10,000\n", screen);
		Assert.Contains("title_Anchor/16/Texts/Contents: Win bonus 15%\n", screen);
		Assert.Contains("title_Anchor/2/btn_TitleUpgrade/btn_Purchase/Text: Upgrade\n", screen);
		Assert.DoesNotContain("title_Anchor/3/btn_TitleUpgrade", screen);

		Tap("TitlesManager/title_Obj/title_Anchor/2/btn_TitleUpgrade");
		// Confirming spends the card's 10,000 of the 30,000 starting coins, leaving 20,000. Then
		// level_Text, the icon_Received mark on slot 1 (title 2) and the upgrade button, now moved
		// to title 3, update without a reboot.
		Assert.Equal("Upgrade your title for 10,000 coins?", PopUpText());
		Tap(PopUp + "btn_pop_Yes");

		Assert.False(PopUpShows());
		Assert.Equal(2, (int)GameManager.gameSave.CurrentTitle);
		screen = Screen();
		Assert.Contains("MenuManager/coin_Text: 20,000\n", screen);
		Assert.Contains("MenuManager/level_Text: 2\n", screen);
		Assert.Contains("title_Anchor/3/btn_TitleUpgrade/btn_Purchase/Text: Upgrade\n", screen);
		Assert.DoesNotContain("title_Anchor/2/btn_TitleUpgrade", screen);
		Assert.True(GameManager.titles_Manager.title_Transforms[1].Find("icon_Received").gameObject.activeSelf);
		NoErrors();

		// Rebooting with the same folder shows the purchase was saved without an explicit SaveGame
		// call.
		BootToMenu(folder);
		Assert.Equal(2, (int)GameManager.gameSave.CurrentTitle);
		Assert.Equal(20000, GameManager.GetCurrency());
	}

	[Fact]
	public void TheCoinTierUpgradeTurnsEvery100000CoinsIntoOneOfTheNextTier()
	{
		string folder = NewPrefsFolder();
		BootToMenu(folder);
		// 2,000,000,000 is above the 1,000,000,000 minimum, so the confirm button offers the
		// upgrade, and the preview shows 2,000,000,000 / 100,000 = 20,000 coins after it.
		GameManager.gameSave.Currency = 2000000000;

		TapAndWait("MenuManager/menu_Obj/btn_UpgradeCoin");
		Assert.Equal(CurrentScene.Titles, GameManager.currentScene);
		Assert.Equal(Page.CoinUpgrade, GameManager.titles_Manager.upgradePage);
		Assert.Equal("2,000,000,000", GameManager.titles_Manager.before_Coin.text);
		Assert.Equal("20,000", GameManager.titles_Manager.after_Coin.text);

		Tap("TitlesManager/title_Obj/btn_UpgradeConfirm");
		Assert.Equal(10, GameManager.popUp_Manager.popUpMessage_Type);
		Assert.Equal("Upgrade your coins to level 2? Every 100,000 coins become 1 coin of the new level.", PopUpText());
		Tap(PopUp + "btn_pop_Yes");

		// The save changes at once, while the scene stays in WaitingForUpgrade until 15 frames
		// bring it back to Idle. The menu text is compared with CurrencyType(20000), the same
		// formatting the menu uses.
		Assert.Equal(State.WaitingForUpgrade, GameManager.sceneState);
		Assert.Equal(2, (int)GameManager.gameSave.CurrencyLevel);
		Assert.Equal(20000, GameManager.GetCurrency());
		Assert.Equal("20,000", GameManager.titles_Manager.before_Coin.text);
		Assert.Equal(GameManager.CurrencyType(20000), GameManager.menu_Manager.coin_Text.text);
		Assert.Contains("coin_Obj/CoinLevel/Before: Coin level 2\n", Screen());
		EngineHost.RunFrames(15);
		Assert.Equal(State.Idle, GameManager.sceneState);

		// Below 1,000,000,000 the arrow only explains the rule.
		Tap("TitlesManager/title_Obj/btn_UpgradeConfirm");
		// With 20,000 coins left, the confirm button shows only the requirement, and the coin
		// level stays at 2.
		Assert.Equal("You need 1,000,000,000 coins to upgrade your coin level.", PopUpText());
		Tap(PopUp + "btn_pop_No");
		Assert.Equal(2, (int)GameManager.gameSave.CurrencyLevel);
		NoErrors();

		BootToMenu(folder);
		Assert.Equal(2, (int)GameManager.gameSave.CurrencyLevel);
		Assert.Equal(20000, GameManager.GetCurrency());
	}

	[Fact]
	public void TheSettingsChangeVolumesSpeedAndLanguageAndKeepThemAcrossARestart()
	{
		string folder = NewPrefsFolder();
		BootToMenu(folder);
		TapAndWait("MenuManager/btn_menuCurrency_Setting");
		Assert.Equal(CurrentScene.Setting, GameManager.currentScene);
		SettingManager setting = GameManager.setting_Manager;
		Assert.Equal("100%", setting.music_Text.text);

		// Music goes round 100 -> 0 -> 25 %, effects 100 -> 0 %, speed normal -> fast.
		Tap("SettingManager/setting_Obj/btn_Music");
		Tap("SettingManager/setting_Obj/btn_Music");
		Tap("SettingManager/setting_Obj/btn_Effect");
		Tap("SettingManager/setting_Obj/btn_Speed");
		// Choosing ZH_TW changes the language at once and swaps both language button sprites
		// between pressed and unpressed.
		Tap("SettingManager/setting_Obj/btn_ZH_TW");

		Assert.Equal("25%", setting.music_Text.text);
		Assert.Equal("0%", setting.effect_Text.text);
		// Audio volumes are fractions, so 25% appears as 0.25 on the first music player and 0% as
		// 0 on the first effect player.
		Assert.Equal(0.25f, GameManager.game_Manager.music_AudioPlayers[0].volume);
		Assert.Equal(0f, GameManager.game_Manager.effect_AudioPlayers[0].volume);
		Assert.Equal("Speed_2", setting.speed_Sprite.spriteName);
		Assert.Equal("ZH_TW", GameManager.language_Type);
		Assert.Equal("btn_ZH_TW_Press", setting.zh_TW_Sprite.spriteName);
		Assert.Equal("btn_EN_US", setting.en_US_Sprite.spriteName);
		NoErrors();

		// The restart restores all four settings; GetGameSpeed returning 2 matches the Speed_2
		// sprite.
		BootToMenu(folder);
		Assert.Equal("ZH_TW", GameManager.language_Type);
		Assert.Equal(0.25f, GameManager.game_Manager.music_AudioPlayers[0].volume);
		Assert.Equal(0f, GameManager.game_Manager.effect_AudioPlayers[0].volume);
		Assert.Equal(2, GameManager.GetGameSpeed());
		TapAndWait("MenuManager/btn_menuCurrency_Setting");
		Assert.Equal("25%", GameManager.setting_Manager.music_Text.text);
		Assert.Equal("0%", GameManager.setting_Manager.effect_Text.text);
		Assert.Equal("Speed_2", GameManager.setting_Manager.speed_Sprite.spriteName);
		// Switching back to English also takes effect without a restart.
		Tap("SettingManager/setting_Obj/btn_EN_US");
		Assert.Equal("EN_US", GameManager.language_Type);
		NoErrors();
	}

	[Fact]
	public void TheHistoryScreenListsTheLast50HandsWithDateAndAmount()
	{
		string folder = NewPrefsFolder();
		BootToMenu(folder);
		// Hands 1 to 55 alternate: even ones are wins and odd ones are losses, each worth i × 100,
		// so only hands 6 to 55 fit the 50-row list.
		for (int i = 1; i <= 55; i++)
		{
			GameManager.ReportHistory(i % 2 == 0, i * 100);
		}
		// The history is saved and the game rebooted, so the list is built from stored data.
		GameManager.SaveGame();

		BootToMenu(folder);
		TapAndWait("MenuManager/btn_History");
		Assert.Equal(CurrentScene.History, GameManager.currentScene);

		Transform list = GameManager.history_Manager.historyList_Anchor;
		Assert.Equal(50, list.childCount);
		string[] scores = Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).Find("Texts/Score").GetComponent<TextMesh>().text).ToArray();
		// Hand 54 is a win shown as +5,400, and hand 55 a loss shown unsigned as 5,500; hands 5
		// (500) and 4 (+400) are among the five oldest and are dropped.
		Assert.Contains("+5,400", scores);
		Assert.Contains("5,500", scores);
		Assert.DoesNotContain("500", scores);
		Assert.DoesNotContain("+400", scores);
		// The first row is named 1 and carries today's date, and its Win marker is shown exactly
		// when its score starts with +.
		Transform row = list.GetChild(0);
		Assert.Equal("1", row.name);
		Assert.Equal(DateTime.Now.ToShortDateString(), row.Find("Texts/Date").GetComponent<TextMesh>().text);
		Assert.NotEqual(string.Empty, row.Find("Texts/Time").GetComponent<TextMesh>().text);
		Assert.Equal(row.Find("Texts/Score").GetComponent<TextMesh>().text.StartsWith("+"), row.Find("Win").gameObject.activeSelf);
		Assert.Contains("Texts/Date: " + DateTime.Now.ToShortDateString(), Screen());

		// The same button leads back, and the rows go back to their pool.
		TapAndWait("MenuManager/btn_History");
		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		// A child count of 0 after leaving shows the rows are detached from the anchor, not only
		// hidden.
		Assert.Equal(0, list.childCount);

		// A saved hand without its date is left out, and the others are still listed.
		GameManager.historyData[0].Remove("Date");
		TapAndWait("MenuManager/btn_History");
		// Of the 50 stored hands in historyData, the one without a Date is skipped, leaving 49
		// rows.
		Assert.Equal(49, list.childCount);
		NoErrors();
	}
}

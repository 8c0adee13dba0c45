/*
 * Visits each lobby page from a freshly booted game, taps its buttons through their hierarchy
 * paths, and checks the save, GameManager's flags and the visible text. Amounts are set straight
 * on gameSave before the taps, and spending is checked against them as differences. Some pages
 * have no reachable button, so those tests call SceneTransition and set currentPage themselves,
 * then run frames to let the page open. Tests that restart use a named prefs folder so the second
 * boot reads what the first one stored.
 */
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The lobby's pages (shop, avatar frames, quests and achievements, daily guide, leaderboards,
/// friends, profile, offer wall, support and quit), with the game booted as the host boots it and
/// the pages' buttons touched through TouchManager.
/// </summary>
public class MenuPagesTests
{
	// The menu bar stays on every lobby screen, outside the screens' own objects.
	const string Bar = "MenuManager/";

	/// <summary>The number on the menu's reward badge; empty while it is hidden.</summary>
	static string Badge()
	{
		// Visibility is read from the badge's own GameObject, so a hidden badge returns empty
		// whatever its Number text holds.
		Transform badge = GameManager.menu_Manager.reward_Icon;
		return badge.gameObject.activeSelf ? badge.Find("Number").GetComponent<TextMesh>().text : "";
	}

	[Fact]
	public void TheShopSellsDiamondPacksOnlyWhenPaidAndExchangesAndSpendsDiamonds()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		save.Diamond = 1000;
		// The starting coins are read back rather than assumed, so the coin pack can be checked as
		// an addition.
		double coins = save.Currency;

		TapAndWait(Bar + "btn_menu_PurchasePage");
		Assert.Equal(CurrentScene.Purchase, GameManager.currentScene);
		Assert.Equal(Page.MainPurchase, GameManager.purchase_Manager.page);

		// Diamond packs and VIP: the billing stand-in answers unpaid, so nothing is credited.
		TapAndWait("PurchaseManager/main_Anchor/btn_purchase_Diamond");
		Assert.Equal(Page.Diamond, GameManager.purchase_Manager.page);
		TapAndWait("PurchaseManager/purchase_Obj/diamond_Anchor/2/btn_Buy");
		Assert.True(PopUpShows());
		// The expected notice is looked up in the Message table in English, so this check follows
		// the text table rather than a literal.
		Assert.Equal(GameManager.TextString("Message", "TEXT_NOTICE_PURCHASEFAILED", "EN_US"), PopUpText());
		TapAndWait(PopUp + "btn_pop_No");
		TapAndWait("PurchaseManager/purchase_Obj/diamond_Anchor/1/btn_Buy");
		TapAndWait(PopUp + "btn_pop_No");
		// After both attempts the diamonds are still 1000 and VIP stays off.
		Assert.Equal(1000, (int)save.Diamond);
		Assert.False(GameManager.isVIP);

		// 200 diamonds for the first coin pack.
		TapAndWait(Bar + "btn_menu_PurchasePage");
		TapAndWait("PurchaseManager/main_Anchor/btn_purchase_Coin");
		Assert.Equal(Page.Coin, GameManager.purchase_Manager.page);
		// The pack size is read from coinExchange[0], which on-screen slot 1 shows. The exchange
		// adds it to both Currency and Daily_Coin and leaves 1000 − 200 = 800 diamonds.
		double pack = GameManager.purchase_Manager.coinExchange[0];
		Assert.True(pack > 0);
		Assert.Contains("coin_Anchor/1/Coin: " + GameManager.CurrencyType(pack) + "\n", Screen());
		TapAndWait("PurchaseManager/purchase_Obj/coin_Anchor/1/btn_Exchange");
		TapAndWait(PopUp + "btn_pop_Yes");
		Assert.Equal(800, (int)save.Diamond);
		Assert.Equal(coins + pack, (double)save.Currency);
		Assert.Equal(pack, (double)save.Daily_Coin);

		// Double experience (10), no commission for 7 days (350) and ten forced bets (100).
		TapAndWait(Bar + "btn_menu_PurchasePage");
		TapAndWait("PurchaseManager/main_Anchor/btn_purchase_Other");
		Assert.Equal(Page.Other, GameManager.purchase_Manager.page);
		TapAndWait("PurchaseManager/purchase_Obj/other_Anchor/Item_1/btn_Exchange");
		TapAndWait(PopUp + "btn_pop_Yes");
		TapAndWait("PurchaseManager/purchase_Obj/other_Anchor/Item_2/btn_Exchange");
		TapAndWait(PopUp + "btn_pop_Yes");
		TapAndWait("PurchaseManager/purchase_Obj/other_Anchor/Item_6/btn_Exchange");
		TapAndWait(PopUp + "btn_pop_Yes");
		// 800 − 10 − 350 − 100 = 340. Item_1 puts expDoubleTime more than 23 hours ahead, Item_2
		// makes GetCommission return 0, and Item_6 stores 10 in forceBet.
		Assert.Equal(340, (int)save.Diamond);
		Assert.True(GameManager.expDoubleTime > DateTime.Now.AddHours(23));
		Assert.Equal(0, GameManager.GetCommission());
		Assert.Equal(10, (int)save.forceBet);
		Assert.Equal(GameManager.CurrencyType(340), GameManager.menu_Manager.diamond_Text.text);
		NoErrors();
	}

	[Fact]
	public void AnExchangeWithTooFewDiamondsChangesNothingAndOffersTheDiamondGuide()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		// 199 is one short of the 200-diamond price of the first coin pack.
		save.Diamond = 199;
		double coins = save.Currency;
		TapAndWait(Bar + "btn_menuCurrency_Coin");
		Assert.Equal(Page.Coin, GameManager.purchase_Manager.page);

		TapAndWait("PurchaseManager/purchase_Obj/coin_Anchor/1/btn_Exchange");
		// Pop-up type 0 is the shortage prompt; its Yes opens the daily guide's diamond page and
		// exchanges nothing.
		Assert.Equal(0, GameManager.popUp_Manager.popUpMessage_Type);
		TapAndWait(PopUp + "btn_pop_Yes");

		Assert.Equal(199, (int)save.Diamond);
		Assert.Equal(coins, (double)save.Currency);
		Assert.Equal(CurrentScene.Daily, GameManager.currentScene);
		Assert.Equal(Page.Diamond, GameManager.daily_Manager.page);
		NoErrors();
	}

	[Fact]
	public void AFrameIsBoughtWithDiamondsOnlyAtItsLevelAndEquipped()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		save.Diamond = 1000;
		// Path prefix for the frame cards, which are named tier first, as 2_1 for the tier-2 card.
		const string frames = "PurchaseManager/purchase_Obj/AvatarFrame_Page/avatarFrame_Anchor/";
		TapAndWait(Bar + "btn_menu_PurchasePage");
		TapAndWait("PurchaseManager/main_Anchor/btn_purchase_Frame");
		Assert.Equal(Page.AvatarFrame, GameManager.purchase_Manager.page);
		// The frames page opens with the loading overlay hidden.
		Assert.False(GameManager.game_Manager.loading_Obj.activeSelf);

		// Tier 2 needs title level 10: its button is locked.
		TapAndWait(frames + "2_1/btn_purchase_buyframe");
		// Tapping a locked card opens no pop-up at all.
		Assert.False(PopUpShows());

		// Buying asks through pop-up type 2. The two buys leave 800 of the 1000 diamonds, add both
		// ids to avatarList in purchase order and equip the last one bought.
		TapAndWait(frames + "1_1/btn_purchase_buyframe");
		Assert.Equal(2, GameManager.popUp_Manager.popUpMessage_Type);
		TapAndWait(PopUp + "btn_pop_Yes");
		TapAndWait(frames + "1_2/btn_purchase_buyframe");
		TapAndWait(PopUp + "btn_pop_Yes");
		Assert.Equal(800, (int)save.Diamond);
		Assert.Equal(new[] { "1_1", "1_2" }, save.avatarList);
		Assert.Equal("1_2", save.CurrentAvatarFrame);

		NoErrors();
	}

	[Fact]
	public void PlayRaisesQuestsWhoseRewardsAreCountedInTheBadgeAndClaimedLevelByLevel()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		// Today's sign-in waits from the start.
		Assert.Equal(1, GameManager.rewardCounts);
		Assert.Equal("1", Badge());

		// Ten hands reach two levels of the daily quest and one of the achievement.
		for (int i = 0; i < 10; i++)
		{
			// Progress is reported directly, one call per hand, without playing at a table.
			GameManager.ReportProgress(Achievement.Played);
		}
		// Opening and closing the quest screen takes the badge from 1 to 3 before any reward is
		// claimed.
		TapAndWait(Bar + "btn_menu_QuestPage");
		Assert.Equal(CurrentScene.Quest, GameManager.currentScene);
		TapAndWait(Bar + "btn_menu_QuestPage");
		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		Assert.Equal(3, GameManager.rewardCounts);
		Assert.Equal("3", Badge());

		// The list pages have no button in this build (theirs lead to the coming-soon screen).
		GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Quest);
		GameManager.currentPage = Page.Daily;
		EngineHost.RunFrames(30);
		Assert.Equal(Page.Daily, GameManager.questAchievement_Manager.page);
		double coins = save.Currency;
		const string played = "QuestAchievementManager/questAchievement_Obj/dailyQuest_Anchor/1/1/";
		// The first claim pays 500 coins and raises Daily_Played_Level to 1, with the count still
		// 3 while its pop-up shows; the second claim pays 1,000 more for level 2, and the badge
		// then reads 2.
		TapAndWait(played + "btn_GetReward");
		Assert.Equal(coins + 500, (double)save.Currency);
		Assert.Equal(1, (int)save.Daily_Played_Level);
		Assert.Equal(3, GameManager.rewardCounts);
		Assert.True(PopUpShows());
		TapAndWait(PopUp + "btn_pop_No");
		TapAndWait(played + "btn_GetReward");
		Assert.Equal(coins + 1500, (double)save.Currency);
		Assert.Equal(2, (int)save.Daily_Played_Level);
		TapAndWait(PopUp + "btn_pop_No");
		Assert.Equal("2", Badge());

		// Level 3 is not reached: nothing more to claim.
		TapAndWait(played + "btn_GetReward");
		Assert.Equal(2, (int)save.Daily_Played_Level);
		Assert.Equal(coins + 1500, (double)save.Currency);

		// The achievement page (no button either): its first level pays 1 diamond.
		GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Quest);
		GameManager.currentPage = Page.Achievement;
		EngineHost.RunFrames(30);
		TapAndWait("QuestAchievementManager/questAchievement_Obj/achievement_Anchor/1/1/btn_GetReward");
		// A new save starts with 0 diamonds, so 1 here is exactly the first level's reward.
		Assert.Equal(1, (int)save.Diamond);
		Assert.Equal(1, (int)save.Achievement_Played_Level);
		NoErrors();
	}

	[Fact]
	public void TheDailyGuideLeadsToItsPagesAndFromThemToTheShopAndTheComingSoonScreen()
	{
		BootNew();
		const string daily = "DailyManager/daily_Obj/";
		TapAndWait(Bar + "btn_menu_Daily");
		Assert.Equal(CurrentScene.Daily, GameManager.currentScene);
		// The guide opens on its main panel; the page buttons below switch page inside the Daily
		// scene, while the go-to buttons leave it.
		Assert.True(GameManager.daily_Manager.main_Obj.activeSelf);

		TapAndWait(daily + "main_Obj/btn_daily_All");
		Assert.Equal(Page.All, GameManager.daily_Manager.page);
		Assert.True(GameManager.daily_Manager.rules_Obj.activeSelf);
		// Leaving the rules returns to the guide's main page, not to the menu.
		TapAndWait(daily + "rules_Obj/btn_Rules_Exit");
		Assert.Equal(Page.MainDaily, GameManager.daily_Manager.page);

		TapAndWait(daily + "main_Obj/btn_daily_Coin");
		Assert.Equal(Page.Coin, GameManager.daily_Manager.page);
		Assert.True(GameManager.daily_Manager.coin_Anchor.gameObject.activeInHierarchy);
		// btn_GoToExchange crosses to the shop on its coin page.
		TapAndWait(daily + "coin_Anchor/btn_GoToExchange");
		Assert.Equal(CurrentScene.Purchase, GameManager.currentScene);
		Assert.Equal(Page.Coin, GameManager.purchase_Manager.page);

		TapAndWait(Bar + "btn_menu_Daily");
		TapAndWait(daily + "main_Obj/btn_daily_Diamond");
		Assert.Equal(Page.Diamond, GameManager.daily_Manager.page);
		// btn_GoToQuest leads to the coming-soon screen, whose text is the English Others/WIP
		// entry.
		TapAndWait(daily + "diamond_Anchor/btn_GoToQuest");
		Assert.Equal(CurrentScene.WIP, GameManager.currentScene);
		Assert.Equal(GameManager.TextString("Others", "WIP", "EN_US"), UnityEngine.Object.FindObjectOfType<WIP>().wip_Text.text);
		NoErrors();
	}

	[Fact]
	public void TheLeaderboardsFourTabsShowThePlayersOwnRowWhenTheRankingsAreEmpty()
	{
		BootNew();
		// The name is set so the player's own row can be checked; with no rankings,
		// leaderboardsCounts is 0 and every tab's list stays empty.
		GameManager.gameSave.PlayerName = "Mia";
		LeaderboardsManager board = GameManager.leaderboards_Manager;
		const string tabs = "LeaderboardsManager/leaderboards_Obj/";
		TapAndWait(Bar + "btn_menu_LeaderboardsPage");
		Assert.Equal(CurrentScene.Leaderboard, GameManager.currentScene);
		Assert.Equal(Tab.Coin, board.tab);
		Assert.Equal(0, board.leaderboardsCounts);
		Assert.Equal("Mia", board.selfTexts.Find("Name").GetComponent<TextMesh>().text);

		// Coin comes last, so each tab, the default included, is tapped after another tab was
		// selected.
		foreach (Tab tab in new[] { Tab.Diamond, Tab.Played, Tab.Won, Tab.Coin })
		{
			TapAndWait(tabs + "btn_" + tab);
			Assert.Equal(tab, board.tab);
			// The selected tab's sprite is raised to sorting order 18, and its label shows on the
			// tab's On object.
			Assert.Equal(18, board.leaderboards_Transforms[(int)tab].GetComponent<tk2dSprite>().SortingOrder);
			Assert.Contains("btn_" + tab + "/On: " + GameManager.TextString("Others", "btn_" + tab, "EN_US") + "\n", Screen());
			Assert.Equal(0, board.rankList_Transform.childCount);
		}

		TapAndWait(Bar + "btn_menu_LeaderboardsPage");
		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		NoErrors();
	}

	[Fact]
	public void ARankedPlayersProfileShowsTheirLevelRecordAndCoins()
	{
		// The rankings array is static, so the original is kept here and restored in finally for
		// the other tests.
		JalreToGamble.Ranking.Data[] empty = JalreToGamble.RankingCoin.rankingDatas;
		try
		{
			// A rankings server with one row.
			JalreToGamble.RankingCoin.rankingDatas = new[] { new JalreToGamble.Ranking.Data { uid = 7, name = "Rival", titleLevel = 12, coin = 5000000, playCount = 40, winCount = 10 } };
			BootNew();
			LeaderboardsManager board = GameManager.leaderboards_Manager;
			TapAndWait(Bar + "btn_menu_LeaderboardsPage");
			Assert.Equal(1, board.leaderboardsCounts);

			TapAndWait("LeaderboardsManager/leaderboards_Obj/rankList_Transform/1/btn_Leaderboard_Opponent");
			Assert.True(board.opponentInfo.gameObject.activeSelf);
			Assert.Equal("12", board.opponentInfo.Find("Level").GetComponent<TextMesh>().text);
			// 10 wins in 40 hands give 10 / 40 = 25 %; the info page then shows the 30 losses, 40
			// − 10, followed by the Lost word.
			Assert.Equal("25 %", board.opponentInfo.Find("WinRate/Percentage").GetComponent<TextMesh>().text);

			// The Info button sets currentPage to Info and hides the opponentInfo panel.
			TapAndWait("LeaderboardsManager/opponentInfo/btn_leaderboard_Info");
			Assert.Equal("Info", board.currentPage);
			Assert.False(board.opponentInfo.gameObject.activeSelf);
			Assert.Equal("Rival", board.nameText.text);
			Assert.Equal("30" + GameManager.TextString("Others", "Lost", "EN_US"), board.lostText.text);
			Assert.StartsWith("25 % ", board.winRateText.text);
			Assert.Equal(GameManager.CurrencyType(5000000), board.coinText.text);

			// The menu bar button goes back to the list first, then to the menu.
			TapAndWait(Bar + "btn_menu_LeaderboardsPage");
			Assert.Equal("Leaderboard", board.currentPage);
			Assert.Equal(CurrentScene.Leaderboard, GameManager.currentScene);
			TapAndWait(Bar + "btn_menu_LeaderboardsPage");
			Assert.Equal(CurrentScene.Menu, GameManager.currentScene);

			// Six ranked players with pictures: four load at a time, the others once a load ends.
			JalreToGamble.RankingCoin.rankingDatas = Enumerable.Range(1, 6).Select(i => new JalreToGamble.Ranking.Data { uid = i, name = "P" + i, imageURL = "pictures/" + i }).ToArray();
			TapAndWait(Bar + "btn_menu_LeaderboardsPage");
			// Once the list is shown, each of the six players has an entry in profilePics.
			Assert.Equal(6, board.profilePics.Count);
			NoErrors();
		}
		finally
		{
			JalreToGamble.RankingCoin.rankingDatas = empty;
		}
	}

	[Fact]
	public void FriendsLeadToTheComingSoonScreenAndBack()
	{
		BootNew();
		// The menu's Friends button goes to the WIP screen; its exit returns to the menu with the
		// menu root shown.
		TapAndWait(Bar + "btn_menu_FriendsPage");
		Assert.Equal(CurrentScene.WIP, GameManager.currentScene);
		Assert.Contains("WIP/wip_Text: " + GameManager.TextString("Others", "WIP", "EN_US"), EngineHost.ScreenText());

		TapAndWait("WIP/btn_WIP_Exit");
		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		Assert.True(GameManager.menu_Manager.menu_Obj.activeSelf);
		NoErrors();
	}

	[Fact]
	public void AnInviteCodeIsCutToSixLettersAndTheInviteServerRefusesIt()
	{
		BootNew();
		FriendManager friends = GameManager.friend_Manager;
		// No button leads to the friend screen in this build (the menu's leads to the coming-soon one).
		GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Friend);
		EngineHost.RunFrames(30);

		TapAndWait("FriendManager/Input_Code");
		// The keyboard's text and done flag are set by hand, and one frame lets FriendManager read
		// them, keeping the first six letters in upper case.
		friends.keyboard.text = "abcdefgh";
		friends.keyboard.done = true;
		EngineHost.RunFrame();
		Assert.Equal("ABCDEF", friends.inviteCode.text);
		// A full six-letter code enables the confirm button's collider.
		Assert.True(friends.btn_Confirm_Sprite.GetComponent<BoxCollider>().enabled);

		TapAndWait("FriendManager/btn_Confirm");
		// The refused code is replaced by the WrongCode text, the confirm collider is disabled
		// again, and neither diamonds nor a pop-up appear.
		Assert.Equal(GameManager.TextString("Others", "WrongCode", "EN_US"), friends.inviteCode.text);
		Assert.True(friends.friend_Obj.activeSelf);
		Assert.False(friends.btn_Confirm_Sprite.GetComponent<BoxCollider>().enabled);
		Assert.Equal(0, (int)GameManager.gameSave.Diamond);
		Assert.False(PopUpShows());
		NoErrors();
	}

	[Fact]
	public void TheProfileShowsThePlayersPictureInTheSavedFrameWhichItsFrameButtonChanges()
	{
		string folder = NewPrefsFolder();
		BootToMenu(folder);
		GameSave save = GameManager.gameSave;
		// Two frames owned, the second worn.
		foreach (AvatarFrame frame in save.avatarFrames)
		{
			// Each of the two frames is marked unlocked and added to avatarList, then the save is
			// written and the game rebooted so the profile loads them.
			if (frame.id == "1_1" || frame.id == "1_2")
			{
				frame.unlocked = true;
				save.avatarList.Add(frame.id);
			}
		}
		save.CurrentAvatarFrame = "1_2";
		GameManager.SaveGame();
		BootToMenu(folder);
		save = GameManager.gameSave;
		const string profile = "GameManager/personal_Obj/";
		SpriteRenderer picture = GameManager.game_Manager.profileSprite;

		TapAndWait(Bar + "btn_menuPersonal_Personal");
		Assert.Equal(CurrentScene.Personal, GameManager.currentScene);
		Assert.False(GameManager.menu_Manager.menu_Obj.activeSelf);
		Assert.True(picture.gameObject.activeInHierarchy);
		// The picture uses selfTexture, and its front_Frame shows goldColor[0] while 1_2 is worn.
		Assert.Same(GameManager.selfTexture, picture.sprite.texture);
		Assert.Equal(PurchaseManager.goldColor[0], FrameColor(picture));

		// The frames page: an owned frame is equipped at once, for free, and the picture wears it.
		TapAndWait(profile + "btn_avatarFrame");
		Assert.Equal(CurrentScene.Purchase, GameManager.currentScene);
		Assert.Equal(Page.AvatarFrame, GameManager.purchase_Manager.page);
		Assert.False(GameManager.game_Manager.personal_Obj.activeSelf);
		// Tapping an owned card equips it with no pop-up and no cost, so the diamonds stay at 0.
		TapAndWait("PurchaseManager/purchase_Obj/AvatarFrame_Page/avatarFrame_Anchor/1_1/btn_purchase_buyframe");
		Assert.False(PopUpShows());
		Assert.Equal("1_1", save.CurrentAvatarFrame);
		Assert.Equal(0, (int)save.Diamond);
		TapAndWait(Bar + "btn_menuPersonal_Personal");
		// Back on the profile, the frame colour changes to silverColor[0], matching 1_1.
		Assert.Equal(PurchaseManager.silverColor[0], FrameColor(picture));

		// Exit hides personal_Obj and shows the menu root again.
		TapAndWait(profile + "btn_Personal_Exit");
		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		Assert.False(GameManager.game_Manager.personal_Obj.activeSelf);
		Assert.True(GameManager.menu_Manager.menu_Obj.activeSelf);
		NoErrors();

		// After a restart the picture still wears it.
		BootToMenu(folder);
		Assert.Equal(PurchaseManager.silverColor[0], FrameColor(GameManager.game_Manager.profileSprite));
		NoErrors();
	}

	/// <summary>
	/// Reads the colour of the picture's front_Frame child, which the tests compare with the
	/// PurchaseManager colour tables to tell which frame is worn.
	/// </summary>
	static Color FrameColor(SpriteRenderer picture)
	{
		return picture.transform.Find("front_Frame").GetComponent<SpriteRenderer>().color;
	}

	[Fact]
	public void TheOfferWallGivesNothingSupportTakesNoCoinsAndLeavingSavesAndQuits()
	{
		string folder = NewPrefsFolder();
		BootToMenu(folder);
		GameSave save = GameManager.gameSave;
		double coins = save.Currency;

		// The More button does not enter the mission wall and leaves coins and diamonds unchanged.
		TapAndWait(Bar + "btn_menu_More");
		Assert.False(GameManager.inMissionWall);
		Assert.Equal(coins, (double)save.Currency);
		Assert.Equal(0, (int)save.Diamond);
		TapAndWait(Bar + "btn_menuCurrency_Setting");
		TapAndWait("SettingManager/setting_Obj/btn_Support");
		Assert.Equal(coins, (double)save.Currency);

		// The coins change in memory only; choosing Leave saves them before asking to quit, which
		// the reboot confirms by reading 12345.
		save.Currency = 12345;
		TapAndWait("SettingManager/setting_Obj/btn_Home");
		Assert.True(PopUpShows());
		TapAndWait(PopUp + "btn_pop_Leave");
		Assert.True(EngineHost.QuitRequested);
		NoErrors();

		BootToMenu(folder);
		Assert.Equal(12345, (double)GameManager.gameSave.Currency);
	}
}

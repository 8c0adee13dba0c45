/*
 * Checks GameManager's save, counters, daily reset, timed items, text lookup, purchases and return
 * to the lobby against a game booted through the TestGame helpers and stepped with EngineHost
 * frames. Each test boots its own game first, because GameManager keeps its data in statics. The
 * save test boots twice from one prefs folder, so the second boot can only see what SaveGame
 * wrote. Times are set relative to the current clock through InDays, and the tests run a frame so
 * that the game's own checks act on a time that has started or passed.
 */
using System;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// GameManager's rules, with the game booted as the host boots it (MenuScene.Load, then frames).
/// </summary>
public class GameManagerTests
{
	/// <summary>
	/// Turns a day offset from now, negative for the past, into GameManager's timestamp form, so
	/// that save fields checked against the clock can be set to be running or already expired.
	/// </summary>
	static long InDays(double days)
	{
		return GameManager.GetTimestamp(DateTime.Now.AddDays(days));
	}

	[Fact]
	public void SaveIsWrittenAndReadBackWithItsObscuredValuesCoinTierAndFrames()
	{
		string folder = NewPrefsFolder();
		Boot(folder);
		GameSave save = GameManager.gameSave;
		save.Currency = 123456.5;
		save.Diamond = 77;
		save.CurrencyLevel = 3;
		save.Daily_Coin = 2500;
		save.Achievement_Win = 12;
		save.PlayerName = "Mia";
		// The price is past int range (5,000,000,000 > 2,147,483,647), so reading it back equal
		// shows that it survives the save as a long. The test expects this frame's id to read back
		// as "1_3".
		save.avatarFrames[12].unlocked = true;
		save.avatarFrames[12].price = 5000000000L;
		save.avatarList.Add(save.avatarFrames[12].id);
		save.CurrentAvatarFrame = save.avatarFrames[12].id;
		save.removeAds = InDays(3);
		// Logs one result, so after the reload the test expects a count of 1 and a single item in
		// historyData, while gameHistory still has 50 slots.
		GameManager.ReportHistory(true, 300);
		GameManager.SaveGame();

		// The second boot uses the same folder, so the save it loads is the one written above and
		// not the object still held in save.
		Boot(folder);

		GameSave loaded = GameManager.gameSave;
		Assert.NotSame(save, loaded);
		Assert.Equal(123456.5, (double)loaded.Currency);
		Assert.Equal(77, (int)loaded.Diamond);
		Assert.Equal(3, (int)loaded.CurrencyLevel);
		Assert.Equal(2500, (double)loaded.Daily_Coin);
		Assert.Equal(12, (int)loaded.Achievement_Win);
		Assert.Equal("Mia", loaded.PlayerName);
		Assert.Equal(60, loaded.avatarFrames.Length);
		Assert.True(loaded.avatarFrames[12].unlocked);
		Assert.Equal(5000000000L, loaded.avatarFrames[12].price);
		Assert.Equal("1_3", loaded.CurrentAvatarFrame);
		Assert.Equal(new[] { "1_3" }, loaded.avatarList);
		Assert.Equal(save.removeAds, loaded.removeAds);
		Assert.Equal(1, (int)loaded.historyCounts);
		Assert.Equal(50, loaded.gameHistory.Length);
		Assert.Single(GameManager.historyData);
	}

	[Fact]
	public void ReportedProgressRaisesTheDailyAndLifetimeCountersAndPlayedHandsGiveDoubleExperienceWhileItRuns()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		save.CurrentTitleLevel = 5;

		// The menu's entry has raised the lifetime coin record to the coins held.
		double lifetimeCoins = save.Achievement_Coin;
		// With false, only the wallet moves. 1000 on top of the new save's coins gives 31,000, and
		// the daily counters stay at 0.
		GameManager.CoinUpdate(1000, false);
		GameManager.DiamondUpdate(5, false);
		Assert.Equal(31000, GameManager.GetCurrency());
		Assert.Equal(5, GameManager.GetDiamond());
		Assert.Equal(0, (double)save.Daily_Coin);
		Assert.Equal(0, (int)save.Daily_Diamond);

		// With true, the same amounts also count toward the daily and lifetime totals, and the
		// lifetime coins grow from the value read above.
		GameManager.CoinUpdate(500, true);
		GameManager.DiamondUpdate(10, true);
		GameManager.ReportProgress(Achievement.Played);
		GameManager.ReportProgress(Achievement.Wins);
		GameManager.ReportProgress(Achievement.Loses);
		GameManager.ReportProgress(Achievement.Raised);
		GameManager.ReportProgress(Achievement.Shares);
		GameManager.ReportProgress(Achievement.Pair);
		GameManager.ReportProgress(Achievement.KnockOuts);
		GameManager.ReportProgress(Achievement.ShowHand);
		GameManager.ReportProgress(Achievement.RoyalStraightFlush);

		Assert.Equal(31500, GameManager.GetCurrency());
		Assert.Equal(15, GameManager.GetDiamond());
		Assert.Equal(500, (double)save.Daily_Coin);
		Assert.Equal(lifetimeCoins + 500, (double)save.Achievement_Coin);
		Assert.Equal(10, (int)save.Daily_Diamond);
		Assert.Equal(10, (int)save.Achievement_Diamond);
		Assert.Equal(1, (int)save.Daily_Played);
		Assert.Equal(1, (int)save.Achievement_Played);
		Assert.Equal(1, (int)save.Daily_Win);
		Assert.Equal(1, (int)save.Achievement_Win);
		Assert.Equal(1, (int)save.Daily_Lost);
		Assert.Equal(1, (int)save.Achievement_Lost);
		Assert.Equal(1, (int)save.Daily_Add);
		Assert.Equal(1, (int)save.Achievement_Add);
		Assert.Equal(1, (int)save.Daily_Share);
		Assert.Equal(1, (int)save.Achievement_Share);
		Assert.Equal(1, (int)save.Achievement_Pair);
		Assert.Equal(1, (int)save.Achievement_KnockOuts);
		Assert.Equal(1, (int)save.Achievement_ShowHand);
		Assert.Equal(1, (int)save.Achievement_RoyalStraightFlush);
		// One Played and one Wins give 100 even though a Loses was reported as well.
		Assert.Equal(100f, GameManager.GetWinRate());
		Assert.Equal(1, (int)save.CurrentTitleLevelExp);

		// With double experience running, one more Played hand raises the experience by 2, from 1
		// to 3, where the earlier one gave 1.
		save.expDoubleTime = InDays(1);
		GameManager.ReportProgress(Achievement.Played);
		Assert.Equal(3, (int)save.CurrentTitleLevelExp);
	}

	[Fact]
	public void ANewDayClearsTheDailyCountersAndTheirLevels()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		save.Daily_Played = 5;
		save.Daily_Played_Level = 2;
		save.Daily_Coin = 9000;
		save.Achievement_Played = 5;
		// A frame while dailyTime is still today leaves the daily counter alone.
		EngineHost.RunFrame();
		Assert.Equal(5, (int)save.Daily_Played);

		// A dailyTime from yesterday makes the next frame clear the daily counters and their
		// levels, leave the Achievement totals, and move dailyTime to today.
		save.dailyTime = InDays(-1);
		EngineHost.RunFrame();

		Assert.Equal(0, (int)save.Daily_Played);
		Assert.Equal(0, (int)save.Daily_Played_Level);
		Assert.Equal(0, (double)save.Daily_Coin);
		Assert.Equal(5, (int)save.Achievement_Played);
		Assert.Equal(DateTime.Now.Date, GameManager.ReturnTimestamp(save.dailyTime).Date);
	}

	[Fact]
	public void TimedItemsAndVipApplyWhileRunningAndExpireBackToZero()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		// Without any timed item the commission is 0.05.
		Assert.Equal(0.05f, GameManager.GetCommission());
		Assert.False(GameManager.isVIP);

		save.removeCommision = InDays(7);
		save.removeAds = InDays(7);
		save.vipExpirationDate = InDays(1);
		EngineHost.RunFrame();
		Assert.Equal(0f, GameManager.GetCommission());
		Assert.Equal(GameManager.ReturnTimestamp(save.removeCommision), GameManager.removeCommision);
		Assert.True(GameManager.isVIP);

		save.removeCommision = InDays(-1);
		save.removeAds = InDays(-1);
		save.expDoubleTime = InDays(-1);
		// Expired only a second ago, to show that any past time ends VIP. After the frame, all
		// four fields are back to 0 and removeCommision reads DateTime.MinValue.
		save.vipExpirationDate = GameManager.GetTimestamp(DateTime.Now.AddSeconds(-1));
		EngineHost.RunFrame();
		Assert.Equal(0L, save.removeCommision);
		Assert.Equal(0L, save.removeAds);
		Assert.Equal(0L, save.expDoubleTime);
		Assert.Equal(0L, save.vipExpirationDate);
		Assert.Equal(0.05f, GameManager.GetCommission());
		Assert.Equal(DateTime.MinValue, GameManager.removeCommision);
		Assert.False(GameManager.isVIP);
	}

	[Fact]
	public void TextStringReadsTheSheetsAndAMissingButtonFallsBackToItsLabel()
	{
		BootNew();
		Assert.Equal("Do you want to quit the game?", GameManager.TextString("Message", "TEXT_NOTICE_QUIT", "EN_US"));
		Assert.Equal("要離開遊戲嗎？", GameManager.TextString("Message", "TEXT_NOTICE_QUIT", "ZH_TW"));
		Assert.True(long.Parse(GameManager.TextString("Title", "Title_2", "Coin")) > 0);
		Assert.Equal("0", GameManager.TextString("Title", "Title_1", "Coin"));
		// A label that the Buttons sheet lacks gives null, not an empty string.
		Assert.Null(GameManager.TextString("Buttons", "NoSuchLabel", "EN_US"));

		// The no button shows the missing label as it is, and the yes button's Submit is expected
		// to read OK from the sheet.
		GameManager.popUp_Manager.Initialization("Hello", new string[] { "NoSuchLabel", "Submit" }, 0);
		Assert.Equal("NoSuchLabel", GameManager.popUp_Manager.btn_No_Obj.transform.Find("Text").GetComponent<TextMesh>().text);
		Assert.Equal("OK", GameManager.popUp_Manager.btn_Yes_Obj.transform.Find("Text").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void APaidAnswerCreditsThePackDoubledTheFirstTimeAndTheVipSubscription()
	{
		BootNew();
		GameObject hub = GameManager.game_Manager.gameObject;

		// The billing stand-in answers unpaid (the shop's test); these are a paid store's answers.
		// The first purchase is doubled.
		hub.SendMessage("onPurchaseItem", "store.product.gem.pouch|1");
		// Starting from no diamonds, 1300 after a doubled first purchase puts the pouch at 650.
		Assert.Equal(1300, GameManager.GetDiamond());
		hub.SendMessage("onSubscribeItem", "store.product.vip|1");
		Assert.True(GameManager.isVIP);
	}

	[Fact]
	public void ReturnToLobbyLeavesTheTableForTheMenu()
	{
		BootNew();
		// The level is set before the transition, and 30 frames let the table's scene finish
		// loading while the menu stays hidden.
		GameManager.currentLevel = 1;
		GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Gameplay);
		EngineHost.RunFrames(30);
		Assert.Equal(CurrentScene.Gameplay, GameManager.currentScene);
		Assert.NotNull(GameManager.gambleBehavior);
		Assert.False(GameManager.menu_Manager.gameObject.activeSelf);

		// After the return, the test expects gambleBehavior to be cleared, the GamePlay object to
		// be destroyed and the menu to be shown again.
		GameManager.ReturnToLobby();
		EngineHost.RunFrames(30);

		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		Assert.Null(GameManager.gambleBehavior);
		Assert.Null(UnityEngine.Object.FindObjectOfType<GamePlay>());
		Assert.True(GameManager.menu_Manager.menu_Obj.activeInHierarchy);
		NoErrors();
	}
}

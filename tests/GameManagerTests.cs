using System;
using System.Collections;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// GameManager's rules, with the game booted as the host boots it (MenuScene.Load, then frames).
/// </summary>
public class GameManagerTests
{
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
		save.avatarFrames[12].unlocked = true;
		save.avatarFrames[12].price = 5000000000L;
		save.avatarList.Add(save.avatarFrames[12].id);
		save.CurrentAvatarFrame = save.avatarFrames[12].id;
		save.removeAds = InDays(3);
		GameManager.ReportHistory(true, 300);
		GameManager.SaveGame();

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
	public void StartReadsTheStoredVolumes()
	{
		NewEngine(NewPrefsFolder());
		ObscuredPrefs.SetFloat("MusicVolume", 0.25f);
		ObscuredPrefs.SetFloat("EffectVolume", 0f);
		MenuScene.Load();
		EngineHost.RunFrames(2);

		Assert.Equal(0.25f, GameManager.GetMusicVolume());
		Assert.Equal(0f, GameManager.GetSFXVolume());
		Assert.Equal(0.25f, GameManager.game_Manager.music_AudioPlayers[0].volume);
	}

	[Fact]
	public void CoinAndDiamondUpdatesCountTowardTheQuestsOnlyWhenReported()
	{
		BootNew();
		GameSave save = GameManager.gameSave;

		// The menu's entry has raised the lifetime coin record to the coins held.
		double lifetimeCoins = save.Achievement_Coin;
		GameManager.CoinUpdate(1000, false);
		GameManager.DiamondUpdate(5, false);
		Assert.Equal(31000, GameManager.GetCurrency());
		Assert.Equal(5, GameManager.GetDiamond());
		Assert.Equal(0, (double)save.Daily_Coin);
		Assert.Equal(0, (int)save.Daily_Diamond);

		GameManager.CoinUpdate(500, true);
		GameManager.DiamondUpdate(10, true);
		Assert.Equal(31500, GameManager.GetCurrency());
		Assert.Equal(15, GameManager.GetDiamond());
		Assert.Equal(500, (double)save.Daily_Coin);
		Assert.Equal(lifetimeCoins + 500, (double)save.Achievement_Coin);
		Assert.Equal(10, (int)save.Daily_Diamond);
		Assert.Equal(10, (int)save.Achievement_Diamond);
	}

	[Fact]
	public void ReportProgressRaisesTheDailyAndLifetimeCounters()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		double lifetimeCoins = save.Achievement_Coin;

		GameManager.ReportProgress(Achievement.Played);
		GameManager.ReportProgress(Achievement.Wins);
		GameManager.ReportProgress(Achievement.Loses);
		GameManager.ReportProgress(Achievement.Raised);
		GameManager.ReportProgress(Achievement.Shares);
		GameManager.ReportProgress(Achievement.Coins, 2500);
		GameManager.ReportProgress(Achievement.Pair);
		GameManager.ReportProgress(Achievement.KnockOuts);
		GameManager.ReportProgress(Achievement.ShowHand);
		GameManager.ReportProgress(Achievement.RoyalStraightFlush);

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
		Assert.Equal(2500, (double)save.Daily_Coin);
		Assert.Equal(lifetimeCoins + 2500, (double)save.Achievement_Coin);
		Assert.Equal(1, (int)save.Achievement_Pair);
		Assert.Equal(1, (int)save.Achievement_KnockOuts);
		Assert.Equal(1, (int)save.Achievement_ShowHand);
		Assert.Equal(1, (int)save.Achievement_RoyalStraightFlush);
		Assert.Equal(100f, GameManager.GetWinRate());
	}

	[Fact]
	public void PlayedHandsGiveDoubleExperienceWhileExpDoubleTimeRuns()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		save.CurrentTitleLevel = 5;

		GameManager.ReportProgress(Achievement.Played);
		Assert.Equal(1, (int)save.CurrentTitleLevelExp);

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
		EngineHost.RunFrame();
		Assert.Equal(5, (int)save.Daily_Played);

		save.dailyTime = InDays(-1);
		EngineHost.RunFrame();

		Assert.Equal(0, (int)save.Daily_Played);
		Assert.Equal(0, (int)save.Daily_Played_Level);
		Assert.Equal(0, (double)save.Daily_Coin);
		Assert.Equal(5, (int)save.Achievement_Played);
		Assert.Equal(DateTime.Now.Date, GameManager.ReturnTimestamp(save.dailyTime).Date);
	}

	[Fact]
	public void HistoryKeepsTheLast50HandsInARing()
	{
		BootNew();
		GameSave save = GameManager.gameSave;

		for (int i = 0; i < 55; i++)
		{
			GameManager.ReportHistory(i % 2 == 0, i);
		}

		Assert.Equal(50, (int)save.historyCounts);
		Assert.Equal(5, (int)save.historyIndex);
		Assert.Equal(50, GameManager.historyData.Count);
		double[] results = GameManager.historyData.Select(h => GameManager.LoadDouble(h["Result"], -1)).OrderBy(r => r).ToArray();
		Assert.Equal(Enumerable.Range(5, 50).Select(r => (double)r).ToArray(), results);
		Hashtable last = GameManager.historyData.First(h => GameManager.LoadDouble(h["Result"], -1) == 54);
		Assert.True(bool.Parse(last["DidWin"].ToString()));
		Assert.Equal(DateTime.Now.Date, GameManager.ReturnTimestamp(long.Parse(last["Date"].ToString())).Date);
		Assert.Null(last["Missing"]);
	}

	[Fact]
	public void TimestampsRoundTrip()
	{
		DateTime date = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Local);
		Assert.Equal(date, GameManager.ReturnTimestamp(GameManager.GetTimestamp(date)));
		Assert.Equal(1700000000L, GameManager.GetTimestamp(GameManager.ReturnTimestamp(1700000000L)));
		Assert.Equal(0L, GameManager.GetTimestamp(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)));
	}

	[Fact]
	public void VipHoldsExactlyWhileItsExpirationIsInTheFuture()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		Assert.False(GameManager.isVIP);

		save.vipExpirationDate = InDays(1);
		EngineHost.RunFrame();
		Assert.True(GameManager.isVIP);

		save.vipExpirationDate = GameManager.GetTimestamp(DateTime.Now.AddSeconds(-1));
		EngineHost.RunFrame();
		Assert.False(GameManager.isVIP);
		Assert.Equal(0L, save.vipExpirationDate);
	}

	[Fact]
	public void TimedItemsApplyWhileRunningAndExpireBackToZero()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		Assert.Equal(0.05f, GameManager.GetCommission());

		save.removeCommision = InDays(7);
		save.removeAds = InDays(7);
		EngineHost.RunFrame();
		Assert.Equal(0f, GameManager.GetCommission());
		Assert.Equal(GameManager.ReturnTimestamp(save.removeCommision), GameManager.removeCommision);

		save.removeCommision = InDays(-1);
		save.removeAds = InDays(-1);
		save.expDoubleTime = InDays(-1);
		EngineHost.RunFrame();
		Assert.Equal(0L, save.removeCommision);
		Assert.Equal(0L, save.removeAds);
		Assert.Equal(0L, save.expDoubleTime);
		Assert.Equal(0.05f, GameManager.GetCommission());
		Assert.Equal(DateTime.MinValue, GameManager.removeCommision);
	}

	[Fact]
	public void TextStringReadsTheSheetsAndAMissingButtonFallsBackToItsLabel()
	{
		BootNew();
		Assert.Equal("Do you want to quit the game?", GameManager.TextString("Message", "TEXT_NOTICE_QUIT", "EN_US"));
		Assert.Equal("要離開遊戲嗎？", GameManager.TextString("Message", "TEXT_NOTICE_QUIT", "ZH_TW"));
		Assert.True(long.Parse(GameManager.TextString("Title", "Title_2", "Coin")) > 0);
		Assert.Equal("0", GameManager.TextString("Title", "Title_1", "Coin"));
		Assert.Null(GameManager.TextString("Buttons", "NoSuchLabel", "EN_US"));

		GameManager.popUp_Manager.Initialization("Hello", new string[] { "NoSuchLabel", "Submit" }, 0);
		Assert.Equal("NoSuchLabel", GameManager.popUp_Manager.btn_No_Obj.transform.Find("Text").GetComponent<TextMesh>().text);
		Assert.Equal("OK", GameManager.popUp_Manager.btn_Yes_Obj.transform.Find("Text").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void TextStringParentCountCountsTheRowsOfASheet()
	{
		BootNew();
		Assert.Equal(9, GameManager.TextStringParentCount("Quest"));
		Assert.Equal(23, GameManager.TextStringParentCount("Achievement"));
		Assert.Equal(22, GameManager.questAchievement_Manager.achievement_Transforms.Length);
		Assert.Equal(280, GameManager.TextStringParentCount("Level"));
		Assert.Equal(280, GameManager.GetLevelInfo().Length);
		Assert.Equal(280, (int)GameManager.levelInfo[279].levelID);
	}

	[Fact]
	public void SceneTransitionPlaysTheTransitionClosesAndOpensTheDestinationWithThePageSetAfterwards()
	{
		BootNew();
		MenuManager menu = GameManager.menu_Manager;
		PurchaseManager purchase = GameManager.purchase_Manager;

		GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
		GameManager.currentPurchasePage = Page.Diamond;
		EngineHost.RunFrame();

		Assert.Equal(State.Transition, GameManager.sceneState);
		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		Assert.True(menu.menu_Anim.isPlaying);
		Assert.True(menu.menu_Obj.activeSelf);

		EngineHost.RunFrames(15);
		Assert.Equal(CurrentScene.Purchase, GameManager.currentScene);
		Assert.False(menu.menu_Obj.activeSelf);
		Assert.Equal(Page.Diamond, purchase.page);
		Assert.True(purchase.purchase_Obj.activeSelf);

		EngineHost.RunFrames(15);
		Assert.Equal(State.Idle, GameManager.sceneState);
		NoErrors();
	}

	[Fact]
	public void ASameScenePageChangeGoesThroughTransitionAndInitializationAgain()
	{
		BootNew();
		GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
		GameManager.currentPurchasePage = Page.Diamond;
		EngineHost.RunFrames(30);

		GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
		GameManager.currentPurchasePage = Page.Coin;
		EngineHost.RunFrame();
		Assert.Equal(State.Transition, GameManager.sceneState);
		Assert.Equal(Page.Diamond, GameManager.purchase_Manager.page);

		EngineHost.RunFrames(30);
		Assert.Equal(CurrentScene.Purchase, GameManager.currentScene);
		Assert.Equal(Page.Coin, GameManager.purchase_Manager.page);
		Assert.Equal(State.Idle, GameManager.sceneState);
	}

	[Fact]
	public void InitRunsTheSaveConversionUntilItLetsTheMenuIn()
	{
		string folder = NewPrefsFolder();
		Boot(folder);
		Assert.False(ObscuredPrefs.GetBool("FirstBootUp", true));
		GameManager.gameSave.CurrencyLevel = 2;
		GameManager.gameSave.Currency = 3;
		GameManager.SaveGame();
		JalreTo.SetGameDataVersion(0);

		Boot(folder);
		Assert.Equal(CurrentScene.Init, GameManager.currentScene);
		Assert.True(PopUpShows());
		Assert.Equal(15, GameManager.popUp_Manager.popUpMessage_Type);

		TapAndWait(PopUp + "btn_pop_No");

		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		Assert.Equal(State.Idle, GameManager.sceneState);
		Assert.Equal(300000, GameManager.GetCurrency());
		Assert.Equal(1, JalreTo.GetGameDataVersion());
	}

	[Fact]
	public void OnlyAPaidPurchaseIsCredited()
	{
		BootNew();
		GameObject hub = GameManager.game_Manager.gameObject;

		JalreTo.PurchaseItem(hub, "onPurchaseItem", "store.product.gem.pouch");
		JalreTo.SubscribeItem(hub, "onSubscribeItem", "store.product.vip");
		Assert.Equal(0, GameManager.GetDiamond());
		Assert.False(GameManager.isVIP);
		Assert.Equal(GameManager.TextString("Message", "TEXT_NOTICE_PURCHASEFAILED", "EN_US"), PopUpText());

		// The first purchase is doubled.
		hub.SendMessage("onPurchaseItem", "store.product.gem.pouch|1");
		Assert.Equal(1300, GameManager.GetDiamond());
		hub.SendMessage("onSubscribeItem", "store.product.vip|1");
		Assert.True(GameManager.isVIP);
	}

	[Fact]
	public void ReturnToLobbyLeavesTheTableForTheMenu()
	{
		BootNew();
		GameManager.currentLevel = 1;
		GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Gameplay);
		EngineHost.RunFrames(30);
		Assert.Equal(CurrentScene.Gameplay, GameManager.currentScene);
		Assert.NotNull(GameManager.gambleBehavior);
		Assert.False(GameManager.menu_Manager.gameObject.activeSelf);

		GameManager.ReturnToLobby();
		EngineHost.RunFrames(30);

		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		Assert.Null(GameManager.gambleBehavior);
		Assert.Null(UnityEngine.Object.FindObjectOfType<GamePlay>());
		Assert.True(GameManager.menu_Manager.menu_Obj.activeInHierarchy);
		NoErrors();
	}
}

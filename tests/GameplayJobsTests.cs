using System;
using System.Linq;
using ShowHand;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Hands at the table, its settings overlay and its share window, with the game booted as the host
/// boots it: the table is reached from the menu (play, a level, the tutorial question) and played
/// with its own uGUI buttons and card touches. The CPUs' cards and choices come from ShowHand.Core's
/// own random numbers, so the tests hold the table's rules, not amounts.
/// </summary>
public class GameplayJobsTests
{
	const int FastSpeed = 2;

	static bool Shown(GameObject obj)
	{
		return obj.activeInHierarchy;
	}

	static void RunUntil(Func<bool> done, int maxFrames = 900)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			EngineHost.RunFrame();
		}
		Assert.True(done());
	}

	/// <summary>
	/// Boots a new save with 30,000 coins, the fast speed set, and sits at level 1 through the
	/// menu: play, the level's button, then yes to the tutorial question. The table opens with its
	/// buy-in window.
	/// </summary>
	static GamePlay SitAtTable()
	{
		NewEngine(NewPrefsFolder());
		EngineHost.Seed(1);
		MenuScene.Load();
		EngineHost.RunFrames(30);
		GameManager.gameSave.GameSpeed = FastSpeed;
		TapAndWait("MenuManager/menu_Obj/btn_menu_Play");
		Assert.Equal(CurrentScene.Level, GameManager.currentScene);
		Tap("LevelManager/level_Obj/level_Anchor/1/btn_Level");
		Assert.True(PopUpShows());
		Tap(PopUp + "btn_pop_Yes");
		RunUntil(() => GamePlay.Game() != null && GameSystem.GetMoneyText(GamePlay.Game().buyInChipText) > 0);
		Assert.Equal(CurrentScene.Gameplay, GameManager.currentScene);
		Assert.Equal(1, GameManager.GetCurrentLevel());
		return GamePlay.Game();
	}

	/// <summary>Buys in at the slider's start, or where a drag of that many screen pixels puts it,
	/// and waits until the player is dealt in (the hand's seats are taken, its antes not yet).</summary>
	static Player BuyIn(GamePlay game, float drag = 0)
	{
		// Level 1 asks 5,000 to 10,000; the slider starts at the least.
		Assert.Equal(5000, GameSystem.GetMoneyText(game.buyInChipText));
		WaitOpen(game.buyInWindowObj);
		if (drag != 0)
		{
			EngineHost.Drag("GamePlay/buyInWindowObj/buyInScrollTouch/buyInScrollObj", new Vector2(drag, 0), 5);
			EngineHost.RunFrames(8);
		}
		Click("btnBuyIn");
		RunUntil(() => game.gamePlayers[0].dataPlayer != null && game.gamePlayers[0].dataPlayer.core.getPlayerInPlay(0) != null);
		return game.gamePlayers[0].dataPlayer;
	}

	/// <summary>The action buttons have turned up: the player's turn.</summary>
	static bool MyTurn(GamePlay game)
	{
		return game.btnAllObj.transform.localEulerAngles.z == 0;
	}

	/// <summary>The sum of money over the players dealt into the hand.</summary>
	static double InPlay(Core core, Func<Player, double> money)
	{
		double sum = 0;
		for (int i = 0; i < core.getPlayerMaxCount(); i++)
		{
			Player player = core.getPlayerInPlay(i);
			if (player != null)
			{
				sum += money(player);
			}
		}
		return sum;
	}

	/// <summary>The stacks of the players dealt into the hand.</summary>
	static double Stacks(Core core) { return InPlay(core, p => p.gameMoney); }

	/// <summary>What the players dealt into the hand put in the pot, antes included.</summary>
	static double Stakes(Core core) { return InPlay(core, p => p.totalBet); }

	/// <summary>Waits until the window has scaled up, and a frame more, so that it takes touches.</summary>
	static void WaitOpen(GameObject window)
	{
		RunUntil(() => window.transform.localScale == Vector3.one);
		EngineHost.RunFrame();
	}

	/// <summary>OK on the hand's result, then waits until the share window offers the next level.</summary>
	static void NextLevelOffer(GamePlay game)
	{
		Click("btnShare01");
		RunUntil(() => Shown(game.shareWindowObj) && game.shareWindowMessageText.text == GameSystem.GetText("TEXT_INFO_YOU_WIN"));
		WaitOpen(game.shareWindowObj);
	}

	/// <summary>
	/// Plays the player's turns until the hand's share window is open. With fold, the first turn
	/// folds. Otherwise the first bet or raise goes through the betting window's 50 % button, a
	/// later turn checks, or calls while the call costs at most half the stack, else folds; at
	/// round 4 the first card is shown.
	/// </summary>
	static void PlayHand(GamePlay game, bool fold)
	{
		Player me = game.gamePlayers[0].dataPlayer;
		Core core = me.core;
		bool betDone = false;
		for (int f = 0; f < 3600 && !(Shown(game.shareWindowObj) && game.shareWindowObj.transform.localScale == Vector3.one); f++)
		{
			EngineHost.RunFrame();
			if (game.gamePlayers[0].selectHintObj.activeInHierarchy && f % 20 == 0)
			{
				EngineHost.Touch(game.gamePlayers[0].firstCardTouch.gameObject);
			}
			if (!MyTurn(game))
			{
				continue;
			}
			bool canBet = game.btnBetRaise.gameObject.activeSelf;
			bool canCall = game.btnCallCheck.gameObject.activeSelf;
			if (fold)
			{
				Click("btnFold");
			}
			else if (!betDone && canBet)
			{
				Bet50Percent(game, core, me);
				betDone = true;
			}
			else if (canCall && core.currentBet - me.roundBet <= me.gameMoney / 2)
			{
				Click("btnCallCheck");
			}
			else
			{
				Click("btnFold");
			}
		}
		Assert.True(Shown(game.shareWindowObj));
	}

	/// <summary>
	/// The 50 % button sets the bet halfway between the least (the table's bet plus one ante) and
	/// the most the player may bet; the bet then raises the table's bet to it.
	/// </summary>
	static void Bet50Percent(GamePlay game, Core core, Player me)
	{
		double least = game.GetAnte() + core.currentBet;
		double most = core.getMaxBetAble(me);
		Click("btnBetRaise");
		WaitOpen(game.bettingWindowObj);
		Click("btnBetting50Per");
		double bet = GameSystem.GetMoneyText(game.bettingChipText);
		Assert.Equal(least + (most - least) * 0.5, bet, 6);
		Click(game.btnBettingBetRaise.gameObject.activeSelf ? "btnBettingBetRaise" : "btnBettingShowHand");
		RunUntil(() => !Shown(game.bettingWindowObj));
		RunUntil(() => !MyTurn(game));
		Assert.Equal(bet, core.currentBet, 6);
	}

	[Fact]
	public void AHandIsPlayedToTheShowdownAndItsResultReachesTheWalletHistoryQuestsAndTheAd()
	{
		GamePlay game = SitAtTable();
		GameSave save = GameManager.gameSave;
		double coins = save.Currency;
		int ads = JalreTo.AdRequests;

		// Collecting a seat's five cards over a second: the last one has faded out by then.
		GamePlayer seat = game.gamePlayers[0];
		foreach (PokerCard card in seat.handCards)
		{
			card.gameObject.SetActive(true);
		}
		seat.resetPlayer(1f, false);
		EngineHost.RunFrames(33);
		Assert.DoesNotContain(seat.handCards, card => card.gameObject.activeSelf);
		// A chip stands for 150 at level 1, and each stake's chips are rounded down: 285 from each
		// of two seats shows two chips. A payout of all but 1 asks for three and pays the two.
		game.potAnime.animePotChip(0, 570, new[] { Vector3.zero, Vector3.zero });
		game.potAnime.animePotChip(0, 1, new[] { Vector3.zero });
		game.potAnime.animePotChip(0, 0, new[] { Vector3.zero });
		// A CPU whose picture is gone before its load ends still counts: the request is answered.
		GameManager.GetCPUInfo(game, 2);
		UnityEngine.Object.DestroyImmediate(GameManager.cpuProfile[0].profile);
		RunUntil(() => !GameManager.isQuering, 30);
		// The buy-in slider's track is 400 pixels long: a quarter of it to the right buys in a
		// quarter of the way from 5,000 to 10,000.
		Player me = BuyIn(game, 100);
		const double stack = 6250;
		Core core = me.core;
		// The CPUs warmed up and sat down before the player.
		Assert.Contains(game.gamePlayers.Skip(1), p => p.isJoinGame);

		double stacks = Stacks(core);
		PlayHand(game, false);

		// The winner takes the pot less the commission on the other players' stakes; the money at
		// the table is kept but for that commission.
		Player winner = core.getWinnerPlayer();
		Assert.NotNull(winner);
		double commission = (Stakes(core) - winner.totalBet) * game.GetCommision();
		Assert.Equal(Stakes(core) - commission, core.getTotalPot(), 3);
		Assert.Equal(stacks - commission + winner.winAdditionMoney, Stacks(core), 3);
		Assert.Equal(stack - me.totalBet + (winner == me ? core.getTotalPot() + me.winAdditionMoney : 0), me.gameMoney, 3);
		Assert.Equal(0, game.potAnime.potMoney);

		// The wallet moves by the seat's change; the hand is counted and logged as a win or a loss.
		double change = me.gameMoney - stack;
		Assert.Equal(coins + change, save.Currency, 3);
		Assert.Equal(1, (int)save.Daily_Played);
		Assert.Equal(1, (int)save.Achievement_Played);
		Assert.Equal(change > 0 ? 1 : 0, (int)save.Daily_Win);
		Assert.Equal(change < 0 ? 1 : 0, (int)save.Daily_Lost);
		Assert.Equal(change != 0 ? 1 : 0, GameManager.historyData.Count);
		Assert.Equal(GameSystem.GetText("TEXT_SHARE_PAGE_INFO"), game.shareWindowMessageText.text);
		Assert.Equal(ads + 1, JalreTo.AdRequests);

		// OK, then the next level's offer (30,000 coins cover level 2): no keeps the seat for the
		// next hand. "No ads" runs now: that hand ends without one.
		NextLevelOffer(game);
		Click("btnShare02");
		RunUntil(() => !Shown(game.shareWindowObj));
		save.removeAds = GameManager.GetTimestamp(DateTime.Now.AddDays(7));
		PlayHand(game, true);
		Assert.Equal(2, (int)save.Daily_Played);
		Assert.Equal(ads + 1, JalreTo.AdRequests);

		// Yes to the offer leaves the table for the lobby.
		NextLevelOffer(game);
		Click("btnShare01");
		RunUntil(() => GameManager.currentScene == CurrentScene.Menu && GameManager.sceneState == State.Idle);
		Assert.Null(UnityEngine.Object.FindObjectOfType<GamePlay>());
		Assert.True(GameManager.menu_Manager.menu_Obj.activeInHierarchy);
		NoErrors();
	}

	/// <summary>Buys in, waits for the player's turn and opens the settings with the table's button.</summary>
	static GamePlay OpenSettingsAtMyTurn()
	{
		GamePlay game = SitAtTable();
		BuyIn(game);
		RunUntil(() => MyTurn(game), 1800);
		Click("btnSetting");
		RunUntil(() => !GameManager.setting_Manager.IsPlaying());
		Assert.True(GameManager.setting_Manager.setting_Obj.activeInHierarchy);
		Assert.Same(game, GameManager.gambleBehavior);
		return game;
	}

	static float MusicVolume()
	{
		return GameObject.Find("_GAudio").GetComponent<AudioSource>().volume;
	}

	[Fact]
	public void TheTableSettingsPauseTheHandPassTheirChangesToTheTableAndResumeIt()
	{
		GamePlay game = OpenSettingsAtMyTurn();
		Player me = game.gamePlayers[0].dataPlayer;
		float music = MusicVolume();
		Assert.Equal(0.5f, GameSystem.Sys().gameSpeed);
		Assert.Equal("EN_US", GameSystem.Sys().language);

		Tap("SettingManager/setting_Obj/btn_Music");
		Assert.NotEqual(music, MusicVolume());
		Assert.Equal(GameManager.musicVolume, MusicVolume());
		// Fast, then slow.
		Tap("SettingManager/setting_Obj/btn_Speed");
		Assert.Equal(1.5f, GameSystem.Sys().gameSpeed);
		Tap("SettingManager/setting_Obj/btn_ZH_TW");
		Assert.Equal("ZH_TW", GameSystem.Sys().language);
		Assert.True(game.btnFoldZHTWObj.activeSelf);
		Assert.False(game.btnFoldENUSObj.activeSelf);

		// Paused: the table's buttons do nothing.
		Click("btnFold");
		Assert.True(MyTurn(game));

		TapAndWait("SettingManager/setting_Obj/btn_Exit");
		Assert.False(GameManager.setting_Manager.setting_Obj.activeInHierarchy);
		Click("btnFold");
		RunUntil(() => me.getLastDecision() == Player.DecisionType.Fold);
		Assert.Equal(1, (int)GameManager.gameSave.Achievement_Folded);
		NoErrors();
	}

	[Fact]
	public void LeavingFromTheTableSettingsAsksFirstThenReturnsToTheLobby()
	{
		GamePlay game = OpenSettingsAtMyTurn();

		Tap("SettingManager/setting_Obj/btn_Home");
		Assert.Equal(10, GameManager.popUp_Manager.popUpMessage_Type);
		Tap(PopUp + "btn_pop_Yes");

		RunUntil(() => GameManager.currentScene == CurrentScene.Menu && GameManager.sceneState == State.Idle);
		Assert.False(GameManager.setting_Manager.setting_Obj.activeInHierarchy);
		Assert.Null(GameManager.gambleBehavior);
		Assert.Null(UnityEngine.Object.FindObjectOfType<GamePlay>());
		Assert.True(GameManager.menu_Manager.menu_Obj.activeInHierarchy);
		NoErrors();
	}

	[Fact]
	public void AResultIsSharedWithAScreenshotAndTheBonusAlertPaysNothingWithoutTheService()
	{
		GamePlay game = SitAtTable();
		JalreTo.InGameAlertMessage = new[] { "Diamonds for a video", "Watch" };
		try
		{
			BuyIn(game);
			PlayHand(game, true);
		}
		finally
		{
			JalreTo.InGameAlertMessage = null;
		}
		GameSave save = GameManager.gameSave;
		Assert.True(game.bonusWindowObj.activeSelf);
		Assert.Equal("Diamonds for a video", game.bonusMessageText.text);

		// The share button flashes the screen, takes the screenshot, counts the share and brings
		// the share window back.
		Click("btnShareCamera");
		RunUntil(() => (int)save.Achievement_Share == 1);
		RunUntil(() => Shown(game.shareWindowObj) && game.shareWindowObj.transform.localScale == Vector3.one);
		EngineHost.RunFrame();
		Assert.Equal(1, (int)save.Daily_Share);

		// Accepting the alert asks the service, which gives nothing: after its second of waiting,
		// the share window takes input again and no diamonds came.
		Click("btnBonusAccept");
		Click("btnShare01");
		Assert.Equal(Vector3.one, game.shareWindowObj.transform.localScale);
		EngineHost.RunFrames(30);
		Assert.Equal(0, (int)save.Diamond);
		Assert.True(game.bonusWindowObj.activeSelf);
		Click("btnShare01");
		RunUntil(() => game.shareWindowMessageText.text == GameSystem.GetText("TEXT_INFO_YOU_WIN"));
		NoErrors();
	}

	[Fact]
	public void AWinRateOverTheThresholdDealsTheStrongHandToASeatedOpponent()
	{
		GamePlay game = SitAtTable();
		// Every hand won: at level 1 that is over the threshold, so the deck is made for an opponent.
		GameManager.gameSave.Achievement_Played = 10;
		GameManager.gameSave.Achievement_Win = 10;
		// The player in seat 0 and a single opponent in seat 3; seats 1, 2 and 4 are empty.
		Core core = Core.CreateCustomize(game, game, null);
		foreach (int seat in new[] { 0, 3 })
		{
			Player player = Player.Create(null);
			player.gameMoney = 10000;
			core.addPlayer(player, seat);
		}
		core.update();

		// The strong hand (a pair or better) is seeded into seat 3's block of five every time;
		// a plain deal would give it only about half the time.
		for (int deck = 0; deck < 20; deck++)
		{
			Card[] cards = game.CreateCustomCards(core, deck + 1);
			Card.CardSet set = Card.CheckSet(cards.Skip(3 * 5).Take(5).ToArray(), true);
			Assert.True(set.type >= Card.SET_PAIR, "deck " + deck + ": " + set.debugInfo);
		}
	}
}

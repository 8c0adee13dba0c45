using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

/// <summary>
/// The hub of the lobby: loads the save and the text table, holds the references to every screen,
/// drives the scene state machine each frame and bridges the table scene (GamePlay) to the save.
/// One instance (game_Manager); almost everything else is static.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// What the table scene answers to the lobby. GamePlay implements it.
	/// </summary>
	public interface IGambleBehavior
	{
		void CPUInfo(CPUProfile[] cpuInfo);
		void PopUpButtonPressed(int index);
		void RequestReturnToLobby();
		void RequestReturnToGameplay();
		void SetLanguage(string language);
		void SetMusicVolume(float volume);
		void SetSFXVolume(float volume);
		void SetSpeed(int speed);
	}

	#region Variables

	public GameObject effectCamera;
	public GameObject mainCamera;
	public GameObject background_Obj;
	public GameObject loading_Obj;
	/// <summary>
	/// The profile screen; it holds profileSprite, the player's picture in the saved avatar frame.
	/// </summary>
	public GameObject personal_Obj;
	public SpriteRenderer profileSprite;
	/// <summary>
	/// 0 is the button click, 2 the coin upgrade.
	/// </summary>
	public AudioClip[] effectClips;
	public AudioSource[] music_AudioPlayers;
	public AudioSource[] effect_AudioPlayers;

	/// <summary>
	/// Receives SendMessage(popUpMessageCallBack, 1 or 0) when a pop-up of another scene is answered.
	/// </summary>
	[NonSerialized] public GameObject popUpMessageListner;
	[NonSerialized] public string popUpMessageCallBack;

	public static GameManager game_Manager;
	public static GameObject gameManager_Obj;
	public static GameSave gameSave;
	public static string language_Type = "EN_US";

	public static CurrentScene currentScene;
	public static CurrentScene destinationScene;
	public static State sceneState;
	public static Page currentPage;
	public static Page currentPurchasePage;
	public static Page currentDailyPage;
	public static Page currentUpgradePage;

	public static float scale = 1f;
	public static Texture2D originalTexture;
	public static Texture2D selfTexture;

	public static IGambleBehavior gambleBehavior;
	public static CPUProfile[] cpuProfile;
	public static int cpuCounters;
	public static int cpuTotal;
	public static bool isQuering;

	public static List<Hashtable> historyData;
	public static float musicVolume;
	public static float effectVolume;
	public static int universalRewards;
	public static bool inMissionWall;
	public static bool wentToMissionWall;
	public static bool isVIP;
	public static bool isSettingActive;
	public static bool firstBootUp;
	public static int currentLevel;
	public static LevelInfo[] levelInfo;
	public static int rewardCounts;
	public static int signInDay;

	/// <summary>
	/// Mirrors of the save's timed items; DateTime.MinValue when the item is not running.
	/// </summary>
	public static DateTime expDoubleTime;
	public static DateTime removeCommision;
	public static DateTime removeAds;

	public static PopUpMessage popUp_Manager;
	public static FriendManager friend_Manager;
	public static LeaderboardsManager leaderboards_Manager;
	public static PurchaseManager purchase_Manager;
	public static MenuManager menu_Manager;
	public static TitlesManager titles_Manager;
	public static DailyManager daily_Manager;
	public static QuestAchievementManager questAchievement_Manager;
	public static SettingManager setting_Manager;
	public static RenameManager rename_Manager;
	public static HistoryManager history_Manager;
	public static ChestManager chest_Manager;
	public static LevelManager level_Manager;
	public static SignInManager signIn_Manager;
	public static VersionControl version_Control;

	private static TouchManager touch_Manager;
	private static WIP wip_Manager;
	private static Hashtable table;
	private static bool transitionStarted;
	// The scene whose screen was opened last.
	private static CurrentScene shownScene;

	private const string SAVE_KEY = "GameSave";
	private const float COMMISSION = 0.05f;
	private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	private static readonly string[] cpuNames = new string[] {
		"Alex", "Bella", "Chris", "Daisy", "Eddie", "Fiona", "George", "Hannah", "Ivan", "Jenny",
		"Kevin", "Lily", "Max", "Nina", "Oscar", "Penny", "Quinn", "Rosa", "Sam", "Tina" };

	#endregion

	#region Unity Functions

	/// <summary>
	/// Runs right after JalreToInit.Awake, which has set language_Type and firstBootUp already.
	/// </summary>
	void Awake()
	{
		game_Manager = this;
		gameManager_Obj = gameObject;
		DontDestroyOnLoad(gameObject);

		currentScene = CurrentScene.Init;
		destinationScene = CurrentScene.Init;
		sceneState = State.Initialization;
		transitionStarted = false;
		shownScene = CurrentScene.Init;
		currentPage = Page.MainQuest;
		currentPurchasePage = Page.MainPurchase;
		currentDailyPage = Page.MainDaily;
		currentUpgradePage = Page.MainUpgrade;
		gambleBehavior = null;
		cpuProfile = new CPUProfile[0];
		cpuCounters = 0;
		cpuTotal = 0;
		isQuering = false;
		universalRewards = 0;
		inMissionWall = false;
		wentToMissionWall = false;
		isSettingActive = false;
		rewardCounts = 0;

		// The text sheets and the level table: sheet -> row -> column -> string.
		table = (Hashtable)JSON.JsonDecode(((TextAsset)Resources.Load("Table")).text);
		Hashtable levels = (Hashtable)table["Level"];
		levelInfo = new LevelInfo[levels.Count];
		for (int i = 0; i < levelInfo.Length; i++)
		{
			Hashtable row = (Hashtable)levels["Level_" + (i + 1)];
			levelInfo[i] = new LevelInfo(i + 1, double.Parse((string)row["Price"]), double.Parse((string)row["Condition"]));
		}

		if (ObscuredPrefs.HasKey(SAVE_KEY))
		{
			gameSave = JsonMapper.ToObject<GameSave>(ObscuredPrefs.GetString(SAVE_KEY, string.Empty));
		}
		else
		{
			gameSave = new GameSave();
		}
		LoadHistory();

		musicVolume = ObscuredPrefs.GetFloat("MusicVolume", 1f);
		effectVolume = ObscuredPrefs.GetFloat("EffectVolume", 1f);

		// Layouts are made for 16:9; narrower screens shrink them.
		scale = Mathf.Min(1f, ((float)Screen.width / Screen.height) / (16f / 9f));
		originalTexture = new Texture2D(129, 129, TextureFormat.ARGB32, false);
		selfTexture = originalTexture;

		currentLevel = CurrentLevel();
		DailyCheck();
		TimedItemsCheck();
	}

	/// <summary>
	/// Every screen object of the scene exists by now.
	/// </summary>
	void Start()
	{
		popUp_Manager = FindObjectOfType<PopUpMessage>();
		friend_Manager = FindObjectOfType<FriendManager>();
		leaderboards_Manager = FindObjectOfType<LeaderboardsManager>();
		purchase_Manager = FindObjectOfType<PurchaseManager>();
		menu_Manager = FindObjectOfType<MenuManager>();
		titles_Manager = FindObjectOfType<TitlesManager>();
		daily_Manager = FindObjectOfType<DailyManager>();
		questAchievement_Manager = FindObjectOfType<QuestAchievementManager>();
		setting_Manager = FindObjectOfType<SettingManager>();
		rename_Manager = FindObjectOfType<RenameManager>();
		history_Manager = FindObjectOfType<HistoryManager>();
		chest_Manager = FindObjectOfType<ChestManager>();
		level_Manager = FindObjectOfType<LevelManager>();
		signIn_Manager = FindObjectOfType<SignInManager>();
		version_Control = FindObjectOfType<VersionControl>();
		touch_Manager = FindObjectOfType<TouchManager>();
		wip_Manager = FindObjectOfType<WIP>();

		for (int i = 0; i < music_AudioPlayers.Length; ++i)
		{
			music_AudioPlayers[i].volume = musicVolume;
		}
		for (int i = 0; i < effect_AudioPlayers.Length; ++i)
		{
			effect_AudioPlayers[i].volume = effectVolume;
		}
	}

	void Update()
	{
		DailyCheck();
		TimedItemsCheck();

		// The table registers itself only by being found once its scene is loaded.
		if (currentScene == CurrentScene.Gameplay && gambleBehavior == null)
		{
			gambleBehavior = FindObjectOfType<GamePlay>();
		}
		// The settings screen over the table has been closed: the lobby's cameras go off again.
		if (currentScene == CurrentScene.Gameplay && isSettingActive && !setting_Manager.setting_Obj.activeSelf)
		{
			isSettingActive = false;
			effectCamera.SetActive(false);
			mainCamera.SetActive(false);
			background_Obj.SetActive(true);
		}

		if (currentScene == CurrentScene.Init)
		{
			// The save conversion starts while none of its pop-ups waits for an answer; each answer
			// leads on to its next step (TouchManager), until it lets the menu in.
			if (sceneState != State.EnteringMenu && !PopUpShows())
			{
				version_Control.VersionUpdate();
			}
			if (sceneState == State.EnteringMenu)
			{
				firstBootUp = false;
				ObscuredPrefs.SetBool("FirstBootUp", false);
				// The profile's picture is the player's own, in the saved frame (the frame shop has
				// started by now).
				profileSprite.sprite = Sprite.Create(selfTexture, new Rect(0, 0, selfTexture.width, selfTexture.height), new Vector2(0.5f, 0.5f), 100);
				purchase_Manager.ChangeAvatarFrame(profileSprite, gameSave.CurrentAvatarFrame);
				currentScene = CurrentScene.Menu;
				Initialization(currentScene);
				sceneState = State.WaitingForAnimation;
			}
		}
		else
		{
			switch (sceneState)
			{
			case State.Initialization:
				// A direct entry: currentScene was set without a transition. The screen that shows
				// still leaves first, as in a transition.
				if (shownScene != currentScene)
				{
					SceneTransition(shownScene, currentScene);
					break;
				}
				Initialization(currentScene);
				sceneState = State.WaitingForAnimation;
				break;

			case State.Transition:
				if (!transitionStarted)
				{
					Transition(currentScene);
					transitionStarted = true;
				}
				else if (!IsPlaying(currentScene))
				{
					Close(currentScene);
					currentScene = destinationScene;
					transitionStarted = false;
					// The page selectors are read now: callers set them after SceneTransition.
					Initialization(currentScene);
					sceneState = State.WaitingForAnimation;
				}
				break;

			case State.WaitingForAnimation:
				if (!IsPlaying(currentScene))
				{
					sceneState = State.Idle;
				}
				break;

			case State.WaitingForCallBack:
				if (!PopUpShows())
				{
					sceneState = State.WaitingForAnimation;
				}
				break;

			case State.WaitingForUpgrade:
				if (!titles_Manager.upgrade_Anim.isPlaying)
				{
					sceneState = State.Idle;
				}
				break;
			}
		}

		if (PopUpShows())
		{
			touch_Manager.PopUpDetection();
		}
		else if (sceneState == State.Idle)
		{
			touch_Manager.TouchDetection();
		}

		UpdateInformation(currentScene);
	}

	#endregion

	#region Scenes

	/// <summary>
	/// Leaves from for to: the state machine plays from's Transition, then closes it and opens to
	/// with the page selector read at that moment. from is always the current scene.
	/// </summary>
	public static void SceneTransition(CurrentScene from, CurrentScene to)
	{
		currentScene = from;
		destinationScene = to;
		transitionStarted = false;
		sceneState = State.Transition;
	}

	static bool PopUpShows()
	{
		return popUp_Manager.popUpMessage_Obj.activeSelf;
	}

	static void Initialization(CurrentScene scene)
	{
		shownScene = scene;
		switch (scene)
		{
		// The menu's reward badge shows the quest screen's total, brought up to date on every entry.
		case CurrentScene.Menu: questAchievement_Manager.Reset(); menu_Manager.Initialization(); break;
		case CurrentScene.Purchase: purchase_Manager.Initialization(currentPurchasePage); break;
		case CurrentScene.WIP: wip_Manager.Initialization(); break;
		case CurrentScene.Daily: daily_Manager.Initialization(); break;
		case CurrentScene.Chest: chest_Manager.Initialization(); break;
		case CurrentScene.Gameplay: EnterGameplay(); break;
		case CurrentScene.Titles: titles_Manager.Initialization(currentUpgradePage); break;
		case CurrentScene.Quest: questAchievement_Manager.Initialization(currentPage); break;
		case CurrentScene.SignIn: signIn_Manager.Initialization(); break;
		case CurrentScene.Setting: setting_Manager.Initialization(); break;
		case CurrentScene.Leaderboard: leaderboards_Manager.Initialization(); break;
		case CurrentScene.History: history_Manager.Initialization(); break;
		case CurrentScene.Friend: friend_Manager.Initialization(); break;
		case CurrentScene.Level: level_Manager.Initialization(); break;
		case CurrentScene.Rename: rename_Manager.Initialization(); break;
		case CurrentScene.Personal: game_Manager.personal_Obj.SetActive(true); break;
		}
	}

	static bool IsPlaying(CurrentScene scene)
	{
		switch (scene)
		{
		case CurrentScene.Menu: return menu_Manager.IsPlaying();
		case CurrentScene.Purchase: return purchase_Manager.IsPlaying();
		case CurrentScene.WIP: return wip_Manager.IsPlaying();
		case CurrentScene.Daily: return daily_Manager.IsPlaying();
		case CurrentScene.Chest: return chest_Manager.IsPlaying();
		case CurrentScene.Titles: return titles_Manager.IsPlaying();
		case CurrentScene.Quest: return questAchievement_Manager.IsPlaying();
		case CurrentScene.SignIn: return signIn_Manager.IsPlaying();
		case CurrentScene.Setting: return setting_Manager.IsPlaying();
		case CurrentScene.Leaderboard: return leaderboards_Manager.IsPlaying();
		case CurrentScene.History: return history_Manager.IsPlaying();
		case CurrentScene.Friend: return friend_Manager.IsPlaying();
		case CurrentScene.Level: return level_Manager.IsPlaying();
		case CurrentScene.Rename: return rename_Manager.IsPlaying();
		}
		return false;
	}

	static void Transition(CurrentScene scene)
	{
		switch (scene)
		{
		case CurrentScene.Menu: menu_Manager.Transition(); break;
		case CurrentScene.Purchase: purchase_Manager.Transition(); break;
		case CurrentScene.WIP: wip_Manager.Transition(); break;
		case CurrentScene.Daily: daily_Manager.Transition(); break;
		case CurrentScene.Chest: chest_Manager.Transition(); break;
		case CurrentScene.Titles: titles_Manager.Transition(); break;
		case CurrentScene.Quest: questAchievement_Manager.Transition(); break;
		case CurrentScene.SignIn: signIn_Manager.Transition(); break;
		case CurrentScene.Setting: setting_Manager.Transition(); break;
		case CurrentScene.Leaderboard: leaderboards_Manager.Transition(); break;
		case CurrentScene.History: history_Manager.Transition(); break;
		case CurrentScene.Friend: friend_Manager.Transition(); break;
		case CurrentScene.Level: level_Manager.Transition(); break;
		case CurrentScene.Rename: rename_Manager.Transition(); break;
		}
	}

	static void Close(CurrentScene scene)
	{
		switch (scene)
		{
		case CurrentScene.Menu: menu_Manager.Close(); break;
		case CurrentScene.Purchase: purchase_Manager.Close(); break;
		case CurrentScene.Daily: daily_Manager.Close(); break;
		case CurrentScene.Chest: chest_Manager.Close(); break;
		case CurrentScene.Gameplay: LeaveGameplay(); break;
		case CurrentScene.Titles: titles_Manager.Close(); break;
		case CurrentScene.Quest: questAchievement_Manager.Close(); break;
		case CurrentScene.SignIn: signIn_Manager.Close(); break;
		case CurrentScene.Setting: setting_Manager.Close(); break;
		case CurrentScene.Leaderboard: leaderboards_Manager.Close(); break;
		case CurrentScene.History: history_Manager.Close(); break;
		case CurrentScene.Friend: friend_Manager.Close(); break;
		case CurrentScene.Level: level_Manager.Close(); break;
		case CurrentScene.Rename: rename_Manager.Close(); break;
		case CurrentScene.Personal: game_Manager.personal_Obj.SetActive(false); break;
		}
	}

	static void UpdateInformation(CurrentScene scene)
	{
		switch (scene)
		{
		case CurrentScene.Purchase: purchase_Manager.UpdateInformation(); break;
		case CurrentScene.Daily: daily_Manager.UpdateInformation(); break;
		case CurrentScene.Titles: titles_Manager.UpdateInformation(); break;
		case CurrentScene.Quest: questAchievement_Manager.UpdateInformation(); break;
		case CurrentScene.Leaderboard: leaderboards_Manager.UpdateInformation(); break;
		case CurrentScene.History: history_Manager.UpdateInformation(); break;
		case CurrentScene.Friend: friend_Manager.UpdateInformation(); break;
		case CurrentScene.Rename: rename_Manager.UpdateInformation(); break;
		}
	}

	/// <summary>
	/// The table is a scene of its own, loaded over the lobby; the lobby's cameras and screens are
	/// hidden meanwhile.
	/// </summary>
	static void EnterGameplay()
	{
		SceneManager.LoadScene("Gameplay", LoadSceneMode.Additive);
		game_Manager.mainCamera.SetActive(false);
		game_Manager.effectCamera.SetActive(false);
		game_Manager.background_Obj.SetActive(true);
		menu_Manager.gameObject.SetActive(false);
	}

	static void LeaveGameplay()
	{
		gambleBehavior = null;
		isSettingActive = false;
		SceneManager.UnloadSceneAsync("Gameplay");
		game_Manager.mainCamera.SetActive(true);
		game_Manager.effectCamera.SetActive(true);
		game_Manager.background_Obj.SetActive(false);
		menu_Manager.gameObject.SetActive(true);
	}

	#endregion

	#region Save

	public static void SaveGame()
	{
		ObscuredPrefs.SetString(SAVE_KEY, JsonMapper.ToJson(gameSave));
	}

	/// <summary>
	/// A new day clears the daily counters and the levels claimed on them.
	/// </summary>
	static void DailyCheck()
	{
		if (gameSave.dailyTime != 0 && ReturnTimestamp(gameSave.dailyTime).Date == DateTime.Now.Date)
		{
			return;
		}
		gameSave.Daily_Played = 0;
		gameSave.Daily_Win = 0;
		gameSave.Daily_Lost = 0;
		gameSave.Daily_Add = 0;
		gameSave.Daily_Coin = 0;
		gameSave.Daily_Diamond = 0;
		gameSave.Daily_SuccessfulInvite = 0;
		gameSave.Daily_RequestInvite = 0;
		gameSave.Daily_Share = 0;
		gameSave.Daily_Played_Level = 0;
		gameSave.Daily_Win_Level = 0;
		gameSave.Daily_Lost_Level = 0;
		gameSave.Daily_Add_Level = 0;
		gameSave.Daily_Coin_Level = 0;
		gameSave.Daily_Diamond_Level = 0;
		gameSave.Daily_SuccessfulInvite_Level = 0;
		gameSave.Daily_RequestInvite_Level = 0;
		gameSave.Daily_Share_Level = 0;
		gameSave.dailyTime = GetTimestamp(DateTime.Now);
		SaveGame();
	}

	/// <summary>
	/// Timed items (0 = none) that have run out go back to 0; isVIP holds while the subscription runs.
	/// </summary>
	static void TimedItemsCheck()
	{
		bool expired = false;
		if (gameSave.expDoubleTime != 0 && !IsRunning(gameSave.expDoubleTime)) { gameSave.expDoubleTime = 0; expired = true; }
		if (gameSave.removeCommision != 0 && !IsRunning(gameSave.removeCommision)) { gameSave.removeCommision = 0; expired = true; }
		if (gameSave.removeAds != 0 && !IsRunning(gameSave.removeAds)) { gameSave.removeAds = 0; expired = true; }
		if (gameSave.vipExpirationDate != 0 && !IsRunning(gameSave.vipExpirationDate)) { gameSave.vipExpirationDate = 0; expired = true; }

		expDoubleTime = gameSave.expDoubleTime == 0 ? DateTime.MinValue : ReturnTimestamp(gameSave.expDoubleTime);
		removeCommision = gameSave.removeCommision == 0 ? DateTime.MinValue : ReturnTimestamp(gameSave.removeCommision);
		removeAds = gameSave.removeAds == 0 ? DateTime.MinValue : ReturnTimestamp(gameSave.removeAds);
		isVIP = gameSave.vipExpirationDate != 0;

		if (expired)
		{
			SaveGame();
		}
	}

	static bool IsRunning(long timestamp)
	{
		return timestamp != 0 && ReturnTimestamp(timestamp) > DateTime.Now;
	}

	/// <summary>
	/// Unix seconds; ReturnTimestamp is its inverse (in local time).
	/// </summary>
	public static long GetTimestamp(DateTime date)
	{
		return (long)(date.ToUniversalTime() - epoch).TotalSeconds;
	}

	public static DateTime ReturnTimestamp(long timestamp)
	{
		return epoch.AddSeconds(timestamp).ToLocalTime();
	}

	/// <summary>
	/// The day as the once-a-day screens keep it in ObscuredPrefs; IsToday tells whether the day
	/// kept under key is today.
	/// </summary>
	public static string Today()
	{
		return DateTime.Now.ToString("yyyyMMdd");
	}

	public static bool IsToday(string key)
	{
		return ObscuredPrefs.GetString(key, string.Empty) == Today();
	}

	#endregion

	#region Money and progress

	public static string CurrencyType(double value)
	{
		return value.ToString("N0");
	}

	public static double LoadDouble(object value, double defaultValue)
	{
		double result;
		if (value != null && double.TryParse(value.ToString(), out result))
		{
			return result;
		}
		return defaultValue;
	}

	/// <summary>
	/// report counts the coins toward the coin quests, as ReportProgress(Achievement.Coins) does.
	/// </summary>
	public static void CoinUpdate(double value, bool report)
	{
		gameSave.Currency += value;
		if (report)
		{
			ReportProgress(Achievement.Coins, value);
		}
	}

	/// <summary>
	/// report counts the diamonds toward the diamond quests (earned, not bought or refunded).
	/// </summary>
	public static void DiamondUpdate(int value, bool report)
	{
		gameSave.Diamond += value;
		if (report)
		{
			gameSave.Daily_Diamond += value;
			gameSave.Achievement_Diamond += value;
		}
	}

	public static double GetCurrency()
	{
		return gameSave.Currency;
	}

	public static void SetCurrency(double value)
	{
		gameSave.Currency = value;
	}

	public static int GetDiamond()
	{
		return gameSave.Diamond;
	}

	public static void ReportProgress(Achievement achievement)
	{
		ReportProgress(achievement, 1);
	}

	/// <summary>
	/// Raises the daily and lifetime counters that QuestAchievementManager shows. A played hand
	/// also gives title experience, twice as much while expDoubleTime runs.
	/// </summary>
	public static void ReportProgress(Achievement achievement, double value)
	{
		switch (achievement)
		{
		case Achievement.Played:
			gameSave.Daily_Played++;
			gameSave.Achievement_Played++;
			gameSave.CurrentTitleLevelExp += IsRunning(gameSave.expDoubleTime) ? 2 : 1;
			// Level n needs 2n experience to reach level n + 1.
			while (gameSave.CurrentTitleLevelExp >= gameSave.CurrentTitleLevel * 2)
			{
				gameSave.CurrentTitleLevelExp -= gameSave.CurrentTitleLevel * 2;
				gameSave.CurrentTitleLevel++;
			}
			break;
		case Achievement.Wins:
			gameSave.Daily_Win++;
			gameSave.Achievement_Win++;
			break;
		case Achievement.Loses:
			gameSave.Daily_Lost++;
			gameSave.Achievement_Lost++;
			break;
		case Achievement.Coins:
			gameSave.Daily_Coin += value;
			gameSave.Achievement_Coin += value;
			break;
		case Achievement.Shares:
			gameSave.Daily_Share++;
			gameSave.Achievement_Share++;
			break;
		case Achievement.Raised:
			gameSave.Daily_Add++;
			gameSave.Achievement_Add++;
			break;
		case Achievement.ShowHand: gameSave.Achievement_ShowHand++; break;
		case Achievement.Folded: gameSave.Achievement_Folded++; break;
		case Achievement.KnockOuts: gameSave.Achievement_KnockOuts++; break;
		case Achievement.Pair: gameSave.Achievement_Pair++; break;
		case Achievement.TwoPair: gameSave.Achievement_TwoPair++; break;
		case Achievement.ThreeOfAKind: gameSave.Achievement_ThreeOfAKind++; break;
		case Achievement.Straight: gameSave.Achievement_Straight++; break;
		case Achievement.Flush: gameSave.Achievement_Flush++; break;
		case Achievement.FullHouse: gameSave.Achievement_FullHouse++; break;
		case Achievement.FourOfAKind: gameSave.Achievement_FourOfAKind++; break;
		case Achievement.StraightFlush: gameSave.Achievement_StraightFlush++; break;
		case Achievement.RoyalStraightFlush: gameSave.Achievement_RoyalStraightFlush++; break;
		}
	}

	/// <summary>
	/// Writes one hand into the 50-entry ring of the save (the oldest is overwritten) and rebuilds
	/// historyData.
	/// </summary>
	public static void ReportHistory(bool didWin, double result)
	{
		Hashtable entry = new Hashtable();
		entry["Date"] = GetTimestamp(DateTime.Now);
		entry["DidWin"] = didWin;
		entry["Result"] = result;
		gameSave.gameHistory[gameSave.historyIndex] = JsonMapper.ToJson(entry);
		gameSave.historyIndex = (gameSave.historyIndex + 1) % gameSave.gameHistory.Length;
		if (gameSave.historyCounts < gameSave.gameHistory.Length)
		{
			gameSave.historyCounts++;
		}
		LoadHistory();
	}

	static void LoadHistory()
	{
		historyData = new List<Hashtable>();
		for (int i = 0; i < gameSave.gameHistory.Length; i++)
		{
			if (!string.IsNullOrEmpty(gameSave.gameHistory[i]))
			{
				historyData.Add((Hashtable)JSON.JsonDecode(gameSave.gameHistory[i]));
			}
		}
	}

	#endregion

	#region Levels and the table

	public static LevelInfo[] GetLevelInfo()
	{
		return levelInfo;
	}

	/// <summary>
	/// The highest level whose buy-in the player's coins cover (1 at least).
	/// </summary>
	public static int CurrentLevel()
	{
		int level = 1;
		for (int i = 0; i < levelInfo.Length; i++)
		{
			if (gameSave.Currency >= levelInfo[i].condition)
			{
				level = levelInfo[i].levelID;
			}
		}
		return level;
	}

	public static int GetCurrentLevel()
	{
		return currentLevel;
	}

	/// <summary>
	/// Hands won out of hands played, in per cent.
	/// </summary>
	public static float GetWinRate()
	{
		if (gameSave.Achievement_Played == 0)
		{
			return 0;
		}
		return gameSave.Achievement_Win * 100f / gameSave.Achievement_Played;
	}

	public static float GetCommission()
	{
		if (IsRunning(gameSave.removeCommision))
		{
			return 0;
		}
		return COMMISSION;
	}

	/// <summary>
	/// The ad after each hand, from the SDK; none while removeAds runs.
	/// </summary>
	public static void ShowAd()
	{
		if (removeAds <= DateTime.Now)
		{
			JalreTo.ShowAd();
		}
	}

	/// <summary>
	/// Builds count CPU players and loads their avatars; behavior.CPUInfo gets them once every
	/// avatar has loaded (StaticCoroutine counts them in).
	/// </summary>
	public static void GetCPUInfo(IGambleBehavior behavior, int count)
	{
		gambleBehavior = behavior;
		cpuProfile = new CPUProfile[count];
		cpuCounters = 0;
		cpuTotal = count;
		isQuering = true;

		List<string> names = new List<string>(cpuNames);
		SpriteRenderer[] sprites = new SpriteRenderer[count];
		for (int i = 0; i < count; i++)
		{
			CPUProfile profile = new CPUProfile();
			int index = UnityEngine.Random.Range(0, names.Count);
			// Names must differ within a batch: the avatar loads are matched by name.
			profile.name = names[index];
			names.RemoveAt(index);
			profile.level = UnityEngine.Random.Range(1, 60);
			profile.profile = new GameObject(profile.name);
			GameObject picture = new GameObject("Profile");
			picture.transform.SetParent(profile.profile.transform);
			sprites[i] = picture.AddComponent<SpriteRenderer>();
			cpuProfile[i] = profile;
		}

		for (int i = 0; i < count; i++)
		{
			// No server gives CPU pictures: the load fails and the default avatar is used.
			StaticCoroutine.DoCoroutine(string.Empty, sprites[i], cpuProfile[i].name);
		}
	}

	public static CPUProfile GetPlayerProfile()
	{
		CPUProfile profile = new CPUProfile();
		profile.name = gameSave.PlayerName;
		profile.profileSprite = selfTexture;
		profile.level = gameSave.CurrentTitleLevel;
		return profile;
	}

	public static string GetUserName()
	{
		return gameSave.PlayerName;
	}

	public static string GetLanguage()
	{
		return language_Type;
	}

	public static int GetGameSpeed()
	{
		return gameSave.GameSpeed;
	}

	public static float GetMusicVolume()
	{
		return musicVolume;
	}

	public static float GetSFXVolume()
	{
		return effectVolume;
	}

	/// <summary>
	/// Opens the settings screen over the table; TouchManager closes it and calls
	/// RequestReturnToGameplay.
	/// </summary>
	public static void InitSetting(IGambleBehavior behavior)
	{
		gambleBehavior = behavior;
		isSettingActive = true;
		game_Manager.effectCamera.SetActive(true);
		game_Manager.mainCamera.SetActive(true);
		game_Manager.background_Obj.SetActive(false);
		setting_Manager.Initialization();
	}

	/// <summary>
	/// Leaves the table for the menu through the state machine.
	/// </summary>
	public static void ReturnToLobby()
	{
		SceneTransition(currentScene, CurrentScene.Menu);
	}

	#endregion

	#region Texts

	/// <summary>
	/// sheet -> row -> column of Table.json; null when the row or column is missing.
	/// </summary>
	public static string TextString(string sheet, string key, string column)
	{
		Hashtable row = ((Hashtable)table[sheet])[key] as Hashtable;
		if (row == null)
		{
			return null;
		}
		return row[column] as string;
	}

	public static int TextStringParentCount(string sheet)
	{
		return ((Hashtable)table[sheet]).Count;
	}

	/// <summary>
	/// The table writes line breaks as a literal backslash-n.
	/// </summary>
	public static string TextBreak(string text)
	{
		return text.Replace("\\n", "\n");
	}

	#endregion

	#region Display

	/// <summary>
	/// Fits a layout to the screen: content is scaled, edge items (flag false) only moved.
	/// </summary>
	public static void SceneResolution(Transform t, bool flag)
	{
		if (flag)
		{
			t.localScale = new Vector3(t.localScale.x * scale, t.localScale.y * scale, t.localScale.z);
		}
		else
		{
			t.localPosition = new Vector3(t.localPosition.x * scale, t.localPosition.y, t.localPosition.z);
		}
	}

	public static void ResolutionCheck(Transform[] ts)
	{
		for (int i = 0; i < ts.Length; i++)
		{
			SceneResolution(ts[i], ts[i].name != "Icon");
		}
	}

	public static void ChangeAvatarFrame(SpriteRenderer sprite, string frameId)
	{
		purchase_Manager.ChangeAvatarFrame(sprite, frameId);
	}

	public void LoadingAnimation(bool show)
	{
		loading_Obj.SetActive(show);
	}

	/// <summary>
	/// Each sprite shows the image of its own name in the current language.
	/// </summary>
	public static void SetLanguageSprites(tk2dSprite[] sprites)
	{
		for (int i = 0; i < sprites.Length; i++)
		{
			string name = sprites[i].transform.name;
			sprites[i].SetSprite(name + language_Type);
		}
	}

	/// <summary>
	/// The reward pop-up: the Message text of key with the amount, and a Submit button.
	/// </summary>
	public static void ShowReward(double rewards, string key, int type)
	{
		popUp_Manager.rewards = rewards;
		popUp_Manager.Initialization(TextString("Message", key, language_Type), new string[] { "Submit" }, type);
	}

	#endregion

	#region SDK callbacks

	/// <summary>
	/// Back from the offer wall. Rewards from it would come from the SDK; there are none here.
	/// </summary>
	void OnMissionWallBack()
	{
		inMissionWall = false;
		wentToMissionWall = false;
		menu_Manager.UpdateCurrency(true, true);
	}

	/// <summary>
	/// The billing answer: "productId|1" when paid, "productId|0" when not. Only a paid pack is
	/// credited, with the bonus the shop shows (buyTime 99: double, 0: a fifth more).
	/// </summary>
	void onPurchaseItem(string result)
	{
		string[] answer = result.Split('|');
		string[] packs = new string[] { "pile", "pouch", "bag", "box", "crate" };
		int[] amounts = new int[] { 200, 650, 3125, 8140, 20375 };
		int pack = Array.IndexOf(packs, answer[0].Substring(answer[0].LastIndexOf('.') + 1));
		if (answer.Length < 2 || answer[1] != "1" || pack < 0)
		{
			popUp_Manager.Initialization(TextString("Message", "TEXT_NOTICE_PURCHASEFAILED", language_Type), new string[] { "Submit" }, 0);
			return;
		}

		int amount = amounts[pack];
		if (gameSave.buyTime == 99)
		{
			amount *= 2;
		}
		else if (gameSave.buyTime == 0)
		{
			amount += amount / 5;
		}
		// The first purchase ends the double offer, the second the fifth-more offer.
		gameSave.buyTime = gameSave.buyTime == 99 ? 0 : 1;
		gameSave.lastPurchase = pack;
		DiamondUpdate(amount, false);
		SaveGame();

		menu_Manager.UpdateCurrency(false, true);
		purchase_Manager.RewardUpdate();
		ShowReward(amount, "TEXT_NOTICE_REWARD_DIAMOND", 0);
	}

	/// <summary>
	/// The VIP subscription: a paid answer adds 30 days.
	/// </summary>
	void onSubscribeItem(string result)
	{
		string[] answer = result.Split('|');
		if (answer.Length < 2 || answer[1] != "1")
		{
			popUp_Manager.Initialization(TextString("Message", "TEXT_NOTICE_PURCHASEFAILED", language_Type), new string[] { "Submit" }, 0);
			return;
		}

		DateTime from = isVIP ? ReturnTimestamp(gameSave.vipExpirationDate) : DateTime.Now;
		gameSave.vipExpirationDate = GetTimestamp(from.AddDays(30));
		TimedItemsCheck();
		SaveGame();
		purchase_Manager.VIPCheck();
	}

	/// <summary>
	/// After a purchase message: the timed items and VIP state and the currency header are brought
	/// up to date.
	/// </summary>
	public void PurchaseCheck()
	{
		TimedItemsCheck();
		menu_Manager.UpdateCurrency(true, true);
	}

	#endregion
}

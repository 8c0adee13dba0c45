/// <summary>
/// The screens of the lobby and the table; GameManager.currentScene holds the one shown.
/// </summary>
public enum CurrentScene
{
	Init,
	Menu,
	Purchase,
	WIP,
	Daily,
	Chest,
	Gameplay,
	Titles,
	Quest,
	SignIn,
	Setting,
	Leaderboard,
	History,
	Friend,
	Level,
	Rename,
	Personal
}

/// <summary>
/// One page selector shared by the purchase, quest, daily and upgrade screens.
/// </summary>
public enum Page
{
	MainPurchase,
	Diamond,
	Coin,
	Other,
	AvatarFrame,
	MainQuest,
	Daily,
	Achievement,
	MainDaily,
	All,
	MainUpgrade,
	Titles,
	CoinUpgrade
}

/// <summary>
/// The tabs of the leaderboard.
/// </summary>
public enum Tab
{
	Coin,
	Diamond,
	Played,
	Won,
	Title
}

/// <summary>
/// The state of GameManager's scene machine, also used for the chests.
/// </summary>
public enum State
{
	Initialization,
	Idle,
	EnteringMenu,
	WaitingForAnimation,
	WaitingForUpgrade,
	WaitingForCallBack,
	Transition
}

/// <summary>
/// What a finished hand or an action reports to GameManager.ReportProgress.
/// </summary>
public enum Achievement
{
	Played,
	Wins,
	Loses,
	Coins,
	Shares,
	Raised,
	ShowHand,
	Folded,
	KnockOuts,
	Pair,
	TwoPair,
	ThreeOfAKind,
	Straight,
	Flush,
	FullHouse,
	FourOfAKind,
	StraightFlush,
	RoyalStraightFlush
}

/// <summary>
/// Pop-up types of the save conversion. TouchManager answers 15, 16 and 17 while in Init.
/// </summary>
public enum pu_Return
{
	Coinlevel = 15,
	Title = 16,
	Level = 17
}

/// <summary>
/// The pop-up type as VersionControl passes it on.
/// </summary>
public enum pu_Calallback : short
{
	Coinlevel = 15,
	Title = 16,
	Level = 17
}

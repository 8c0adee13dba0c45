/*
 * Holds a player's whole saved state with its starting values: currency, title progress, daily and
 * lifetime counters with their reached levels, level unlocks, timing values, game history and
 * avatar frames. Most numeric members use the Anti-Cheat Toolkit's obscured types, which keep
 * values encrypted in memory and convert implicitly to and from int and double, so the
 * constructor's assignments read like plain numbers. The constructor also builds the avatar frame
 * table as one fixed array of 60 entries, laid out in the order its two loops fill it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The information of the player
/// </summary>
public class GameSave
{
	/// <summary>
	/// Defaults describe a brand-new player: 30000 currency, no diamonds, title and title level 1,
	/// IsFirstTime true, and every daily and lifetime counter and level it assigns set to zero.
	/// </summary>
	public GameSave()
	{
		PlayerName = string.Empty;
		Currency = 30000;
		Diamond = 0;
		CurrentTitle = 1;
		CurrentTitleLevel = 1;
		CurrentTitleLevelExp = 0;
		CurrentAvatarFrame = string.Empty;
		lastPurchase = 0;
		CurrencyLevel = 1;
		IsFirstTime = true;
		NameChanged = false;
		Daily_Played = 0;
		Daily_Win = 0;
		Daily_Lost = 0;
		Daily_Add = 0;
		Daily_Coin = 0;
		Daily_Diamond = 0;
		Daily_SuccessfulInvite = 0;
		Daily_RequestInvite = 0;
		Daily_Share = 0;
		Daily_Played_Level = 0;
		Daily_Win_Level = 0;
		Daily_Lost_Level = 0;
		Daily_Add_Level = 0;
		Daily_Coin_Level = 0;
		Daily_Diamond_Level = 0;
		Daily_SuccessfulInvite_Level = 0;
		Daily_RequestInvite_Level = 0;
		Daily_Share_Level = 0;
		Achievement_Played = 0;
		Achievement_Win = 0;
		Achievement_Lost = 0;
		Achievement_Add = 0;
		Achievement_Coin = 0;
		Achievement_Diamond = 0;
		Achievement_SuccessfulInvite = 0;
		Achievement_RequestInvite = 0;
		Achievement_Share = 0;
		Achievement_Played_Level = 0;
		Achievement_Win_Level = 0;
		Achievement_Lost_Level = 0;
		Achievement_Add_Level = 0;
		Achievement_Coin_Level = 0;
		Achievement_Diamond_Level = 0;
		Achievement_SuccessfulInvite_Level = 0;
		Achievement_RequestInvite_Level = 0;
		Achievement_Share_Level = 0;
		// GameSpeed starts at 1, and levels 5 through 10 each start locked with their own flag.
		GameSpeed = 1;
		Level_5_Unlocked = false;
		Level_6_Unlocked = false;
		Level_7_Unlocked = false;
		Level_8_Unlocked = false;
		Level_9_Unlocked = false;
		Level_10_Unlocked = false;
		// These long values start at zero except buyTime, which starts at 99.
		dailyTime = 0;
		expDoubleTime = 0;
		removeCommision = 0;
		removeAds = 0;
		forceBet = 0;
		buyTime = 99;
		vipExpirationDate = 0;
		hasMissionWalled = false;
		// History gets 50 fixed slots whose entries stay null until written; historyCounts and
		// historyIndex both start at 0, so callers must keep any index within 0..49.
		gameHistory = new string[50];
		historyCounts = 0;
		historyIndex = 0; 
		// The avatar list starts empty rather than null, so callers can add to it at once.
		avatarList = new List<string>();
		// 60 slots are exactly 10 single frames plus 10 tiers of 5, so the two loops fill every
		// slot with no gap.
		avatarFrames = new AvatarFrame[60];
		
		// Slots 0..9 get ids "S1" to "S10", all locked, with level and price 0.
		for(int i = 0 ;  i < 10 ;i++)
		{
			avatarFrames[i] = new AvatarFrame();
			avatarFrames[i].id = "S" + (i+1);
			avatarFrames[i].unlocked = false;
			avatarFrames[i].level = 0;
			avatarFrames[i].price = 0;
		}
		
		// Tiered frames continue from slot 10, so slot = 10 + i*5 + j and the last one lands in
		// slot 59.
		int index = 10;
		
		for(int i = 0 ; i < 10  ; i++)
		{
			for(int j = 0 ; j < 5 ; j++)
			{
				avatarFrames[index] = new AvatarFrame();
				avatarFrames[index].id = (i+1) + "_" + (j+1);
				avatarFrames[index].unlocked = false;
				// The expression reduces to i*10: for i=3, j=2 the frame goes to slot 27 with id
				// "4_3" and level 30, while the first tier (i=0) gets level 0.
				avatarFrames[index].level = (i*10) - 10 + 10;
				avatarFrames[index].price = 0;
				index ++;
			}
		}
	}

	public string PlayerName { get; set; }
	public ObscuredDouble Currency { get; set; }
	public ObscuredInt Diamond { get; set; }
	public ObscuredInt CurrentTitle { get; set; }
	public ObscuredInt CurrentTitleLevel { get; set; }
	public ObscuredInt CurrentTitleLevelExp { get; set; }
	public string CurrentAvatarFrame { get; set; }
	public ObscuredInt CurrencyLevel { get; set; }
	public ObscuredInt lastPurchase { get; set; }
	public bool IsFirstTime { get; set; }
	public bool NameChanged { get; set; }

	public ObscuredInt Daily_Played { get; set; }
	public ObscuredInt Daily_Win { get; set; }
	public ObscuredInt Daily_Lost { get; set; }
	public ObscuredInt Daily_Add { get; set; }
	/// <summary>
	/// Coin counters are obscured doubles like Currency; the other counters are ints.
	/// </summary>
	public ObscuredDouble Daily_Coin { get; set; }

	public ObscuredInt Daily_Diamond { get; set; }
	public ObscuredInt Daily_SuccessfulInvite { get; set; }
	public ObscuredInt Daily_RequestInvite { get; set; }
	public ObscuredInt Daily_Share { get; set; }

	public ObscuredInt Daily_Played_Level { get; set; }
	public ObscuredInt Daily_Win_Level { get; set; }
	public ObscuredInt Daily_Lost_Level { get; set; }
	public ObscuredInt Daily_Add_Level { get; set; }
	public ObscuredInt Daily_Coin_Level { get; set; }

	public ObscuredInt Daily_Diamond_Level { get; set; }
	public ObscuredInt Daily_SuccessfulInvite_Level { get; set; }
	public ObscuredInt Daily_RequestInvite_Level { get; set; }
	public ObscuredInt Daily_Share_Level { get; set; }

	public ObscuredInt Achievement_Played { get; set; }
	public ObscuredInt Achievement_Win { get; set; }
	public ObscuredInt Achievement_Lost { get; set; }
	public ObscuredInt Achievement_Add { get; set; }
	public ObscuredDouble Achievement_Coin { get; set; }

	public ObscuredInt Achievement_Diamond { get; set; }
	public ObscuredInt Achievement_SuccessfulInvite { get; set; }
	public ObscuredInt Achievement_RequestInvite { get; set; }
	public ObscuredInt Achievement_Share { get; set; }

	public ObscuredInt Achievement_Played_Level { get; set; }
	public ObscuredInt Achievement_Win_Level { get; set; }
	public ObscuredInt Achievement_Lost_Level { get; set; }
	public ObscuredInt Achievement_Add_Level { get; set; }
	public ObscuredInt Achievement_Coin_Level { get; set; }

	public ObscuredInt Achievement_Diamond_Level { get; set; }
	public ObscuredInt Achievement_SuccessfulInvite_Level { get; set; }
	public ObscuredInt Achievement_RequestInvite_Level { get; set; }
	public ObscuredInt Achievement_Share_Level { get; set; }

	
	/// <summary>
	/// The constructor assigns none of these hand and action counters or their levels, so they keep
	/// their type's default value.
	/// </summary>
	public ObscuredInt Achievement_Pair { get;set;}
	public ObscuredInt Achievement_TwoPair { get;set;}
	public ObscuredInt Achievement_ThreeOfAKind { get;set;}
	public ObscuredInt Achievement_Straight { get;set;}
	public ObscuredInt Achievement_FullHouse { get;set;}
	public ObscuredInt Achievement_Flush { get;set;}
	public ObscuredInt Achievement_FourOfAKind { get;set;}
	public ObscuredInt Achievement_StraightFlush { get;set;}
	public ObscuredInt Achievement_RoyalStraightFlush { get;set;}
	public ObscuredInt Achievement_KnockOuts { get;set;}
	public ObscuredInt Achievement_Folded { get;set;}
	
	public ObscuredInt Achievement_Pair_Level { get;set;}
	public ObscuredInt Achievement_TwoPair_Level { get;set;}
	public ObscuredInt Achievement_ThreeOfAKind_Level { get;set;}
	public ObscuredInt Achievement_Straight_Level { get;set;}
	public ObscuredInt Achievement_FullHouse_Level { get;set;}
	public ObscuredInt Achievement_Flush_Level { get;set;}
	public ObscuredInt Achievement_FourOfAKind_Level { get;set;}
	public ObscuredInt Achievement_StraightFlush_Level { get;set;}
	public ObscuredInt Achievement_RoyalStraightFlush_Level { get;set;}
	public ObscuredInt Achievement_KnockOuts_Level { get;set;}
	public ObscuredInt Achievement_ShowHand { get;set;}
	public ObscuredInt Achievement_ShowHand_Level { get;set;}
	public ObscuredInt Achievement_Folded_Level { get;set;}

	/// <summary>
	/// GameSpeed, the unlock flags and the long timing values are plain types, not obscured ones.
	/// </summary>
	public int GameSpeed { get; set; }

	public bool Level_5_Unlocked { get; set; }
	public bool Level_6_Unlocked { get; set; }
	public bool Level_7_Unlocked { get; set; }
	public bool Level_8_Unlocked { get; set; }
	public bool Level_9_Unlocked { get; set; }
	public bool Level_10_Unlocked { get; set; }

	public long dailyTime { get; set; }
	public long expDoubleTime { get; set; }
	public long removeCommision { get; set; }
	public long removeAds { get; set; }
	public ObscuredInt forceBet { get; set; }
	public long buyTime { get; set; }
	public long vipExpirationDate { get; set; }
	public bool hasMissionWalled { get; set; }
	public string[] gameHistory { get; set; }
	public ObscuredInt historyCounts { get; set; }
	public ObscuredInt historyIndex { get;set;}
	/// <summary>
	/// Callers reach frames by slot, so replacing the array with another length or order changes
	/// which id each slot holds.
	/// </summary>
	public AvatarFrame[] avatarFrames { get; set; }
	public List<string> avatarList { get; set; }
}

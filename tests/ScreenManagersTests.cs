using System;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The rules of the lobby's screens (rename, chests, sign-in), with the game booted as the host
/// boots it and the screens' buttons touched through TouchManager.
/// </summary>
public class ScreenManagersTests
{
	/// <summary>Taps the button at path that opens scene, and waits until the screen is idle.</summary>
	static void Open(string path, CurrentScene scene)
	{
		TapAndWait(path);
		Assert.Equal(scene, GameManager.currentScene);
		Assert.Equal(State.Idle, GameManager.sceneState);
	}

	/// <summary>Types on the keyboard that the name field opens.</summary>
	static void TypeName(string name)
	{
		Tap("RenameManager/rename_Obj/InputField");
		GameManager.rename_Manager.keyboard.text = name;
		GameManager.rename_Manager.keyboard.done = true;
		EngineHost.RunFrame();
		Assert.Equal(name, GameManager.rename_Manager.nameText.text);
	}

	[Fact]
	public void TheFirstRenameIsFreeAndTheNextCosts250Diamonds()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		save.PlayerName = "Player";
		save.Diamond = 300;
		Open("MenuManager/btn_menuPersonal_Rename", CurrentScene.Rename);

		TypeName("Alice");
		Tap("RenameManager/rename_Obj/btn_RenameConfirm");
		Assert.True(PopUpShows());
		Assert.Equal(1, GameManager.popUp_Manager.popUpMessage_Type);
		Tap(PopUp + "btn_pop_Yes");

		Assert.Equal("Alice", save.PlayerName);
		Assert.True(save.NameChanged);
		Assert.Equal(300, (int)save.Diamond);

		TypeName("Bobby");
		Tap("RenameManager/rename_Obj/btn_RenameConfirm");
		Assert.Equal(2, GameManager.popUp_Manager.popUpMessage_Type);
		Tap(PopUp + "btn_pop_Yes");

		Assert.Equal("Bobby", save.PlayerName);
		Assert.Equal(50, (int)save.Diamond);
		Assert.False(PopUpShows());
		Assert.True(GameManager.popUp_Manager.btn_Yes_Obj.GetComponent<BoxCollider>().enabled);
		Assert.Equal("Bobby", GameManager.menu_Manager.name_Text.text);
		Assert.Equal(GameManager.CurrencyType(50), GameManager.menu_Manager.diamond_Text.text);
		NoErrors();
	}

	[Fact]
	public void ANameOutside3To15BytesOrUnchangedIsRefusedAndAPaidRenameWithTooFewDiamondsOffersTheDiamondGuide()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		save.PlayerName = "Player";
		save.Diamond = 249;
		Open("MenuManager/btn_menuPersonal_Rename", CurrentScene.Rename);

		// Too short: refused, and the field is cleared.
		TypeName("ab");
		Tap("RenameManager/rename_Obj/btn_RenameConfirm");
		Assert.True(PopUpShows());
		Assert.Equal(0, GameManager.popUp_Manager.popUpMessage_Type);
		Assert.Equal(string.Empty, GameManager.rename_Manager.nameText.text);
		Tap(PopUp + "btn_pop_No");

		TypeName("Player");
		Tap("RenameManager/rename_Obj/btn_RenameConfirm");
		Assert.Equal(6, GameManager.popUp_Manager.popUpMessage_Type);
		Tap(PopUp + "btn_pop_No");
		Assert.False(save.NameChanged);

		// After the free change, 249 diamonds do not pay for another: the pop-up leads to the guide.
		save.NameChanged = true;
		TypeName("Carol");
		Tap("RenameManager/rename_Obj/btn_RenameConfirm");
		Assert.Equal(4, GameManager.popUp_Manager.popUpMessage_Type);
		TapAndWait(PopUp + "btn_pop_Yes");

		Assert.Equal("Player", save.PlayerName);
		Assert.Equal(249, (int)save.Diamond);
		Assert.Equal(CurrentScene.Daily, GameManager.currentScene);
		Assert.Equal(Page.Diamond, GameManager.daily_Manager.page);
		NoErrors();
	}

	[Fact]
	public void TheChestOpensOnceADay()
	{
		string folder = NewPrefsFolder();
		BootToMenu(folder);
		double coins = GameManager.gameSave.Currency;
		Open("MenuManager/btn_menu_ChestPage", CurrentScene.Chest);
		Assert.Equal(State.Idle, GameManager.chest_Manager.chestState);

		Tap("ChestManager/chest_Obj/Chest_Close");

		Assert.Equal(coins + 1000, (double)GameManager.gameSave.Currency);
		Assert.True(PopUpShows());
		Assert.Equal(1000, GameManager.popUp_Manager.rewards);
		Assert.NotEqual(State.Idle, GameManager.chest_Manager.chestState);
		Assert.False(GameManager.chest_Manager.chest_Obj.transform.Find("Chest_Close").gameObject.activeSelf);

		// The reward pop-up's button leads back to the menu; the chest is still shut after a restart.
		TapAndWait(PopUp + "btn_pop_No");
		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		NoErrors();
		BootToMenu(folder);
		Open("MenuManager/btn_menu_ChestPage", CurrentScene.Chest);

		Assert.NotEqual(State.Idle, GameManager.chest_Manager.chestState);
		Assert.False(GameManager.chest_Manager.chest_Obj.transform.Find("Chest_Close").gameObject.activeSelf);
		Assert.True(GameManager.chest_Manager.chest_Obj.transform.Find("Chest_Open").gameObject.activeSelf);
		Assert.Equal(coins + 1000, (double)GameManager.gameSave.Currency);
		NoErrors();
	}

	[Fact]
	public void TheVipChestOpensOnlyForVip()
	{
		BootNew();
		GameSave save = GameManager.gameSave;
		Open("MenuManager/btn_menu_ChestPage", CurrentScene.Chest);
		Assert.NotEqual(State.Idle, GameManager.chest_Manager.vipChestState);

		// Without VIP the closed chest offers the subscription, which the billing stand-in leaves unpaid.
		Tap("ChestManager/chest_Obj/Chest_Close_VIP");
		Assert.Equal(0, (int)save.Diamond);
		Assert.False(GameManager.isVIP);
		TapAndWait(PopUp + "btn_pop_No");

		save.vipExpirationDate = GameManager.GetTimestamp(DateTime.Now.AddDays(30));
		EngineHost.RunFrame();
		Open("MenuManager/btn_menu_ChestPage", CurrentScene.Chest);
		Assert.Equal(State.Idle, GameManager.chest_Manager.vipChestState);
		Tap("ChestManager/chest_Obj/Chest_Close_VIP");

		Assert.Equal(10, (int)save.Diamond);
		Assert.NotEqual(State.Idle, GameManager.chest_Manager.vipChestState);
		NoErrors();
	}

	[Fact]
	public void SignInGivesTodaysRewardOnceADay()
	{
		string folder = NewPrefsFolder();
		BootToMenu(folder);
		double coins = GameManager.gameSave.Currency;
		Assert.Equal(1, GameManager.signInDay);
		Assert.Equal(1, GameManager.questAchievement_Manager.tempSignInCounts);
		// The sign-in button is on the quest screen's main page, there again on a second visit.
		Open("MenuManager/btn_menu_QuestPage", CurrentScene.Quest);
		Open("MenuManager/btn_menu_QuestPage", CurrentScene.Menu);
		Open("MenuManager/btn_menu_QuestPage", CurrentScene.Quest);
		Open("QuestAchievementManager/questAchievement_Anim/Main/btn_SignIn", CurrentScene.SignIn);

		Tap("SignInManager/signIn_Obj/days_Anchor/1/btn_On");

		Assert.Equal(coins + 1000, (double)GameManager.gameSave.Currency);
		Assert.True(PopUpShows());
		Assert.Equal(0, GameManager.questAchievement_Manager.tempSignInCounts);
		Assert.False(GameManager.signIn_Manager.days_Anchor.Find("1/btn_On").gameObject.activeSelf);

		GameManager.signIn_Manager.SignIn();
		Assert.Equal(coins + 1000, (double)GameManager.gameSave.Currency);

		// The reward's OK leads back to the quest screen, and the sign-in screen leaves.
		TapAndWait(PopUp + "btn_pop_No");
		Assert.Equal(CurrentScene.Quest, GameManager.currentScene);
		Assert.Equal(State.Idle, GameManager.sceneState);
		Assert.False(GameManager.signIn_Manager.signIn_Obj.activeSelf);
		Assert.True(GameManager.questAchievement_Manager.questAchievement_Anim.transform.Find("Main").gameObject.activeInHierarchy);
		Assert.DoesNotContain("SignInManager/", Screen());
		Open("MenuManager/btn_menu_QuestPage", CurrentScene.Menu);
		NoErrors();

		BootToMenu(folder);
		Assert.Equal(1, GameManager.signInDay);
		Assert.Equal(0, GameManager.questAchievement_Manager.tempSignInCounts);
		NoErrors();
	}
}

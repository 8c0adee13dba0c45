using PathologicalGames;
using UnityEngine;

/// <summary>
/// The first scene, as Unity's scene file would hold it: the root objects that start the game, in
/// order (JalreToInit first, then GameManager), with the screens' objects hidden until opened and
/// the arrays that the code indexes given placeholder entries. Everything else a scene would supply
/// is a placeholder made when the code reaches for it.
/// </summary>
public static class MenuScene
{
	public static void Load()
	{
		// The build's other scene: SceneManager.LoadScene("Gameplay", Additive) builds it.
		EngineHost.SceneLoader = name => name == "Gameplay" ? GameplayScene.Load() : null;
		Root<JalreToInit>("JalreToInit");
		GameManager game = Root<GameManager>("GameManager");
		Root<StaticCoroutine>("StaticCoroutine");
		Root<TouchManager>("TouchManager");
		// The pop-up sits under a parent that also holds its "Mask".
		GameObject popUpRoot = EngineHost.CreateSceneObject("PopUp");
		PopUpMessage popUp = EngineHost.CreateSceneObject("PopUpMessage", popUpRoot.transform).AddComponent<PopUpMessage>();
		// Its text and buttons are inside the box that shows and hides.
		foreach (Component part in new Component[] { popUp.popUpMessage_Text, popUp.btn_Yes_Obj.transform, popUp.btn_No_Obj.transform, popUp.btn_Leave_Obj.transform })
		{
			part.transform.SetParent(popUp.popUpMessage_Obj.transform, false);
		}
		FriendManager friend = Root<FriendManager>("FriendManager");
		LeaderboardsManager leaderboards = Root<LeaderboardsManager>("LeaderboardsManager");
		PurchaseManager purchase = Root<PurchaseManager>("PurchaseManager");
		MenuManager menu = Root<MenuManager>("MenuManager");
		TitlesManager titles = Root<TitlesManager>("TitlesManager");
		DailyManager daily = Root<DailyManager>("DailyManager");
		QuestAchievementManager quest = Root<QuestAchievementManager>("QuestAchievementManager");
		SettingManager setting = Root<SettingManager>("SettingManager");
		RenameManager rename = Root<RenameManager>("RenameManager");
		HistoryManager history = Root<HistoryManager>("HistoryManager");
		ChestManager chest = Root<ChestManager>("ChestManager");
		LevelManager level = Root<LevelManager>("LevelManager");
		SignInManager signIn = Root<SignInManager>("SignInManager");
		Root<VersionControl>("VersionControl");
		Root<WIP>("WIP");

		// Effect clips: 0 the button click, 2 the coin upgrade.
		game.effectClips = new AudioClip[] { Clip("click"), Clip("reward"), Clip("upgrade") };
		game.music_AudioPlayers = new AudioSource[] { EngineHost.CreateSceneObject("Music", game.transform).AddComponent<AudioSource>() };
		game.effect_AudioPlayers = new AudioSource[] { EngineHost.CreateSceneObject("Effect", game.transform).AddComponent<AudioSource>() };

		level.level_Transforms = Children(level.level_Anchor, "Previous", "Current", "Next");
		// The texts of a level slot and of a title card, which their managers fill by name.
		foreach (Transform slot in level.level_Transforms)
		{
			Children(slot.Find("Texts"), "Price", "Entry", "Condition", "PerCard", "Section");
		}
		purchase.diamond_Transforms = Children(purchase.diamond_Anchor, "1", "2", "3", "4", "5", "6");
		purchase.coin_Transforms = Children(purchase.coin_Anchor, "1", "2", "3", "4", "5");
		// A coin pack's amount and diamond price, which the shop fills by name.
		foreach (Transform pack in purchase.coin_Transforms)
		{
			Children(pack, "Coin", "Price");
		}
		purchase.other_Transforms = Children(purchase.other_Anchor, "Item_1", "Item_2", "Item_3", "Item_4", "Item_5", "Item_6");
		// The frame shop's page is the anchor's parent (shown and hidden with its page).
		purchase.avatarFrame_Anchor.SetParent(EngineHost.CreateSceneObject("AvatarFrame_Page", purchase.transform).transform, false);
		// The card pool holds instances of its prefabs with the parts that their managers walk
		// through: 60 avatar frames, and the 9 quest and 22 achievement cards (their first child is
		// the card, whose parts are picked by tag).
		Preload("AvatarFrame", 60, frame =>
		{
			Children(frame, "Price", "Level", "LevelRequirement");
			Children(Children(frame, "Profile")[0], "front_Frame", "back_Frame");
			Children(Children(frame, "btn_purchase_buyframe")[0], "Text", "Background");
		});
		Preload("Quest", 31, quest =>
		{
			Transform card = Children(quest, "Card")[0];
			Children(card, "Completed", "Title", "Content");
			foreach (Transform star in Children(card, "Star_1", "Star_2", "Star_3", "Crown"))
			{
				star.tag = "Star";
			}
			Children(card, "Quest_Progress")[0].tag = "Exp";
			Children(card, "Reward")[0].tag = "Reward";
		});
		// 35 title cards, 5 apart from x = -5.
		titles.title_Transforms = new Transform[35];
		for (int i = 0; i < titles.title_Transforms.Length; i++)
		{
			titles.title_Transforms[i] = EngineHost.CreateSceneObject((i + 1).ToString(), titles.title_Anchor).transform;
			titles.title_Transforms[i].localPosition = new Vector3(-5 + i * 5, 0.35f, 0);
			Children(titles.title_Transforms[i].Find("Texts"), "Name", "Upgrade", "Contents", "Price");
		}
		// The coin page's arrow is its confirm button.
		titles.arrow_Transform.name = "btn_UpgradeConfirm";
		// The coin page's texts, which it fills by name: the tiers before and after (their row is
		// their parent's name), the arrow's label, the upgrade's cheer and the top tier's note.
		Transform coinLevel = Children(titles.coin_Obj.transform, "CoinLevel")[0];
		Transform[] coinTexts = {
			Children(coinLevel, "Before")[0], Children(coinLevel, "After")[0], Children(titles.arrow_Transform, "Exchange")[0],
			Children(titles.upgrade_Anim.transform, "Awesome")[0], Children(titles.max_Obj.transform, "Body")[0] };
		titles.localization_Texts = System.Array.ConvertAll(coinTexts, text => text.GetComponent<TextMesh>());

		// The profile screen: the player's picture with its two frame layers, and its buttons.
		game.profileSprite.transform.SetParent(game.personal_Obj.transform, false);
		Children(game.profileSprite.transform, "front_Frame", "back_Frame");
		Children(game.personal_Obj.transform, "btn_avatarFrame", "btn_Personal_Exit");

		// The leaderboard's tab buttons, which it shows pressed or released.
		leaderboards.leaderboards_Transforms = Children(leaderboards.transform, "btn_Coin", "btn_Diamond", "btn_Played", "btn_Won", "btn_Village");
		// A tab's label as pressed ("On") and as released ("Off"), picked by tag.
		for (int i = 0; i < 4; i++)
		{
			foreach (Transform label in Children(leaderboards.leaderboards_Transforms[i], "On", "Off"))
			{
				label.tag = label.name;
			}
		}
		// The friend screen's confirm button is the sprite that it greys out.
		friend.btn_Confirm_Sprite.name = "btn_Confirm";

		// A screen's parts sit inside the object that shows and hides it (the header icon and the
		// leaderboard's opponent panel stay outside).
		Nest(titles, titles.title_Obj);
		Nest(daily, daily.daily_Obj);
		Nest(setting, setting.setting_Obj);
		Nest(rename, rename.rename_Obj);
		Nest(history, history.history_Obj);
		Nest(chest, chest.chest_Obj);
		Nest(level, level.level_Obj);
		Nest(signIn, signIn.signIn_Obj);
		Nest(leaderboards, leaderboards.leaderboards_Obj);
		// The shop's and the quest screen's pages sit inside the box that their pages show (their
		// main pages stay outside).
		foreach (Transform page in new Transform[] { purchase.diamond_Anchor, purchase.coin_Anchor, purchase.other_Anchor, purchase.avatarFrame_Anchor.parent })
		{
			page.SetParent(purchase.purchase_Obj.transform, false);
		}
		quest.dailyQuest_Anchor.SetParent(quest.questAchievement_Obj.transform, false);
		quest.achievement_Anchor.SetParent(quest.questAchievement_Obj.transform, false);
		// The tabs' badges are on the quest screen, beside its btn_SignIn and the like.
		foreach (Transform icon in new[] { quest.quest_Icon, quest.achievement_Icon, quest.signIn_Icon })
		{
			icon.SetParent(quest.questAchievement_Obj.transform, false);
		}

		// Hidden until their screen opens.
		GameObject[] hidden = {
			game.loading_Obj, game.background_Obj, game.personal_Obj, popUp.popUpMessage_Obj, menu.menu_Obj, purchase.purchase_Obj,
			titles.title_Obj, daily.daily_Obj, quest.questAchievement_Obj, setting.setting_Obj, rename.rename_Obj,
			history.history_Obj, chest.chest_Obj, level.level_Obj, signIn.signIn_Obj, friend.friend_Obj, leaderboards.leaderboards_Obj,
			leaderboards.opponentInfo.gameObject, friend.opponentInfo.gameObject };
		foreach (GameObject obj in hidden)
		{
			obj.SetActive(false);
		}
	}

	static void Nest(Component screen, GameObject box)
	{
		Transform[] parts = new Transform[screen.transform.childCount];
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i] = screen.transform.GetChild(i);
		}
		foreach (Transform part in parts)
		{
			if (part.gameObject != box && part.name != "iconSprite" && part.name != "opponentInfo")
			{
				part.SetParent(box.transform, false);
			}
		}
	}

	static T Root<T>(string name) where T : Component
	{
		return EngineHost.CreateSceneObject(name).AddComponent<T>();
	}

	static AudioClip Clip(string name)
	{
		return Resources.Load<AudioClip>("Sounds/" + name);
	}

	/// <summary>Spawns count instances of a prefab, builds each and gives them back to the pool.</summary>
	static void Preload(string prefab, int count, System.Action<Transform> build)
	{
		SpawnPool pool = PoolManager.Pools["CardSpawner"];
		Transform[] instances = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			instances[i] = pool.Spawn(prefab, pool.transform);
			build(instances[i]);
		}
		foreach (Transform instance in instances)
		{
			pool.Despawn(instance);
		}
	}

	static Transform[] Children(Transform parent, params string[] names)
	{
		Transform[] children = new Transform[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			children[i] = EngineHost.CreateSceneObject(names[i], parent).transform;
		}
		return children;
	}
}

/*
 * Builds and runs a scrolling panel of daily-quest and achievement cards, plus a separate main
 * page. Start spawns one pooled card per table row under each anchor, 5 local units apart, and
 * keeps each card's first child in dailyQuest_Transforms or achievement_Transforms. Initialization
 * opens a page. For list pages, Reset reads each counter and its stored claimed level from
 * GameManager.gameSave, corrects and saves the level, and redraws stars, progress bar, reward and
 * text. It also adds up unclaimed cards into GameManager.rewardCounts and the badge icons.
 * UpdateInformation scrolls the active anchor toward goal and fades cards at the edges, so Start
 * must have filled the arrays before Reset or UpdateInformation runs.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using PathologicalGames;

public class QuestAchievementManager : MonoBehaviour
{
    /// <summary>
    /// Panel root for the Daily and Achievement pages. PageInit turns it on; the MainQuest branch
    /// of Initialization and Close turn it off.
    /// </summary>
    public GameObject questAchievement_Obj;
    /// <summary>
    /// Plays the In and Out clips. Its own transform also holds the "Main" child, which Close hides
    /// and Initialization(MainQuest) shows again.
    /// </summary>
    public Animation questAchievement_Anim;

    /// <summary>
    /// Parent of the spawned daily cards. Motion moves it in world x while scrolling, and
    /// Initialization and Close put its local position back at zero.
    /// </summary>
    public Transform dailyQuest_Anchor;
    public Transform achievement_Anchor;

    /// <summary>
    /// Filled in Start, where slot i holds the first child of the card named i+1. That child's name
    /// ("1", "2", ...) builds the table keys such as "Quest_1", so order in this array decides
    /// which save counter each card shows.
    /// </summary>
    public Transform[] dailyQuest_Transforms;
    public Transform[] achievement_Transforms;

    /// <summary>
    /// Target world x for the active anchor while scrolling. Motion clamps it and eases toward it;
    /// in this class it is otherwise only set back to 0 when a page opens or closes.
    /// </summary>
    public float goal;
    /// <summary>
    /// Chooses which list UpdateInformation scrolls and which Out clip Transition plays. MainQuest
    /// makes UpdateInformation do nothing.
    /// </summary>
    public Page page;
    public int questLevel;

    /// <summary>
    /// The quest and achievement counts go up by one for each card with a reached but unclaimed
    /// level while Reset redraws. Reset sums all three into GameManager.rewardCounts and then
    /// zeroes the quest and achievement counts. The sign-in count is only read here.
    /// </summary>
    public int tempAchievementCounts;
    public int tempQuestCounts;
    public int tempSignInCounts;

    /// <summary>
    /// Header sprite shown only on the Daily and Achievement pages; PageInit sets it to "mission"
    /// or "achievement" and hides the menu icon while it is shown.
    /// </summary>
    public tk2dSprite iconSprite;
    /// <summary>
    /// Each sprite's own object name is the prefix of its localized sprite name, so renaming these
    /// scene objects breaks the lookup.
    /// </summary>
    public tk2dSprite[] localization_Sprites;
    public Transform[] resolution_Transforms;

    /// <summary>
    /// Badge transforms for the menu. Each needs a child "Number" with a TextMesh that CheckIcons
    /// writes to.
    /// </summary>
    public Transform quest_Icon;
    public Transform achievement_Icon;
	public Transform signIn_Icon;

    /// <summary>
    /// Width over which a card fades; Start multiplies it by GameManager.scale.
    /// </summary>
    float minBoundary = 5.0f;
	/// <summary>
	/// Start replaces this with 1.5 times the scaled minBoundary: at scale 1 that is 5 × 1.5 = 7.5,
	/// at scale 2 it is 10 × 1.5 = 15.
	/// </summary>
	float alphaBoundary = 7.5f;
	/// <summary>
	/// Overscroll allowed past either end while touching. It is not multiplied by scale, unlike the
	/// other boundaries.
	/// </summary>
	float boundaryMargin = 3.0f;
	/// <summary>
	/// Highest anchor x at which Motion updates the first fade pair; each later pair's limit is one
	/// minBoundary lower.
	/// </summary>
	float checkBoundary = 12.0f;

    void Start()
	{
        //Solidify the position according to scale
        for(int i = 0 ; i < resolution_Transforms.Length ; i++)
        {
            if(resolution_Transforms[i].name != "Icon")
            {
                GameManager.SceneResolution(resolution_Transforms[i],true);
            }else
            {
                GameManager.SceneResolution(resolution_Transforms[i],false);
            }
        }

        // Scaling must happen before alphaBoundary is derived. Example at scale 2: minBoundary 10,
        // checkBoundary 24, alphaBoundary 10 + 5 = 15.
        minBoundary *= GameManager.scale;
		checkBoundary *= GameManager.scale;
		alphaBoundary = minBoundary + (minBoundary / 2);

        // Array sizes come from the text tables, so adding a table row adds a card. The
        // achievement list gets one slot fewer than the parent count reports.
        dailyQuest_Transforms = new Transform[GameManager.TextStringParentCount("Quest")];
        achievement_Transforms = new Transform[GameManager.TextStringParentCount("Achievement") - 1];

        // Starting at -5 and stepping by 5 puts cards at local x -5, 0, 5, 10 and so on. Motion's
        // endPoint assumes this same step of 5.
        int index = -5;
        for(int i = 0; i < dailyQuest_Transforms.Length; i++)
        {
            Spawner(dailyQuest_Anchor,dailyQuest_Transforms,i,index);
            index += 5;
        }

        index = -5;
        for(int i = 0; i < achievement_Transforms.Length; i++)
        {
            Spawner(achievement_Anchor,achievement_Transforms,i,index);
            index += 5;
        }
    }

    /// <summary>
    /// Every call re-applies the language sprites and rewinds both lists to their first card. A
    /// page value other than the three handled leaves only those resets done.
    /// </summary>
    public void Initialization(Page inPage)
    {
        // Language Setting
        LanguageSetting();

        dailyQuest_Anchor.localPosition = new Vector3(0,0,0);
        achievement_Anchor.localPosition = new Vector3(0,0,0);
        goal = 0;
        
        switch(inPage)
        {
            case Page.MainQuest:
                // The main page does not use the list panel or call Reset, so both anchors and the
                // panel root are hidden and the cards are not refreshed.
                questAchievement_Obj.SetActive(false);
                page = Page.MainQuest;
                // Close hid the main page; it shows again here.
                questAchievement_Anim.transform.Find("Main").gameObject.SetActive(true);
                dailyQuest_Anchor.gameObject.SetActive(false);
                achievement_Anchor.gameObject.SetActive(false);
                questAchievement_Anim.Play("MainQuest_In");
                // The menu icon and iconSprite are always switched opposite to each other: the
                // menu icon shows on the main page and the header sprite on list pages.
                GameManager.menu_Manager.icon_Obj.SetActive(true);
                iconSprite.gameObject.SetActive(false);
            break;
            case Page.Daily:
                page = Page.Daily;
                PageInit(dailyQuest_Anchor,true,false,"mission");
            break;
            case Page.Achievement:
                page = Page.Achievement;
                PageInit(achievement_Anchor,false,true,"achievement");
            break;
        }
    }

    /// <summary>
    /// Shows the panel and only the chosen anchor, reactivates that anchor's cards, redraws both
    /// lists with Reset, then plays the In clip and sets the header sprite to name.
    /// </summary>
    void PageInit(Transform anchor, bool daily, bool achievement, string name)
    {
        questAchievement_Obj.SetActive(true);
        dailyQuest_Anchor.gameObject.SetActive(daily);
        achievement_Anchor.gameObject.SetActive(achievement);

        // Iterating a Transform visits only its direct children, which are the spawned cards, so
        // inner parts hidden by other code stay as they are.
        foreach(Transform did in anchor)
        {
            if(!did.gameObject.activeSelf)
            {
                did.gameObject.SetActive(true);
            }
        }

        // Reset redraws both lists, not only the one being opened, and also updates the menu
        // badges and GameManager.rewardCounts.
        Reset();

        questAchievement_Anim.Play("QuestAchievement_In");
        GameManager.menu_Manager.icon_Obj.SetActive(false);
        iconSprite.gameObject.SetActive(true);
        iconSprite.SetSprite(name);
    }

    // Sprite Spawn
    void Spawner(Transform anchor, Transform[] temp, int i, int index)
    {
        // Takes a "Quest" instance from the "CardSpawner" pool and parents it to the anchor; the
        // pool must already be set up when Start runs.
        Transform child = PoolManager.Pools["CardSpawner"].Spawn("Quest",anchor);
        // Position is local to the anchor, so moving the anchor scrolls all its cards together.
        child.localPosition = new Vector3(index,0,0);
        child.localScale = new Vector3(1,1,1);
        // The card and its first child both get the 1-based number. The child's name is what the
        // limit checks and info updates read as root.name to build table keys.
        child.name = (i+1).ToString();
        child.GetChild(0).name = (i+1).ToString();

        // The stored transform is the inner child, not the pooled card. Fading and redraws act on
        // that child and its subtree.
        temp[i] = child.GetChild(0);
    }

    /// <summary>
    /// Plays the Out clip for the current page and gives the menu icon back. It does not deactivate
    /// anything or change page; IsPlaying reports when the clip has finished.
    /// </summary>
    public void Transition()
    {
        if(page == Page.MainQuest)
        {
            questAchievement_Anim.Play("MainQuest_Out");
        }else
        {
            questAchievement_Anim.Play("QuestAchievement_Out");
        }

        iconSprite.gameObject.SetActive(false);
        GameManager.menu_Manager.icon_Obj.SetActive(true);
    }

    /// <summary>
    /// Sets the state back to the main page without animation. It still runs Reset, so the badges
    /// and GameManager.rewardCounts stay current while the panel is hidden.
    /// </summary>
    public void Close()
    {
        // Setting MainQuest here stops UpdateInformation from moving either anchor until a list
        // page is opened again.
        page = Page.MainQuest;

        dailyQuest_Anchor.localPosition = new Vector3(0,0,0);
        achievement_Anchor.localPosition = new Vector3(0,0,0);
        goal = 0;

        Reset();

        questAchievement_Obj.SetActive(false);
        iconSprite.gameObject.SetActive(false);
        GameManager.menu_Manager.icon_Obj.SetActive(true);
        // Hidden here and shown again only by Initialization(MainQuest).
        questAchievement_Anim.transform.Find("Main").gameObject.SetActive(false);
    }

    public bool IsPlaying()
    {
        return questAchievement_Anim.isPlaying;
    }

    // Setup language
    void LanguageSetting()
    {
        for(int i = 0; i < localization_Sprites.Length; i++)
        {
            string index = localization_Sprites[i].transform.name;
            // The sprite name is the object name followed by GameManager.language_Type, so each
            // language needs a matching sprite in the collection.
            localization_Sprites[i].SetSprite(index + GameManager.language_Type);
        }
    }

    /// <summary>
    /// Only the Daily and Achievement pages scroll; any other page value leaves both anchors where
    /// they are.
    /// </summary>
    public void UpdateInformation()
    {
        switch(page)
        {
            case Page.Daily:
                Motion(dailyQuest_Anchor,dailyQuest_Transforms);
            break;
            case Page.Achievement:
                Motion(achievement_Anchor,achievement_Transforms);
            break;
        }
    }

    /// <summary>
    /// Keeps the anchor inside its scroll range and sets the fade of visible cards. While a touch
    /// is held, the anchor follows goal exactly. Once released, goal snaps to the firm range and
    /// the anchor eases toward it.
    /// </summary>
    void Motion(Transform main, Transform[] list)
    {
        // Boundary setting(Not related to 'minBoundary')
		float endPoint = (-5 * (list.Length - 3));
        endPoint *= GameManager.scale;

		// While dragging, goal may overshoot by boundaryMargin. With the example above it stays in
		// [-33, 3].
		goal = Mathf.Clamp(goal,endPoint - boundaryMargin ,boundaryMargin);

		if(Input.touchCount > 0)
		{
			// This sets world x directly, with no easing, so the list tracks the finger.
			main.position = new Vector3(goal,main.position.y,main.position.z);
		}else
		{
			// Boundary check
            if(goal < endPoint || goal > 0)
            {
                // Once released, an overshoot is pulled back to the firm range [endPoint, 0], e.g.
                // goal -32 becomes -30 and goal 2 becomes 0.
                if(goal < endPoint)
                {
                    goal = endPoint;
                }else if(goal > 0)
                {
                    goal = 0;
                }
                // Moves a fraction Time.deltaTime × 10 of the remaining distance per call, which
                // is about 0.17 at 60 frames per second. The anchor approaches goal gradually
                // rather than reaching it in one step.
                main.position = Vector3.Lerp(main.position,new Vector3(goal,main.position.y,main.position.z),Time.deltaTime * 10);
            }else
            {
                // Lerp moving
                main.position = Vector3.Lerp(main.position,new Vector3(goal,main.position.y,main.position.z),Time.deltaTime * 10);
            }
		}

        // Alpha changes
		for(int i = 0 ; i < list.Length ; i++)
		{
			// Card i is paired with card i + 2, so the loop stops two short of the end to keep i +
			// 2 inside the array.
			if(i < list.Length - 2)
			{
				// A pair is updated only once the anchor has moved left of its limit. At scale 1
				// the limits are 12 for i = 0, 7 for i = 1 and 2 for i = 2.
				if(main.position.x <= checkBoundary - (i * minBoundary))
				{
					ChangeAlpha(main,list[i],list[i + 2],-1 * (i * minBoundary) ,alphaBoundary - (i * minBoundary));
				}
			}
		}
    }

    /// <summary>
    /// Redraws every card from saved progress. For each card it applies a first fade, reads that
    /// card's counter and stored claimed level from GameManager.gameSave, and corrects and saves
    /// the level if needed. It then draws the card, and finally updates the badges and reward
    /// total.
    /// </summary>
    public void Reset()
    {
        LanguageSetting();

        for(int i = 0; i < dailyQuest_Transforms.Length; i++)
        {
            // Alpha changes
            if(i < dailyQuest_Transforms.Length - 2 && i != 7)
            {
                ChangeAlpha(dailyQuest_Anchor,dailyQuest_Transforms[i],dailyQuest_Transforms[i + 2],-1 * (i * minBoundary) ,alphaBoundary - (i * minBoundary));
            }

            double exp = 0;
            int savedLevel = 0;

            // Card number i + 1 selects a fixed save field. A card beyond the handled numbers
            // keeps counter 0 and level 0.
            switch(i + 1)
            {
                case 1:
                    // Counters are read through int casts, except the coin counters in case 5,
                    // which are read as double.
                    exp = (int)GameManager.gameSave.Daily_Played;
                    savedLevel = (int)GameManager.gameSave.Daily_Played_Level;

                    // The stored level is only ever lowered, to the level the counter reaches, and
                    // the corrected value is saved at once. Example: stored 3 but the counter only
                    // reaches level 1, so 1 is stored and saved.
                    if(savedLevel != QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Daily_Played_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 2:
                    exp = (int)GameManager.gameSave.Daily_Win;
                    savedLevel = (int)GameManager.gameSave.Daily_Win_Level;

                    if(savedLevel != QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Daily_Win_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 3:
                    exp = (int)GameManager.gameSave.Daily_Lost;
                    savedLevel = (int)GameManager.gameSave.Daily_Lost_Level;

                    if(savedLevel != QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Daily_Lost_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 4:
                    exp = (int)GameManager.gameSave.Daily_Add;
                    savedLevel = (int)GameManager.gameSave.Daily_Add_Level;

                    if(savedLevel != QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Daily_Add_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 5:
                    // Coin is read as double here rather than through an int cast like the other
                    // daily counters.
                    exp = (double)GameManager.gameSave.Daily_Coin;
                    savedLevel = (int)GameManager.gameSave.Daily_Coin_Level;

                    if(savedLevel != QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Daily_Coin_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 6:
                    exp = (int)GameManager.gameSave.Daily_Diamond;
                    savedLevel = (int)GameManager.gameSave.Daily_Diamond_Level;

                    if(savedLevel != QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Daily_Diamond_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 7:
                    exp = (int)GameManager.gameSave.Daily_SuccessfulInvite;
                    savedLevel = (int)GameManager.gameSave.Daily_SuccessfulInvite_Level;

                    if(savedLevel != QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Daily_SuccessfulInvite_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 8:
                    exp = (int)GameManager.gameSave.Daily_RequestInvite;
                    savedLevel = (int)GameManager.gameSave.Daily_RequestInvite_Level;

                    if(savedLevel != QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Daily_RequestInvite_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 9:
                    exp = (int)GameManager.gameSave.Daily_Share;
                    savedLevel = (int)GameManager.gameSave.Daily_Share_Level;

                    if(savedLevel != QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = QuestLimitCheck(dailyQuest_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Daily_Share_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
            }

            // Update transform
            UpdateQuestInfo(dailyQuest_Transforms[i],exp,savedLevel);
        }

        for(int i = 0; i < achievement_Transforms.Length; i++)
        {
            // Alpha changes
            if(i < achievement_Transforms.Length - 2 && i <= 12)
            {
                ChangeAlpha(achievement_Anchor,achievement_Transforms[i],achievement_Transforms[i + 2],-1 * (i * minBoundary) ,alphaBoundary - (i * minBoundary));
            }

            double exp = 0;
            int savedLevel = 0;

            switch(i + 1)
            {
                case 1:
                    exp = (int)GameManager.gameSave.Achievement_Played;
                    savedLevel = (int)GameManager.gameSave.Achievement_Played_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_Played_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 2:
                    exp = (int)GameManager.gameSave.Achievement_Win;
                    savedLevel = (int)GameManager.gameSave.Achievement_Win_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_Win_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 3:
                    exp = (int)GameManager.gameSave.Achievement_Lost;
                    savedLevel = (int)GameManager.gameSave.Achievement_Lost_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_Lost_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 4:
                    exp = (int)GameManager.gameSave.Achievement_Add;
                    savedLevel = (int)GameManager.gameSave.Achievement_Add_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_Add_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 5:
                    // The coin achievement counter is raised to at least the current Currency
                    // before it is used. That raised value is saved only if the level check below
                    // also changes the stored level.
                    if((double)GameManager.gameSave.Achievement_Coin < (double)GameManager.gameSave.Currency)
                    {
                        GameManager.gameSave.Achievement_Coin = GameManager.gameSave.Currency;
                    }

                    exp = (double)GameManager.gameSave.Achievement_Coin;
                    savedLevel = (int)GameManager.gameSave.Achievement_Coin_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_Coin_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 6:
                    exp = (int)GameManager.gameSave.Achievement_Diamond;
                    savedLevel = (int)GameManager.gameSave.Achievement_Diamond_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_Diamond_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 7:
                    exp = (int)GameManager.gameSave.Achievement_SuccessfulInvite;
                    savedLevel = (int)GameManager.gameSave.Achievement_SuccessfulInvite_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_SuccessfulInvite_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 8:
                    exp = (int)GameManager.gameSave.Achievement_RequestInvite;
                    savedLevel = (int)GameManager.gameSave.Achievement_RequestInvite_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_RequestInvite_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 9:
                    exp = (int)GameManager.gameSave.Achievement_Share;
                    savedLevel = (int)GameManager.gameSave.Achievement_Share_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_Share_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 10:
                    exp = (int)GameManager.gameSave.Achievement_Pair;
                    savedLevel = (int)GameManager.gameSave.Achievement_Pair_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_Pair_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 11:
                    exp = (int)GameManager.gameSave.Achievement_TwoPair;
                    savedLevel = (int)GameManager.gameSave.Achievement_TwoPair_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_TwoPair_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 12:
                    exp = (int)GameManager.gameSave.Achievement_ThreeOfAKind;
                    savedLevel = (int)GameManager.gameSave.Achievement_ThreeOfAKind_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_ThreeOfAKind_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 13:
                    exp = (int)GameManager.gameSave.Achievement_Straight;
                    savedLevel = (int)GameManager.gameSave.Achievement_Straight_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_Straight_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 14:
                    exp = (int)GameManager.gameSave.Achievement_FullHouse;
                    savedLevel = (int)GameManager.gameSave.Achievement_FullHouse_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_FullHouse_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 15:
                    exp = (int)GameManager.gameSave.Achievement_Flush;
                    savedLevel = (int)GameManager.gameSave.Achievement_Flush_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_Flush_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 16:
                    exp = (int)GameManager.gameSave.Achievement_FourOfAKind;
                    savedLevel = (int)GameManager.gameSave.Achievement_FourOfAKind_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_FourOfAKind_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 17:
                    exp = (int)GameManager.gameSave.Achievement_StraightFlush;
                    savedLevel = (int)GameManager.gameSave.Achievement_StraightFlush_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_StraightFlush_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 18:
                    exp = (int)GameManager.gameSave.Achievement_RoyalStraightFlush;
                    savedLevel = (int)GameManager.gameSave.Achievement_RoyalStraightFlush_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_RoyalStraightFlush_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 19:
                    exp = (int)GameManager.gameSave.Achievement_KnockOuts;
                    savedLevel = (int)GameManager.gameSave.Achievement_KnockOuts_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_KnockOuts_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 20:
                    exp = (int)GameManager.gameSave.Achievement_ShowHand;
                    savedLevel = (int)GameManager.gameSave.Achievement_ShowHand_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_ShowHand_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 21:
                    exp = (int)GameManager.gameSave.Achievement_Folded;
                    savedLevel = (int)GameManager.gameSave.Achievement_Folded_Level;

                    if(savedLevel != AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel))
                    {
                        savedLevel = AchievementLimitCheck(achievement_Transforms[i],exp,savedLevel);
                        GameManager.gameSave.Achievement_Folded_Level = savedLevel;
                        GameManager.SaveGame();
                    }
                break;
                case 22:
                    // Card 22 always draws zero progress at level 0, with no save field read.
                    exp = 0;
                    savedLevel = 0;
                break;
            }

            // Update transform
            UpdateAchievementInfo(achievement_Transforms[i],exp,savedLevel);
        }

        // rewardCounts is overwritten, not added to. The sign-in count is included but is not
        // reset here.
        GameManager.rewardCounts = 0;
        GameManager.rewardCounts += (tempQuestCounts + tempAchievementCounts + tempSignInCounts);
        CheckIcons(quest_Icon,tempQuestCounts,false);
        CheckIcons(achievement_Icon,tempAchievementCounts,false);
        // The sign-in badge shows "!" instead of a number.
        CheckIcons(signIn_Icon,tempSignInCounts,true);

        // Zeroed so the next Reset counts from scratch, since UpdateQuestInfo and
        // UpdateAchievementInfo only add to them.
        tempQuestCounts = 0;
        tempAchievementCounts = 0;
    }

    /// <summary>
    /// A count of zero or below hides the badge. Otherwise it is shown with the count, or "!" when
    /// exclaimation is set.
    /// </summary>
    void CheckIcons(Transform tempTransform,int count,bool exclaimation)
    {
        if(count > 0)
        {
            tempTransform.gameObject.SetActive(true);

            if(exclaimation)
            {
                tempTransform.Find("Number").GetComponent<TextMesh>().text  = "!";
            }else
            {
                tempTransform.Find("Number").GetComponent<TextMesh>().text  = count.ToString();
            }
        }else
        {
            tempTransform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the corrected claimed level for a daily card. currentLevel is the highest of levels
    /// 1–4 whose threshold the counter meets. A stored level above 4 or above currentLevel becomes
    /// currentLevel, and any lower stored level is kept.
    /// </summary>
    int QuestLimitCheck(Transform root, double exp, int savedLevel)
    {
        int currentLevel = 0;
        // The loop does not stop early, so the last level met wins. With thresholds 5, 10, 20, 40
        // and a counter of 12, currentLevel is 2.
        for(int i = 1; i < 5; i++)
        {
            // long.Parse throws a FormatException if the table cell is not an integer, so every
            // Level_1 to Level_4 cell must be numeric.
            if(exp >= long.Parse(GameManager.TextString("Quest","Quest_" + root.name, "Level_" + i.ToString())))
            {
                currentLevel = i;
            }
        }

        // A stored level below currentLevel is kept, which marks levels that were reached but not
        // yet claimed.
        if(savedLevel > 4)
        {
            savedLevel = currentLevel;
        }else if(savedLevel > currentLevel)
        {
            savedLevel = currentLevel;
        }

        return savedLevel;
    }

    /// <summary>
    /// Same rule as QuestLimitCheck over levels 1–10: stored levels above 10 or above the reached
    /// level are lowered to the reached level.
    /// </summary>
    int AchievementLimitCheck(Transform root, double exp, int savedLevel)
    {
        int currentLevel = 0;
        for(int i = 1; i < 11; i++)
        {
            if(exp >= long.Parse(GameManager.TextString("Achievement","Achievement_" + root.name, "Level_" + i.ToString())))
            {
                currentLevel = i;
            }
        }

        if(savedLevel > 10)
        {
            savedLevel = currentLevel;
        }else if(savedLevel > currentLevel)
        {
            savedLevel = currentLevel;
        }

        return savedLevel;
    }

    /// <summary>
    /// Works out the reached level again, compares it with the claimed level and draws the card. If
    /// a level was reached but not claimed, the card counts once toward tempQuestCounts and is
    /// drawn at the claimed level with its reward button enabled.
    /// </summary>
    void UpdateQuestInfo(Transform root, double exp, int savedLevel)
    {
        int currentLevel = 0;
        bool unclaimed = false;

        // Current Level
        for(int i = 1; i < 5; i++)
        {
            if(exp >= long.Parse(GameManager.TextString("Quest","Quest_" + root.name, "Level_" + i.ToString())))
            {
                currentLevel = i;
            }
        }

        // LoadData Level
        if(savedLevel > 4)
        {
            savedLevel = currentLevel;
        }else if(savedLevel > currentLevel)
        {
            savedLevel = currentLevel;
        }
        // Current Level
        if(currentLevel - savedLevel > 0)
        {
            tempQuestCounts++;
            unclaimed = true;
            // Set
            currentLevel = savedLevel;
        }

        // Update to Transform
        switch(currentLevel)  
        {  
            case 0:  
                ChangeQuestAll(root,"Quest_Star","Quest_Progress","s_coin_1","500",-0.54f,exp,currentLevel,unclaimed,root.name);
            break;  
           
            case 1:  
                ChangeQuestAll(root,"Quest_Star","Quest_Progress","s_coin_1","1000",-0.65f,exp,currentLevel,unclaimed,root.name);
            break;  
          
            case 2:  
                ChangeQuestAll(root,"Quest_Star","Quest_Progress","s_coin_1","2000",-0.65f,exp,currentLevel,unclaimed,root.name);
            break;  
          
            case 3:  
                ChangeQuestAll(root,"Quest_Star","Quest_Progress","icon_s_diamond","2",-0.42f,exp,currentLevel,unclaimed,root.name);
            break;  
      
            case 4:  
                ChangeQuestAll(root,"Quest_Crown","Quest_Progress","icon_s_diamond","2",-0.42f,exp,currentLevel,unclaimed,root.name);
            break; 
        }
    }

    /// <summary>
    /// Walks the card's direct children and sets each one by its tag and by its name. A single
    /// child can match both switches. canGetRward controls the reward button and the claim text
    /// through ChangeExp.
    /// </summary>
    void ChangeQuestAll(Transform main, string starSpriteName, string expSpriteName, string coinSpriteName, string rewardText, float xOffset, double exp, int currentLevel, bool canGetRward, string index)
    {
        // Children
        foreach(Transform did in main)
        {
            // Complete
            if(did.name == "Completed")
            {
                // The localized clear stamp shows only at the top quest level, 4.
                if(currentLevel == 4)
                {
                    did.gameObject.SetActive(true);
                    did.GetComponent<tk2dSprite>().SetSprite("img_clear_" + GameManager.language_Type);
                }else
                {
                    did.gameObject.SetActive(false);
                }
            }
            
            switch(did.tag)
            {
                // Star
                case "Star":
                    // The first three levels fill stars one at a time. At level 3 all stars are
                    // filled and the crown is hidden, whether or not a claim is waiting. Level 4
                    // hides the stars and shows the filled crown.
                    switch(currentLevel)  
                    {  
                        case 0:  
                            if(did.name == "Crown")
                            {
                                 did.gameObject.SetActive(false);
                            }else
                            {
                                ChangeStar(did,starSpriteName,true,false);
                            }
                        break;  
                   
                        case 1:  
                            // In each level, children other than "Crown", "Star_1" or "Star_3"
                            // take the else branch, so every other star-tagged slot follows the
                            // "Star_2" rule.
                            if(did.name == "Crown")
                            {
                                did.gameObject.SetActive(false);
                            }else if(did.name == "Star_1")
                            {
                                ChangeStar(did,starSpriteName,true,true);
                            }else
                            {
                                ChangeStar(did,starSpriteName,true,false);
                            }
                        break;  
                  
                        case 2:  
                            if(did.name == "Crown")
                            {
                                did.gameObject.SetActive(false); 
                            }else if(did.name != "Star_3")
                            {
                                ChangeStar(did,starSpriteName,true,true);
                            }else
                            {
                                ChangeStar(did,starSpriteName,true,false);
                            }
                        break;  
                  
                        case 3:  
                            if(canGetRward)
                            {
                                if(did.name == "Crown")
                                {
                                    did.gameObject.SetActive(false);
                                }else
                                {
                                    ChangeStar(did,starSpriteName,true,true);
                                }
                            }else
                            {
                                if(did.name == "Crown")
                                {
                                    ChangeStar(did,starSpriteName,false,false);
                                }else
                                {
                                    ChangeStar(did,starSpriteName,true,true);
                                }
                            }
                        break;  
              
                        case 4:  
                            if(did.name == "Crown")
                            {
                                ChangeStar(did,starSpriteName,true,true);
                            }else
                            {
                                ChangeStar(did,starSpriteName,false,false);
                            }
                        break;  
                    }
                break;
                case "Exp":
                    // Below the top level, the bar measures against the next level's threshold,
                    // e.g. level 2 against Level_3. At level 4 it uses Level_4's own threshold, so
                    // the bar stays full.
                    if(currentLevel < 4)
                    {
                        ChangeExp(did,expSpriteName,canGetRward,exp,
                        long.Parse(GameManager.TextString("Quest","Quest_" + main.name, "Level_" + (1 + currentLevel).ToString())));
                    }else
                    {
                        ChangeExp(did,expSpriteName,canGetRward,exp,
                        long.Parse(GameManager.TextString("Quest","Quest_" + main.name, "Level_" + currentLevel.ToString())));
                    }
                break;
                case "Reward":
                    // "Reward" children need "Money" and "Coin" children. The xOffset moves the
                    // icon to fit the amount text.
                    did.Find("Money").GetComponent<TextMesh>().text = rewardText;
                    did.Find("Coin").GetComponent<tk2dSprite>().SetSprite(coinSpriteName);
                    did.Find("Coin").localPosition = new Vector3(xOffset,-0.93f,0);
                break;
            }

            switch(did.name)
            {
                case "Title":
                    did.GetComponent<TextMesh>().text = GameManager.TextString("Quest","Quest_" + index, "Name_" + GameManager.language_Type);
                    // The table stores line breaks as the two characters backslash and n. They are
                    // turned into real newlines, then copied to "Outline" so the outline text
                    // matches.
                    did.GetComponent<TextMesh>().text = did.GetComponent<TextMesh>().text.Replace("\\n", "\n");
                    did.Find("Outline").GetComponent<TextMesh>().text = did.GetComponent<TextMesh>().text;
                break;
                case "Content":
                    did.GetComponent<TextMesh>().text = GameManager.TextString("Quest","Quest_" + index, "Content_" + GameManager.language_Type);
                    did.GetComponent<TextMesh>().text = did.GetComponent<TextMesh>().text.Replace("\\n", "\n");
                    did.Find("Outline").GetComponent<TextMesh>().text = did.GetComponent<TextMesh>().text;
                break;
            }
        }
    }

    /// <summary>
    /// Achievement version of UpdateQuestInfo over levels 1–10. It counts unclaimed cards into
    /// tempAchievementCounts, and every reward is drawn with the diamond icon.
    /// </summary>
    void UpdateAchievementInfo(Transform root, double exp, int savedLevel)
    {
        int currentLevel = 0;
        bool unclaimed = false;

        // Current Level
        for(int i = 1; i < 11; i++)
        {
            if(exp >= long.Parse(GameManager.TextString("Achievement","Achievement_" + root.name, "Level_" + i.ToString())))
            {
                currentLevel = i;
            }
        }

        // LoadData Level
        if(savedLevel > 10)
        {
            savedLevel = currentLevel;
        }else if(savedLevel > currentLevel)
        {
            savedLevel = currentLevel;
        }

        // Current Level
        if(currentLevel - savedLevel > 0)
        {
            tempAchievementCounts++;
            unclaimed = true;
            // Set
            currentLevel = savedLevel;
        }

        // Star sprites change colour by level: levels 0–3 use the plain star, 4–6 green, 7–9 blue
        // and 10 the crown.
        switch(currentLevel)  
        {  
            case 0:  
                ChangeAchievementAll(root,"Quest_Star","Quest_Progress","icon_s_diamond","1",-0.42f,exp,currentLevel,unclaimed,root.name);
            break;  
      
            case 1:  
                ChangeAchievementAll(root,"Quest_Star","Quest_Progress","icon_s_diamond","2",-0.42f,exp,currentLevel,unclaimed,root.name);
            break;
      
            case 2:  
                ChangeAchievementAll(root,"Quest_Star","Quest_Progress","icon_s_diamond","3",-0.42f,exp,currentLevel,unclaimed,root.name);
            break;  
       
            case 3:  
                ChangeAchievementAll(root,"Quest_Star","Quest_Progress","icon_s_diamond","4",-0.42f,exp,currentLevel,unclaimed,root.name);
            break; 
            case 4:  
                ChangeAchievementAll(root,"Quest_Star_Green","Quest_Progress","icon_s_diamond","5",-0.42f,exp,currentLevel,unclaimed,root.name);
            break; 
            case 5:  
                ChangeAchievementAll(root,"Quest_Star_Green","Quest_Progress","icon_s_diamond","15",-0.45f,exp,currentLevel,unclaimed,root.name);
            break;
            case 6:  
                ChangeAchievementAll(root,"Quest_Star_Green","Quest_Progress","icon_s_diamond","25",-0.45f,exp,currentLevel,unclaimed,root.name);
            break;
            case 7:  
                ChangeAchievementAll(root,"Quest_Star_Blue","Quest_Progress","icon_s_diamond","50",-0.45f,exp,currentLevel,unclaimed,root.name);
            break;
            case 8:  
                ChangeAchievementAll(root,"Quest_Star_Blue","Quest_Progress","icon_s_diamond","75",-0.45f,exp,currentLevel,unclaimed,root.name);
            break;
            case 9:  
                ChangeAchievementAll(root,"Quest_Star_Blue","Quest_Progress","icon_s_diamond","100",-0.54f,exp,currentLevel,unclaimed,root.name);
            break;
            case 10:  
                ChangeAchievementAll(root,"Quest_Crown","Quest_Progress","icon_s_diamond","100",-0.54f,exp,currentLevel,unclaimed,root.name);
            break;  
        }
    }

    /// <summary>
    /// Achievement version of ChangeQuestAll. The three stars refill every three levels while the
    /// colour changes, so level 5 shows two green stars and level 8 two blue ones.
    /// </summary>
    void ChangeAchievementAll(Transform main, string starSpriteName, string expSpriteName,string coinSpriteName,string rewardText, float xOffset, double exp, int currentLevel, bool canGetReward, string index)
    {
        // Children
        foreach(Transform did in main)
        {
            // Complete
            if(did.name == "Completed")
            {
                // The localized clear stamp shows only at level 10.
                if(currentLevel == 10)
                {
                    did.gameObject.SetActive(true);
                    did.GetComponent<tk2dSprite>().SetSprite("img_clear_" + GameManager.language_Type);
                }else
                {
                    did.gameObject.SetActive(false);
                }
            }
            
            switch(did.tag)
            {
                // Star
                case "Star":
                    // Zero State
                    if(currentLevel == 0)
                    {
                        if(did.name == "Crown")
                        {
                            did.gameObject.SetActive(false);
                        }else
                        {
                            ChangeStar(did,starSpriteName,true,false);
                        }
                    }
                    // First State
                    if(currentLevel == 3 || currentLevel == 6)
                    {
                        if(canGetReward)
                        {
                            if(did.name == "Crown")
                            {
                                did.gameObject.SetActive(false);
                            }else
                            {
                                ChangeStar(did,starSpriteName,true,true);
                            }
                        }else
                        {
                            if(did.name == "Crown")
                            {
                                did.gameObject.SetActive(false);
                            }else
                            {
                                ChangeStar(did,starSpriteName,true,true);
                            }
                        }
                    }
                    if(currentLevel == 1 || currentLevel == 4 || currentLevel == 7)
                    {
                        if(did.name == "Crown")
                        {
                            did.gameObject.SetActive(false);
                        }else if(did.name == "Star_1")
                        {
                            ChangeStar(did,starSpriteName,true,true);
                        }else
                        {
                            ChangeStar(did,starSpriteName,true,false);
                        }
                    }
                    if(currentLevel == 2 || currentLevel == 5 || currentLevel == 8)
                    {
                        if(did.name == "Crown")
                        {
                            did.gameObject.SetActive(false); 
                        }else if(did.name != "Star_3")
                        {
                            ChangeStar(did,starSpriteName,true,true);
                        }else
                        {
                            ChangeStar(did,starSpriteName,true,false);
                        }
                    }
                    // Second State
                    if(currentLevel == 9)
                    {
                        if(canGetReward)
                        {
                            if(did.name == "Crown")
                            {
                                did.gameObject.SetActive(false);
                            }else
                            {
                                ChangeStar(did,starSpriteName,true,true);
                            }
                        }else
                        {
                            if(did.name == "Crown")
                            {
                                ChangeStar(did,starSpriteName,true,false);
                            }else
                            {
                                ChangeStar(did,starSpriteName,false,false);
                            }
                        }
                    }
                    // Thrid State
                    if(currentLevel == 10)
                    {
                        if(did.name == "Crown")
                        {
                            ChangeStar(did,starSpriteName,true,true);
                        }else
                        {
                            ChangeStar(did,starSpriteName,false,false);
                        }
                    }
                break;
                case "Exp":
                    // Below level 10 the bar measures against the next level's threshold; at level
                    // 10 it uses Level_10 itself, so the bar is full.
                    if(currentLevel < 10)
                    {
                        ChangeExp(did,expSpriteName,canGetReward,exp,
                        long.Parse(GameManager.TextString("Achievement","Achievement_" + main.name, "Level_" + (1 + currentLevel).ToString())));
                    }else
                    {
                        ChangeExp(did,expSpriteName,canGetReward,exp,
                        long.Parse(GameManager.TextString("Achievement","Achievement_" + main.name, "Level_" + currentLevel.ToString())));
                    }
                break;
                case "Reward":
                    did.Find("Money").GetComponent<TextMesh>().text = rewardText;
                    did.Find("Coin").GetComponent<tk2dSprite>().SetSprite(coinSpriteName);
                    did.Find("Coin").localPosition = new Vector3(xOffset,-0.93f,0);
                break;
            }

            switch(did.name)
            {
                case "Title":
                    did.GetComponent<TextMesh>().text = GameManager.TextString("Achievement","Achievement_" + index, "Name_" + GameManager.language_Type);
                    did.GetComponent<TextMesh>().text = did.GetComponent<TextMesh>().text.Replace("\\n", "\n");
                    did.Find("Outline").GetComponent<TextMesh>().text = did.GetComponent<TextMesh>().text;
                break;
                case "Content":
                    did.GetComponent<TextMesh>().text = GameManager.TextString("Achievement","Achievement_" + index, "Content_" + GameManager.language_Type);
                    did.GetComponent<TextMesh>().text = did.GetComponent<TextMesh>().text.Replace("\\n", "\n");
                    did.Find("Outline").GetComponent<TextMesh>().text = did.GetComponent<TextMesh>().text;
                break;
            }
        }
    }

    /// <summary>
    /// A star slot holds a child with the same name, e.g. "Star_1" under "Star_1", that carries the
    /// fill sprite. parentActive shows the slot and childActive shows the fill. The sprite is set
    /// even when the slot is hidden.
    /// </summary>
    void ChangeStar(Transform main,string spriteName,bool parentActive,bool childActive)
    {
        main.gameObject.SetActive(parentActive);

        main.Find(main.name).GetComponent<tk2dSprite>().SetSprite(spriteName);
        main.Find(main.name).gameObject.SetActive(childActive);
    }

    /// <summary>
    /// Draws the progress bar, the "current/target" text, and the claim state of the card around
    /// it. main.parent must contain "Quest_Receive_" and "btn_GetReward".
    /// </summary>
    void ChangeExp(Transform main, string spriteName, bool hasComplete, double currentExp, double destExp)
    {
        // If currentExp is bigger than destExp
        if(currentExp > destExp)
        {
            // Capping keeps the bar from passing full and the text from showing more than the
            // target, e.g. 25 of 20 shows as 20/20.
            currentExp = destExp;
        } 

        // Sprite name
        main.GetComponent<tk2dClippedSprite>().SetSprite(spriteName);
        // Update bar 
        main.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(-1 * (1 - (float)currentExp/(float)destExp),0,1,1);

        // Convert to accurate number
        string number = string.Empty;
        number = GameManager.CurrencyType(currentExp);

        string destNumber = string.Empty;
        destNumber = GameManager.CurrencyType(destExp);

        // Update number
        main.Find("Number").GetComponent<TextMesh>().text  = number + "/" + destNumber;

        // Without a claim waiting, the numbers show and the button's collider is off, so taps do
        // not register.
        if(!hasComplete)
        {
            // Active - Actual number
            main.Find("Number").gameObject.SetActive(true);
            // Inactive - Complete word
            main.Find("Quest_Progress_Words_").gameObject.SetActive(false);
            // Inactive - ChatBubble
            main.parent.Find("Quest_Receive_").gameObject.SetActive(false);
            // Collider
            main.parent.Find("btn_GetReward").GetComponent<BoxCollider>().enabled = false;
        }else
        {
            string name = string.Empty;
            
            // In-active - Actual number
            main.Find("Number").gameObject.SetActive(false);

            // Active - Complete word
            main.Find("Quest_Progress_Words_").gameObject.SetActive(true);
            // The localized sprite name is the object's own name plus GameManager.language_Type,
            // as in LanguageSetting.
            name = main.Find("Quest_Progress_Words_").name;
            main.Find("Quest_Progress_Words_").GetComponent<tk2dSprite>().SetSprite(name + GameManager.language_Type);

            // Active - ChatBubble
            main.parent.Find("Quest_Receive_").gameObject.SetActive(true);
            name = main.parent.Find("Quest_Receive_").name;
            main.parent.Find("Quest_Receive_").GetComponent<tk2dSprite>().SetSprite(name + GameManager.language_Type);
            // Collider
            main.parent.Find("btn_GetReward").GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Sets fades from the anchor's world x. The left card's alpha is 1 - (leftPoint - x) /
    /// minBoundary and the right card's is (rightPoint - x) / minBoundary. Example for i = 0 at
    /// scale 1: the left card goes from 1 at x = 0 to 0 at x = -5, and the right card from 0 at x =
    /// 7.5 to 1 at x = 2.5.
    /// </summary>
    public void ChangeAlpha(Transform root, Transform left, Transform right, float leftPoint, float rightPoint)
	{
		tk2dSprite leftSpr = left.GetComponent<tk2dSprite>();
		// Alpha is not clamped here, so it can go below 0 or above 1 when the anchor is far from
		// the pair.
		leftSpr.color = new Color(leftSpr.color.r,leftSpr.color.g,leftSpr.color.b,1.0f * (1 - ((leftPoint - root.position.x)/ minBoundary)));

		tk2dSprite rightSpr = right.GetComponent<tk2dSprite>();
		rightSpr.color = new Color(rightSpr.color.r,rightSpr.color.g,rightSpr.color.b,1.0f * ((rightPoint - root.position.x)/ minBoundary));

		// Children get the same alpha as their parent card, through ChildAlpha.
		ChildAlpha(left,1.0f * (1 - ((leftPoint - root.position.x)/ minBoundary)));
		ChildAlpha(right,1.0f * ((rightPoint - root.position.x)/ minBoundary));
	}

	/// <summary>
	/// Applies alpha to the whole subtree by recursion. Each supported component on a child gets
	/// the value, so a child with several of them has each one changed.
	/// </summary>
	void ChildAlpha(Transform root, float alpha)
	{
		foreach(Transform did in root)
		{
			if(did.GetComponent<tk2dSprite>() != null)
			{
				tk2dSprite did_Spr = did.GetComponent<tk2dSprite>();
				did_Spr.color = new Color(did_Spr.color.r,did_Spr.color.g,did_Spr.color.b,alpha);
			}

			if(did.GetComponent<tk2dSlicedSprite>() != null)
			{
				tk2dSlicedSprite did_Spr = did.GetComponent<tk2dSlicedSprite>();
				// Sliced sprites are held between 0 and 0.76, so they never become fully opaque.
				did_Spr.color = new Color(did_Spr.color.r,did_Spr.color.g,did_Spr.color.b,Mathf.Clamp(alpha,0,0.76f));
			}

            if(did.GetComponent<tk2dClippedSprite>() != null)
			{
				tk2dClippedSprite did_Spr = did.GetComponent<tk2dClippedSprite>();
				did_Spr.color = new Color(did_Spr.color.r,did_Spr.color.g,did_Spr.color.b,alpha);
			}

			if(did.GetComponent<TextMesh>() != null)
			{
				TextMesh did_Spr = did.GetComponent<TextMesh>();
				did_Spr.color = new Color(did_Spr.color.r,did_Spr.color.g,did_Spr.color.b,alpha);
			}

			ChildAlpha(did,alpha);
		}
	}
}

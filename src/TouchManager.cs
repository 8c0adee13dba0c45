using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
#if (UNITY_ANDROID)
using JalreToAndroid;
using JalreToGambleAndroid;
#else
using JalreToIOS;
using JalreToGambleIOS;
#endif
using Dg.BlurEffect;
using System.Text;
using UnityEngine.UI;

public class TouchManager : MonoBehaviour
{

    #region Variables

    private Transform currentTouchSelection;
    private Transform tempSelection;
    private bool shouldPlayAnimation = false;
    public AudioSource button_AudioPlayer;

    private string selectedAvatarFrame;

    #endregion
    #region MyVariable
    private Vector3 startPos;
    private Vector3 touchDelta = Vector3.zero;
    private float magnitude = 0.0f;
    #endregion

    #region Main

    public void TouchDetection()
    {
        if (Input.touchCount == 1)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            RaycastHit raycastHit;

            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                if (Physics.Raycast(ray, out raycastHit, 100.0f)) //有碰到值
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Stationary)
                    {
                        startPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

                        //點到選項
                        if (currentTouchSelection == null && raycastHit.transform != null && raycastHit.transform.tag != "Card" && raycastHit.transform.name != "Card")
                        {
                            currentTouchSelection = raycastHit.transform;
                        }

                        //Slide監聽
                        if (raycastHit.transform != null)
                        {
                            switch (raycastHit.transform.tag)
                            {
                                case "Slide_Button": //按下滑動按鈕

                                    switch (GameManager.currentScene)
                                    {
                                        case CurrentScene.Titles:
                                            GameManager.titles_Manager.title_Anchor.localPosition = GameManager.titles_Manager.title_Anchor.localPosition;
                                            GameManager.titles_Manager.goal = GameManager.titles_Manager.title_Anchor.position.x;
                                            break;

                                        case CurrentScene.Quest:
                                            switch (GameManager.questAchievement_Manager.page)
                                            {
                                                case Page.Daily:
                                                    GameManager.questAchievement_Manager.dailyQuest_Anchor.localPosition = GameManager.questAchievement_Manager.dailyQuest_Anchor.localPosition;
                                                    GameManager.questAchievement_Manager.goal = GameManager.questAchievement_Manager.dailyQuest_Anchor.position.x;
                                                    break;

                                                case Page.Achievement:
                                                    GameManager.questAchievement_Manager.achievement_Anchor.localPosition = GameManager.questAchievement_Manager.achievement_Anchor.localPosition;
                                                    GameManager.questAchievement_Manager.goal = GameManager.questAchievement_Manager.achievement_Anchor.position.x;
                                                    break;
                                            }
                                            break;

                                        case CurrentScene.Friend:
                                            GameManager.friend_Manager.friendList_Transform.localPosition = GameManager.friend_Manager.friendList_Transform.localPosition;
                                            GameManager.friend_Manager.goal = GameManager.friend_Manager.friendList_Transform.position.y;
                                            GameManager.friend_Manager.opponentInfo.localScale = Vector3.zero;
                                            GameManager.friend_Manager.opponentInfo.gameObject.SetActive(false);
                                            break;

                                        case CurrentScene.Leaderboard:
                                            GameManager.leaderboards_Manager.goal = GameManager.leaderboards_Manager.rankList_Transform.position.y;
                                            GameManager.leaderboards_Manager.opponentInfo.localScale = Vector3.zero;
                                            GameManager.leaderboards_Manager.opponentInfo.gameObject.SetActive(false);
                                            break;

                                        case CurrentScene.Daily:
                                            switch (GameManager.currentDailyPage)
                                            {
                                                case Page.All:
                                                    GameManager.daily_Manager.rules_Transform.localPosition = GameManager.daily_Manager.rules_Transform.localPosition;
                                                    GameManager.daily_Manager.goal = GameManager.daily_Manager.rules_Transform.position.y;
                                                    break;

                                                case Page.Coin:
                                                    GameManager.daily_Manager.coin_Anchor.localPosition = GameManager.daily_Manager.coin_Anchor.localPosition;
                                                    GameManager.daily_Manager.goal = GameManager.daily_Manager.coin_Anchor.position.x;
                                                    break;

                                                case Page.Diamond:
                                                    GameManager.daily_Manager.diamond_Anchor.localPosition = GameManager.daily_Manager.diamond_Anchor.localPosition;
                                                    GameManager.daily_Manager.goal = GameManager.daily_Manager.diamond_Anchor.position.x;
                                                    break;
                                            }
                                            break;

                                        case CurrentScene.Purchase:
                                            switch (GameManager.purchase_Manager.page)
                                            {
                                                case Page.MainPurchase:
                                                    GameManager.purchase_Manager.main_Anchor.localPosition = GameManager.purchase_Manager.main_Anchor.localPosition;
                                                    GameManager.purchase_Manager.goal = GameManager.purchase_Manager.main_Anchor.position.x;
                                                    break;

                                                case Page.Diamond:
                                                    GameManager.purchase_Manager.diamond_Anchor.localPosition = GameManager.purchase_Manager.diamond_Anchor.localPosition;
                                                    GameManager.purchase_Manager.goal = GameManager.purchase_Manager.diamond_Anchor.position.x;
                                                    break;

                                                case Page.Coin:
                                                    GameManager.purchase_Manager.coin_Anchor.localPosition = GameManager.purchase_Manager.coin_Anchor.localPosition;
                                                    GameManager.purchase_Manager.goal = GameManager.purchase_Manager.coin_Anchor.position.x;
                                                    break;

                                                case Page.Other:
                                                    GameManager.purchase_Manager.other_Anchor.localPosition = GameManager.purchase_Manager.other_Anchor.localPosition;
                                                    GameManager.purchase_Manager.goal = GameManager.purchase_Manager.other_Anchor.position.x;
                                                    break;
                                                case Page.AvatarFrame:
                                                    GameManager.purchase_Manager.avatarFrame_Anchor.localPosition = GameManager.purchase_Manager.avatarFrame_Anchor.localPosition;
                                                    GameManager.purchase_Manager.goal = GameManager.purchase_Manager.avatarFrame_Anchor.localPosition.x;
                                                    break;
                                            }
                                            break;

                                        case CurrentScene.History:
                                            GameManager.history_Manager.historyList_Anchor.localPosition = GameManager.history_Manager.historyList_Anchor.localPosition;
                                            GameManager.history_Manager.goal = GameManager.history_Manager.historyList_Anchor.position.y;
                                            break;
                                    }
                                    break;
                            }
                        }
                    }

                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        if (raycastHit.transform != null && raycastHit.transform.tag == "Slide_Button" && raycastHit.transform.tag != "Card" && raycastHit.transform.name != "Card")
                        {
                            currentTouchSelection = raycastHit.transform;
                        }
                        //紀錄滑動位置
                        if (currentTouchSelection != null)
                        {
                            switch (currentTouchSelection.tag)
                            {
                                case "Slide_Button":
                                    Touch touch = Input.GetTouch(0);

                                    touchDelta = startPos - Camera.main.ScreenToWorldPoint(touch.position);
                                    startPos = Camera.main.ScreenToWorldPoint(touch.position);
                                    magnitude = touch.deltaPosition.magnitude / Time.deltaTime;                                    
                                    touchDelta.x *= -1;
                                    touchDelta.y *= -1;
                                    switch (GameManager.currentScene)
                                    {
                                        case CurrentScene.Titles:
                                            GameManager.titles_Manager.goal += touchDelta.x;
                                            if (currentTouchSelection.tag != "Slide_Button")
                                            {
                                                currentTouchSelection.GetComponent<Animation>().Play("Button_Out");
                                                currentTouchSelection = raycastHit.transform;
                                            }
                                            break;

                                        case CurrentScene.Quest:

                                            GameManager.questAchievement_Manager.goal += touchDelta.x;
                                            if (currentTouchSelection.tag != "Slide_Button")
                                            {
                                                currentTouchSelection.parent.GetComponent<Animation>().Play("Button_Out");
                                                currentTouchSelection = raycastHit.transform;
                                            }
                                            break;

                                        case CurrentScene.Friend:

                                            GameManager.friend_Manager.goal += touchDelta.y;
                                            GameManager.friend_Manager.opponentInfo.localScale = Vector3.zero;
                                            GameManager.friend_Manager.opponentInfo.gameObject.SetActive(false);
                                            break;

                                        case CurrentScene.Leaderboard:

                                            GameManager.leaderboards_Manager.goal += touchDelta.y;
                                            GameManager.leaderboards_Manager.opponentInfo.localScale = Vector3.zero;
                                            GameManager.leaderboards_Manager.opponentInfo.gameObject.SetActive(false);
                                            break;

                                        case CurrentScene.Daily:
                                            switch (GameManager.currentDailyPage)
                                            {
                                                case Page.All:
                                                    GameManager.daily_Manager.goal += touchDelta.y;
                                                    break;

                                                default:
                                                    GameManager.daily_Manager.goal += touchDelta.x;
                                                    break;
                                            }

                                            break;

                                        case CurrentScene.Purchase:
                                            GameManager.purchase_Manager.goal += touchDelta.x;
                                            if (currentTouchSelection.tag != "Slide_Button")
                                            {
                                                currentTouchSelection.GetComponent<Animation>().Play("Button_Out");
                                                currentTouchSelection = raycastHit.transform;
                                            }
                                            break;

                                        case CurrentScene.History:
                                            GameManager.history_Manager.goal += touchDelta.y;

                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                    #region PlayAnim~!~!
                    if (shouldPlayAnimation == false)//冷身
                    {
                        if (currentTouchSelection != null && currentTouchSelection.name != "Card" && currentTouchSelection.tag != "Card")
                        {
                            if (raycastHit.transform != null) 
                            {
                                if (currentTouchSelection == raycastHit.transform)
                                {
                                    tempSelection = currentTouchSelection;

                                    switch (raycastHit.transform.name)
                                    {
                                        case "btn_menu_Play":
                                            GameManager.menu_Manager.Stop();
                                            raycastHit.transform.GetComponent<Animation>().Play("Button_In");
                                            break;

                                        case "btn_menuPersonal_Home":
                                            if (GameManager.currentScene != CurrentScene.Menu)
                                            {
                                                raycastHit.transform.GetComponent<tk2dSprite>().SetSprite("btn_home_press");
                                            }
                                            else
                                            {
                                                raycastHit.transform.GetComponent<tk2dSprite>().SetSprite("btn_setting_press");
                                            }
                                            break;

                                        case "btn_Level":
                                            raycastHit.transform.parent.GetComponent<Animation>().Play("Button_In");
                                            break;

                                        case "btn_GetReward":
                                            raycastHit.transform.parent.GetComponent<Animation>().Play("Button_In");
                                            break;

                                        case "Chest_Open":
                                            if (!raycastHit.transform.GetComponent<Animation>().IsPlaying("Chest_Sparkle"))
                                            {
                                                raycastHit.transform.GetComponent<Animation>().Play("Button_In");
                                            }
                                            break;

                                        case "Chest_Open_VIP":
                                            if (!raycastHit.transform.GetComponent<Animation>().IsPlaying("Chest_Sparkle"))
                                            {
                                                raycastHit.transform.GetComponent<Animation>().Play("Button_In");
                                            }
                                            break;

                                        case "btn_UpgradeConfirm":
                                            raycastHit.transform.GetComponent<Animation>().Stop();
                                            raycastHit.transform.GetComponent<Animation>().Play("Button_In");
                                            break;

                                        default:
                                            if (raycastHit.transform.name != "btn_Slide")
                                            {
                                                if (raycastHit.transform.name != "Card" && raycastHit.transform.tag != "Card")
                                                {
                                                    if (raycastHit.transform.GetComponent<Animation>() != null && raycastHit.transform.GetComponent<Animation>().GetClipCount() >= 2)
                                                    {
                                                        raycastHit.transform.GetComponent<Animation>().Play("Button_In");

                                                    }
                                                }
                                            }
                                            break;
                                    }

                                    shouldPlayAnimation = true;
                                   
                                }
                            }
                        }                        
                    }
                    #endregion
                }
                else //點到沒有碰到的地方
                {
                    #region EndAnim
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        currentTouchSelection = null;
                        tempSelection = null;
                        shouldPlayAnimation = false;
                    }
                    else
                    {
                        if (shouldPlayAnimation == true && tempSelection != null)//關閉動畫
                        {
                            switch (tempSelection.name)
                            {
                                case "btn_menu_Play":
                                    GameManager.menu_Manager.Idle();
                                    break;

                                case "btn_menuPersonal_Home":
                                    tempSelection.GetComponent<tk2dSprite>().SetSprite(GameManager.currentScene != CurrentScene.Menu ? "btn_home" : "btn_setting");
                                    break;

                                case "btn_menuCurrency_Setting":
                                    tempSelection.GetComponent<tk2dSprite>().SetSprite("btn_setting");
                                    break;

                                case "btn_Level":
                                    tempSelection.parent.GetComponent<Animation>().Play("Button_Out");
                                    break;

                                case "btn_GetReward":
                                    tempSelection.parent.GetComponent<Animation>().Play("Button_Out");
                                    break;

                                case "Chest_Close":
                                    if (GameManager.chest_Manager.chestState == State.Idle)
                                    {
                                        tempSelection.GetComponent<Animation>().Play("Chest_Idle");
                                    }
                                    else
                                    {
                                        tempSelection.GetComponent<Animation>().Play("Button_Out");
                                    }
                                    break;

                                case "Chest_Open":
                                    if (!tempSelection.GetComponent<Animation>().IsPlaying("Chest_Sparkle"))
                                    {
                                        tempSelection.GetComponent<Animation>().Play("Button_Out");
                                    }
                                    break;

                                case "Chest_Close_VIP":
                                    if (GameManager.chest_Manager.vipChestState == State.Idle)
                                    {
                                        tempSelection.GetComponent<Animation>().Play("Chest_Idle");
                                    }
                                    else
                                    {
                                        tempSelection.GetComponent<Animation>().Play("Button_Out");
                                    }
                                    break;

                                case "Chest_Open_VIP":
                                    if (!tempSelection.GetComponent<Animation>().IsPlaying("Chest_Sparkle"))
                                    {
                                        tempSelection.GetComponent<Animation>().Play("Button_Out");
                                    }
                                    break;

                                case "btn_UpgradeConfirm":
                                    tempSelection.GetComponent<Animation>().Play("Arrow_Active");
                                    break;
                            }
                        }
                    }

                    tempSelection = null;
                    shouldPlayAnimation = false;
                    #endregion

                }
            }

            else if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                touchDelta.x *= magnitude * Time.deltaTime * 0.05f;
                shouldPlayAnimation = false;
                tempSelection = null;
                ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                if (Physics.Raycast(ray, out raycastHit, 100.0f))//有碰到值
                {

                    if (currentTouchSelection != null && raycastHit.transform != null && currentTouchSelection.name != "Card" && currentTouchSelection.tag != "Card" && raycastHit.transform.tag != "Card" && raycastHit.transform.name != "Card" && currentTouchSelection == raycastHit.transform)
                    {
                        if (currentTouchSelection.name != "btn_Level" && currentTouchSelection.tag != "Slide_Button" && currentTouchSelection.name != "Mask_Top" && currentTouchSelection.name != "Mask_Bottom")
                        {
                            button_AudioPlayer.PlayOneShot(GameManager.game_Manager.effectClips[0]);
                        }
                        switch (raycastHit.transform.name)
                        {
                            case "btn_menu_PurchasePage":
                                if (GameManager.currentScene != CurrentScene.Purchase)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                    GameManager.currentPurchasePage = Page.MainPurchase;
                                }
                                else
                                {
                                    if (GameManager.currentPurchasePage != Page.MainPurchase)
                                    {
                                        GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                        GameManager.currentPurchasePage = Page.MainPurchase;
                                    }
                                    else
                                    {
                                        GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                    }
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_menu_TitlePage":
                                if (GameManager.currentScene != CurrentScene.WIP)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.WIP);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_menu_QuestPage":
                                if (GameManager.currentScene != CurrentScene.Quest)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Quest);
                                    GameManager.currentPage = Page.MainQuest;
                                }
                                else
                                {
                                    if (GameManager.currentPage != Page.MainQuest)
                                    {
                                        GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Quest);
                                        GameManager.currentPage = Page.MainQuest;
                                    }
                                    else
                                    {
                                        GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                    }
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_menu_FriendsPage":
                                if (GameManager.currentScene != CurrentScene.WIP)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.WIP);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_menu_LeaderboardsPage":
							    if(GameManager.currentScene == CurrentScene.Leaderboard)
							    {
							        if(GameManager.leaderboards_Manager.currentPage=="Leaderboard")
							        {
							            GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
							        }
							        else
							        {
							            GameManager.leaderboards_Manager.currentPage="Leaderboard";
							            GameManager.leaderboards_Manager.Info_Out();
							        }
							    }
							    else
							    {
							        GameManager.leaderboards_Manager.currentPage="Leaderboard";
                                                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Leaderboard);
							    }
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;
							

                            case "btn_menu_ChestPage":
                                if (GameManager.currentScene != CurrentScene.Chest)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Chest);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_menu_Play":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Level);
                                break;

                            case "btn_menu_More":

                                GameManager.inMissionWall = true;
                                GameManager.universalRewards = 0;
                                JalreTo.ShowOfferWall(GameManager.game_Manager.gameObject, "OnMissionWallBack");
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_menu_Daily":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Daily);
                                GameManager.currentDailyPage = Page.MainDaily;
                                break;

                            case "btn_menuPersonal_Home":

                                if (GameManager.currentScene != CurrentScene.Menu)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                    raycastHit.transform.GetComponent<tk2dSprite>().SetSprite("btn_setting");
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Setting);
                                    raycastHit.transform.GetComponent<tk2dSprite>().SetSprite("btn_home");

                                }
                                break;

                            case "btn_menuPersonal_Rename":
                                if (GameManager.currentScene != CurrentScene.Rename)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Rename);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);

                                }
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;                            



                            case "btn_menuPersonal_Title":
                                if (GameManager.currentScene != CurrentScene.WIP)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.WIP);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;


                            case "btn_menuPersonal_Personal":
                                if (GameManager.currentScene != CurrentScene.Personal)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Personal);                                    
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);

                                }
                                break;
                            case "btn_menuCurrency_Setting":
                                if (GameManager.currentScene != CurrentScene.Setting)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Setting);
                                    
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                    
                                }
                                raycastHit.transform.GetComponent<tk2dSprite>().SetSprite("btn_setting");
                                break;                            

                            case "btn_menuCurrency_Coin":
                                if (GameManager.currentScene != CurrentScene.Purchase)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                    GameManager.currentPurchasePage = Page.Coin;
                                }
                                else
                                {
                                    if (GameManager.currentPurchasePage == Page.MainPurchase)
                                    {
                                        GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                        GameManager.currentPurchasePage = Page.Coin;
                                    }
                                    else
                                    {
                                        GameManager.currentPurchasePage = Page.Coin;
                                        GameManager.purchase_Manager.SwitchPage(GameManager.currentPurchasePage);
                                    }

                                }
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_menuCurrency_Diamond":
                                if (GameManager.currentScene != CurrentScene.Purchase)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                    GameManager.currentPurchasePage = Page.Diamond;
                                }
                                else
                                {
                                    if (GameManager.currentPurchasePage == Page.MainPurchase)
                                    {
                                        GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                        GameManager.currentPurchasePage = Page.Diamond;
                                    }
                                    else
                                    {
                                        GameManager.currentPurchasePage = Page.Diamond;
                                        GameManager.purchase_Manager.SwitchPage(GameManager.currentPurchasePage);
                                    }

                                }
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_Level":
                                GameManager.level_Manager.currentLevel = int.Parse(raycastHit.transform.parent.name);
                                raycastHit.transform.parent.GetComponent<Animation>().Play("Button_Out");
                                button_AudioPlayer.PlayOneShot(GameManager.game_Manager.effectClips[0]);
                                

                                if (GameManager.gameSave.Currency < 5000)
                                {
                                    GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_ERROR_COIN", GameManager.language_Type), new string[2] { "Close", "GoLook" }, 1);

                                }
                                else
                                {
                                    bool tutorialStatus = ObscuredPrefs.GetBool("Tutorial", true);
                                    if (tutorialStatus)
                                    {
                                        GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_TUTORIAL", GameManager.language_Type), new string[2] { "No", "Yes" }, 5);
                                        ObscuredPrefs.SetBool("Tutorial", false);
                                    }
                                    else
                                    {
                                        GameManager.currentLevel = GameManager.level_Manager.currentLevel;
                                        GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Gameplay);
                                    }
                                }

                                break;

                            case "btn_UpgradeConfirm":
                                if (GameManager.gameSave.Currency >= 1000000000 && GameManager.gameSave.CurrencyLevel < 9)
                                {
                                    GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_COINUPGRADE", GameManager.language_Type), new string[2] { "No", "Yes" }, 10);
                                }
                                else
                                {
                                    GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_ERROR_COINUPGRADE", GameManager.language_Type), new string[1] { "Submit"}, 10);
                                }                              
                                break;

                            case "btn_CoinUpgrade_Exit":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Titles);
                                GameManager.currentUpgradePage = Page.MainUpgrade;
                                break;

                            case "btn_UpgradeTitle":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Titles);
                                GameManager.currentUpgradePage = Page.Titles;
                                break;

                            case "btn_UpgradeCoin":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Titles);
                                GameManager.currentUpgradePage = Page.CoinUpgrade;
                                break;

                            case "btn_TitleUpgrade":
                                GameManager.titles_Manager.currentTitle = raycastHit.transform.parent.name;

                                if ((GameManager.titles_Manager.currentTitle == ((int)GameManager.gameSave.CurrentTitle + 1).ToString()) 
                                    && GameManager.gameSave.Currency >= long.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Coin"))
                                    && long.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Coin")) > 0)
                                {
                                    GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_COIN_UPGRADE", GameManager.language_Type), new string[2] { "No", "Yes" }, 2);
                                }

                                else if ((GameManager.titles_Manager.currentTitle == ((int)GameManager.gameSave.CurrentTitle + 1).ToString())
                                    && long.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Coin")) <= 0
                                    && GameManager.gameSave.Diamond >= int.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Diamond"))
                                    && int.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Diamond")) > 0)
                                {
                                    GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_DIAMOND_UPGRADE", GameManager.language_Type), new string[2] { "No", "Yes" }, 3);
                                }
                                else if ((GameManager.titles_Manager.currentTitle == ((int)GameManager.gameSave.CurrentTitle + 1).ToString())
                                    && GameManager.gameSave.Currency < long.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Coin"))
                                    && long.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Coin")) > 0)
                                {
                                    GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_ERROR_COIN", GameManager.language_Type), new string[2] { "No", "Yes" }, 1);
                                }
                                else if ((GameManager.titles_Manager.currentTitle == ((int)GameManager.gameSave.CurrentTitle + 1).ToString())
                                    && int.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Diamond")) > 0
                                    && GameManager.gameSave.Diamond < int.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Diamond")))
                                {
                                    GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_ERROR_DIAMOND", GameManager.language_Type), new string[2] { "No", "Yes" }, 0);
                                }
                                break;

                            case "btn_DailyQuest":
                                if (GameManager.currentScene != CurrentScene.WIP)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.WIP);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }
                                break;

                            case "btn_Achievement":
                                if (GameManager.currentScene != CurrentScene.WIP)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.WIP);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }
                                break;


                            case "btn_SignIn":
                                if (GameManager.currentScene != CurrentScene.SignIn)
                                {
                                    GameManager.signIn_Manager.isFromMenu = false;
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.SignIn);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }
                                break;

                            case "btn_GetReward":
                                if (int.Parse(raycastHit.transform.parent.name) >= 1)
                                {
                                    int rewards = int.Parse(raycastHit.transform.parent.Find("Reward").Find("Money").GetComponent<TextMesh>().text);

                                    if (rewards >= 500)
                                    {
                                        GameManager.CoinUpdate(rewards, false);
                                        GameManager.popUp_Manager.rewards = rewards;
                                        GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_REWARD_COIN", GameManager.language_Type), new string[]{"Submit"}, 0);

                                    }
                                    else
                                    {
                                        GameManager.DiamondUpdate(rewards, false);
                                        GameManager.popUp_Manager.rewards = rewards;
                                        GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_REWARD_DIAMOND", GameManager.language_Type), new string[]{"Submit"}, 0);
                                    }

                                    switch (GameManager.questAchievement_Manager.page)
                                    {
                                        case Page.Daily:

                                            switch (raycastHit.transform.parent.name)
                                            {
                                                case "1":
                                                    GameManager.gameSave.Daily_Played_Level += LevelCheck(GameManager.gameSave.Daily_Played_Level, 4);
                                                    break;

                                                case "2":
                                                    GameManager.gameSave.Daily_Win_Level += LevelCheck(GameManager.gameSave.Daily_Win_Level, 4);
                                                    break;

                                                case "3":
                                                    GameManager.gameSave.Daily_Lost_Level += LevelCheck(GameManager.gameSave.Daily_Lost_Level, 4);
                                                    break;

                                                case "4":
                                                    GameManager.gameSave.Daily_Add_Level += LevelCheck(GameManager.gameSave.Daily_Add_Level, 4);
                                                    break;

                                                case "5":
                                                    GameManager.gameSave.Daily_Coin_Level += LevelCheck(GameManager.gameSave.Daily_Coin_Level, 4);
                                                    break;

                                                case "6":
                                                    GameManager.gameSave.Daily_Diamond_Level += LevelCheck(GameManager.gameSave.Daily_Diamond_Level, 4);
                                                    break;

                                                case "7":
                                                    GameManager.gameSave.Daily_SuccessfulInvite_Level += LevelCheck(GameManager.gameSave.Daily_SuccessfulInvite_Level, 4);
                                                    break;

                                                case "8":
                                                    GameManager.gameSave.Daily_RequestInvite_Level += LevelCheck(GameManager.gameSave.Daily_RequestInvite_Level, 4);
                                                    break;

                                                case "9":
                                                    GameManager.gameSave.Daily_Share_Level += LevelCheck(GameManager.gameSave.Daily_Share_Level, 4);
                                                    break;
                                            }

                                            break;

                                        case Page.Achievement:
                                            switch (raycastHit.transform.parent.name)
                                            {
                                                case "1":
                                                    GameManager.gameSave.Achievement_Played_Level += LevelCheck(GameManager.gameSave.Achievement_Played_Level, 10);
                                                    break;

                                                case "2":
                                                    GameManager.gameSave.Achievement_Win_Level += LevelCheck(GameManager.gameSave.Achievement_Win_Level, 10);
                                                    break;

                                                case "3":
                                                    GameManager.gameSave.Achievement_Lost_Level += LevelCheck(GameManager.gameSave.Achievement_Lost_Level, 10);
                                                    break;

                                                case "4":
                                                    GameManager.gameSave.Achievement_Add_Level += LevelCheck(GameManager.gameSave.Achievement_Add_Level, 10);
                                                    break;

                                                case "5":
                                                    GameManager.gameSave.Achievement_Coin_Level += LevelCheck(GameManager.gameSave.Achievement_Coin_Level, 10);
                                                    break;

                                                case "6":
                                                    GameManager.gameSave.Achievement_Diamond_Level += LevelCheck(GameManager.gameSave.Achievement_Diamond_Level, 10);
                                                    break;

                                                case "7":
                                                    GameManager.gameSave.Achievement_SuccessfulInvite_Level += LevelCheck(GameManager.gameSave.Achievement_SuccessfulInvite_Level, 10);
                                                    break;

                                                case "8":
                                                    GameManager.gameSave.Achievement_RequestInvite_Level += LevelCheck(GameManager.gameSave.Achievement_RequestInvite_Level, 10);
                                                    break;

                                                case "9":
                                                    GameManager.gameSave.Achievement_Share_Level += LevelCheck(GameManager.gameSave.Achievement_Share_Level, 10);
                                                    break;

                                                case "10":
                                                    GameManager.gameSave.Achievement_Pair_Level += LevelCheck(GameManager.gameSave.Achievement_Pair_Level, 10);
                                                    break;
                                                case "11":
                                                    GameManager.gameSave.Achievement_TwoPair_Level += LevelCheck(GameManager.gameSave.Achievement_TwoPair_Level, 10);
                                                    break;
                                                case "12":
                                                    GameManager.gameSave.Achievement_ThreeOfAKind_Level += LevelCheck(GameManager.gameSave.Achievement_ThreeOfAKind_Level, 10);
                                                    break;
                                                case "13":
                                                    GameManager.gameSave.Achievement_Straight_Level += LevelCheck(GameManager.gameSave.Achievement_Straight_Level, 10);
                                                    break;
                                                case "14":
                                                    GameManager.gameSave.Achievement_FullHouse_Level += LevelCheck(GameManager.gameSave.Achievement_FullHouse_Level, 10);
                                                    break;
                                                case "15":
                                                    GameManager.gameSave.Achievement_Flush_Level += LevelCheck(GameManager.gameSave.Achievement_Flush_Level, 10);
                                                    break;
                                                case "16":
                                                    GameManager.gameSave.Achievement_FourOfAKind_Level += LevelCheck(GameManager.gameSave.Achievement_FourOfAKind_Level, 10);
                                                    break;
                                                case "17":
                                                    GameManager.gameSave.Achievement_StraightFlush_Level += LevelCheck(GameManager.gameSave.Achievement_StraightFlush_Level, 10);
                                                    break;
                                                case "18":
                                                    GameManager.gameSave.Achievement_RoyalStraightFlush_Level += LevelCheck(GameManager.gameSave.Achievement_RoyalStraightFlush_Level, 10);
                                                    break;
                                                case "19":
                                                    GameManager.gameSave.Achievement_KnockOuts_Level += LevelCheck(GameManager.gameSave.Achievement_KnockOuts_Level, 10);
                                                    break;
                                                case "20":
                                                    GameManager.gameSave.Achievement_ShowHand_Level += LevelCheck(GameManager.gameSave.Achievement_ShowHand_Level, 10);
                                                    break;
                                                case "21":
                                                    GameManager.gameSave.Achievement_Folded_Level += LevelCheck(GameManager.gameSave.Achievement_Folded_Level, 10);
                                                    break;
                                            }
                                            break;
                                    }

                                    raycastHit.transform.parent.GetComponent<Animation>().Play("Reward_Get");
                                    GameManager.questAchievement_Manager.Reset();
                                    GameManager.menu_Manager.UpdateIcons();
                                    GameManager.SaveGame();
                                }

                                break;

                            case "Input_Code":

                                GameManager.friend_Manager.keyboard = new TouchScreenKeyboard(string.Empty, TouchScreenKeyboardType.Default, true, false, false, false, string.Empty);
                                GameManager.friend_Manager.inviteCode.text = string.Empty;
                                GameManager.friend_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.friend_Manager.opponentInfo.gameObject.SetActive(false);

                                break;

                            case "Info":
                                GameManager.friend_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.friend_Manager.opponentInfo.gameObject.SetActive(false);
                               
                                break;

                            case "btn_Confirm":
                               
                                if (GameManager.friend_Manager.inviteCode.text.Length == 6)
                                {
                                    //Server
                                    string code = GameManager.friend_Manager.inviteCode.text;
                                    GameManager.friend_Manager.inviteCode.text = string.Empty;
                                    raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                    GameManager.friend_Manager.btn_Confirm_Sprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                                    JalreToGamble.GambleInvite(GameManager.game_Manager, GameManager.friend_Manager.gameObject, "OnSendInviteSuccess", code, null);

                                }
                                else
                                {
                                    string code = GameManager.friend_Manager.inviteCode.text;
                                    raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                    GameManager.friend_Manager.btn_Confirm_Sprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                                    JalreToGamble.GambleInvite(GameManager.game_Manager, GameManager.friend_Manager.gameObject, "OnSendInviteSuccess", code, null);
                                }
                                GameManager.friend_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.friend_Manager.opponentInfo.gameObject.SetActive(false);
                                GameManager.friend_Manager.Reset();
                                break;

                            case "btn_Share":
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                string str = GameManager.TextString("Others", "Share_Body", GameManager.language_Type);
                                str = str.Replace("[invitecode]", GameManager.friend_Manager.ownInviteCode.text);
                                str = str.Replace("\\n", "\n");
                                JalreTo.Share(GameManager.TextString("Others", "Share_Title", GameManager.language_Type), str, null);
                                GameManager.gameSave.Daily_RequestInvite++;
                                GameManager.gameSave.Achievement_RequestInvite++;
                                GameManager.menu_Manager.UpdateIcons();
                                GameManager.SaveGame();
                                GameManager.friend_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.friend_Manager.opponentInfo.gameObject.SetActive(false);
                                break;

                            case "btn_Retrieve":
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                JalreToGamble.ReceiveGambleInvite(GameManager.game_Manager, GameManager.friend_Manager.gameObject, "OnReceiveRewardSuccess", null);
                                GameManager.friend_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.friend_Manager.opponentInfo.gameObject.SetActive(false);
                                break;

                            case "btn_RetrieveExtra":
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                JalreToGamble.ReceiveGambleExtraInvite(GameManager.game_Manager, GameManager.friend_Manager.gameObject, "OnReceiveExtraRewardSuccess", null);
                                GameManager.friend_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.friend_Manager.opponentInfo.gameObject.SetActive(false);
                                break;

                            case "btn_Opponent":
                                GameManager.friend_Manager.opponentInfo.gameObject.SetActive(true);
                                GameManager.friend_Manager.opponentInfo.position = new Vector3((raycastHit.transform.parent.position.x + (2.54f * GameManager.scale)), (raycastHit.transform.parent.position.y + (3.16f * GameManager.scale)), 0);
                                int index = int.Parse(raycastHit.transform.parent.name) - 1;
                                GameManager.friend_Manager.friendIndex = index;

                                Transform friendOppInfo_Level = GameManager.friend_Manager.opponentInfo.Find("Level");
                                friendOppInfo_Level.GetComponent<TextMesh>().text = GameManager.friend_Manager.friend[index].titleLevel.ToString();
                                GameManager.friend_Manager.friendLevel = GameManager.friend_Manager.friend[index].titleLevel;

                                Transform friendOppInfo_Name = GameManager.friend_Manager.opponentInfo.Find("Name");
                                GameManager.friend_Manager.friendName=GameManager.friend_Manager.friend[index].name;
                                friendOppInfo_Name.GetComponent<TextMesh>().text = GameManager.friend_Manager.friend[index].name;

#region Unity 5.2 had problem with Find, i use Transform instead
                                foreach (Transform child in friendOppInfo_Name)
                                {
                                    child.GetComponent<TextMesh>().text = GameManager.friend_Manager.friend[index].name;
                                }
#endregion

                                GameManager.friend_Manager.friendAvatarFrame = GameManager.friend_Manager.friend[index].headFrame;

                                long plays = GameManager.friend_Manager.friend[index].plays;
                                GameManager.friend_Manager.friendPlayed = plays;
                                long wins = GameManager.friend_Manager.friend[index].wins;
                                GameManager.friend_Manager.friendWin = wins;
                                float winP = 0;
                                if (wins != 0 && plays != 0)
                                {
                                    winP = ((float)wins / (float)plays) * 100;
                                }

                                Transform friendOppInfo_WinRate = GameManager.friend_Manager.opponentInfo.Find("WinRate");

                                friendOppInfo_WinRate.Find("Percentage").GetComponent<TextMesh>().text = winP.ToString("F0") + " %";


                                Transform friendOppInfo_winrate_Title = friendOppInfo_WinRate.Find("Text");
                                friendOppInfo_winrate_Title.GetComponent<TextMesh>().text = GameManager.TextString("Others", "WinRate", GameManager.language_Type);

#region Unity 5.2 had problem with Find, i use Transform instead
                                foreach (Transform child in friendOppInfo_winrate_Title)
                                {
                                    child.GetComponent<TextMesh>().text = GameManager.TextString("Others", "WinRate", GameManager.language_Type);
                                }
#endregion

                                GameManager.friend_Manager.friendCoin = GameManager.friend_Manager.friend[index].coin;

                                Transform friendOppInfo_Info = GameManager.friend_Manager.opponentInfo.Find("btn_friend_Info").Find("Details_");
                                friendOppInfo_Info.GetComponent<tk2dSprite>().SetSprite(friendOppInfo_Info.name + GameManager.language_Type);

								//!!!!!Pics System!!!!!
								if (GameManager.friend_Manager.profilePics.Count > 0)
								{
									bool existed = false;
									for (int i = 0; i < GameManager.friend_Manager.profilePics.Count; ++i)
                                    {
                                        if (GameManager.friend_Manager.friend[index].name == GameManager.friend_Manager.profilePics[i].id)
                                        {
                                            Sprite sprite = Sprite.Create(GameManager.friend_Manager.profilePics[i].image, new Rect(0, 0, GameManager.friend_Manager.profilePics[i].image.width, GameManager.friend_Manager.profilePics[i].image.height), new Vector2(0.5f, 0.5f), 100);
                                            GameManager.friend_Manager.opponentInfo.Find("Profile").GetComponent<SpriteRenderer>().sprite = sprite;
											existed = true;
                                        }
										if (i == GameManager.friend_Manager.profilePics.Count - 1 && existed == false)
                                        {
											if (GameManager.friend_Manager.friend[index].imageURL != null)
                                            {
                                                StartCoroutine(GameManager.friend_Manager.LoadProfile(GameManager.friend_Manager.friend[index].imageURL, GameManager.friend_Manager.opponentInfo.Find("Profile").GetComponent<SpriteRenderer>(), GameManager.friend_Manager.friend[index].name));
                                            }
                                            else
                                            {
                                                Sprite sprite = Sprite.Create(GameManager.originalTexture, new Rect(0, 0, GameManager.originalTexture.width, GameManager.originalTexture.height), new Vector2(0.5f, 0.5f), 100);
                                                GameManager.friend_Manager.opponentInfo.Find("Profile").GetComponent<SpriteRenderer>().sprite = sprite;
                                                GameManager.friend_Manager.profilePics.Add(new FriendProfilePics(GameManager.friend_Manager.friend[index].name, GameManager.originalTexture));
                                            }
                                        }
                                    }
                                }
                                else
								{
								    if (GameManager.friend_Manager.friend[index].imageURL != null)
                                    {
                                        StartCoroutine(GameManager.friend_Manager.LoadProfile(GameManager.friend_Manager.friend[index].imageURL, GameManager.friend_Manager.opponentInfo.Find("Profile").GetComponent<SpriteRenderer>(), GameManager.friend_Manager.friend[index].name));
                                    }
                                    else
                                    {
                                        Sprite sprite = Sprite.Create(GameManager.originalTexture, new Rect(0, 0, GameManager.originalTexture.width, GameManager.originalTexture.height), new Vector2(0.5f, 0.5f), 100);
                                        GameManager.friend_Manager.opponentInfo.Find("Profile").GetComponent<SpriteRenderer>().sprite = sprite;
                                        GameManager.friend_Manager.profilePics.Add(new FriendProfilePics(GameManager.friend_Manager.friend[index].name, GameManager.originalTexture));
                                    }
								}
								//!!!!!Pics System!!!!!

								GameManager.purchase_Manager.ChangeAvatarFrame(GameManager.friend_Manager.opponentInfo.Find("Profile").GetComponent<SpriteRenderer>(), GameManager.friend_Manager.friendAvatarFrame);

                                GameManager.friend_Manager.opponentInfo.GetComponent<Animation>().Play("Info_In");
                                break;

                            case "btn_friend_Info":
                                GameManager.friend_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.friend_Manager.opponentInfo.gameObject.SetActive(false);
                                GameManager.friend_Manager.currentPage = "Info";
                                GameManager.friend_Manager.FriendInfo();
                                GameManager.friend_Manager.Info_In();
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "Leaderboard_Info":
                                GameManager.leaderboards_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.leaderboards_Manager.opponentInfo.gameObject.SetActive(false);
                                break;

                            case "btn_Coin":
                                if (GameManager.leaderboards_Manager.tab != Tab.Coin)
                                {
                                    GameManager.leaderboards_Manager.ResetList(Tab.Coin, JalreToGamble.RankingCoin.rankingDatas, JalreToGamble.RankingCoin);
                                    GameManager.leaderboards_Manager.UpdateProfile();
                                }
                                GameManager.leaderboards_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.leaderboards_Manager.opponentInfo.gameObject.SetActive(false);
                                break;

                            case "btn_Diamond":
                                if (GameManager.leaderboards_Manager.tab != Tab.Diamond)
                                {
                                    GameManager.leaderboards_Manager.ResetList(Tab.Diamond, JalreToGamble.RankingDiamond.rankingDatas, JalreToGamble.RankingDiamond);
                                }
                                GameManager.leaderboards_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.leaderboards_Manager.opponentInfo.gameObject.SetActive(false);
                                break;

                            case "btn_Played":
                                if (GameManager.leaderboards_Manager.tab != Tab.Played)
                                {
                                    GameManager.leaderboards_Manager.ResetList(Tab.Played, JalreToGamble.RankingPlay.rankingDatas, JalreToGamble.RankingPlay);
                                }
                                GameManager.leaderboards_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.leaderboards_Manager.opponentInfo.gameObject.SetActive(false);
                                break;

                            case "btn_Won":
                                if (GameManager.leaderboards_Manager.tab != Tab.Won)
                                {
                                    GameManager.leaderboards_Manager.ResetList(Tab.Won, JalreToGamble.RankingWin.rankingDatas, JalreToGamble.RankingWin);
                                }
                                GameManager.leaderboards_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.leaderboards_Manager.opponentInfo.gameObject.SetActive(false);
                                break;

                            case "btn_Village":
                                GameManager.leaderboards_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.leaderboards_Manager.opponentInfo.gameObject.SetActive(false);
                                break;

                            case "btn_Leaderboard_Opponent":

                                JalreToGamble.Ranking tempList = new JalreToGamble.Ranking();
                                switch (GameManager.leaderboards_Manager.tab)
                                {
                                    case Tab.Coin:
                                        tempList = JalreToGamble.RankingCoin;
                                        break;

                                    case Tab.Diamond:
                                        tempList = JalreToGamble.RankingDiamond;
                                        break;

                                    case Tab.Played:
                                        tempList = JalreToGamble.RankingPlay;
                                        break;

                                    case Tab.Won:
                                        tempList = JalreToGamble.RankingWin;
                                        break;
                                }

                                GameManager.leaderboards_Manager.opponentInfo.gameObject.SetActive(true);
                                
                                GameManager.leaderboards_Manager.opponentInfo.position = new Vector3(raycastHit.transform.parent.position.x - (1.1f * GameManager.scale), raycastHit.transform.parent.position.y + (1.69f * GameManager.scale), 0);
                                GameManager.leaderboards_Manager.opponentIndex = int.Parse(raycastHit.transform.parent.name) - 1;
                                int opponentIndex = GameManager.leaderboards_Manager.opponentIndex;

                                Transform opponentInfo_Level = GameManager.leaderboards_Manager.opponentInfo.Find("Level");
                                opponentInfo_Level.GetComponent<TextMesh>().text = tempList.rankingDatas[opponentIndex].titleLevel.ToString();
                                GameManager.leaderboards_Manager.opponentLevel = tempList.rankingDatas[opponentIndex].titleLevel;

                                Transform opponentInfo_Name = GameManager.leaderboards_Manager.opponentInfo.Find("Name");                                
                                GameManager.leaderboards_Manager.opponentName = tempList.rankingDatas[opponentIndex].name;
                                opponentInfo_Name.GetComponent<TextMesh>().text = tempList.rankingDatas[opponentIndex].name;

#region Unity 5.2 had problem with Find, i use Transform instead
                                foreach (Transform child in opponentInfo_Name)
                                {
                                    child.GetComponent<TextMesh>().text = tempList.rankingDatas[opponentIndex].name;
                                }
#endregion

                                GameManager.leaderboards_Manager.opponentAvatarFrame = tempList.rankingDatas[opponentIndex].headFrame;
												
								long plays2 = tempList.rankingDatas[opponentIndex].playCount;
								GameManager.leaderboards_Manager.opponentPlayed = plays2;
								long wins2 = tempList.rankingDatas[opponentIndex].winCount;
								GameManager.leaderboards_Manager.opponentWin = wins2;
								float winP2 = 0;
								if(wins2!=0 && plays2!=0)
								{
									winP2=((float)wins2/(float)plays2)*100;
								}

								Transform opponentInfo_WinRate =  GameManager.leaderboards_Manager.opponentInfo.Find("WinRate");

                                
                                opponentInfo_WinRate.Find("Percentage").GetComponent<TextMesh>().text = winP2.ToString("F0") + " %";


                                Transform opponentInfo_winrate_Title = opponentInfo_WinRate.Find("Text");
                                opponentInfo_winrate_Title.GetComponent<TextMesh>().text = GameManager.TextString("Others", "WinRate", GameManager.language_Type);

#region Unity 5.2 had problem with Find, i use Transform instead
                                foreach (Transform child in opponentInfo_winrate_Title)
                                {
                                    child.GetComponent<TextMesh>().text = GameManager.TextString("Others", "WinRate", GameManager.language_Type);
                                }
#endregion

                                GameManager.leaderboards_Manager.opponentCoin = tempList.rankingDatas[opponentIndex].coin;
                                Transform opponentInfo_Info = GameManager.leaderboards_Manager.opponentInfo.Find("btn_leaderboard_Info").Find("Details_");
                                opponentInfo_Info.GetComponent<tk2dSprite>().SetSprite(opponentInfo_Info.name + GameManager.language_Type);

								//!!!!!Pics System!!!!!
								if (GameManager.leaderboards_Manager.profilePics.Count > 0)
								{
									bool existed = false;
									for (int i = 0; i < GameManager.leaderboards_Manager.profilePics.Count; ++i)
                                    {
										if (tempList.rankingDatas[opponentIndex].uid == GameManager.leaderboards_Manager.profilePics[i].id)
                                        {
                                            Sprite sprite = Sprite.Create(GameManager.leaderboards_Manager.profilePics[i].image, new Rect(0, 0, GameManager.leaderboards_Manager.profilePics[i].image.width, GameManager.leaderboards_Manager.profilePics[i].image.height), new Vector2(0.5f, 0.5f), 100);
                                            GameManager.leaderboards_Manager.opponentInfo.Find("Profile").GetComponent<SpriteRenderer>().sprite = sprite;
											existed = true;
                                        }
										if (i == GameManager.leaderboards_Manager.profilePics.Count - 1 && existed == false)
                                        {
											if (tempList.rankingDatas[opponentIndex].imageURL != null)
                                            {	
												StartCoroutine(GameManager.leaderboards_Manager.LoadProfile(tempList.rankingDatas[opponentIndex].imageURL, GameManager.leaderboards_Manager.opponentInfo.Find("Profile").GetComponent<SpriteRenderer>(), tempList.rankingDatas[opponentIndex].uid));
                                            }
                                            else
                                            {
                                                Sprite sprite = Sprite.Create(GameManager.originalTexture, new Rect(0, 0, GameManager.originalTexture.width, GameManager.originalTexture.height), new Vector2(0.5f, 0.5f), 100);
                                                GameManager.leaderboards_Manager.opponentInfo.Find("Profile").GetComponent<SpriteRenderer>().sprite = sprite;
												GameManager.leaderboards_Manager.profilePics.Add(new ProfilePics(tempList.rankingDatas[opponentIndex].uid, GameManager.originalTexture));
                                            }
                                        }
                                    }
                                }
                                else
								{
								    if (tempList.rankingDatas[opponentIndex].imageURL != null)
                                    {
										StartCoroutine(GameManager.leaderboards_Manager.LoadProfile(tempList.rankingDatas[opponentIndex].imageURL, GameManager.leaderboards_Manager.opponentInfo.Find("Profile").GetComponent<SpriteRenderer>(), tempList.rankingDatas[opponentIndex].uid));
                                    }
                                    else
                                    {
                                        Sprite sprite = Sprite.Create(GameManager.originalTexture, new Rect(0, 0, GameManager.originalTexture.width, GameManager.originalTexture.height), new Vector2(0.5f, 0.5f), 100);
                                        GameManager.leaderboards_Manager.opponentInfo.Find("Profile").GetComponent<SpriteRenderer>().sprite = sprite;
										GameManager.leaderboards_Manager.profilePics.Add(new ProfilePics(tempList.rankingDatas[opponentIndex].uid, GameManager.originalTexture));
                                    }
								}
								//!!!!!Pics System!!!!!

								GameManager.purchase_Manager.ChangeAvatarFrame(GameManager.leaderboards_Manager.opponentInfo.Find("Profile").GetComponent<SpriteRenderer>(), GameManager.leaderboards_Manager.opponentAvatarFrame);
                                GameManager.leaderboards_Manager.opponentInfo.GetComponent<Animation>().Play("Info_In");
                                break;
							
							case "btn_leaderboard_Info":
                                GameManager.leaderboards_Manager.opponentInfo.localScale = Vector3.zero;
                                GameManager.leaderboards_Manager.opponentInfo.gameObject.SetActive(false);
                                GameManager.leaderboards_Manager.currentPage = "Info";
                                GameManager.leaderboards_Manager.OpponentInfo();
                                GameManager.leaderboards_Manager.Info_In();
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;							

                            case "btn_Leaderboard_Exit":
                                GameManager.leaderboards_Manager.currentPage = "Leaderboard";
                                GameManager.leaderboards_Manager.Info_Out();
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "Chest_Close":
                                if (GameManager.currentScene == CurrentScene.Chest)
                                {
                                    if (GameManager.chest_Manager.chestState == State.Idle)
                                    {
                                        GameManager.chest_Manager.OpenChest("normal");
                                    }
                                    else
                                    {
                                        raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                    }
                                }
                                break;

                            case "Chest_Open":
                                if (GameManager.currentScene != CurrentScene.Chest)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Chest);
                                }
                                else
                                {
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }
                                break;

                            case "Chest_Close_VIP":
                                if (GameManager.currentScene == CurrentScene.Chest)
                                {
                                    if (GameManager.isVIP)
                                    {

                                        if (GameManager.chest_Manager.vipChestState == State.Idle)
                                        {
                                            GameManager.chest_Manager.OpenChest("vip");
                                        }
                                        else
                                        {
                                            raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                        }
                                    }
                                    else
                                    {
                                        JalreTo.SubscribeItem(GameManager.game_Manager.gameObject, "onSubscribeItem", "com.calvinex.funshowhand.product.vip");
                                    }
                                }
                                break;

                            case "Chest_Open_VIP":
                                if (GameManager.currentScene != CurrentScene.Chest)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Chest);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }
                                break;

                            case "btn_daily_All":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Daily);
                                GameManager.currentDailyPage = Page.All;
                                break;

                            case "btn_daily_Coin":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Daily);
                                GameManager.currentDailyPage = Page.Coin;
                                break;

                            case "btn_daily_Diamond":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Daily);
                                GameManager.currentDailyPage = Page.Diamond;
                                break;

                            case "btn_Rules_Exit":

                                if (GameManager.daily_Manager.enteredFromLevel)
                                {
                                    GameManager.currentLevel = GameManager.level_Manager.currentLevel;
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Gameplay);
                                    GameManager.daily_Manager.enteredFromLevel = false;
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Daily);
                                    GameManager.currentDailyPage = Page.MainDaily;
                                }

                                break;

                            case "btn_GoToPurchase":
                                if (GameManager.currentScene != CurrentScene.Purchase)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                    GameManager.currentPurchasePage = Page.Diamond;
                                }
                                else
                                {
                                        GameManager.currentPurchasePage = Page.Diamond;
                                        GameManager.purchase_Manager.SwitchPage(GameManager.currentPurchasePage);
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_GoToMission":
                                GameManager.inMissionWall = true;
                                GameManager.universalRewards = 0;
                                JalreTo.ShowOfferWall(GameManager.game_Manager.gameObject, "OnMissionWallBack");
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_GoToAchievement":
                                if (GameManager.currentScene != CurrentScene.WIP)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.WIP);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_GoToFriend":
                                if (GameManager.currentScene != CurrentScene.WIP)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.WIP);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_GoToExchange":
                                if (GameManager.currentScene != CurrentScene.Purchase)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                    GameManager.currentPurchasePage = Page.Coin;
                                }


                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_GoToChest":
                                if (GameManager.currentScene != CurrentScene.Chest)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Chest);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_GoToQuest":
                                if (GameManager.currentScene != CurrentScene.WIP)
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.WIP);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_GoToSignIn":
                                if (GameManager.currentScene != CurrentScene.SignIn)
                                {
                                    GameManager.signIn_Manager.isFromMenu = false;
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.SignIn);
                                }
                                else
                                {
                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_On":
                                if (GameManager.signInDay == int.Parse(raycastHit.transform.parent.name))
                                {
                                    GameManager.signIn_Manager.SignIn();
                                }

                                break;

                            case "btn_SignIn_Exit":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_Buy":
                                if (JalreTo.HasNetwork())
                                {
                                    string str_1 = raycastHit.transform.parent.name;
                                    switch (str_1)
                                    {
                                        case "1":

                                            if (GameManager.isVIP)
                                            {
                                                JalreTo.PurchaseItem(GameManager.game_Manager.gameObject, "onPurchaseItem", "com.calvinex.funshowhand.product.gem.pile");
                                            }
                                            else
                                            {
                                                JalreTo.SubscribeItem(GameManager.game_Manager.gameObject, "onSubscribeItem", "com.calvinex.funshowhand.product.vip");
                                            }
                                            break;
                                        case "2":

                                            JalreTo.PurchaseItem(GameManager.game_Manager.gameObject, "onPurchaseItem", "com.calvinex.funshowhand.product.gem.pouch");
                                            break;
                                        case "3":

                                            JalreTo.PurchaseItem(GameManager.game_Manager.gameObject, "onPurchaseItem", "com.calvinex.funshowhand.product.gem.bag");
                                            break;
                                        case "4":

                                            JalreTo.PurchaseItem(GameManager.game_Manager.gameObject, "onPurchaseItem", "com.calvinex.funshowhand.product.gem.box");
                                            break;
                                        case "5":

                                            JalreTo.PurchaseItem(GameManager.game_Manager.gameObject, "onPurchaseItem", "com.calvinex.funshowhand.product.gem.crate");
                                            break;
                                        case "6":
                                            GameManager.inMissionWall = true;
                                            GameManager.universalRewards = 0;
                                            JalreTo.ShowOfferWall(GameManager.game_Manager.gameObject, "OnMissionWallBack");
                                            break;
                                    }
                                }

                                
                                #region android google village version 0.0.4
                                else
                                {
                                    GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_PURCHASEFAILED", GameManager.language_Type), new string[] { "Submit" }, 0);

                                }
                                #endregion
                                
							
							
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_Exchange":
                                if (GameManager.purchase_Manager.page == Page.Coin)
                                {
                                    GameManager.purchase_Manager.currentIndex = raycastHit.transform.parent.name;
                                    int id = int.Parse(raycastHit.transform.parent.name);
                                    id = id - 1;
                                    GameManager.purchase_Manager.exchangeIndex = id;
                                    if (GameManager.gameSave.Diamond >= GameManager.purchase_Manager.gemPrice[id])
                                    {
                                        GameManager.popUp_Manager.rewards = GameManager.purchase_Manager.gemPrice[id];
                                        GameManager.popUp_Manager.currency = GameManager.purchase_Manager.coinExchange[id];
                                        GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_EXCHANGE", GameManager.language_Type), new string[] { "No", "Yes" }, 1);
                                    }

                                    else
                                    {
                                        GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_ERROR_DIAMOND", GameManager.language_Type), new string[2] { "No", "Yes" }, 0);
                                    }
                                }
                                else if (GameManager.purchase_Manager.page == Page.Other)
                                {
                                    GameManager.purchase_Manager.currentIndex = raycastHit.transform.parent.name;
                                    switch(GameManager.purchase_Manager.currentIndex)
                                    {
                                        case "Item_1":
                                            ItemCheck(10);
                                            break;
                                        case "Item_2":
                                            ItemCheck(350);
                                            break;
                                        case "Item_3":
                                            ItemCheck(1000);
                                            break;
                                        case "Item_4":
                                            ItemCheck(350);
                                            break;
                                        case "Item_5":
                                            ItemCheck(1000);
                                            break;
                                        case "Item_6":
                                            ItemCheck(100);
                                            break;
                                    }
                                }
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_purchase_Diamond":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                GameManager.currentPurchasePage = Page.Diamond;
                                break;


                            case "btn_purchase_Coin":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                GameManager.currentPurchasePage = Page.Coin;
                                break;

                            case "btn_purchase_Other":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                GameManager.currentPurchasePage = Page.Other;
                                break;


                            case "btn_purchase_Frame":
                                GameManager.game_Manager.LoadingAnimation(true);
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                GameManager.currentPurchasePage = Page.AvatarFrame;
                                break;

                            case "btn_purchase_buyframe":
                                string priceString = raycastHit.transform.parent.Find("Price").Find("Price").GetComponent<TextMesh>().text;
                                priceString = priceString.Replace(",", string.Empty);
                                selectedAvatarFrame = raycastHit.transform.parent.name;
                                double price = 0;
                                for (int i = 0; i < GameManager.gameSave.avatarFrames.Length; ++i)
                                {
                                    if (selectedAvatarFrame == GameManager.gameSave.avatarFrames[i].id)
                                    {
                                        price = GameManager.gameSave.avatarFrames[i].price;
                                    }
                                }
                                GameManager.popUp_Manager.rewards = price;
                                for (int i = 0; i < GameManager.gameSave.avatarFrames.Length; ++i)
                                {
                                    if (GameManager.gameSave.avatarFrames[i].id == selectedAvatarFrame)
                                    {
                                        if (GameManager.gameSave.avatarFrames[i].unlocked)
                                        {
                                            GameManager.gameSave.CurrentAvatarFrame = selectedAvatarFrame;
                                            GameManager.purchase_Manager.ChangeAvatarFrame(GameManager.game_Manager.profileSprite, GameManager.gameSave.CurrentAvatarFrame);
                                            GameManager.purchase_Manager.AvatarFrameReset();
                                            GameManager.SaveGame();
                                            GameManager.popUp_Manager.Transition();
                                        }
                                        else if (GameManager.gameSave.Diamond >= price)
                                        {
                                            GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_DIAMOND_AVATARFRAME", GameManager.language_Type), new string[] { "No", "Yes" }, 2);

                                        } else
                                        {
                                            GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_ERROR_DIAMOND", GameManager.language_Type), new string[] { "No", "Yes" }, 0);
                                        }
                                    }
                                }
                                
								if (raycastHit.transform.GetComponent<Animation> () != null)
								{
									raycastHit.transform.GetComponent<Animation> ().Play ("Button_Out");
								}
                                break;

                            case "btn_Music":
                                if (GameManager.musicVolume == 0)
                                {
                                    GameManager.musicVolume = 0.25f;
                                }
                                else if (GameManager.musicVolume == 0.25f)
                                {
                                    GameManager.musicVolume = 0.5f;
                                }
                                else if (GameManager.musicVolume == 0.5f)
                                {
                                    GameManager.musicVolume = 1;
                                }
                                else if (GameManager.musicVolume == 1)
                                {
                                    GameManager.musicVolume = 0;
                                }

                                GameManager.setting_Manager.Reset();

                                for (int i = 0; i < GameManager.game_Manager.music_AudioPlayers.Length; ++i)
                                {
                                    GameManager.game_Manager.music_AudioPlayers[i].volume = GameManager.musicVolume;
                                }

                                ObscuredPrefs.SetFloat("MusicVolume", GameManager.musicVolume);

                                if (GameManager.gambleBehavior != null)
                                {
                                    GameManager.gambleBehavior.SetMusicVolume(GameManager.musicVolume);
                                }
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_Effect":
                                if (GameManager.effectVolume == 0)
                                {
                                    GameManager.effectVolume = 0.25f;
                                }
                                else if (GameManager.effectVolume == 0.25f)
                                {
                                    GameManager.effectVolume = 0.5f;
                                }
                                else if (GameManager.effectVolume == 0.5f)
                                {
                                    GameManager.effectVolume = 1;
                                }
                                else if (GameManager.effectVolume == 1)
                                {
                                    GameManager.effectVolume = 0;
                                }

                                GameManager.setting_Manager.Reset();

                                for (int i = 0; i < GameManager.game_Manager.effect_AudioPlayers.Length; ++i)
                                {
                                    GameManager.game_Manager.effect_AudioPlayers[i].volume = GameManager.effectVolume;
                                }

                                ObscuredPrefs.SetFloat("EffectVolume", GameManager.effectVolume);

                                if (GameManager.gambleBehavior != null)
                                {
                                    GameManager.gambleBehavior.SetSFXVolume(GameManager.effectVolume);
                                }
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_Speed":
                                if (GameManager.gameSave.GameSpeed == 1)
                                {
                                    GameManager.gameSave.GameSpeed = 2;
                                }
                                else if (GameManager.gameSave.GameSpeed == 2)
                                {
                                    GameManager.gameSave.GameSpeed = 0;
                                }
                                else if (GameManager.gameSave.GameSpeed == 0)
                                {
                                    GameManager.gameSave.GameSpeed = 1;
                                }
                                else
                                {
                                    GameManager.gameSave.GameSpeed = 1;
                                }

                                GameManager.setting_Manager.Reset();
                                GameManager.SaveGame();
                                if (GameManager.gambleBehavior != null)
                                {
                                    GameManager.gambleBehavior.SetSpeed(GameManager.gameSave.GameSpeed);
                                }
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_History":

                                switch (GameManager.currentScene)
                                {
                                    case CurrentScene.Gameplay:
                                        break;
                                    default:
                                        if (GameManager.currentScene != CurrentScene.History)
                                        {
                                            GameManager.SceneTransition(GameManager.currentScene, CurrentScene.History);
                                        }
                                        else
                                        {
                                            GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                        }
                                        break;

                                }
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_Support":
                                JalreTo.Support(GameManager.gameSave.PlayerName, GameManager.gameSave.Currency.ToString("N0"), GameManager.gameSave.Diamond.ToString("N0"));
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_Home":
                                if (GameManager.currentScene != CurrentScene.Gameplay)
                                {
                                    GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_QUIT", GameManager.language_Type), new string[3] { "Return", "LeaveGame", "GoLook" }, 0);
                                }
                                else
                                {
                                    GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_GAMEPLAY_LEAVE", GameManager.language_Type), new string[2] { "No", "Yes" }, 10);
                                }
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_Exit":
                                if (GameManager.currentScene != CurrentScene.Gameplay)
                                {
                                    if (GameManager.currentScene != CurrentScene.Setting)
                                    {
                                        GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Setting);
                                    }
                                    else
                                    {
                                        GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                    }
                                }
                                else
                                {
                                    GameManager.setting_Manager.Close();
                                    if (GameManager.gambleBehavior != null)
                                    {
                                        GameManager.gambleBehavior.RequestReturnToGameplay();
                                    }
                                }

                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_ZH_TW":
                                if (GameManager.language_Type != "ZH_TW")
                                {
                                    GameManager.language_Type = "ZH_TW";
                                    GameManager.setting_Manager.Reset();
                                    GameManager.menu_Manager.LanguageSetting();
                                    ObscuredPrefs.SetString("Language", GameManager.language_Type);

                                    if (GameManager.gambleBehavior != null)
                                    {
                                        GameManager.gambleBehavior.SetLanguage(GameManager.language_Type);
                                    }
                                }
                                break;

                            case "btn_EN_US":
                                if (GameManager.language_Type != "EN_US")
                                {
                                    GameManager.language_Type = "EN_US";
                                    GameManager.setting_Manager.Reset();
                                    GameManager.menu_Manager.LanguageSetting();
                                    ObscuredPrefs.SetString("Language", GameManager.language_Type);

                                    if (GameManager.gambleBehavior != null)
                                    {
                                        GameManager.gambleBehavior.SetLanguage(GameManager.language_Type);
                                    }
                                }
                                break;

                            case "btn_RenameConfirm":
                                byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(GameManager.rename_Manager.nameText.text);
                                if (nameBytes.Length >= 3 && nameBytes.Length <= 15)
                                {
                                    if (GameManager.rename_Manager.nameText.text != GameManager.gameSave.PlayerName)
                                    {
                                        if (GameManager.gameSave.NameChanged)
                                        {
                                            if (GameManager.gameSave.Diamond >= 250)
                                            {
                                                GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_NAMECHANGE", GameManager.language_Type), new string[2] { "No", "Yes" }, 2);

                                            }
                                            else
                                            {
                                                GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_ERROR_DIAMOND", GameManager.language_Type), new string[2] { "Close", "GoLook" }, 4);
                                            }
                                        }
                                        else
                                        {
                                            GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_FREENAMECHANGE", GameManager.language_Type), new string[2] { "No", "Yes" }, 1);
                                        }
                                    }
                                    else
                                    {
                                        GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_ERROR_NAMECHANGESAME", GameManager.language_Type), new string[1] { "Submit" }, 6);
                                    }
                                }
                                else
                                {
                                    GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_ERROR_NAMECHANGE", GameManager.language_Type), new string[1] { "Submit" }, 0);
                                    GameManager.rename_Manager.nameText.text = string.Empty;
                                }
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_RenameExit":
                                GameManager.destinationScene = CurrentScene.Menu;
                                GameManager.sceneState = State.Transition;
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "InputField":
                                GameManager.rename_Manager.keyboard = new TouchScreenKeyboard(string.Empty, TouchScreenKeyboardType.Default, true, false, false, false, string.Empty);
                                break;

                            case "btn_avatarFrame":

                                GameManager.game_Manager.LoadingAnimation(true);
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Purchase);
                                GameManager.currentPurchasePage = Page.AvatarFrame;
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");

                                break;

							case "btn_Personal_Exit":
								GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
							break;							

                            case "btn_WIP_Exit":
                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;
                        }
                    }
                }
                currentTouchSelection = null;
            }
        }

        else
        {
            switch (GameManager.currentScene)
            {
                case CurrentScene.Quest:
                    touchDelta.x = Mathf.Lerp(touchDelta.x, 0.0f, Time.deltaTime * 10f);
                    GameManager.questAchievement_Manager.goal += touchDelta.x;
                    break;

                case CurrentScene.Daily:
                    touchDelta.x = Mathf.Lerp(touchDelta.x, 0.0f, Time.deltaTime * 10f);
                    GameManager.daily_Manager.goal += touchDelta.x;
                    break;

                case CurrentScene.Titles:
                    touchDelta.x = Mathf.Lerp(touchDelta.x, 0.0f, Time.deltaTime * 10f);
                    GameManager.titles_Manager.goal += touchDelta.x;
                    break;

                case CurrentScene.Purchase:
                    touchDelta.x = Mathf.Lerp(touchDelta.x, 0.0f, Time.deltaTime * 10f);
                    if (GameManager.purchase_Manager.page != Page.AvatarFrame)
                    {
                        GameManager.purchase_Manager.goal += touchDelta.x;
                    }
                    break;

                case CurrentScene.Leaderboard:
                    touchDelta.y = Mathf.Lerp(touchDelta.y, 0.0f, Time.deltaTime * 10f);
                    GameManager.leaderboards_Manager.goal += touchDelta.y;
                    break;

                case CurrentScene.Friend:
                    touchDelta.y = Mathf.Lerp(touchDelta.y, 0.0f, Time.deltaTime * 10f);
                    GameManager.friend_Manager.goal += touchDelta.y;
                    break;

                case CurrentScene.History:
                    touchDelta.y = Mathf.Lerp(touchDelta.y, 0.0f, Time.deltaTime * 10f);
                    GameManager.history_Manager.goal += touchDelta.y;
                    break;
            }

        }

    }

    public void PopUpDetection()
    {

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit raycastHit;

                if (Physics.Raycast(ray, out raycastHit, 100.0f))
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        #region getHit
                        if (currentTouchSelection == null && raycastHit.transform != null && raycastHit.transform.tag != "Card" && raycastHit.transform.name != "Card")
                        {
                            currentTouchSelection = raycastHit.transform;
                        }
                        #endregion

                    }

                    #region PlayAnim~!~!
                    if (shouldPlayAnimation == false)//冷身
                    {
                        if (currentTouchSelection != null && raycastHit.transform != null && raycastHit.transform.tag != "Card" && raycastHit.transform.name != "Card")
                        {
                                if (currentTouchSelection == raycastHit.transform)
                                {
                                    tempSelection = currentTouchSelection;

                                    switch (raycastHit.transform.name)
                                    {
                                        default:

                                        if (raycastHit.transform.name != "btn_Slide")
                                        {
                                            if (raycastHit.transform.name != "Card" && raycastHit.transform.tag != "Card")
                                            {
                                                if (raycastHit.transform.GetComponent<Animation>() != null && raycastHit.transform.GetComponent<Animation>().GetClipCount() >= 2) 
                                                {
                                                    raycastHit.transform.GetComponent<Animation>().Play("Button_In");

                                                }
                                            }
                                        }
                                        break;
                                }

                                    shouldPlayAnimation = true;
                                }
                            }
                        }
                        #endregion
                }
                else //點到沒有碰到的地方
                {
                    #region EndAnim
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        currentTouchSelection = null;
                        tempSelection = null;
                        shouldPlayAnimation = false;
                    }
                    else
                    {
                        if (shouldPlayAnimation == true && tempSelection != null)//關閉動畫
                        {
                            switch (tempSelection.name)
                            {
                                default:

                                if (tempSelection.name != "btn_Slide")
                                {
                                    if (tempSelection.name != "Card" && tempSelection.tag != "Card")
                                    {
                                        if (tempSelection.GetComponent<Animation>() != null && tempSelection.GetComponent<Animation>().GetClipCount() >= 2) 
                                        {
                                            tempSelection.GetComponent<Animation>().Play("Button_Out");

                                        }
                                    }
                                }
                                break;
                        }
                        }
                    }

                    tempSelection = null;
                    shouldPlayAnimation = false;
                    #endregion
                }
            }

            if ((Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled))
            {
                shouldPlayAnimation = false;
                tempSelection = null;

                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit raycastHit;

                if (Physics.Raycast(ray, out raycastHit, 100.0f))//有碰到值
                {
                    if (currentTouchSelection != null && raycastHit.transform != null && currentTouchSelection.name != "Card" && currentTouchSelection.tag != "Card" && raycastHit.transform.tag != "Card" && raycastHit.transform.name != "Card" && currentTouchSelection == raycastHit.transform)
                    {
                        button_AudioPlayer.PlayOneShot(GameManager.game_Manager.effectClips[0]);
                        switch (raycastHit.transform.name)
                        {
                            case "btn_pop_Yes":
                                switch (GameManager.currentScene)
                                {
                                    #region Level
                                    case CurrentScene.Level:
                                      
                                            switch (GameManager.popUp_Manager.popUpMessage_Type)
                                            {
                                                case 5:
                                                    GameManager.popUp_Manager.Transition();
                                                    GameManager.currentLevel = GameManager.level_Manager.currentLevel;
                                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Gameplay);
                                                    break;
                                                default:
                                                    GameManager.popUp_Manager.Transition();
                                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Daily);
                                                    GameManager.currentDailyPage = Page.Coin;
                                                    break;
                                            }
                                                break;
                                    #endregion

                                    #region Titles
                                    case CurrentScene.Titles:
                                            switch (GameManager.popUp_Manager.popUpMessage_Type)
                                            {
                                                default:
                                                    GameManager.popUp_Manager.Transition();
                                                    GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Daily);
                                                    GameManager.currentDailyPage = Page.Coin;
                                                    break;

                                                case 2:
                                                    GameManager.gameSave.Currency = GameManager.gameSave.Currency - long.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Coin"));
                                                    GameManager.gameSave.Diamond = GameManager.gameSave.Diamond - int.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Diamond"));
                                                    GameManager.gameSave.CurrentTitle = int.Parse(GameManager.titles_Manager.currentTitle);
                                                    GameManager.titles_Manager.Reset();

                                                    if (int.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Diamond")) > 0)
                                                    {
                                                        GameManager.menu_Manager.UpdateCurrency(true, true);
                                                    }
                                                    else
                                                    {
                                                        GameManager.menu_Manager.UpdateCurrency(true, false);
                                                    }

                                                    GameManager.menu_Manager.UpdateText();
                                                    GameManager.popUp_Manager.Transition();
                                                    GameManager.SaveGame();

                                                    break;

                                                case 3:

                                                    GameManager.gameSave.Currency = GameManager.gameSave.Currency - long.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Coin"));
                                                    GameManager.gameSave.Diamond = GameManager.gameSave.Diamond - int.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Diamond"));
                                                    GameManager.gameSave.CurrentTitle = int.Parse(GameManager.titles_Manager.currentTitle);
                                                    GameManager.titles_Manager.Reset();

                                                    if (int.Parse(GameManager.TextString("Title", "Title_" + GameManager.titles_Manager.currentTitle, "Diamond")) > 0)
                                                    {
                                                        GameManager.menu_Manager.UpdateCurrency(true, true);
                                                    }
                                                    else
                                                    {
                                                        GameManager.menu_Manager.UpdateCurrency(true, false);
                                                    }

                                                    GameManager.menu_Manager.UpdateText();
                                                    GameManager.popUp_Manager.Transition();
                                                    GameManager.SaveGame();

                                                    break;

                                                case 10:
                                                    GameManager.titles_Manager.UpgradeCoin();
                                                    GameManager.popUp_Manager.Transition();
                                                    break;

                                                case 11:
                                                    GameManager.popUp_Manager.Transition();
                                                    break;

                                            }

                                            break;
                                    #endregion

                                    #region Gameplay
                                    case CurrentScene.Gameplay:
                                        if (GameManager.gambleBehavior != null)
                                        {
                                            switch (GameManager.popUp_Manager.popUpMessage_Type)
                                            {
                                                case 10:
                                                    GameManager.popUp_Manager.Transition();
                                                    GameManager.setting_Manager.Close();
                                                    GameManager.gambleBehavior.RequestReturnToLobby();
                                                    break;

                                                default:
                                                    GameManager.gambleBehavior.PopUpButtonPressed(1);
                                                    GameManager.popUp_Manager.Transition();
                                                    break;
                                            }
                                            
                                        }
                                        break;
                                        #endregion

                                    #region Purchase
                                    case CurrentScene.Purchase:

                                        switch (GameManager.popUp_Manager.popUpMessage_Type)
                                        {
                                            case 0:
                                                GameManager.popUp_Manager.Transition();
                                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Daily);
                                                GameManager.currentDailyPage = Page.Diamond;
                                                break;

                                            case 1:
                                                if (GameManager.purchase_Manager.page == Page.Coin)
                                                {
                                                    int exchangeIndex = GameManager.purchase_Manager.exchangeIndex;
                                                    GameManager.CoinUpdate(GameManager.purchase_Manager.coinExchange[exchangeIndex], false);
                                                    GameManager.gameSave.Diamond -= (int)GameManager.purchase_Manager.gemPrice[exchangeIndex];
                                                    GameManager.ReportProgress(Achievement.Coins, GameManager.purchase_Manager.coinExchange[exchangeIndex]);
                                                    GameManager.menu_Manager.UpdateCurrency(true, true);
                                                    GameManager.popUp_Manager.Transition();
                                                    GameManager.SaveGame();
                                                    GameManager.purchase_Manager.CoinExchangeCheck();
                                                    break;
                                                }
                                                else if (GameManager.purchase_Manager.page == Page.Other)
                                                {
                                                    switch (GameManager.purchase_Manager.currentIndex)
                                                    {
                                                        case "Item_1":
                                                            if (GameManager.gameSave.expDoubleTime == 0)
                                                            {
                                                                GameManager.gameSave.expDoubleTime = GameManager.GetTimestamp(DateTime.Now.AddDays(1));
                                                            }
                                                            else
                                                            {
                                                                GameManager.gameSave.expDoubleTime = GameManager.GetTimestamp(GameManager.ReturnTimestamp(GameManager.gameSave.expDoubleTime).AddDays(1));
                                                            }
                                                            GameManager.expDoubleTime = GameManager.ReturnTimestamp(GameManager.gameSave.expDoubleTime);
                                                            GameManager.gameSave.Diamond -= 10;

                                                            GameManager.menu_Manager.UpdateCurrency(false, true);
                                                            GameManager.popUp_Manager.Transition();
                                                            GameManager.SaveGame();
                                                            break;
                                                        case "Item_2":
                                                            if (GameManager.gameSave.removeCommision == 0)
                                                            {
                                                                GameManager.gameSave.removeCommision = GameManager.GetTimestamp(DateTime.Now.AddDays(7));
                                                            }
                                                            else
                                                            {
                                                                GameManager.gameSave.removeCommision = GameManager.GetTimestamp(GameManager.ReturnTimestamp(GameManager.gameSave.removeCommision).AddDays(7));
                                                            }
                                                            GameManager.removeCommision = GameManager.ReturnTimestamp(GameManager.gameSave.removeCommision);
                                                            GameManager.gameSave.Diamond -= 350;

                                                            GameManager.menu_Manager.UpdateCurrency(false, true);
                                                            GameManager.popUp_Manager.Transition();
                                                            GameManager.SaveGame();
                                                            break;
                                                        case "Item_3":
                                                            if (GameManager.gameSave.removeCommision == 0)
                                                            {
                                                                GameManager.gameSave.removeCommision = GameManager.GetTimestamp(DateTime.Now.AddDays(30));
                                                            }
                                                            else
                                                            {
                                                                GameManager.gameSave.removeCommision = GameManager.GetTimestamp(GameManager.ReturnTimestamp(GameManager.gameSave.removeCommision).AddDays(30));
                                                            }
                                                            GameManager.removeCommision = GameManager.ReturnTimestamp(GameManager.gameSave.removeCommision);
                                                            GameManager.gameSave.Diamond -= 1000;

                                                            GameManager.menu_Manager.UpdateCurrency(false, true);
                                                            GameManager.popUp_Manager.Transition();
                                                            GameManager.SaveGame();
                                                            break;
                                                        case "Item_4":
                                                            if (GameManager.gameSave.removeAds == 0)
                                                            {
                                                                GameManager.gameSave.removeAds = GameManager.GetTimestamp(DateTime.Now.AddDays(7));
                                                            }
                                                            else
                                                            {
                                                                GameManager.gameSave.removeAds = GameManager.GetTimestamp(GameManager.ReturnTimestamp(GameManager.gameSave.removeAds).AddDays(7));
                                                            }
                                                            GameManager.removeAds = GameManager.ReturnTimestamp(GameManager.gameSave.removeAds);
                                                            GameManager.gameSave.Diamond -= 350;

                                                            GameManager.menu_Manager.UpdateCurrency(false, true);
                                                            GameManager.popUp_Manager.Transition();
                                                            GameManager.SaveGame();
                                                            break;
                                                        case "Item_5":
                                                            if (GameManager.gameSave.removeAds == 0)
                                                            {
                                                                GameManager.gameSave.removeAds = GameManager.GetTimestamp(DateTime.Now.AddDays(30));
                                                            }
                                                            else
                                                            {
                                                                GameManager.gameSave.removeAds = GameManager.GetTimestamp(GameManager.ReturnTimestamp(GameManager.gameSave.removeAds).AddDays(30));
                                                            }
                                                            GameManager.removeAds = GameManager.ReturnTimestamp(GameManager.gameSave.removeAds);
                                                            GameManager.gameSave.Diamond -= 1000;

                                                            GameManager.menu_Manager.UpdateCurrency(false, true);
                                                            GameManager.popUp_Manager.Transition();
                                                            GameManager.SaveGame();
                                                            break;
                                                        case "Item_6":
                                                            GameManager.gameSave.forceBet += 10;
                                                            GameManager.gameSave.Diamond -= 100;

                                                            GameManager.menu_Manager.UpdateCurrency(false, true);
                                                            GameManager.popUp_Manager.Transition();
                                                            GameManager.SaveGame();
                                                            break;
                                                    }
                            }

                                                break;

                                            case 2:

                                                GameManager.gameSave.Diamond -= (int)GameManager.popUp_Manager.rewards;
                                                GameManager.menu_Manager.UpdateCurrency(false, true);

                                                GameManager.gameSave.CurrentAvatarFrame = selectedAvatarFrame;
                                                for (int i = 0; i < GameManager.gameSave.avatarFrames.Length; ++i)
                                                {
                                                    if (GameManager.gameSave.avatarFrames[i].id == selectedAvatarFrame)
                                                    {
                                                        GameManager.gameSave.avatarFrames[i].unlocked = true;
                                                        GameManager.gameSave.avatarList.Add(selectedAvatarFrame);
                                                    }
                                                }
                                                GameManager.purchase_Manager.ChangeAvatarFrame(GameManager.game_Manager.profileSprite, GameManager.gameSave.CurrentAvatarFrame);
                                                GameManager.purchase_Manager.AvatarFrameReset();
                                                GameManager.SaveGame();
                                                GameManager.popUp_Manager.Transition();

                                                break;
                                        }

                                        break;
                                    #endregion

                                    #region Menu
                                    case CurrentScene.Menu:
                                        switch (GameManager.popUp_Manager.popUpMessage_Type)
                                        {
                                            case 30:
                                                GameManager.game_Manager.PurchaseCheck();
                                                break;
                                            case 31:
                                                GameManager.game_Manager.PurchaseCheck();
                                                break;
                                            case 32:
                                                GameManager.game_Manager.PurchaseCheck();
                                                break;
                                            case 20:
                                                GameManager.sceneState = State.WaitingForAnimation;
                                                GameManager.wentToMissionWall = true;
                                                GameManager.inMissionWall = true;
                                                GameManager.universalRewards = 0;
                                                JalreTo.ConfirmLobbyPopupMessage(GameManager.game_Manager.gameObject, "OnMissionWallBack");
                                                break;

                                            default:
#region android google village version 0.0.4
                                                GameManager.inMissionWall = true;
                                                GameManager.universalRewards = 0;
                                                JalreTo.ShowOfferWall(GameManager.game_Manager.gameObject, "OnMissionWallBack");

                                                break;
                                        }
#endregion
                                        GameManager.popUp_Manager.Transition();
                                        break;
                                        #endregion

                                    #region Setting
                                    case CurrentScene.Setting:
                                        GameManager.inMissionWall = true;
                                        GameManager.universalRewards = 0;
                                        JalreTo.ShowOfferWall(GameManager.game_Manager.gameObject, "OnMissionWallBack");
                                        GameManager.popUp_Manager.Transition();
                                        break;
                                        #endregion

                                    #region Rename
                                    case CurrentScene.Rename:
                                        if (GameManager.popUp_Manager.popUpMessage_Type != 4)
                                        {
                                            GameManager.popUp_Manager.Transition();
                                            raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                            raycastHit.transform.GetComponent<BoxCollider>().enabled = false;
                                            JalreTo.UploadUserName(GameManager.rename_Manager.nameText.text, GameManager.rename_Manager.gameObject, "RenameSuccess", "RenameFailed");
                                        }
                                        else
                                        {
                                            GameManager.popUp_Manager.Transition();
                                            GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Daily);
                                            GameManager.currentDailyPage = Page.Diamond;
                                        }

                                        break;
                                        #endregion

                                    default:

                                        if (GameManager.game_Manager.popUpMessageListner != null)
                                        {
                                            GameManager.game_Manager.popUpMessageListner.SendMessage(GameManager.game_Manager.popUpMessageCallBack, 1, SendMessageOptions.DontRequireReceiver);
                                        }
                                        break;
                                }
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_pop_Leave":
                                GameManager.SaveGame();
                                Application.Quit();
                                raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                break;

                            case "btn_pop_No":
                                if (GameManager.game_Manager.popUpMessageListner != null && GameManager.currentScene != CurrentScene.Chest)
                                {
                                    GameManager.game_Manager.popUpMessageListner.SendMessage(GameManager.game_Manager.popUpMessageCallBack, 0, SendMessageOptions.DontRequireReceiver);
                                }

                                switch (GameManager.currentScene)
                                {
                                    case CurrentScene.Gameplay:
                                        if (GameManager.gambleBehavior != null)
                                        {
                                            switch (GameManager.popUp_Manager.popUpMessage_Type)
                                            {
                                                case 10:
                                                    GameManager.popUp_Manager.Transition();
                                                    break;

                                                default:
                                                    GameManager.gambleBehavior.PopUpButtonPressed(0);
                                                    break;
                                            }
                                        }
                                        break;

                                    case CurrentScene.Init:
                                        // The answered pop-up closes first: the next step of
                                        // the conversion may open its own.
                                        GameManager.popUp_Manager.Transition();
                                        switch (GameManager.popUp_Manager.popUpMessage_Type)
                                        {
                                            case 15:
                                                GameManager.version_Control.TitleCheck();
                                                break;

                                            case 16:
                                                GameManager.version_Control.LevelCheck();
                                                break;

                                            case 17:
                                                GameManager.sceneState = State.EnteringMenu;
                                                break;
                                        }
							
                                        break;
						
                                    case CurrentScene.Menu:
                                        if (GameManager.sceneState == State.WaitingForCallBack || GameManager.sceneState == State.Initialization)
                                        {
                                            GameManager.sceneState = State.WaitingForAnimation;
                                        }
                                        break;

                                    case CurrentScene.SignIn:
                                        switch (GameManager.popUp_Manager.popUpMessage_Type)
                                        {
                                            case 0:
                                                GameManager.currentScene = CurrentScene.Quest;
                                                GameManager.currentPage = Page.MainQuest;
                                                GameManager.sceneState = State.Initialization;
                                                break;
                                        }
                                        break;

                                    case CurrentScene.Friend:
                                        switch (GameManager.popUp_Manager.popUpMessage_Type)
                                        {
                                            case 0:
                                                GameManager.currentScene = CurrentScene.Menu;
                                                GameManager.sceneState = State.Initialization;
                                                break;
                                        }
                                        break;

                                    case CurrentScene.Leaderboard:
                                        switch (GameManager.popUp_Manager.popUpMessage_Type)
                                        {
                                            case 0:
                                                GameManager.currentScene = CurrentScene.Menu;
                                                GameManager.sceneState = State.Initialization;
                                                break;
                                        }
                                        break;

                                    case CurrentScene.Chest:
                                        switch (GameManager.popUp_Manager.popUpMessage_Type)
                                        {
                                            case 0:
                                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Menu);
                                                break;
                                        }
                                        break;

                                    case CurrentScene.Purchase:

                                        GameManager.purchase_Manager.RewardUpdate();
                                        break;

                                    case CurrentScene.Level:

                                        switch (GameManager.popUp_Manager.popUpMessage_Type)
                                        {
                                            case 5:
                                                GameManager.popUp_Manager.Transition();
                                                GameManager.SceneTransition(GameManager.currentScene, CurrentScene.Daily);
                                                GameManager.daily_Manager.enteredFromLevel = true;
                                                GameManager.currentDailyPage = Page.All;
                                                break;
                                        }
                                        break;
                                }

                                if (GameManager.currentScene != CurrentScene.Init)
                                {
                                    GameManager.popUp_Manager.Transition();
                                }
                                if (raycastHit.transform.GetComponent<Animation>() != null)
                                {
                                    raycastHit.transform.GetComponent<Animation>().Play("Button_Out");
                                }
                                break;
                        }
                    }
                }
                currentTouchSelection = null;
            }
        }
    }

    public void EditorDetection()
    {
    }

    #endregion

    private void SendEmail(string email, string subject, string body)
    {
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "#20");
    }

    private int LevelCheck(int value, int restriction)
    {
        if(value < restriction)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    private void ItemCheck(int value)
    {
        if(GameManager.gameSave.Diamond >= value)
        {
            GameManager.popUp_Manager.rewards = value;
            GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_NOTICE_ITEMS", GameManager.language_Type), new string[2] { "No", "Yes" }, 1);
        }
        else
        {
            GameManager.popUp_Manager.Initialization(GameManager.TextString("Message", "TEXT_ERROR_DIAMOND", GameManager.language_Type), new string[2] { "No", "Yes" }, 0);
        }
    }

}

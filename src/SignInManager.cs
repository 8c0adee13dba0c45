using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The daily sign-in: a row of seven days, named "1" to "7", each with its reward. Today's day is
/// GameManager.signInDay; its btn_On signs in once a day. The days claimed in the cycle and the
/// day of the last claim are kept in ObscuredPrefs ("SignInCounts", "SignInDate").
/// </summary>
public class SignInManager : MonoBehaviour
{
    public GameObject signIn_Obj;
    public Animation signIn_Anim;

    // The screen holds the day slots "1" to "7", each with btn_On, icon_Received and Reward.
    public Transform days_Anchor;

    // Opened by the menu itself rather than from the quest screen (TouchManager sets it false when
    // the player opens it). The reward pop-up's button then leaves the screen as it is instead of
    // going back to the quest screen.
    public bool isFromMenu;

    public tk2dSprite[] localization_Sprites;
    public Transform resolution_Transform;

    private const int cycleDays = 7;
    // Day n gives n * 1000 coins.
    private const int dayCoins = 1000;

    void Start()
    {
        GameManager.SceneResolution(resolution_Transform, false);
        CheckDay();
    }

    public void Initialization()
    {
        GameManager.SetLanguageSprites(localization_Sprites);
        CheckDay();
        UpdateDays();
        signIn_Obj.SetActive(true);
        signIn_Anim.Play("SignIn_In");
    }

    public bool IsPlaying()
    {
        return signIn_Anim.isPlaying;
    }

    public void Transition()
    {
        signIn_Anim.Play("SignIn_Out");
    }

    public void Close()
    {
        signIn_Obj.SetActive(false);
    }

    /// <summary>
    /// Gives today's reward, once a day: the coins go into the save, the day is marked and the
    /// reward pop-up shows the amount.
    /// </summary>
    public void SignIn()
    {
        if (GameManager.IsToday("SignInDate"))
        {
            return;
        }

        int rewards = GameManager.signInDay * dayCoins;
        ObscuredPrefs.SetInt("SignInCounts", GameManager.signInDay);
        ObscuredPrefs.SetString("SignInDate", GameManager.Today());

        GameManager.CoinUpdate(rewards, false);
        GameManager.SaveGame();
        GameManager.menu_Manager.UpdateCurrency(true, false);

        CheckDay();
        UpdateDays();
        GameManager.questAchievement_Manager.Reset();
        GameManager.menu_Manager.UpdateIcons();

        GameManager.ShowReward(rewards, "TEXT_NOTICE_REWARD_COIN", isFromMenu ? 1 : 0);
    }

    /// <summary>
    /// Sets today's day (the next in the cycle, or the one claimed today) and the sign-in badge of
    /// the quest screen: 1 while today's reward waits, 0 once it is taken.
    /// </summary>
    void CheckDay()
    {
        int counts = ObscuredPrefs.GetInt("SignInCounts", 0);

        if (GameManager.IsToday("SignInDate"))
        {
            GameManager.signInDay = counts;
            GameManager.questAchievement_Manager.tempSignInCounts = 0;
        }
        else
        {
            GameManager.signInDay = (counts % cycleDays) + 1;
            GameManager.questAchievement_Manager.tempSignInCounts = 1;
        }
    }

    /// <summary>
    /// Days before today are received, today's button is on while it waits, and every day shows its
    /// reward.
    /// </summary>
    void UpdateDays()
    {
        bool signedIn = GameManager.IsToday("SignInDate");

        for (int day = 1; day <= cycleDays; day++)
        {
            Transform slot = days_Anchor.Find(day.ToString());
            slot.Find("btn_On").gameObject.SetActive(day == GameManager.signInDay && !signedIn);
            slot.Find("icon_Received").gameObject.SetActive(day < GameManager.signInDay || (day == GameManager.signInDay && signedIn));
            slot.Find("Reward").GetComponent<TextMesh>().text = GameManager.CurrencyType(day * dayCoins);
        }
    }
}

using UnityEngine;

/// <summary>
/// The lobby: the main buttons with the Play button's idle animation, and the header that stays on
/// every menu screen (coins, diamonds, the player's name and title level, the reward badge).
/// </summary>
public class MenuManager : MonoBehaviour
{
    public GameObject menu_Obj;
    public Animation menu_Anim;

    // Toggled by the other screens: hidden while a sub-page shows its own icon.
    public GameObject icon_Obj;

    public TextMesh coin_Text;
    public TextMesh diamond_Text;
    public TextMesh name_Text;
    public TextMesh level_Text;

    // The badge over the quest button; its "Number" child shows the count.
    public Transform reward_Icon;

    public Animation play_Anim;

    public tk2dSprite[] localization_Sprites;
    public Transform resolution_Transform;

    void Start()
    {
        GameManager.SceneResolution(resolution_Transform, false);
    }

    public void Initialization()
    {
        menu_Obj.SetActive(true);
        LanguageSetting();
        UpdateCurrency(true, true);
        UpdateText();
        UpdateIcons();
        menu_Anim.Play("Menu_In");
        Idle();
    }

    public bool IsPlaying()
    {
        return menu_Anim.isPlaying;
    }

    public void Transition()
    {
        menu_Anim.Play("Menu_Out");
    }

    public void Close()
    {
        menu_Obj.SetActive(false);
    }

    public void LanguageSetting()
    {
        GameManager.SetLanguageSprites(localization_Sprites);
    }

    /// <summary>
    /// Refreshes the shown amounts from the save; each flag selects one of the two.
    /// </summary>
    public void UpdateCurrency(bool coin, bool diamond)
    {
        if (coin)
        {
            coin_Text.text = GameManager.CurrencyType((double)GameManager.gameSave.Currency);
        }
        if (diamond)
        {
            diamond_Text.text = GameManager.CurrencyType((int)GameManager.gameSave.Diamond);
        }
    }

    /// <summary>
    /// The player's name and title level.
    /// </summary>
    public void UpdateText()
    {
        name_Text.text = GameManager.gameSave.PlayerName;
        level_Text.text = ((int)GameManager.gameSave.CurrentTitle).ToString();
    }

    /// <summary>
    /// Shows the number of rewards waiting (GameManager.rewardCounts, totalled by the quest
    /// screen's Reset); none hides the badge.
    /// </summary>
    public void UpdateIcons()
    {
        if (GameManager.rewardCounts > 0)
        {
            reward_Icon.gameObject.SetActive(true);
            reward_Icon.Find("Number").GetComponent<TextMesh>().text = GameManager.rewardCounts.ToString();
        }
        else
        {
            reward_Icon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The Play button is pressed: its idle animation stops while it shows the press.
    /// </summary>
    public void Stop()
    {
        play_Anim.Stop();
    }

    /// <summary>
    /// The Play button is released (or the menu opens): back to its idle animation.
    /// </summary>
    public void Idle()
    {
        play_Anim.Play("Play_Idle");
    }
}

using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The free chest and the VIP chest, each opened once a day. A chest's state is State.Idle while it
/// can be opened (the VIP chest only for VIP); once opened it stays open until the next day. The
/// day of the last opening is kept in ObscuredPrefs ("ChestDate", "VIPChestDate").
/// </summary>
public class ChestManager : MonoBehaviour
{
    public GameObject chest_Obj;
    public Animation chest_Anim;

    public State chestState;
    public State vipChestState;

    public tk2dSprite[] localization_Sprites;
    public Transform resolution_Transform;

    // The free chest gives coins, the VIP chest diamonds.
    private const int chestCoins = 1000;
    private const int vipChestDiamonds = 10;

    void Start()
    {
        GameManager.SceneResolution(resolution_Transform, false);
    }

    /// <summary>
    /// Each chest shows closed (Chest_Close / Chest_Close_VIP, idling while it can be opened) or,
    /// when opened today, open (Chest_Open / Chest_Open_VIP).
    /// </summary>
    public void Initialization()
    {
        GameManager.SetLanguageSprites(localization_Sprites);

        bool opened = GameManager.IsToday("ChestDate");
        chestState = opened ? State.WaitingForAnimation : State.Idle;
        ShowChest("Chest_Close", "Chest_Open", opened, chestState);

        bool vipOpened = GameManager.IsToday("VIPChestDate");
        vipChestState = (!vipOpened && GameManager.isVIP) ? State.Idle : State.WaitingForAnimation;
        ShowChest("Chest_Close_VIP", "Chest_Open_VIP", vipOpened, vipChestState);

        chest_Obj.SetActive(true);
        chest_Anim.Play("Chest_In");
    }

    public bool IsPlaying()
    {
        return chest_Anim.isPlaying;
    }

    public void Transition()
    {
        chest_Anim.Play("Chest_Out");
    }

    public void Close()
    {
        chest_Obj.SetActive(false);
    }

    /// <summary>
    /// Opens the "normal" or the "vip" chest (TouchManager checks State.Idle, and VIP first): the
    /// chest opens with its sparkle, the reward goes into the save and is shown with the reward
    /// pop-up, and the chest stays shut until the next day.
    /// </summary>
    public void OpenChest(string type)
    {
        if (type == "vip")
        {
            vipChestState = State.WaitingForAnimation;
            ObscuredPrefs.SetString("VIPChestDate", GameManager.Today());
            ShowChest("Chest_Close_VIP", "Chest_Open_VIP", true, vipChestState);

            GameManager.DiamondUpdate(vipChestDiamonds, false);
            GameManager.SaveGame();
            GameManager.menu_Manager.UpdateCurrency(false, true);

            GameManager.ShowReward(vipChestDiamonds, "TEXT_NOTICE_REWARD_DIAMOND", 0);
        }
        else
        {
            chestState = State.WaitingForAnimation;
            ObscuredPrefs.SetString("ChestDate", GameManager.Today());
            ShowChest("Chest_Close", "Chest_Open", true, chestState);

            GameManager.CoinUpdate(chestCoins, false);
            GameManager.SaveGame();
            GameManager.menu_Manager.UpdateCurrency(true, false);

            GameManager.ShowReward(chestCoins, "TEXT_NOTICE_REWARD_COIN", 0);
        }
    }

    void ShowChest(string closeName, string openName, bool opened, State state)
    {
        Transform close = chest_Obj.transform.Find(closeName);
        Transform open = chest_Obj.transform.Find(openName);

        close.gameObject.SetActive(!opened);
        open.gameObject.SetActive(opened);

        if (opened)
        {
            open.GetComponent<Animation>().Play("Chest_Sparkle");
        }
        else if (state == State.Idle)
        {
            close.GetComponent<Animation>().Play("Chest_Idle");
        }
    }
}

using UnityEngine;

/// <summary>
/// The guide to earning coins and diamonds, and the rules. The page comes from
/// GameManager.currentDailyPage: MainDaily (the choices), All (the rules, scrolled vertically),
/// Coin and Diamond (cards scrolled sideways).
/// </summary>
public class DailyManager : MonoBehaviour
{
    public GameObject daily_Obj;
    public Animation daily_Anim;

    public GameObject main_Obj;
    public GameObject rules_Obj;
    public GameObject list_Obj;

    public Transform rules_Transform;
    public Transform coin_Anchor;
    public Transform diamond_Anchor;

    public float goal;
    public Page page = Page.MainDaily;

    // The rules were opened from the tutorial question of the level picker; leaving them sits
    // down at the table (TouchManager, btn_Rules_Exit).
    public bool enteredFromLevel;

    // How far the rules text scrolls up, before scaling.
    public float rulesLength = 10f;

    public tk2dSprite iconSprite;
    public tk2dSprite[] localization_Sprites;
    public Transform resolution_Transform;

    float minBoundary = 5.0f;
    float boundaryMargin = 3.0f;

    void Start()
    {
        GameManager.SceneResolution(resolution_Transform, true);
        minBoundary *= GameManager.scale;
    }

    /// <summary>
    /// Shows the page chosen in GameManager.currentDailyPage, from the top or the first card.
    /// </summary>
    public void Initialization()
    {
        GameManager.SetLanguageSprites(localization_Sprites);

        rules_Transform.localPosition = Vector3.zero;
        coin_Anchor.localPosition = Vector3.zero;
        diamond_Anchor.localPosition = Vector3.zero;
        goal = 0;

        page = GameManager.currentDailyPage;
        daily_Obj.SetActive(true);
        main_Obj.SetActive(page == Page.MainDaily);
        rules_Obj.SetActive(page == Page.All);
        list_Obj.SetActive(page == Page.Coin || page == Page.Diamond);
        coin_Anchor.gameObject.SetActive(page == Page.Coin);
        diamond_Anchor.gameObject.SetActive(page == Page.Diamond);

        switch (page)
        {
            case Page.MainDaily:
                GameManager.menu_Manager.icon_Obj.SetActive(true);
                iconSprite.gameObject.SetActive(false);
                daily_Anim.Play("MainDaily_In");
                break;
            case Page.All:
                GameManager.menu_Manager.icon_Obj.SetActive(true);
                iconSprite.gameObject.SetActive(false);
                daily_Anim.Play("Rules_In");
                break;
            case Page.Coin:
                PageInit("Icon_Coin");
                break;
            case Page.Diamond:
                PageInit("icon_s_diamond");
                break;
        }
    }

    void PageInit(string name)
    {
        GameManager.menu_Manager.icon_Obj.SetActive(false);
        iconSprite.gameObject.SetActive(true);
        iconSprite.SetSprite(name);
        daily_Anim.Play("Daily_In");
    }

    public bool IsPlaying()
    {
        return daily_Anim.isPlaying;
    }

    /// <summary>
    /// The outgoing clip matches the page that is shown.
    /// </summary>
    public void Transition()
    {
        switch (page)
        {
            case Page.MainDaily:
                daily_Anim.Play("MainDaily_Out");
                break;
            case Page.All:
                daily_Anim.Play("Rules_Out");
                break;
            default:
                daily_Anim.Play("Daily_Out");
                break;
        }
        iconSprite.gameObject.SetActive(false);
        GameManager.menu_Manager.icon_Obj.SetActive(true);
    }

    public void Close()
    {
        daily_Obj.SetActive(false);
        iconSprite.gameObject.SetActive(false);
        GameManager.menu_Manager.icon_Obj.SetActive(true);
    }

    /// <summary>
    /// Called every frame while the screen is open: moves the shown list toward goal.
    /// </summary>
    public void UpdateInformation()
    {
        switch (page)
        {
            case Page.All:
                Motion(rules_Transform, 0, rulesLength * GameManager.scale, true);
                break;
            case Page.Coin:
                Motion(coin_Anchor, EndPoint(coin_Anchor), 0, false);
                break;
            case Page.Diamond:
                Motion(diamond_Anchor, EndPoint(diamond_Anchor), 0, false);
                break;
        }
    }

    /// <summary>
    /// Cards sit 5 units apart and three fit in view, so the list scrolls left by 5 for every card
    /// after the third.
    /// </summary>
    float EndPoint(Transform anchor)
    {
        return Mathf.Min(0, -minBoundary * (anchor.childCount - 3));
    }

    /// <summary>
    /// While a finger is down the list follows goal at once, overshooting either end by
    /// boundaryMargin at most; after release goal is pulled back inside [min, max] and the list
    /// eases there at a rate of deltaTime * 10.
    /// </summary>
    void Motion(Transform main, float min, float max, bool vertical)
    {
        bool touching = Input.touchCount > 0;
        goal = touching ? Mathf.Clamp(goal, min - boundaryMargin, max + boundaryMargin) : Mathf.Clamp(goal, min, max);

        Vector3 target = vertical
            ? new Vector3(main.position.x, goal, main.position.z)
            : new Vector3(goal, main.position.y, main.position.z);

        main.position = touching ? target : Vector3.Lerp(main.position, target, Time.deltaTime * 10);
    }
}

using UnityEngine;

/// <summary>
/// The settings screen: music and effect volume, game speed and language. It serves both the
/// menu's Setting screen and the overlay over the table (GameManager.InitSetting); TouchManager
/// changes the values and calls Reset to show them.
/// </summary>
public class SettingManager : MonoBehaviour
{
    public GameObject setting_Obj;
    public Animation setting_Anim;

    public TextMesh music_Text;
    public TextMesh effect_Text;
    public tk2dSprite speed_Sprite;
    public tk2dSprite zh_TW_Sprite;
    public tk2dSprite en_US_Sprite;

    public tk2dSprite[] localization_Sprites;
    public Transform resolution_Transform;

    void Start()
    {
        GameManager.SceneResolution(resolution_Transform, false);
    }

    public void Initialization()
    {
        setting_Obj.SetActive(true);
        Reset();
        setting_Anim.Play("Setting_In");
    }

    public bool IsPlaying()
    {
        return setting_Anim.isPlaying;
    }

    public void Transition()
    {
        setting_Anim.Play("Setting_Out");
    }

    public void Close()
    {
        setting_Obj.SetActive(false);
    }

    /// <summary>
    /// Shows the current values: volumes as percentages (0, 25, 50, 100), the speed as its sprite
    /// ("Speed_0" slow, "Speed_1" normal, "Speed_2" fast) and the chosen language's button pressed.
    /// </summary>
    public void Reset()
    {
        GameManager.SetLanguageSprites(localization_Sprites);

        music_Text.text = Mathf.RoundToInt(GameManager.musicVolume * 100) + "%";
        effect_Text.text = Mathf.RoundToInt(GameManager.effectVolume * 100) + "%";
        speed_Sprite.SetSprite("Speed_" + GameManager.gameSave.GameSpeed);

        zh_TW_Sprite.SetSprite(GameManager.language_Type == "ZH_TW" ? "btn_ZH_TW_Press" : "btn_ZH_TW");
        en_US_Sprite.SetSprite(GameManager.language_Type == "EN_US" ? "btn_EN_US_Press" : "btn_EN_US");
    }
}

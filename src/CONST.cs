/*
 * Holds compile-time constants for the game: a debug flag, buy-in, join-probability and lucky-star
 * settings, language codes, sound resource paths, the text table name and the keys used to look up
 * localized text. Because they are const, their values are built into every place that reads them
 * when that code is compiled.
 */
using UnityEngine;

public class CONST
{
    // ----------------------------
    // Debug mode
    // ----------------------------

    //＊偷看牌＊
    public const bool DEBUG_TEST_CHEATER = false;

    // --------------------------------
    // Setting
    // --------------------------------

    // Buy in min / max
    public const float BUY_IN_MIN = 1f;
    /// <summary>
    /// Upper bound paired with BUY_IN_MIN, so together they describe the range 1 to 2.
    /// </summary>
    public const float BUY_IN_MAX = 2f;

    // Join probability
    public const float JOIN_PROB = 0.05f;

    // Lucky star
    public const float LUCKYSTAR_LOSE = -0.5f;
    /// <summary>
    /// Same magnitude as LUCKYSTAR_LOSE with the opposite sign.
    /// </summary>
    public const float LUCKYSTAR_WIN = 0.5f;

    // --------------------------------
    // Constant Parameter
    // --------------------------------
    // 語系 ( 對應表格語系表頭 )
    // 語系 - 台灣
    public const string LANGUAGE_ZH_TW = "ZH_TW";
    // 語系 - 美國
    public const string LANGUAGE_EN_US = "EN_US";

    // Share app URL
    public const string LINK_SHARE = "https://www.studio-share.example/fsh";

    // Resources/Sounds folder
    public const string SND_PATH = "ShowhandSounds/";

    // Sound bgm
    public const string BGM_THEME = SND_PATH + "showhand_gameplay";

    // Sound SFX
    public const string SFX_BUTTON = SND_PATH + "click";
    /// <summary>
    /// Each sound constant is SND_PATH plus a file name, so card1 becomes ShowhandSounds/card1, and
    /// changing SND_PATH moves every sound path together.
    /// </summary>
    public const string SFX_CARD_01 = SND_PATH + "card1";
    public const string SFX_CARD_02 = SND_PATH + "card2";
    public const string SFX_CHIP_01 = SND_PATH + "chip1";
    public const string SFX_CHIP_02 = SND_PATH + "chip2";
    public const string SFX_CAMERA = SND_PATH + "camera";

    /// <summary>
    /// These names are joined to the same prefix; the strings are used as written, so a renamed
    /// asset needs its constant changed to match.
    /// </summary>
    public const string SFX_SHOWHAND_01 = SND_PATH + "eye-shine1";
    public const string SFX_SHOWHAND_02 = SND_PATH + "shakin1";
    public const string SFX_OUT_01 = SND_PATH + "showhang_xx";
    public const string SFX_OUT_02 = SND_PATH + "out";
    public const string SFX_GEAR = SND_PATH + "showhang_gear";

    // Text Tables name
    public const string TABLE_TEXTS = "Texts";

    // Language list ( 對應表格語系表頭 )
    public const string TEXT_ZH_TW = "ZH_TW";
    /// <summary>
    /// Same values as the LANGUAGE_ constants above, but defined separately, so a change to one set
    /// has to be repeated in the other.
    /// </summary>
    public const string TEXT_EN_US = "EN_US";

    // --------------------------------
    // Text Keyword
    // --------------------------------
    public const string TEXT_TERM_BET = "TEXT_TERM_BET";
    /// <summary>
    /// The value of each text key equals its identifier; a lookup sees only the value, so renaming
    /// a constant leaves the key it looks up unchanged.
    /// </summary>
    public const string TEXT_TERM_CHECK = "TEXT_TERM_CHECK";
    public const string TEXT_TERM_CALL = "TEXT_TERM_CALL";
    public const string TEXT_TERM_RAISE = "TEXT_TERM_RAISE";
    public const string TEXT_TERM_SHOWHAND = "TEXT_TERM_SHOWHAND";
    public const string TEXT_TERM_FOLD = "TEXT_TERM_FOLD";
    public const string TEXT_TERM_BUY_IN = "TEXT_TERM_BUY_IN";
    public const string TEXT_TERM_ANTE = "TEXT_TERM_ANTE";

    /// <summary>
    /// Hand-rank keys, listed from high card up to royal flush.
    /// </summary>
    public const string TEXT_TERM_HIGH_CARD = "TEXT_TERM_HIGH_CARD";
    public const string TEXT_TERM_PAIR = "TEXT_TERM_PAIR";
    public const string TEXT_TERM_TWO_PAIR = "TEXT_TERM_TWO_PAIR";
    public const string TEXT_TERM_THREE_KIND = "TEXT_TERM_THREE_KIND";
    public const string TEXT_TERM_STRAIGHT = "TEXT_TERM_STRAIGHT";
    public const string TEXT_TERM_FLUSH = "TEXT_TERM_FLUSH";
    public const string TEXT_TERM_FULL_HOUSE = "TEXT_TERM_FULL_HOUSE";
    public const string TEXT_TERM_FOUR_KIND = "TEXT_TERM_FOUR_KIND";
    public const string TEXT_TERM_STRAIGHT_FLUSH = "TEXT_TERM_STRAIGHT_FLUSH";
    public const string TEXT_TERM_ROYAL_FLUSH = "TEXT_TERM_ROYAL_FLUSH";

    /// <summary>
    /// Keys for button captions.
    /// </summary>
    public const string TEXT_BUTTON_OK = "TEXT_BUTTON_OK";
    public const string TEXT_BUTTON_YES = "TEXT_BUTTON_YES";
    public const string TEXT_BUTTON_NO = "TEXT_BUTTON_NO";
    public const string TEXT_BUTTON_SHARE = "TEXT_BUTTON_SHARE";
    public const string TEXT_BUTTON_RETURN = "TEXT_BUTTON_RETURN";
    public const string TEXT_SHARE_PAGE_INFO = "TEXT_SHARE_PAGE_INFO";

    public const string TEXT_STATE_WAITING = "TEXT_STATE_WAITING";
    public const string TEXT_SELECT_INFO = "TEXT_SELECT_INFO";

    /// <summary>
    /// Keys for the result messages after a hand.
    /// </summary>
    public const string TEXT_INFO_YOU_WIN = "TEXT_INFO_YOU_WIN";
    public const string TEXT_INFO_YOU_WIN_OVER = "TEXT_INFO_YOU_WIN_OVER";
    public const string TEXT_INFO_YOU_LOSE = "TEXT_INFO_YOU_LOSE";

    /// <summary>
    /// Keys for the subject and body of the share message, one pair for a win and one for a loss.
    /// </summary>
    public const string TEXT_SHARE_SUBJECT_WIN = "TEXT_SHARE_SUBJECT_WIN";
    public const string TEXT_SHARE_BODY_WIN = "TEXT_SHARE_BODY_WIN";
    public const string TEXT_SHARE_SUBJECT_LOSE = "TEXT_SHARE_SUBJECT_LOSE";
    public const string TEXT_SHARE_BODY_LOSE = "TEXT_SHARE_BODY_LOSE";
    public const string TEXT_LINK_APP = "TEXT_LINK_APP";

    public const string TEXT_EXTRA_BONUS = "TEXT_EXTRA_BONUS";

    /// <summary>
    /// Every member is const, so no instance is needed; this constructor does nothing.
    /// </summary>
    public CONST()
    {

    }
}

/*
 * Shows the previous, current and next levels side by side, with their price, entry condition and
 * section label in the current language. Initialization activates the panel, fills the three slots
 * from GameManager's level data, swaps the localized sprites and plays the entry animation.
 * Transition plays the exit animation, and Close hides the panel.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
    public Transform level_Anchor;

    public Transform[] level_Transforms;
    public GameObject level_Obj;
    public Animation level_Anim;

    public int currentLevel;

    public tk2dSprite[] localization_Sprites;

    public Transform resolution_Transform;

    private LevelInfo[] levelInfo;

    void Start() {
        GameManager.SceneResolution(resolution_Transform, true);
    }

    private void RetrieveLevelInfo() {
        levelInfo = GameManager.GetLevelInfo();
        currentLevel = GameManager.CurrentLevel();
        DisplayLevel();
    }

    /// <summary>
    /// levelInfo is zero-based and levels are one-based: at level 5 the slots show levelInfo[3],
    /// [4] and [5]. Level 1 hides the previous slot, and level 280 or above hides the next slot.
    /// </summary>
    private void DisplayLevel() {
        if (currentLevel > 1) {
            UpdateText(level_Transforms[0].Find("Texts"), levelInfo[currentLevel - 2]);
        } else {
            UpdateText(level_Transforms[0].Find("Texts"), null);
        }
        UpdateText(level_Transforms[1].Find("Texts"), levelInfo[currentLevel - 1]);
        if(currentLevel < 280) {
            UpdateText(level_Transforms[2].Find("Texts"), levelInfo[currentLevel]);
        } else {
            UpdateText(level_Transforms[2].Find("Texts"), null);
        }
    }

    public void Initialization() {
        level_Obj.SetActive(true);
        RetrieveLevelInfo();
        LanguageSetting();
        level_Anim.Play("Level_In");
    }

    public bool IsPlaying() {
        return level_Anim.isPlaying;
    }

    public void Transition() {
        level_Anim.Play("Level_Out");
    }

    public void Close() {
        level_Obj.SetActive(false);
    }

    /// <summary>
    /// Each sprite's new name is its object name with the language suffix appended.
    /// </summary>
    public void LanguageSetting() {
        for (int i = 0; i < localization_Sprites.Length; i++) {
            string name = localization_Sprites[i].transform.name;
            localization_Sprites[i].SetSprite(name + GameManager.language_Type);
        }
    }

    /// <summary>
    /// A null level hides the slot's panel. Otherwise the panel is shown, renamed to the level id,
    /// and each child with a known name gets its text.
    /// </summary>
    public void UpdateText(Transform root, LevelInfo level) {
        if (level != null) {
            root.parent.gameObject.SetActive(true);
            root.parent.name = level.levelID.ToString();

            foreach (Transform child in root) {
                switch (child.name) {
                    case "Price":
                        ChildText(child, GameManager.CurrencyType(level.price), 0);
                        break;

                    case "Entry":
                        ChildText(child, GameManager.TextString("Others", "Condition", GameManager.language_Type), 0);
                        break;

                    case "Condition":
                        ChildText(child, GameManager.CurrencyType(level.condition), 0);
                        break;

                    case "PerCard":
                        ChildText(child, GameManager.TextString("Others", "PerPoint", GameManager.language_Type), 0);
                        break;

                    case "Section":
                        // Only the section label passes a value, so its "%" becomes the level id;
                        // for level 12 that is "12".
                        ChildText(child, GameManager.TextString("Others", "Section", GameManager.language_Type), (int)level.levelID);
                        break;
                }
            }
        } else {
            root.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Children without a TextMesh are skipped, and "%" is replaced only when value is positive.
    /// </summary>
    private void ChildText(Transform root, string text, int value) {
        if (root.GetComponent<TextMesh>() != null) {
            if (value > 0) {
                text = text.Replace("%", value.ToString());
            }
            root.GetComponent<TextMesh>().text = text;
        }
    }
}

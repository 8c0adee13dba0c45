/*
 * Builds and runs a scrollable leaderboard of up to 100 pooled rows for one ranking tab, plus a
 * detail panel for a selected opponent. Initialization shows the coin tab, and ResetList rebuilds
 * the rows whenever the tab changes. UpdateInformation is called repeatedly while the board is
 * open: it loads avatars for rows that are on screen and eases the list toward the scroll target
 * in goal. Avatar textures are cached in profilePics by uid and downloaded by LoadProfile, with
 * loadingQueue counting the downloads in flight. Close stops those downloads, frees the downloaded
 * textures and returns the rows to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LeaderboardsManager : MonoBehaviour {
    /// <summary>
    /// Spawned rows in rank order, rebuilt by ResetList; UpdateProfile walks this list rather than
    /// the children of rankList_Transform.
    /// </summary>
    public List<Transform> rankList_Transforms = new List<Transform>();
    public Transform rankList_Transform;
    /// <summary>
    /// Scroll target for the list's world y position; Motion clamps it and eases toward it, and
    /// ResetList and Close reset it to 0.
    /// </summary>
    public float goal;
    public string currentPage = "Leaderboard";
    public GameObject leaderboards_Obj;
    public Transform[] leaderboards_Transforms;
    public Animation leaderboards_Anim;

    /// <summary>
    /// These two colours are also written into darkMaterial and lightMaterial in Awake, so every
    /// text that shares those materials picks them up.
    /// </summary>
    private Color dark = new Color(40f / 255f, 0f / 255f, 0f / 255f, 1);
    private Color lightColor = new Color(245f / 255f, 225f / 255f, 170f / 255f, 1);

    public Material darkMaterial;
    public Material lightMaterial;
    public Material levelMaterial;
    public Tab tab;
    /// <summary>
    /// Number of rows actually spawned, which is the ranking length capped at 100; Motion and
    /// maxBoundary depend on it.
    /// </summary>
    public int leaderboardsCounts;
    public Transform selfTexts;
    public Transform opponentInfo;
    public Transform spawnerTransform;
    /// <summary>
    /// Avatar cache keyed by player uid; the default texture is stored for players without a usable
    /// picture so they are not looked up again.
    /// </summary>
    public List<ProfilePics> profilePics = new List<ProfilePics>();
    /// <summary>
    /// Number of LoadProfile coroutines still running; UpdateProfile starts a new download only
    /// while it is at most 3.
    /// </summary>
    private int loadingQueue;
    private Sprite DefaultSprite;

    public TextMesh nameText;
    public TextMesh winText;
    public TextMesh lostText;
    public TextMesh drawText;
    public TextMesh winRateText;
    public TextMesh coinText;
    public TextMesh levelText;

    /// <summary>
    /// Filled in before OpponentInfo is called; opponentIndex is a zero-based index into the
    /// rankingDatas of the ranking that matches the current tab.
    /// </summary>
    public int opponentIndex;
    public string opponentName;
    public double opponentCoin;
    public long opponentWin;
    public long opponentPlayed;
    public int opponentLevel;
    public SpriteRenderer opponentSprite;
    public string opponentAvatarFrame;

    public Transform Coin_Text;
    public Transform Record_Text;

    /// <summary>
    /// Highest y the list may scroll to, computed in ResetList from the row count and
    /// GameManager.scale.
    /// </summary>
    private float maxBoundary;
    private float boundaryMargin = 0.5f;

    public Transform[] resolution_Transforms;

    /// <summary>
    /// Tints the shared materials once, before any row is built with them.
    /// </summary>
    private void Awake() {
        GameManager.ResolutionCheck(resolution_Transforms);

        darkMaterial.color = dark;
        lightMaterial.color = lightColor;
    }

    /// <summary>
    /// The default avatar is a sprite over the whole of GameManager.originalTexture, centred pivot,
    /// 100 pixels per unit; rows show it until their own picture arrives.
    /// </summary>
    private void Start() {
        DefaultSprite = Sprite.Create(GameManager.originalTexture, new Rect(0.0f, 0.0f, GameManager.originalTexture.width, GameManager.originalTexture.height), new Vector2(0.5f, 0.5f), 100.0f);
    }

    /// <summary>
    /// Opens the board fresh: the cache and row list are emptied, the detail panel is hidden, and
    /// the coin ranking is drawn before the entry animation plays.
    /// </summary>
    public void Initialization() {
        currentPage = "Leaderboard";
        profilePics = new List<ProfilePics>();
        leaderboardsCounts = 0;
        leaderboards_Obj.SetActive(true);

        // Moves the detail panel's grandparent to this object's parent, so it sits beside the
        // board rather than inside it.
        opponentInfo.parent.parent = transform.parent;
        opponentInfo.gameObject.SetActive(false);

        rankList_Transforms = new List<Transform>();

        ResetList(Tab.Coin, JalreToGamble.RankingCoin.rankingDatas, JalreToGamble.RankingCoin);

        leaderboards_Anim.Play("Leaderboards_In");
    }

    public void Info_In()
    {
        leaderboards_Anim.Play("LeaderboardInfo_In");
    }

    public void Info_Out()
    {
        leaderboards_Anim.Play("LeaderboardInfo_Out");
    }

    /// <summary>
    /// Hides the detail panel by scale as well as by active state, then plays the exit animation;
    /// Close is the step that tears the rows down.
    /// </summary>
    public void Transition() {
        GameManager.game_Manager.LoadingAnimation(false);
        opponentInfo.localScale = Vector3.zero;
        opponentInfo.gameObject.SetActive(false);
        leaderboards_Anim.Play("Leaderboards_Out");
    }

    public void Close() {
        // Stops the downloads still in flight and resets their counter, so they are not counted
        // against the next session; the next session's rows ask for their avatars again.
        StopAllCoroutines();
        loadingQueue = 0;
        goal = 0.0f;

        // Only downloaded textures are destroyed; the shared originalTexture is referenced by many
        // cache entries and by DefaultSprite, so it is kept.
        foreach (ProfilePics pics in profilePics) {
            if (pics.image != null) {
                if (pics.image != GameManager.originalTexture) {
                    Destroy(pics.image);
                }
            }
        }

        // Each row is reparented to spawnerTransform before it is despawned, and the outer while
        // repeats until rankList_Transform has no children.
        while (rankList_Transform.childCount > 0) {
            foreach (Transform rank in rankList_Transform) {
                rank.parent = spawnerTransform;
                rankList_Transforms.Remove(rank);
                PathologicalGames.PoolManager.Pools["CardSpawner"].Despawn(rank);
            }
        }
        profilePics.Clear();
        System.GC.Collect();
        leaderboards_Obj.SetActive(false);
    }

    public bool IsPlaying() {
        return leaderboards_Anim.isPlaying;
    }

    /// <summary>
    /// Draws the tab buttons: the named button gets its "_Press" sprite at sorting order 18, its
    /// "On"-tagged children show the localized label, "Off" children hide and untagged children
    /// show.
    /// </summary>
    private void ResetButton(string name) {
        foreach (Transform child in leaderboards_Transforms) {
            if (child.name == name) {
                child.GetComponent<tk2dSprite>().SetSprite(name + "_Press");
                child.GetComponent<tk2dSprite>().SortingOrder = 18;
                foreach (Transform grandChild in child) {
                    switch (grandChild.tag) {
                        case "On":
                            grandChild.gameObject.SetActive(true);
                            ChangeText(grandChild, GameManager.TextString("Others", name, GameManager.language_Type));
                            break;

                        case "Off":
                            grandChild.gameObject.SetActive(false);
                            break;

                        default:
                            grandChild.gameObject.SetActive(true);
                            break;
                    }
                }
            } else if (child.name != "btn_Village") {
                child.GetComponent<tk2dSprite>().SetSprite(child.name);
                child.GetComponent<tk2dSprite>().SortingOrder = 2;
                foreach (Transform grandchild in child) {
                    switch (grandchild.tag) {
                        case "On":
                            grandchild.gameObject.SetActive(false);
                            break;

                        case "Off":
                            grandchild.gameObject.SetActive(true);
                            ChangeText(grandchild, GameManager.TextString("Others", child.name, GameManager.language_Type));
                            break;

                        default:
                            grandchild.gameObject.SetActive(false);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the list for one tab from rank, while selfRank supplies the player's own position
    /// and value. Old rows go back to the pool, the list is reset to the top, and one row is
    /// spawned per entry. Every row starts with the default avatar and z = 0, which lets
    /// UpdateProfile load its real picture later.
    /// </summary>
    public void ResetList(Tab tabs, JalreToGamble.Ranking.Data[] rank, JalreToGamble.Ranking selfRank) {
        while (rankList_Transform.childCount > 0) {
            foreach (Transform rankItem in rankList_Transform) {
                rankItem.parent = spawnerTransform;
                rankList_Transforms.Remove(rankItem);
                PathologicalGames.PoolManager.Pools["CardSpawner"].Despawn(rankItem);
            }
        }

        // A ranking of 250 entries shows 100 rows; one of 3 entries shows 3.
        leaderboardsCounts = rank.Length;
        if (leaderboardsCounts > 100) {
            leaderboardsCounts = 100;
        }

        rankList_Transform.localPosition = Vector3.zero;
        rankList_Transforms = new List<Transform>();

        switch (tabs) {
            case Tab.Coin:
                ResetButton("btn_Coin");
                break;

            case Tab.Diamond:
                ResetButton("btn_Diamond");
                break;

            case Tab.Played:
                ResetButton("btn_Played");
                break;

            case Tab.Won:
                ResetButton("btn_Won");
                break;
        }

        tab = tabs;

        // The player's own summary line uses light main text with dark child text.
        ChangeTextAndColor(selfTexts.Find("Name"), GameManager.gameSave.PlayerName, lightColor, dark);
        ChangeTextAndColor(selfTexts.Find("Rank"), selfRank.myRanking.ToString(), lightColor, dark);
        ChangeTextAndColor(selfTexts.Find("Value"), GameManager.CurrencyType(selfRank.myValue), lightColor, dark);

        // Each row is 1.19 units tall and five fit on screen, so only the rows beyond five need
        // scrolling room. For 100 rows this is 0.4 + 95 × 1.19 = 113.45, then scaled; below five
        // rows Motion ignores this value.
        maxBoundary = 0.4f + (leaderboardsCounts - 5) * 1.19f;
        maxBoundary *= GameManager.scale;

        for (int x = 0; x < leaderboardsCounts; x++) {
            // The row's name is its 1-based rank, which UpdateProfile parses back into an index
            // into rankingDatas.
            Transform leaderboard = PoolManager.Pools["CardSpawner"].Spawn("Leaderboard", rankList_Transform);
            leaderboard.name = (x + 1).ToString();
            leaderboard.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // Rows step down 1.19 units from 0.9: rank 1 at 0.9, rank 2 at −0.29, rank 3 at −1.48.
            // The z of 0 marks the row's avatar as not yet requested.
            leaderboard.localPosition = new Vector3(0.1f, 0.9f - ((x + 1 - 1) * 1.19f), 0.0f);
            rankList_Transforms.Add(leaderboard);

            foreach (Transform root in leaderboard) {
                switch (root.name) {
                    case "Profile":
                        root.GetComponent<SpriteRenderer>().sprite = DefaultSprite;
                        GameManager.ChangeAvatarFrame(root.GetComponent<SpriteRenderer>(), rank[x].headFrame);
                        break;

                    // Ranks 1 to 3 get a gold background and the rest black, but the player's own
                    // rank is always drawn in red.
                    case "Frame":
                        foreach (Transform child in root) {
                            if (x + 1 < 4) {
                                if (selfRank.myRanking == x + 1) {
                                    child.GetComponent<tk2dClippedSprite>().SetSprite("Rank_Buttom_Red");
                                } else {
                                    child.GetComponent<tk2dClippedSprite>().SetSprite("Rank_Buttom_Gold");
                                }
                            } else {
                                if (selfRank.myRanking == x + 1) {
                                    child.GetComponent<tk2dClippedSprite>().SetSprite("Rank_Buttom_Red");
                                } else {
                                    child.GetComponent<tk2dClippedSprite>().SetSprite("Rank_Buttom_Black");
                                }
                            }
                        }
                        break;

                    // Only ranks 1, 2 and 3 show a medal icon; every other rank hides it.
                    case "Icon":
                        switch (x + 1) {
                            default:
                                root.gameObject.SetActive(false);
                                break;

                            case 1:
                                root.gameObject.SetActive(true);
                                root.GetComponent<tk2dSprite>().SetSprite("Rank_Gold");
                                break;

                            case 2:
                                root.gameObject.SetActive(true);
                                root.GetComponent<tk2dSprite>().SetSprite("Rank_Silver");
                                break;

                            case 3:
                                root.gameObject.SetActive(true);
                                root.GetComponent<tk2dSprite>().SetSprite("Rank_Bronze");
                                break;
                        }
                        break;

                    case "Texts":
                        foreach (Transform child in root) {
                            switch (child.name) {
                                case "Rank":
                                    // The rank number is hidden for the top three, whose medal
                                    // takes its place.
                                    if (x + 1 > 3) {
                                        child.gameObject.SetActive(true);
                                    } else {
                                        child.gameObject.SetActive(false);
                                    }
                                    ChangeTextAndMat(child, leaderboard.name, lightMaterial, darkMaterial);
                                    break;

                                case "Name":
                                    // For the top three the main and child materials are swapped
                                    // (dark text, light child) unless the row is the player's own,
                                    // which keeps the light-on-dark style of the other rows.
                                    if (x + 1 < 4) {
                                        if (selfRank.myRanking == x + 1) {
                                            ChangeTextAndMat(child, rank[x].name, lightMaterial, darkMaterial);
                                        } else {
                                            ChangeTextAndMat(child, rank[x].name, darkMaterial, lightMaterial);
                                        }
                                    } else {
                                        ChangeTextAndMat(child, rank[x].name, lightMaterial, darkMaterial);
                                    }
                                    break;

                                case "Value":
                                    // On the Title tab the value is a title id, shown as its
                                    // localized name; on other tabs it is formatted by
                                    // GameManager.CurrencyType.
                                    if (tab == Tab.Title) {
                                        if (x + 1 < 4) {
                                            if (selfRank.myRanking == x + 1) {
                                                ChangeTextAndMat(child, GameManager.TextString("Title", "Title_" + rank[x].value.ToString(), "Name_" + GameManager.language_Type), lightMaterial, darkMaterial);
                                            } else {
                                                ChangeTextAndMat(child, GameManager.TextString("Title", "Title_" + rank[x].value.ToString(), "Name_" + GameManager.language_Type), darkMaterial, lightMaterial);
                                            }
                                        } else {
                                            ChangeTextAndMat(child, GameManager.TextString("Title", "Title_" + rank[x].value.ToString(), "Name_" + GameManager.language_Type), lightMaterial, darkMaterial);
                                        }
                                    } else {
                                        if (x + 1 < 4) {
                                            string text = string.Empty;
                                            text = GameManager.CurrencyType(rank[x].value);

                                            if (selfRank.myRanking == x + 1) {
                                                ChangeTextAndMat(child, text, lightMaterial, darkMaterial);
                                            } else {
                                                ChangeTextAndMat(child, text, darkMaterial, lightMaterial);
                                            }
                                        } else {
                                            string text = string.Empty;
                                            text = GameManager.CurrencyType(rank[x].value);
                                            ChangeTextAndMat(child, text, lightMaterial, darkMaterial);
                                        }
                                    }
                                    break;

                                // levelMaterial takes the colour of the text it is applied to, and
                                // it is shared, so after the loop it holds the colour of the last
                                // row's level text.
                                case "Level":
                                    levelMaterial.color = child.GetComponent<TextMesh>().color;
                                    child.GetComponent<MeshRenderer>().sharedMaterial = levelMaterial;
                                    child.GetComponent<TextMesh>().text = rank[x].titleLevel.ToString();
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        // Starts the rebuilt list at the top, matching the position reset above.
        goal = 0.0f;
    }

    /// <summary>
    /// Fills the detail panel for the opponent described by the opponent fields. Stats are written
    /// first, then the avatar is taken from the cache, downloaded, or set to the default. Downloads
    /// started here do not check the four-download limit that UpdateProfile applies.
    /// </summary>
    public void OpponentInfo() {
        JalreToGamble.Ranking rank = new JalreToGamble.Ranking();
        switch (tab) {
            case Tab.Coin:
                rank = JalreToGamble.RankingCoin;
                break;

            case Tab.Diamond:
                rank = JalreToGamble.RankingDiamond;
                break;

            case Tab.Played:
                rank = JalreToGamble.RankingPlay;
                break;

            case Tab.Won:
                rank = JalreToGamble.RankingWin;
                break;
        }

        levelText.text = opponentLevel.ToString();
        nameText.text = opponentName;
        // Names longer than five characters shrink the font by one point per extra character: an
        // 8-character name gets size 32.
        if (opponentName.Length > 5) {
            nameText.fontSize = 35 - (opponentName.Length - 5);
        } else {
            nameText.fontSize = 35;
        }
        winText.text = opponentWin.ToString() + GameManager.TextString("Others", "Win", GameManager.language_Type);
        lostText.text = ((opponentPlayed - opponentWin)).ToString() + GameManager.TextString("Others", "Lost", GameManager.language_Type);
        drawText.text = ((opponentPlayed - (opponentWin + (opponentPlayed - opponentWin)))).ToString() + GameManager.TextString("Others", "Draw", GameManager.language_Type);
        // Stays at 0 when nothing has been won or played. For 7 wins of 20 games it is 35, shown
        // with no decimals as "35".
        float winRate = 0.0f;
        if (opponentWin != 0 && opponentPlayed != 0) {
            winRate = (float)opponentWin / (float)opponentPlayed * 100.0f;
        }
        winRateText.text = winRate.ToString("F0") + " % " + GameManager.TextString("Others", "WinRate", GameManager.language_Type);
        coinText.text = GameManager.CurrencyType(opponentCoin);

        // Scans the whole cache for the opponent's uid. Only at the last entry, if nothing
        // matched, does it fall back to downloading or to the default texture.
        if (profilePics.Count > 0) {
            bool isInList = false;
            for (int i = 0; i < profilePics.Count; i++) {
                if (rank.rankingDatas[opponentIndex].uid == profilePics[i].id) {
                    Sprite sprite = Sprite.Create(profilePics[i].image, new Rect(0.0f, 0.0f, profilePics[i].image.width, profilePics[i].image.height), new Vector2(0.5f, 0.5f), 100.0f);
                    opponentSprite.sprite = sprite;
                    isInList = true;
                }
                // A null imageURL gets the default texture and a cache entry, while any non-null
                // value, even an empty one, is passed to LoadProfile.
                if (i == profilePics.Count - 1 && !isInList) {
                    if (rank.rankingDatas[opponentIndex].imageURL != null) {
                        StartCoroutine(LoadProfile(rank.rankingDatas[opponentIndex].imageURL, opponentSprite, rank.rankingDatas[opponentIndex].uid));
                        loadingQueue++;
                    } else {
                        Sprite sprite = Sprite.Create(GameManager.originalTexture, new Rect(0.0f, 0.0f, GameManager.originalTexture.width, GameManager.originalTexture.height), new Vector2(0.5f, 0.5f), 100.0f);
                        opponentSprite.sprite = sprite;
                        profilePics.Add(new ProfilePics(rank.rankingDatas[opponentIndex].uid, GameManager.originalTexture));
                    }
                }
            }
        } else {
            if (rank.rankingDatas[opponentIndex].imageURL != null) {
                StartCoroutine(LoadProfile(rank.rankingDatas[opponentIndex].imageURL, opponentSprite, rank.rankingDatas[opponentIndex].uid));
                loadingQueue++;
            } else {
                Sprite sprite = Sprite.Create(GameManager.originalTexture, new Rect(0.0f, 0.0f, GameManager.originalTexture.width, GameManager.originalTexture.height), new Vector2(0.5f, 0.5f), 100.0f);
                opponentSprite.sprite = sprite;
                profilePics.Add(new ProfilePics(rank.rankingDatas[opponentIndex].uid, GameManager.originalTexture));
            }
        }

        ChangeText(Coin_Text, GameManager.TextString("Others", "Personal_Coins", GameManager.language_Type));
        ChangeText(Record_Text, GameManager.TextString("Others", "Personal_Stats", GameManager.language_Type));

        GameManager.ChangeAvatarFrame(opponentSprite, opponentAvatarFrame);
    }

    /// <summary>
    /// Per-frame driver while the board is open: visible rows request avatars, then the list moves
    /// toward goal.
    /// </summary>
    public void UpdateInformation() {
        UpdateProfile();
        Motion(rankList_Transform);
    }

    /// <summary>
    /// During a touch the list follows goal directly and may overshoot either end by boundaryMargin
    /// (0.5). Without a touch, goal is pulled back into range and the list eases toward it at a
    /// rate of deltaTime × 10.
    /// </summary>
    private void Motion(Transform main) {
        if (leaderboardsCounts >= 5) {
            // With five or more rows the touch range is −0.5 to maxBoundary + 0.5; with fewer rows
            // it is −0.5 to 0.5.
            goal = Mathf.Clamp(goal, -boundaryMargin, maxBoundary + boundaryMargin);
        } else {
            goal = Mathf.Clamp(goal, -boundaryMargin, boundaryMargin);
        }

        if (Input.touchCount > 0) {
            main.position = new Vector3(main.position.x, goal, main.position.z);
        } else {
            // This branch runs for any non-zero goal; it snaps goal to 0 when below zero and to
            // maxBoundary, or to 0 when there are fewer than five rows, when above.
            if (goal > maxBoundary || goal > 0 || goal < 0) {
                if (leaderboardsCounts >= 5) {
                    if (goal > maxBoundary) {
                        goal = maxBoundary;
                    }
                } else {
                    if (goal > 0) {
                        goal = 0;
                    }
                }

                if (goal < 0) {
                    goal = 0;
                }

                main.position = Vector3.Lerp(main.position, new Vector3(main.position.x, goal, main.position.z), Time.deltaTime * 10);
            } else {
                main.position = Vector3.Lerp(main.position, new Vector3(main.position.x, goal, main.position.z), Time.deltaTime * 10);
            }
        }
    }

    /// <summary>
    /// Gives both shared materials the font texture of this text's own material, so the swapped
    /// styles still render the right glyphs. Every child text mesh gets the same string with the
    /// second material.
    /// </summary>
    private void ChangeTextAndMat(Transform root, string text, Material mat_1, Material mat_2) {
        mat_1.mainTexture = root.GetComponent<MeshRenderer>().material.mainTexture;
        mat_2.mainTexture = root.GetComponent<MeshRenderer>().material.mainTexture;
        // levelMaterial receives a font texture only the first time, from whichever text is set up
        // first.
        if (levelMaterial.mainTexture == null) {
            levelMaterial.mainTexture = mat_1.mainTexture;
        }

        // Turns the two-character sequence backslash-n in localized strings into a real line
        // break.
        text = text.Replace("\\n", "\n");
        root.GetComponent<TextMesh>().text = text;
        root.GetComponent<MeshRenderer>().sharedMaterial = mat_1;
        foreach (Transform child in root) {
            child.GetComponent<TextMesh>().text = text;
            child.GetComponent<MeshRenderer>().sharedMaterial = mat_2;
        }
    }

    /// <summary>
    /// Same text on the root and all its children, with one colour for the root and another for the
    /// children.
    /// </summary>
    private void ChangeTextAndColor(Transform root, string text, Color color, Color childColor) {
        text = text.Replace("\\n", "\n");
        root.GetComponent<TextMesh>().text = text;
        root.GetComponent<TextMesh>().color = color;
        foreach (Transform child in root) {
            child.GetComponent<TextMesh>().text = text;
            child.GetComponent<TextMesh>().color = childColor;
        }
    }

    /// <summary>
    /// Writes the same string to the root text mesh and to each child, which must all carry a
    /// TextMesh.
    /// </summary>
    private void ChangeText(Transform root, string text) {
        root.GetComponent<TextMesh>().text = text;
        foreach (Transform child in root) {
            child.GetComponent<TextMesh>().text = text;
        }
    }

    /// <summary>
    /// For each row, checks whether its avatar renderer is visible to any camera. A visible row
    /// that has not yet asked for its picture takes it from the cache, starts a download, or uses
    /// the default. The row's opponent button is enabled only while the row is visible.
    /// </summary>
    public void UpdateProfile() {
        foreach (Transform rank in rankList_Transforms) {
            if (rank.Find("Profile").GetComponent<SpriteRenderer>().GetComponent<Renderer>().isVisible) {
                // z is set to -1 the first time a row becomes visible, so each row asks for its
                // avatar once, and again only when no download slot was free.
                if (rank.localPosition.z == 0f) {
                    rank.localPosition = new Vector3(rank.localPosition.x, rank.localPosition.y, -1f);
                    JalreToGamble.Ranking leaderboards = new JalreToGamble.Ranking();
                    switch (tab) {
                        case Tab.Coin:
                            leaderboards = JalreToGamble.RankingCoin;
                            break;

                        case Tab.Diamond:
                            leaderboards = JalreToGamble.RankingDiamond;
                            break;

                        case Tab.Played:
                            leaderboards = JalreToGamble.RankingPlay;
                            break;

                        case Tab.Won:
                            leaderboards = JalreToGamble.RankingWin;
                            break;
                    }
                    // Row "7" maps to rankingDatas[6]; the ranking is chosen by the current tab
                    // and must match the one the rows were built from.
                    int index = int.Parse(rank.name) - 1;

                    if (profilePics.Count > 0) {
                        bool isInList = false;
                        for (int i = 0; i < profilePics.Count; i++) {
                            if (leaderboards.rankingDatas[index].uid == profilePics[i].id) {
                                Sprite sprite = Sprite.Create(profilePics[i].image, new Rect(0.0f, 0.0f, profilePics[i].image.width, profilePics[i].image.height), new Vector2(0.5f, 0.5f), 100.0f);
                                rank.Find("Profile").GetComponent<SpriteRenderer>().sprite = sprite;
                                isInList = true;
                            }
                            if (i == profilePics.Count - 1 && !isInList) {
                                // An empty URL, or the single fixed URL excluded here, counts as
                                // having no picture, so the default texture is shown and cached
                                // for that uid.
                                if (!string.IsNullOrEmpty(leaderboards.rankingDatas[index].imageURL) && leaderboards.rankingDatas[index].imageURL != "https://lh3.googleusercontent.com/-XdUIqdMkCWA/AAAAAAAAAAI/AAAAAAAAAAA/4252rscbv5M/photo.jpg") {
                                    // Allows at most four downloads at once because the check is
                                    // <= 3; a row skipped here goes back to z = 0 and is tried
                                    // again on a later frame.
                                    if (loadingQueue <= 3) {
                                        StartCoroutine(LoadProfile(leaderboards.rankingDatas[index].imageURL, rank.Find("Profile").GetComponent<SpriteRenderer>(), leaderboards.rankingDatas[index].uid));
                                        loadingQueue++;
                                    } else {
                                        rank.localPosition = new Vector3(rank.localPosition.x, rank.localPosition.y, 0f);
                                    }
                                } else {
                                    rank.Find("Profile").GetComponent<SpriteRenderer>().sprite = DefaultSprite;
                                    profilePics.Add(new ProfilePics(leaderboards.rankingDatas[index].uid, GameManager.originalTexture));
                                }
                            }
                        }
                    } else {
                        // Same decision as above, taken when the cache is still empty, so no
                        // lookup is needed.
                        if (!string.IsNullOrEmpty(leaderboards.rankingDatas[index].imageURL) && leaderboards.rankingDatas[index].imageURL != "https://lh3.googleusercontent.com/-XdUIqdMkCWA/AAAAAAAAAAI/AAAAAAAAAAA/4252rscbv5M/photo.jpg") {
                            if (loadingQueue <= 3) {
                                StartCoroutine(LoadProfile(leaderboards.rankingDatas[index].imageURL, rank.Find("Profile").GetComponent<SpriteRenderer>(), leaderboards.rankingDatas[index].uid));
                                loadingQueue++;
                            } else {
                                rank.localPosition = new Vector3(rank.localPosition.x, rank.localPosition.y, 0f);
                            }
                        } else {
                            rank.Find("Profile").GetComponent<SpriteRenderer>().sprite = DefaultSprite;
                            profilePics.Add(new ProfilePics(leaderboards.rankingDatas[index].uid, GameManager.originalTexture));
                        }
                    }
                }
            }

            // Hidden rows have their button collider disabled, so off-screen rows cannot be
            // tapped.
            if (rank.Find("Profile").GetComponent<SpriteRenderer>().GetComponent<Renderer>().isVisible) {
                rank.Find("btn_Leaderboard_Opponent").GetComponent<BoxCollider>().enabled = true;
            } else if (!rank.Find("Profile").GetComponent<SpriteRenderer>().GetComponent<Renderer>().isVisible) {
                rank.Find("btn_Leaderboard_Opponent").GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Downloads one avatar and applies it to the given renderer if that renderer still exists. The
    /// uid is cached with either the resized picture or the default texture, and one download slot
    /// is released.
    /// </summary>
    public IEnumerator LoadProfile(string url, SpriteRenderer sprite, long id) {
        WWW www = new WWW(url);
        yield return www;

        if (www.isDone) {
            Texture2D tex = www.texture;
            // A texture with a width or height of exactly 8 is treated like a missing picture; any
            // other texture is resized to 129 by 129 before use.
            if (tex.width != 8 && tex.height != 8) {
                TextureScale.Bilinear(tex, 129, 129);

                if (sprite != null) {
                    Sprite player_Sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
                    sprite.sprite = player_Sprite;
                }

                profilePics.Add(new ProfilePics(id, tex));
            } else {
                if (sprite != null) {
                    sprite.sprite = DefaultSprite;
                }
                profilePics.Add(new ProfilePics(id, GameManager.originalTexture));
            }
            // Frees the slot counted by the caller, letting UpdateProfile start another download.
            loadingQueue--;
        }
    }
}

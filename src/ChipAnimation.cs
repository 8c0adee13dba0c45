/*
 * Animates a pot of chip objects and its money label. Chips come from a pool whose first entry is
 * the scene's template chip; increaseChip clones that template until enough inactive chips exist,
 * and chips are activated when sent to the pot and deactivated after payout. animePotChip compares
 * the label's current value with the target: a rise sends stacks from each given position to
 * random points in the chips' parent rect, and a fall sends active chips to the positions and
 * hides them. getChipCount turns money into a chip count from the current level's condition value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class ChipAnimation : MonoBehaviour {

    public Text potText;
    public GameObject potChipObj;
    
    private List<GameObject> potChipList;

    /// <summary>
    /// The template is hidden and kept as pool entry 0; clones share its parent, so
    /// potChipList[0].transform.parent is the rect used as the pot area.
    /// </summary>
    void Awake()
    {
        potChipList = new List<GameObject>();
        potChipObj.SetActive(false);
        potChipList.Add(potChipObj);
    }

	void Start () {
        // Fills the pool to 100 inactive chips up front, so the first animations reuse chips
        // instead of instantiating them.
        increaseChip(100);
    }

    public void setChipsAlpha(float alpha)
    {
        for (int i = 0; i < potChipList.Count; ++i)
        {
            CCuGUI.SetAlpha(potChipList[i], alpha);
        }
    }

    public void fadeChipsAlpha(float duration, float alphaTo)
    {
        // Every pooled chip gets a fade, active or not, and all the fades run together in one
        // spawn on this object.
        CCActionInterval[] tween = new CCActionInterval[potChipList.Count];
        for (int i = 0; i < potChipList.Count; ++i)
        {
            tween[i] = CCuGUIAlphaTo.Create(duration, potChipList[i], alphaTo);
        }

        CocosAction.RunAction(gameObject, CCSpawn.Create(tween));
    }

    public double potMoney
    {
        get
        {
            return GameSystem.GetMoneyText(potText);
        }
        set
        {
            GameSystem.SetMoneyText(potText, value);
        }
    }

    /* set animations */
    public void animePotChip(float duration, double targetValue, Vector3[] positions)
    {
        // setup
        double fromValue = potMoney;
        double toValue = targetValue;
        // With no positions, or with no change in value, the label is set directly and no chip
        // moves.
        if (positions == null || positions.Length <= 0 || fromValue == toValue)
        {
            GameSystem.SetMoneyText(potText, toValue);
            return;
        }

        // move money on the text
        if (duration > 0)
            CocosAction.RunAction(gameObject, GameSystem.TweenMoneyText(duration, potText, fromValue, toValue));
        else
            GameSystem.SetMoneyText(potText, toValue);

        // set chip stack count
        int chipStack = getChipCount((toValue - fromValue) / positions.Length);
        // Makes enough inactive chips exist for every position's stack before any are claimed
        // below.
        increaseChip(chipStack * positions.Length);

        int maxPotChipStack = 10;
        // Splits a stack into side-by-side sub-stacks of at most 10 chips: 25 chips gives 3
        // sub-stacks, 20 gives 2.
        int subStackCount = chipStack % maxPotChipStack == 0 ? chipStack / maxPotChipStack : 1 + chipStack / maxPotChipStack;

        // chips from the players to the pot
        if (fromValue <= toValue)
        {
            // Corners of the parent rect in world space; each position's stack heads to a random
            // point between them.
            RectTransform root = (RectTransform)potChipList[0].transform.parent;
            Vector3 screenL = new Vector3(root.rect.x, root.rect.y, 0);
            Vector3 screenH = new Vector3(screenL.x + root.rect.width, screenL.y + root.rect.height, 0);
            screenL = root.TransformPoint(screenL);
            screenH = root.TransformPoint(screenH);

            for (int i = 0; i < positions.Length; ++i)
            {
                Vector3[][] stackPositions = getStackPositions(positions[i],
                    new Vector3(UnityEngine.Random.Range(screenL.x, screenH.x), UnityEngine.Random.Range(screenL.y, screenH.y), 0),
                    subStackCount);

                List<CCActionInterval> tween = new List<CCActionInterval>();

                int iter = 0;
                for (int j = 0; j < chipStack; ++j)
                {
                    // Skips chips already in use, including those claimed for earlier positions;
                    // the increaseChip call above leaves enough free chips for every claim.
                    while (potChipList[iter].activeSelf)
                        ++iter;
                    potChipList[iter].SetActive(true);

                    // Chips are dealt round-robin across sub-stacks: with 3 sub-stacks, chip 4
                    // goes to sub-stack 1 at level 1, raised 0.01 above the chip under it.
                    int subStack = j % subStackCount;
                    int chipStackLevel = j / subStackCount;

                    potChipList[iter].transform.position = stackPositions[subStack][0] + new Vector3(0, 0.01f * chipStackLevel, 0);
                    Vector3 direction = stackPositions[subStack][1] - stackPositions[subStack][0];
                    // The direction is turned up to 15 degrees either way and the distance varied
                    // by up to 0.3, so chips don't land in a line.
                    Vector3 directionOffset = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-15f, 15f)) * direction.normalized;
                    Vector3 move = directionOffset * (direction.magnitude + UnityEngine.Random.Range(-0.3f, 0.3f));

                    if (duration <= 0)
                    {
                        CCuGUI.SetAlpha(potChipList[iter], 1);
                        potChipList[iter].transform.position += move;
                    }
                    else
                    {
                        CCuGUI.SetAlpha(potChipList[iter], 0);
                        // Later chips get longer tweens: with 4 chips and duration 1 they take
                        // 0.25, 0.5, 0.75 and 1, so the stack arrives spread out.
                        float ratio = ((float)(j + 1) / (float)chipStack);
                        float subDuration = duration * ratio;
                        tween.Add(CCSpawn.Create(
                            CCEaseOut.Create(CCuGUIAlphaTo.Create(subDuration, potChipList[iter], 0, 1f), 2f),
                            CCEaseOut.Create(CCMoveBy.Create(potChipList[iter], subDuration, move, CCCoordinate.World), 2f)));
                    }

                    ++iter;
                }
                if (tween.Count > 0)
                {
                    CocosAction.RunAction(gameObject, CCSpawn.Create(tween.ToArray()));
                }
            }
        }
        // chips from the pot to the players that win this time
        else
        {
            // Payout. When the pot empties, every pooled chip is walked; otherwise the walk stops
            // after enough active chips for the paid amount, or when the pool runs out.
            int totalFinish = 0;
            List<CCActionInterval> tween = new List<CCActionInterval>();

            int stackCount = getChipCount(fromValue - toValue);
            for (int i = potChipList.Count - 1; i >= 0 && (toValue == 0 || stackCount > 0); --i)
            {
                if (potChipList[i].activeSelf == false)
                    continue;

                if (duration <= 0)
                    potChipList[i].SetActive(false);
                else
                {
                    // Each paid chip fades while moving to a position picked round-robin by
                    // totalFinish, then is deactivated, which returns it to the pool.
                    tween.Add(CCSequence.Create(CCSpawn.Create(
                        CCuGUIColorTo.Create(duration, potChipList[i], new Color(1, 1, 1, 1), new Color(1, 1, 1, 0)),
                        CCEaseOut.Create(CCMoveTo.Create(potChipList[i], duration, positions[totalFinish % positions.Length], CCCoordinate.World), 2f)),
                        CCSetActive.Create(potChipList[i], false)));
                }

                ++totalFinish;
                --stackCount;
            }

            if (tween.Count > 0)
            {
                CocosAction.RunAction(gameObject, CCSpawn.Create(tween.ToArray()));
            }

        }
    }

    private int getChipCount(double money)
    {
        double chipCount = 0;
        double chipValue = 5000000;
        if (GamePlay.HasGameManager())
        {
            // Keeps the default chip value when there is no game manager or no level entry matches
            // the current level.
            LevelInfo[] info = GameManager.GetLevelInfo();
            for (int i = 0; i < info.Length; ++i)
            {
                if (GameManager.GetCurrentLevel() == info[i].levelID)
                {
                    chipValue = (double)info[i].condition;
                    break;
                }
            }
        }

        // One chip stands for 3% of the chip value: with the default 5000000, 300000 gives 2
        // chips.
        chipCount = money / (chipValue * 0.03);

        if (chipCount < 0)
            chipCount = 0;
        // Any positive amount shows at least one chip; a negative amount gives none.
        if (money > 0 && chipCount < 1)
            chipCount = 1;

        return (int)chipCount;
    }

    private void increaseChip(int max)
    {
        int freeChip = 0;
        for (int i = 0; i < potChipList.Count; ++i)
            if (!potChipList[i].activeSelf)
                ++freeChip;

        // Adds only the shortfall: with 30 inactive chips and max 50, 20 clones are made; none
        // when enough are free.
        for (int i = 0; i < max - freeChip; ++i)
        {
            GameObject instance = Instantiate(potChipObj);
            instance.transform.SetParent(potChipObj.transform.parent);
            instance.transform.localScale = potChipObj.transform.localScale;
            instance.transform.localEulerAngles = potChipObj.transform.localEulerAngles;
            instance.transform.localPosition = Vector3.zero;

            potChipList.Add(instance);
            instance.SetActive(false);
        }
    }

    private Vector3[][] getStackPositions(Vector3 start, Vector3 dest, int stack)
    {
        // Perpendicular to the start-to-dest line, found by turning it -90 degrees about z.
        Vector3 direction = Quaternion.Euler(0, 0, -90) * (dest - start).normalized;
        Vector3[][] result = new Vector3[stack][];

        for (int i = 0; i < result.Length; ++i)
        {
            result[i] = new Vector3[2];
            int iter = (i + 1) / 2;
            // Sub-stacks alternate sides of the line with offsets 0, +1, -1, +2, -2 times 0.1 for
            // indices 0 to 4; start and end share the offset, so the paths stay parallel.
            result[i][0] = start + direction * 0.1f * (i == 0 ? 0 : (i % 2 == 0 ? -iter : iter));
            result[i][1] = dest + direction * 0.1f * (i == 0 ? 0 : (i % 2 == 0 ? -iter : iter));
        }

        return result;
    }
}

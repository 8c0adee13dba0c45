/*
 * Converts save data older than version 1: VersionUpdate starts a chain of three steps,
 * CoinLevelCheck, TitleCheck and LevelCheck, each of which resets one old form of progress,
 * credits coins or diamonds for it, and saves. A step that refunded anything stops the chain there
 * and opens a one-button popup tagged with that step; a step that refunded nothing calls the next
 * one directly. LevelCheck, last in the chain, writes version 1, and when it has nothing to refund
 * it moves the scene state to EnteringMenu.
 */
using UnityEngine;
using System;

public class VersionControl : MonoBehaviour
{

	#region Functions
    public void VersionUpdate()
    {
        // Data below version 1 runs the chain; LevelCheck writes version 1, so later calls go
        // straight to the menu state.
        if (JalreTo.GetGameDataVersion() < 1)
        {
            CoinLevelCheck();
        }
        else
        {
            GameManager.sceneState = State.EnteringMenu;
        }
    }

    public void CoinLevelCheck()
    {
        double totalCoin = 0;
        int coinLevel = GameManager.gameSave.CurrencyLevel;
        // Folds the old level into the amount: level 3 with 5 coins becomes 5 * 100000^2 = 5e10,
        // adding 5e10 - 5 to the refund; with 0 coins, level 3 adds 1e10. Level 1 or below changes
        // nothing.
        if (coinLevel > 1)
        {
            double tmpCoin = GameManager.gameSave.Currency;
            if (GameManager.gameSave.Currency > 0)
            {
                totalCoin += tmpCoin * Math.Pow(100000, coinLevel - 1) - tmpCoin;
                GameManager.gameSave.Currency *= Math.Pow(100000, coinLevel - 1);
            }
            else
            {
                totalCoin += Math.Pow(100000, coinLevel - 1);
                GameManager.gameSave.Currency += Math.Pow(100000, coinLevel - 1);
            }
        }

        // The level is reset and saved before the popup, so running this step again finds level 1
        // and refunds nothing.
        GameManager.gameSave.CurrencyLevel = 1;
        GameManager.SaveGame();

        if (totalCoin > 0)
        {
            string msg = GameManager.TextString("Message", "TEXT_RETURN_COINLEVEL", GameManager.language_Type);
            // The % in the localized message is replaced with the formatted refund.
            msg = msg.Replace("%", GameManager.CurrencyType(totalCoin));
            GameManager.popUp_Manager.Initialization(msg, new string[] { "Yes" }, (short)(pu_Calallback)pu_Return.Coinlevel);
        }
        else
        {
            TitleCheck();
        }
    }

    public void TitleCheck()
    {
        double totalDiamond = 0;
        double totalCoin = 0;
        int currentTitle_1st = GameManager.gameSave.CurrentTitle;
        // Refunds every title row from Title_1 to Title_N, where N is CurrentTitle; a cell that is
        // not a whole number makes the parse throw before the reset and save below.
        for (int i = 0; i < currentTitle_1st; ++i)
        {
            if (long.Parse(GameManager.TextString("Title", "Title_" + (i + 1).ToString(), "Coin")) > 0)
            {
                GameManager.CoinUpdate(long.Parse(GameManager.TextString("Title", "Title_" + (i + 1).ToString(), "Coin")), false);
                totalCoin += long.Parse(GameManager.TextString("Title", "Title_" + (i + 1).ToString(), "Coin"));
            }
            if (int.Parse(GameManager.TextString("Title", "Title_" + (i + 1).ToString(), "Diamond")) > 0)
            {
                GameManager.DiamondUpdate(int.Parse(GameManager.TextString("Title", "Title_" + (i + 1).ToString(), "Diamond")), false);
                totalDiamond += int.Parse(GameManager.TextString("Title", "Title_" + (i + 1).ToString(), "Diamond"));
            }
        }

        GameManager.gameSave.CurrentTitle = 1;
        GameManager.SaveGame();

        if (totalDiamond > 0 || totalCoin > 0)
        {
            string msg = GameManager.TextString("Message", "TEXT_RETURN_TITLE", GameManager.language_Type);
            msg = msg.Replace("%", GameManager.CurrencyType(totalCoin));
            msg = msg.Replace("$", GameManager.CurrencyType(totalDiamond));
            GameManager.popUp_Manager.Initialization(msg, new string[] { "Yes" }, (short)(pu_Calallback)pu_Return.Title);
        }
        else if (totalDiamond == 0 && totalCoin == 0)
        {
            LevelCheck();
        }
    }

    public void LevelCheck()
    {
        double totalDiamond = 0;
        // Refunds double per level, from 100 for level 5 to 3200 for level 10; with levels 5 and 6
        // unlocked the total is 300.
        totalDiamond += DiamondUpdate(100, GameManager.gameSave.Level_5_Unlocked);
        totalDiamond += DiamondUpdate(200, GameManager.gameSave.Level_6_Unlocked);
        totalDiamond += DiamondUpdate(400, GameManager.gameSave.Level_7_Unlocked);
        totalDiamond += DiamondUpdate(800, GameManager.gameSave.Level_8_Unlocked);
        totalDiamond += DiamondUpdate(1600, GameManager.gameSave.Level_9_Unlocked);
        totalDiamond += DiamondUpdate(3200, GameManager.gameSave.Level_10_Unlocked);

        GameManager.gameSave.Level_5_Unlocked = false;
        GameManager.gameSave.Level_6_Unlocked = false;
        GameManager.gameSave.Level_7_Unlocked = false;
        GameManager.gameSave.Level_8_Unlocked = false;
        GameManager.gameSave.Level_9_Unlocked = false;
        GameManager.gameSave.Level_10_Unlocked = false;

        // The version is written only here, at the end of the chain, and saved together with the
        // cleared unlock flags.
        JalreTo.SetGameDataVersion(1);
        GameManager.SaveGame();

        if (totalDiamond > 0)
        {
            string msg = GameManager.TextString("Message", "TEXT_RETURN_LEVEL", GameManager.language_Type);
            msg = msg.Replace("%", GameManager.CurrencyType(totalDiamond));
            GameManager.popUp_Manager.Initialization(msg, new string[] { "Yes" }, (short)(pu_Calallback)pu_Return.Level);
        }
        else
        {
            GameManager.sceneState = State.EnteringMenu;
        }
    }

    /// <summary>
    /// Credits the value only for an unlocked level and returns what it credited, so the caller can
    /// total the refund.
    /// </summary>
    private int DiamondUpdate(int value, bool isUnlocked)
    {
        if (isUnlocked)
        {
            GameManager.DiamondUpdate(value, false);
            return value;
        }
        else
        {
            return 0;
        }
    }
    #endregion Functions
}

/*
 * Acts as a lazily created singleton component that loads a JSON table from Resources, looks up
 * localized strings, shows money values on UI Text and tweens them. Every static helper reaches
 * its state through Sys(), which builds the GameObject and runs init on first use. SetMoneyText
 * stores each Text's numeric value in moneyTextTable so GetMoneyText can read it back later.
 * Entries whose Text has been destroyed are pruned at most once every 10 seconds, and Update
 * counts that cooldown down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameSystem : MonoBehaviour
{
	static GameSystem _system = null;

	Hashtable parameterTable;
	/// <summary>
	/// Maps each Text to the last double written through SetMoneyText; destroyed Text keys stay
	/// until a prune removes them.
	/// </summary>
	Hashtable moneyTextTable;
	/// <summary>
	/// Seconds left before the next prune may run; a prune sets it to 10 and Update lowers it,
	/// stopping at zero.
	/// </summary>
	float clearNullKeyCD;

	string _language;

	private GameSystem()
	{
	}

	public float gameSpeed = 0.5f;

	/* General */
	public string language
	{
		get { return _language; }
		set
		{
			_language = value;
		}
	}

	/// <summary>
	/// Values 0 to 9 rank hands from high card up to royal flush; any other value returns an empty
	/// string.
	/// </summary>
	public static string GetCardSetText(int type)
	{
		switch(type)
		{
		case 0:
			return GetText("TEXT_TERM_HIGH_CARD");
		case 1:
			return GetText("TEXT_TERM_PAIR");
		case 2:
			return GetText("TEXT_TERM_TWO_PAIR");
		case 3:
			return GetText("TEXT_TERM_THREE_KIND");
		case 4:
			return GetText("TEXT_TERM_STRAIGHT");
		case 5:
			return GetText("TEXT_TERM_FLUSH");
		case 6:
			return GetText("TEXT_TERM_FULL_HOUSE");
		case 7:
			return GetText("TEXT_TERM_FOUR_KIND");
		case 8:
			return GetText("TEXT_TERM_STRAIGHT_FLUSH");
		case 9:
			return GetText("TEXT_TERM_ROYAL_FLUSH");
		}
		return string.Empty;
	}

	public static string GetDecisionName(ShowHand.Player.DecisionType type)
	{
		switch(type)
		{
		case ShowHand.Player.DecisionType.Bet:
			return GetText("TEXT_TERM_BET");
		case ShowHand.Player.DecisionType.Call:
			return GetText("TEXT_TERM_CALL");
		case ShowHand.Player.DecisionType.Raise:
			return GetText("TEXT_TERM_RAISE");
		case ShowHand.Player.DecisionType.ShowHand:
			return GetText("TEXT_TERM_SHOWHAND");
		case ShowHand.Player.DecisionType.Check:
			return GetText("TEXT_TERM_CHECK");
		case ShowHand.Player.DecisionType.Fold:
			return GetText("TEXT_TERM_FOLD");
		}
		return string.Empty;
	}

	public static void SetMoneyText(Text text, double value, bool isZeroDisappear = false)
	{
		// The value is stored before the visibility choice, so a hidden zero still reads back as
		// 0.
		Sys().moneyTextTable[text] = value;

		if(isZeroDisappear && value == 0)
		{
			text.gameObject.SetActive(false);
		}
		else
		{
			text.gameObject.SetActive(true);
			text.text = GetMoneyTextFormat(value);
		}
	}

	public static string GetMoneyTextFormat(double value)
	{
		// Without a GameManager object, the plain ToString form is used.
		if(GameManager.gameManager_Obj == null) return value.ToString();

		return GameManager.CurrencyType(value);
	}

	public static double GetMoneyText(Text text)
	{
		Sys().clearMoneyTextTableNullKey();

		// A Text that was never set reads as 0.
		return Sys().moneyTextTable.Contains(text) ? (double)Sys().moneyTextTable[text] : 0;
	}

	public static CCActionInterval TweenMoneyText(float duration, Text text, double from, double to)
	{
		return CCActionTween.Create(duration, Sys().onTweenMoneyTextUpdate, new object[]{text, from, to}, 0, 1);
	}

	void onTweenMoneyTextUpdate(double value, object parameter)
	{
		object[] parameters = (object[])parameter;
		Text text = (Text)parameters[0];
		// With from 100, to 300 and a tweened value of 0.25, this shows 100 + 200 * 0.25 = 150;
		// zero stays visible because isZeroDisappear is left false.
		SetMoneyText (text, ((double)parameters[1]) + (((double)parameters[2]) - ((double)parameters[1])) * value);
	}

	public static void SetGraphicAlpha(GameObject obj, float alpha, bool recursively = true)
	{
		Graphic[] graphics;
		if(recursively)
		{
			// Passing true also collects graphics on inactive children.
			graphics = obj.GetComponentsInChildren<Graphic>(true);
		}
		else
		{
			graphics = new Graphic[]{obj.GetComponent<Graphic>()};
		}

		for(int i=0; i<graphics.Length; i++)
		{
			// Color is a struct, so it is copied, changed and assigned back.
			Color c = graphics[i].color;
			c.a = alpha;
			graphics[i].color = c;
		}
	}

	public static string GetText(string key)
	{
		Hashtable textTable = (Hashtable)Sys().parameterTable["Texts"];
		// Any language other than ZH_TW falls back to EN_US.
		string text = (string)((Hashtable)textTable[key])[Sys().language == "ZH_TW" ? "ZH_TW" : "EN_US"];
		// The table stores line breaks as a backslash followed by n, which become real newlines
		// here.
		return text.Replace("\\n", "\n");
	}

	public static GameSystem Sys()
	{
		if(_system == null)
		{
			GameObject obj = new GameObject("_GameSystem");
			_system = obj.AddComponent<GameSystem>();
			// Tables are loaded before the instance is returned, and DontDestroyOnLoad keeps them
			// across scene loads.
			_system.init();
			DontDestroyOnLoad(obj);
		}

		return _system;
	}

	void init()
	{
		parameterTable = (Hashtable)JSON.JsonDecode(((TextAsset)Resources.Load("Table")).text);
		moneyTextTable = new Hashtable();
	}

	void clearMoneyTextTableNullKey()
	{
		if(clearNullKeyCD > 0)
		{
			return;
		}
		clearNullKeyCD = 10;

		List<object> removeKeys = new List<object>();

		foreach(object key in moneyTextTable.Keys)
		{
			UnityEngine.Object unityKey = key as UnityEngine.Object;
			// Unity's == reports a destroyed object as null while the reference is not;
			// ReferenceEquals separates those from keys that are not Unity objects.
			if(key == null || (!object.ReferenceEquals(unityKey, null) && unityKey == null))
			{
				removeKeys.Add(key);
			}
		}

		// Keys are removed in a second pass because changing a Hashtable while enumerating it
		// throws.
		foreach(object key in removeKeys)
		{
			moneyTextTable.Remove(key);
		}
	}

	void Update()
	{
		clearNullKeyCD -= Time.deltaTime;
		if(clearNullKeyCD < 0)
		{
			clearNullKeyCD = 0;
		}
	}
}

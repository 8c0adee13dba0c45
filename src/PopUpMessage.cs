/*
 * Shows a modal pop-up message. Initialization fills the placeholders in the text by current scene
 * and message type, wraps the text to a per-language width, lays out one, two or three buttons and
 * plays the intro clip. Transition and Close hide the pop-up again, and in Gameplay they undo the
 * camera and background switch that Initialization made. Each TextMesh's child TextMeshes are
 * given the same string as their parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpMessage : MonoBehaviour
{
	public GameObject popUpMessage_Obj;
	public Animation popUpMessage_Anim;
	public TextMesh popUpMessage_Text;
	public GameObject btn_Yes_Obj;
	public GameObject btn_No_Obj;
	public GameObject btn_Leave_Obj;

	public double rewards;
	public double currency;
	public int popUpMessage_Type;
	/// <summary>
	/// Wrap width in characters. It is set only for EN_US (40) and ZH_TW (20); any other language
	/// keeps the previous value, which is 0 at first.
	/// </summary>
	private int textLength;

	public Transform resolution_Transform;
	void Awake()
	{
		GameManager.SceneResolution(resolution_Transform, false);
	}
	/// <summary>
	/// Set rewards and currency before calling, because several scenes read them into the text.
	/// </summary>
	public void Initialization(string text, string[] button, int type)
	{
		switch (GameManager.language_Type) {
			case "EN_US":
				textLength = 40;
				break;
			case "ZH_TW":
				textLength = 20;
				break;
		}

		GameManager.game_Manager.effectCamera.SetActive(true);
		GameManager.game_Manager.mainCamera.SetActive(true);
		GameManager.game_Manager.background_Obj.SetActive(false);

		popUpMessage_Type = type;

		switch (GameManager.currentScene)
		{
			case CurrentScene.SignIn:
				text = text.Replace("%", rewards.ToString());
				break;
			case CurrentScene.Friend:
				text = text.Replace("%", rewards.ToString());
				break;
			case CurrentScene.Level:
				text = text.Replace("%", 
					GameManager.TextString("Level", "Level_" + GameManager.level_Manager.currentLevel.ToString(), "Diamond"));

				text = text.Replace("#", GameManager.TextString("Others", 
					"Game", GameManager.language_Type));
				break;
			case CurrentScene.Titles:
				switch (popUpMessage_Type) {
					// Types 10 and 11 insert the next or current CurrencyLevel, and only while it
					// is below 9; from 9 on, "%" stays in the text unchanged.
					case 10:
						if (GameManager.gameSave.CurrencyLevel < 9)
							text = text.Replace("%", (GameManager.gameSave.CurrencyLevel + 1).ToString());
						break;
					case 11:
						if (GameManager.gameSave.CurrencyLevel < 9)
							text = text.Replace("%",GameManager.gameSave.CurrencyLevel.ToString());
						break;
					default:
						// The Title table's Coin and Diamond entries are parsed as numbers, so a
						// non-numeric entry throws FormatException here.
						text = text.Replace("%", GameManager.CurrencyType(long.Parse(GameManager.TextString("Title",
							"Title_" + GameManager.titles_Manager.currentTitle.ToString(),
							"Coin"))));
						text = text.Replace("$", int.Parse(GameManager.TextString("Title",
						"Title_" + GameManager.titles_Manager.currentTitle.ToString(),
							"Diamond")).ToString("N0"));					
						break;
				}
				break;
			case CurrentScene.Quest:
				text = text.Replace("%", rewards.ToString());
				break;
			case CurrentScene.Purchase:
				if (type == 1) {
					text = text.Replace("%", rewards.ToString("N0"));				
					text = text.Replace("$", GameManager.CurrencyType(currency));
				} else {
					text = text.Replace("%", GameManager.CurrencyType(rewards));
				}
				break;
			case CurrentScene.Menu:
				switch (popUpMessage_Type) {
					case 30:
						// The bracketed tokens get amounts from ReturnIABText. Type 31 shows the
						// base amount and a 1.2x total: with lastPurchase 1 that is "650" and
						// "780".
						text = text.Replace("[pile]", ReturnIABText(1f));
						break;
					case 31:
						text = text.Replace("[pouch]", ReturnIABText(1f));
						text = text.Replace("[total]", ReturnIABText(1.2f));
						break;
					case 32:
						text = text.Replace("[pouch]", ReturnIABText(1f));
						break;
					default:
						text = text.Replace("%", rewards.ToString("N0"));
						break;
				}
				break;
			default:
				text = text.Replace("%", rewards.ToString("N0"));
				break;
		}

		// Literal backslash-n sequences from the text tables become real line breaks before
		// wrapping.
		text = text.Replace("\\n", "\n");
		popUpMessage_Obj.SetActive(true);

		text = ResolveTextSize(text, textLength);

		popUpMessage_Text.text = text;

		// Index 0 always labels No. With two entries, index 1 goes to Yes. With three, index 1
		// goes to Leave in the centre and index 2 goes to Yes. The array needs at least one entry.
		if (button.Length > 1 && button.Length <= 2)
		{
			btn_Yes_Obj.SetActive(true);
			btn_No_Obj.SetActive(true);
			btn_Leave_Obj.SetActive(false);

			btn_Yes_Obj.transform.name = "btn_pop_Yes";
			btn_No_Obj.transform.name = "btn_pop_No";

			btn_Yes_Obj.transform.localPosition = new Vector3(2f, -1.5f, 0f);
			btn_No_Obj.transform.localPosition = new Vector3(-2f, -1.5f, 0f);

			SetText(btn_Yes_Obj, button[1]);
			SetText(btn_No_Obj, button[0]);
		}
		else if (button.Length <= 1) 
		{
			btn_Yes_Obj.SetActive(false);
			btn_No_Obj.SetActive(true);
			btn_Leave_Obj.SetActive(false);

			btn_Yes_Obj.transform.name = "btn_pop_Yes";
			btn_No_Obj.transform.name = "btn_pop_No";

			btn_No_Obj.transform.localPosition = new Vector3(0f, -1.5f, 0f);

			SetText(btn_No_Obj, button[0]);
		}
		else if (button.Length > 2) 
		{
			btn_Yes_Obj.SetActive(true);
			btn_No_Obj.SetActive(true);
			btn_Leave_Obj.SetActive(true);

			btn_Yes_Obj.transform.name = "btn_pop_Yes";
			btn_No_Obj.transform.name = "btn_pop_No";
			btn_Leave_Obj.transform.name = "btn_pop_Leave";

			btn_Yes_Obj.transform.localPosition = new Vector3(2.7f, -1.5f, 0f);
			btn_Leave_Obj.transform.localPosition = new Vector3(0f, -1.5f, 0f);
			btn_No_Obj.transform.localPosition = new Vector3(-2.7f, -1.5f, 0f);

			SetText(btn_Yes_Obj, button[2]);
			SetText(btn_Leave_Obj, button[1]);
			SetText(btn_No_Obj, button[0]);
		}
		foreach (Transform popUpMessage in popUpMessage_Text.transform)
		{
			popUpMessage.GetComponent<TextMesh>().text = popUpMessage_Text.text;
		}
		popUpMessage_Anim.Play("PopUpMessage_In");
	}

	/// <summary>
	/// True while any clip on the pop-up's Animation is playing.
	/// </summary>
	public bool IsPlaying()
	{
		return popUpMessage_Anim.isPlaying;
	}

	public void Transition()
	{
		transform.parent.Find("Mask").gameObject.SetActive(false);
		popUpMessage_Obj.transform.localScale = Vector3.zero;
		// Type 10 in Gameplay leaves the cameras on and isSettingActive unchanged; every other
		// type restores the gameplay view.
		if (GameManager.currentScene == CurrentScene.Gameplay && popUpMessage_Type != 10) {
			GameManager.game_Manager.effectCamera.SetActive(false);
			GameManager.game_Manager.mainCamera.SetActive(false);
			GameManager.game_Manager.background_Obj.SetActive(true);

			GameManager.isSettingActive = false;
		}
		popUpMessage_Obj.SetActive(false);
	}
	public void Close()
	{
		if (GameManager.currentScene == CurrentScene.Gameplay)
		{
			GameManager.isSettingActive = false;
			GameManager.game_Manager.effectCamera.SetActive(false);
			GameManager.game_Manager.mainCamera.SetActive(false);
			GameManager.game_Manager.background_Obj.SetActive(true);
		}
		popUpMessage_Obj.SetActive(false);
	}

	/// <summary>
	/// Uses the localized "Buttons" entry for name, or name itself when that entry is null or
	/// empty.
	/// </summary>
	void SetText(GameObject tempObj, string name)
	{
		TextMesh items = tempObj.transform.Find("Text").GetComponent<TextMesh>();
		if (!string.IsNullOrEmpty(GameManager.TextString("Buttons", name, GameManager.language_Type)))
		{
			items.text = GameManager.TextString("Buttons", name, GameManager.language_Type);
		} else {
			items.text = name;
		}

		foreach(Transform text in items.transform) {
			text.GetComponent<TextMesh>().text = items.text;
		}
	}

	/// <summary>
	/// Greedy word wrap. ZH_TW treats each character as a token and joins tokens without a
	/// separator; EN_US splits on spaces and joins with one space. Any other language gives no
	/// tokens, so the result is an empty string. Example with lineLength 10 and "aa bbb cccc dd": "
	/// aa bbb" fits at 7 characters, adding " cccc" makes 12, so that line is flushed, and the
	/// result is "aa bbb\ncccc dd".
	/// </summary>
	string ResolveTextSize(string input, int lineLength) {
		string[] words = new string[0];
		switch (GameManager.language_Type) {
			case "ZH_TW":
				words = new string[input.Length];
				for (int x = 0; x < input.Length; x++) {
					words[x] = System.Convert.ToString(input[x]);
				}
				break;
			case "EN_US":
				words = input.Split(" "[0]);
				break;
		}

		string result = string.Empty;
		string testString = string.Empty;
		foreach(string word in words) {
			string test = string.Empty;

			switch (GameManager.language_Type) {
				case "ZH_TW":
					test = testString + string.Empty + word;
					break;
				case "EN_US":
					test = testString + " " + word;
					break;
			}

			// A single token longer than lineLength is never split. If the first token is too
			// long, the result starts with a bare "\n".
			if(test.Length > lineLength) {
				result += testString + "\n";
				testString = word;
			} else {
				testString = test;
			}
		}
		result += testString;
		// The leading space comes from joining the first EN_US word onto the empty testString.
		if (result.StartsWith(" ")) {
			return result.Substring(1, result.Length - 1);
		}
		return result;
	}

	/// <summary>
	/// Maps lastPurchase values 0 to 4 to a base amount, multiplies it by value, and formats it
	/// with group separators. For example, 20375 × 1.2 gives "24,450". Any other value falls back
	/// to 200.
	/// </summary>
	string ReturnIABText(float value) {
		switch ((int)GameManager.gameSave.lastPurchase) {
			case 0:
			float tempCurrency = 200f * value;
				return tempCurrency.ToString("N0");
			case 1:
			float tempCurrency1 = 650f * value;
				return tempCurrency1.ToString("N0");
			case 2:
				float tempCurrency2 = 3125f * value;
				return tempCurrency2.ToString("N0");
			case 3:
				float tempCurrency3 = 8140f * value;
				return tempCurrency3.ToString("N0");
			case 4:
				float tempCurrency4 = 20375f * value;
				return tempCurrency4.ToString("N0");
			default:
			float tempCurrency7 = 200f * value;
				return tempCurrency7.ToString("N0");
		}
	}
}

/*
 * Drives an upgrade menu with three pages: a main upgrade page, a coin exchange page and a
 * horizontally scrolling strip of title cards. Initialization picks the page, plays its intro
 * animation and fills the cards or the exchange preview from GameManager.gameSave. Transition
 * plays the matching out-animation, and Close hides everything. UpdateInformation runs on the
 * titles page, easing title_Anchor toward the shared goal x and fading cards by their distance
 * from it through ChangeAlpha. Start multiplies the boundary fields by GameManager.scale, so it
 * must run before any method that reads them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class TitlesManager : MonoBehaviour {

	[Space(10)]
	#region [Title Config]
	public GameObject title_Obj;
	public Animation title_Anim;
	public Transform title_Anchor;
	public Transform[] title_Transforms;
	/// <summary>
	/// Target x for title_Anchor, computed from the saved CurrentTitle and then clamped and eased
	/// toward by UpdateInformation. With scale 1 and CurrentTitle 3 it is 5 - 3*5 = -10.
	/// </summary>
	public float goal; // Parameter
	public string currentTitle;
	/// <summary>
	/// Chooses the full Titles_In intro on the first titles visit and Titles_In_NotFirstTime
	/// afterwards. It is set to false the first time the titles page is shown.
	/// </summary>
	private bool isFirstTime = true; // Parameter
	#endregion [Title Config]
	[Space(10)]
	#region [Page Config]
	public Page upgradePage = Page.MainUpgrade;
	public Transform[] resolution_Transforms;
	public tk2dSprite iconSprite;
	public tk2dSprite[] localization_Sprites;
	public TextMesh[] localization_Texts;
	public TextMesh before_Coin, after_Coin;
	public tk2dSprite before_s_Sprite, after_s_Sprite, before_b_Sprite, after_b_Sprite;
	public GameObject coin_Obj, max_Obj;
	public tk2dSprite[] arrow_Sprites;
	public Transform arrow_Transform;
	public Transform after_Transform;
	public Animation upgrade_Anim;
	public AudioSource button_AudioPlayer;
	#endregion [Page Config]
	[Space(10)]
	#region [Parameter]
	private float minBoundary = 5f;
	/// <summary>
	/// Leftmost resting x of the anchor. With scale 1, -165 is the negated x of the 35th card,
	/// which is laid out at -5 + 34*5.
	/// </summary>
	private float maxBoundary = -165f;
	/// <summary>
	/// Start overwrites this literal with 1.5 times the scaled minBoundary.
	/// </summary>
	private float alphaBoundary = 7.5f; // 1.5 * 5
	/// <summary>
	/// Overscroll allowed past either bound. Unlike the other boundaries, it is not multiplied by
	/// GameManager.scale.
	/// </summary>
	private float boundaryMargin = 3f; // 1*3
	/// <summary>
	/// A card index only gets its alpha updated once the anchor x is at or left of checkBoundary -
	/// index*minBoundary.
	/// </summary>
	private float checkBoundary = 10f;
	#endregion [Parameter]

	void Start () {
	
		for (int index = 0; index < resolution_Transforms.Length; index++) {
			if (resolution_Transforms[index].name != "Icon" && resolution_Transforms[index].name != "Main" && resolution_Transforms[index].name != "CoinUpgrade_Anchor") {
				// Only the transforms named Icon, Main and CoinUpgrade_Anchor are passed false;
				// every other listed transform is passed true.
				GameManager.SceneResolution(resolution_Transforms[index], true);
			}
			else {
				GameManager.SceneResolution(resolution_Transforms[index], false);
			}
		}
		minBoundary *= GameManager.scale;
		maxBoundary *= GameManager.scale;

		checkBoundary *= GameManager.scale;
		// Derived after minBoundary is scaled, so it stays at 1.5 steps. With scale 2 that is 10 +
		// 5 = 15.
		alphaBoundary = minBoundary + (minBoundary / 2);
	}

	/// <summary>
	/// Must be called after Start. Language sprites and texts are refreshed before the page object
	/// is shown.
	/// </summary>
	public void Initialization(Page inPage) {
		LanguageSetting ();
		title_Obj.SetActive (true);

		switch (inPage) {
		case Page.MainUpgrade: // Main Upgrade
			upgradePage = Page.MainUpgrade;
			title_Anchor.gameObject.SetActive (false);
			title_Anim.Play("MainUpgrade_In");
			GameManager.menu_Manager.icon_Obj.SetActive(true);
			iconSprite.gameObject.SetActive(false);
			break;
		case Page.CoinUpgrade: // Coin Upgrade
			// Runs before upgradePage changes, so the exchange preview is filled before
			// CoinUpgrade_In starts.
			ExchangeCheck();
			upgradePage = Page.CoinUpgrade;
			title_Anchor.gameObject.SetActive (false);
			title_Anim.Play("CoinUpgrade_In");
			GameManager.menu_Manager.icon_Obj.SetActive(false);
			iconSprite.gameObject.SetActive(true);
			iconSprite.SetSprite("Icon_Coin");
			break;
		case Page.Titles: // Titles
			upgradePage = Page.Titles;
			title_Anchor.gameObject.SetActive (true);
			GameManager.menu_Manager.icon_Obj.SetActive(false);
			iconSprite.gameObject.SetActive(true);
			iconSprite.SetSprite("Titles_Icon");
			goal = minBoundary - ((int)GameManager.gameSave.CurrentTitle * minBoundary);

			// The layout pass runs only while the first card sits exactly at x -5, a float
			// equality check; otherwise Reset only restyles cards already in place. The pass
			// itself puts card 0 back at -5.
			if (title_Transforms [0].localPosition.x == -5) {
				for (int index = 0; index < title_Transforms.Length; index++) {
					// Card i goes to x = -5 + 5i in local units, so card 0 is at -5 and card 34 at
					// 165. It is renamed to its 1-based title number.
					title_Transforms[index].localPosition = new Vector3((-5 + (index * 5)), 0.35f, 0);
					title_Transforms[index].name = (index + 1).ToString ();
					UpdateText(title_Transforms[index].Find("Texts"), index + 1);
					UpdateFrame(title_Transforms[index].Find("Frame").Find("Background").Find("Corners"), index + 1);

					// Cards up to the saved title count are owned: white, with no buy button and a
					// received badge whose sprite name ends with the language code. Only the next
					// card is white with a buy button; all later cards are grey.
					if ((index + 1) <= (int)GameManager.gameSave.CurrentTitle) {
						ColorCheck(title_Transforms[index], Color.white);
						title_Transforms[index].Find("btn_TitleUpgrade").gameObject.SetActive(false);
						title_Transforms[index].Find("icon_Received").gameObject.SetActive(true);
						title_Transforms[index].Find("icon_Received").GetComponent<tk2dSprite>().SetSprite("icon_get_" + GameManager.language_Type);
					}
					else if ((index + 1) == ((int)GameManager.gameSave.CurrentTitle + 1)) {
						ColorCheck(title_Transforms[index], Color.white);
						title_Transforms[index].Find("btn_TitleUpgrade").gameObject.SetActive(true);
						title_Transforms[index].Find("icon_Received").gameObject.SetActive(false);
					}
					else {
						ColorCheck(title_Transforms[index], Color.grey);
						title_Transforms[index].Find("btn_TitleUpgrade").gameObject.SetActive(false);
						title_Transforms[index].Find("icon_Received").gameObject.SetActive(false);
					}
				}

				// Index i fades card i out and card i+2 in, stopping two short of the end so i+2
				// stays in range. Because the loop ascends, a card first written as a right
				// partner is later overwritten as a left one.
				for (int index = 0; index < title_Transforms.Length; index++) {
					if (index < (title_Transforms.Length - 2)) {
						if (title_Anchor.localPosition.x <= checkBoundary - (index * minBoundary)) {
							ChangeAlpha(title_Anchor, title_Transforms[index], title_Transforms[index + 2], -1 * (index * minBoundary), alphaBoundary - (index * minBoundary));
						}
					}
				}
			}
			else {
				Reset();
			}
			if (isFirstTime) {
				title_Anim.Play("Titles_In");
				isFirstTime = false;
			}
			else {
				title_Anim.Play("Titles_In_NotFirstTime");
				// Snaps straight to goal instead of easing. Each card's Titles_Flip is stopped
				// first so it restarts from the beginning.
				title_Anchor.localPosition = new Vector3(goal, 0, title_Anchor.localPosition.z);

				for (int index = 0; index < title_Transforms.Length; index++) {
					title_Transforms[index].GetComponent<Animation>().Stop();
					title_Transforms[index].GetComponent<Animation>().Play("Titles_Flip");
				}

				for (int index_2 = 0; index_2 < title_Transforms.Length; index_2++) {
					if (index_2 < (title_Transforms.Length - 2)) {
						if (title_Anchor.localPosition.x <= checkBoundary - (index_2 * minBoundary)) {
							ChangeAlpha(title_Anchor, title_Transforms[index_2], title_Transforms[index_2 + 2], -1 * (index_2 * minBoundary), alphaBoundary - (index_2 * minBoundary));
						}
					}
				}
			}
			break;
		}
	}

	public void UpgradeCoin() {
		GameManager.sceneState = State.WaitingForUpgrade;

		// The level caps at 9, and at the cap the assignment keeps it there.
		if ((int)GameManager.gameSave.CurrencyLevel < 9) {
			GameManager.gameSave.CurrencyLevel ++;
		}
		else {
			GameManager.gameSave.CurrencyLevel = 9;
		}
		// The exchange divides the balance by 100,000, e.g. 2,500,000,000 becomes 25,000, matching
		// the preview ExchangeCheck shows.
		GameManager.gameSave.Currency /= 100000; // 100K

		// Called after the level and balance change, so the before side now shows the new values
		// and the preview shows the next step.
		ExchangeCheck ();
		LanguageSetting ();

		GameManager.menu_Manager.UpdateCurrency (true, false);
		button_AudioPlayer.PlayOneShot(GameManager.game_Manager.effectClips[2]);

		// The upgrade animation plays here; Close stops it if the page is hidden mid-play.
		upgrade_Anim.Play ();
		// Saves last, after all UI refreshes.
		GameManager.SaveGame ();
	}

	/// <summary>
	/// Fills the exchange preview. The left side comes from the current balance and level; the
	/// right side uses the next level, capped at 9, and shows max_Obj instead of coin_Obj at the
	/// cap.
	/// </summary>
	private void ExchangeCheck() {
		// N0 prints the balance with group separators and no decimals.
		before_Coin.text = GameManager.gameSave.Currency.ToString("N0");
		before_s_Sprite.SetSprite("s_coin_" + GameManager.gameSave.CurrencyLevel.ToString ());
		before_b_Sprite.SetSprite("b_coin_" + GameManager.gameSave.CurrencyLevel.ToString ());

		var temp = string.Empty;

		if ((int)GameManager.gameSave.CurrencyLevel < 9) {
			coin_Obj.SetActive(true);
			max_Obj.SetActive(false);
			temp = ((int)GameManager.gameSave.CurrencyLevel + 1).ToString();
		}
		else {
			coin_Obj.SetActive(false);
			max_Obj.SetActive(true);
			temp = "9";
		}
		after_s_Sprite.SetSprite("s_coin_" + temp);
		after_b_Sprite.SetSprite("b_coin_" + temp);

		// There are three states. A balance of at least 1,000,000,000 below the cap animates the
		// arrow and previews balance/100000. At the cap, or below the threshold, the arrow stops,
		// returns to unit scale, turns grey and the preview reads 0. The collider is disabled only
		// at the cap, and after_Transform turns grey only below the threshold.
		if ((double)GameManager.gameSave.Currency >= 1000000000) {
			if ((int)GameManager.gameSave.CurrencyLevel < 9) {
				arrow_Transform.GetComponent<Animation>().Play("Arrow_Active");
				for (int index = 0; index < arrow_Sprites.Length; index++) {
					arrow_Sprites[index].color = Color.white;
				}
				ColorCheck(after_Transform, Color.white);
				arrow_Transform.GetComponent<BoxCollider>().enabled = true;
				// For example, 1,234,567,890 previews as 12,346, since N0 rounds 12345.6789.
				double temp_1 = (double)GameManager.gameSave.Currency / 100000;
				after_Coin.text = temp_1.ToString ("N0");
			}
			else {
				arrow_Transform.GetComponent<Animation>().Stop();
				arrow_Transform.localScale = new Vector3(1, 1, 1);
				for (int index = 0; index < arrow_Sprites.Length; index++) {
					arrow_Sprites[index].color = Color.grey;
				}
				ColorCheck(after_Transform, Color.white);
				arrow_Transform.GetComponent<BoxCollider>().enabled = false;
				after_Coin.text = "0";
			}
		}
		else {
			arrow_Transform.GetComponent<Animation>().Stop();
			arrow_Transform.localScale = new Vector3(1, 1, 1);
			for (int index = 0; index < arrow_Sprites.Length; index++) {
				arrow_Sprites[index].color = Color.grey;
			}
			ColorCheck(after_Transform, Color.grey);
			arrow_Transform.GetComponent<BoxCollider>().enabled = true;
			after_Coin.text = "0";
		}
	}

	/// <summary>
	/// Restyles cards without moving them, using the same owned, next and locked rule as
	/// Initialization, then recomputes goal. It loops over exactly 35 cards, so title_Transforms
	/// needs at least that many.
	/// </summary>
	public void Reset() {
		for (int index = 0; index < 35; index++) {
			if ((index + 1) <= (int)GameManager.gameSave.CurrentTitle) {
				ColorCheck(title_Transforms[index], Color.white);
				title_Transforms[index].Find("btn_TitleUpgrade").gameObject.SetActive(false);
				title_Transforms[index].Find("icon_Received").gameObject.SetActive(true);
				title_Transforms[index].Find("icon_Received").GetComponent<tk2dSprite>().SetSprite("icon_get_" + GameManager.language_Type);
			}
			else if ((index + 1) == ((int)GameManager.gameSave.CurrentTitle + 1)) {
				ColorCheck(title_Transforms[index], Color.white);
				title_Transforms[index].Find("btn_TitleUpgrade").gameObject.SetActive(true);
				title_Transforms[index].Find("icon_Received").gameObject.SetActive(false);
			}
			else {
				ColorCheck(title_Transforms[index], Color.grey);
				title_Transforms[index].Find("btn_TitleUpgrade").gameObject.SetActive(false);
				title_Transforms[index].Find("icon_Received").gameObject.SetActive(false);
			}
		}

		// This uses the scaled step of minBoundary per card.
		goal = minBoundary - ((int)GameManager.gameSave.CurrentTitle * minBoundary);

		// Uses the anchor's present x rather than goal, so the alpha matches where the strip is
		// now.
		for (int index = 0; index < title_Transforms.Length; index++) {
			if (index < (title_Transforms.Length - 2)) {
				if (title_Anchor.localPosition.x <= checkBoundary - (index * minBoundary)) {
					ChangeAlpha(title_Anchor, title_Transforms[index], title_Transforms[index + 2], -1 * (index * minBoundary), alphaBoundary - (index * minBoundary));
				}
			}
		}
	}

	/// <summary>
	/// Lets callers wait until the current intro or out-animation of the title object finishes.
	/// </summary>
	public bool IsPlaying() {
		return title_Anim.isPlaying;
	}

	/// <summary>
	/// Picks the out-animation for the page last set by Initialization. The title object stays
	/// active here; Close hides it.
	/// </summary>
	public void Transition() {
		switch (upgradePage) {
		case Page.MainUpgrade: // Main Upgrade
			title_Anim.Play("MainUpgrade_Out");
			break;
		case Page.Titles: // Titles
			title_Anim.Play("Titles_Out");
			break;
		case Page.CoinUpgrade: // Coin Upgrade
			title_Anim.Play("CoinUpgrade_Out");
			break;
		}
		iconSprite.gameObject.SetActive (false);
		GameManager.menu_Manager.icon_Obj.SetActive (true);
	}

	public void Close() {
		// Resets cards and goal to the saved title so the next visit opens on it, then hides the
		// page.
		goal = minBoundary - ((int)GameManager.gameSave.CurrentTitle * minBoundary);

		Reset ();
		title_Obj.SetActive (false);
		upgrade_Anim.Stop (); // 강제종료
	}

	public void UpdateInformation () {

		switch (upgradePage) {
		case Page.MainUpgrade: // Main Upgrade
			break;
		case Page.CoinUpgrade: // Coin Upgrade
			break;
		case Page.Titles: // Titles

			// The clamp lets goal overshoot each bound by boundaryMargin; with scale 1 the range
			// is -168 to 3.
			goal = Mathf.Clamp (goal, maxBoundary - boundaryMargin, boundaryMargin);
			// While a touch is held, the anchor follows goal exactly. This sets the world
			// position, while the alpha checks below read localPosition.
			if (Input.touchCount > 0) {
				title_Anchor.position = new Vector3 (goal, title_Anchor.position.y, title_Anchor.position.z);
			} else {
				// Once released past a bound, goal is pulled back to it (e.g. 3 becomes 0) and the
				// anchor eases there. Each frame it closes deltaTime*10 of the remaining gap.
				if (goal < maxBoundary || goal > 0) {
					if (goal < maxBoundary) {
						goal = maxBoundary;
					} else if (goal > 0) {
						goal = 0;
					}

					title_Anchor.position = Vector3.Lerp (title_Anchor.position, new Vector3 (goal, title_Anchor.position.y, title_Anchor.position.z), Time.deltaTime * 10f);
				} else {
					title_Anchor.position = Vector3.Lerp (title_Anchor.position, new Vector3 (goal, title_Anchor.position.y, title_Anchor.position.z), Time.deltaTime * 10f);
				}
			}

			for (int index = 0; index < title_Transforms.Length; index++) {

				if (index < (title_Transforms.Length - 2)) {
					if (title_Anchor.localPosition.x <= checkBoundary - (index * minBoundary)) {
						// Anchor x bands of 25 units, starting at -27, restrict updates to card
						// indices above 5, 10, 15, 20 and 25. Right of -27, only indices 0 to 5
						// are updated. For example, at x -60 only indices 11 onward are faded.
						// These band limits are fixed numbers and are not scaled.
						if (title_Anchor.localPosition.x <= -27f && title_Anchor.localPosition.x > -52f) {
							if (index > 5) {
								ChangeAlpha(title_Anchor, title_Transforms[index], title_Transforms[index + 2], -1 * (index * minBoundary), alphaBoundary - (index * minBoundary));
							}
							continue;
						}
						if (title_Anchor.localPosition.x <= -52f && title_Anchor.localPosition.x > -77f) {
							if (index > 10) {
								ChangeAlpha(title_Anchor, title_Transforms[index], title_Transforms[index + 2], -1 * (index * minBoundary), alphaBoundary - (index * minBoundary));
							}
							continue;
						}
						if (title_Anchor.localPosition.x <= -77f && title_Anchor.localPosition.x > -102f) {
							if (index > 15) {
								ChangeAlpha(title_Anchor, title_Transforms[index], title_Transforms[index + 2], -1 * (index * minBoundary), alphaBoundary - (index * minBoundary));
							}
							continue;
						}
						if (title_Anchor.localPosition.x <= -102f && title_Anchor.localPosition.x > -127f) {
							if (index > 20) {
								ChangeAlpha(title_Anchor, title_Transforms[index], title_Transforms[index + 2], -1 * (index * minBoundary), alphaBoundary - (index * minBoundary));
							}
							continue;
						}
						if (title_Anchor.localPosition.x <= -127f) {
							if (index > 25) {
								ChangeAlpha(title_Anchor, title_Transforms[index], title_Transforms[index + 2], -1 * (index * minBoundary), alphaBoundary - (index * minBoundary));
							}
						}
						else {
							if (index <= 5) {
								ChangeAlpha(title_Anchor, title_Transforms[index], title_Transforms[index + 2], -1 * (index * minBoundary), alphaBoundary - (index * minBoundary));
							}
						}
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Scrolls main over a list the same way UpdateInformation does, but takes the left bound from
	/// the list length: 35 entries give -5*32 = -160, times scale. value is how many entries at the
	/// end skip the alpha loop; because the loop reads list[index+2], value must be at least 2.
	/// </summary>
	private void Motion (Transform main, Transform[] list, int value) {

		float difference = -5 * (list.Length - 3);

		difference *= GameManager.scale;
		goal = Mathf.Clamp(goal, difference - boundaryMargin, boundaryMargin);

		if (Input.touchCount > 0) {
			main.position = new Vector3(goal, main.position.y, main.position.z);
		}
		else {
			if (goal < difference || goal > 0) {
				if (goal < difference) {
					goal = difference;
				}
				else if (goal > 0) {
					goal = 0;
				}
				main.position = Vector3.Lerp(main.position, new Vector3(goal, main.position.y, main.position.z), Time.deltaTime * 10f);
			}
			else {
				main.position = Vector3.Lerp(main.position, new Vector3(goal, main.position.y, main.position.z), Time.deltaTime * 10f);
			}
		}

		for (int index = 0; index < list.Length; index++) {
			if (index < (list.Length - value)) {
				if (main.localPosition.x <= checkBoundary - (index * minBoundary)) {
					ChangeAlpha(main, list[index], list[index + 2], -1 * (index * minBoundary), alphaBoundary - (index * minBoundary));
				}
			}
		}
	}

	/// <summary>
	/// Sets each listed sprite to its own object name plus the language code, then fills texts by
	/// object name from the CoinUpgrade table.
	/// </summary>
	private void LanguageSetting() {
		for (int index = 0; index < localization_Sprites.Length; index++) {
			var target = localization_Sprites[index].transform.name;
			localization_Sprites[index].SetSprite(target + GameManager.language_Type);
		}
		
		for (int index = 0; index < localization_Texts.Length; index++) {
			var root = localization_Texts[index].transform;
			switch (root.name) {
			// Before and After use the parent's name as the key. Before appends the current level;
			// After appends the next level, or X at the cap.
			case "Before": // before
				var before = GameManager.TextString("CoinUpgrade", root.parent.name, GameManager.language_Type);
				before += GameManager.gameSave.CurrencyLevel.ToString ();
				ChildText(root, before);
				break;
			case "After": // after
				var after = GameManager.TextString("CoinUpgrade", root.parent.name, GameManager.language_Type);
				var temp = string.Empty;
				if ((int)GameManager.gameSave.CurrencyLevel < 9) {
					temp = ((int)GameManager.gameSave.CurrencyLevel + 1).ToString ();
				}
				else {
					temp = "X";
				}
				after += temp;
				ChildText(root, after);
				break;
			case "Exchange": // exchange
				var exchange = GameManager.TextString("CoinUpgrade", root.name, GameManager.language_Type);
				ChildText(root, exchange);
				break;
			case "Awesome": // awesome
				var awesome = GameManager.TextString("CoinUpgrade", root.name, GameManager.language_Type);
				ChildText(root, awesome);
				break;
			case "Body": // max
				var max = GameManager.TextString("CoinUpgrade", "Max", GameManager.language_Type);
				// The table text holds a literal backslash-n, which is turned into a real line
				// break here.
				max = max.Replace("\\n", "\n");
				ChildText(root, max);
				break;
			default:
				// The default case uses the parent's name as the key and sets only this TextMesh,
				// not its children.
				localization_Texts[index].text = GameManager.TextString("CoinUpgrade", root.parent.name, GameManager.language_Type);
				break;
			}
		}
	}

	/// <summary>
	/// Styles one card's frame by its 1-based number: 1-6 get mid_frame1, 7-12 mid_frame2, 13-18
	/// mid_frame3, 19-24 mid_frame4, 25-28 mid_frame5, 29-33 mid_frame6, and 34 and up mid_frame7.
	/// </summary>
	private void UpdateFrame(Transform root, int index) {
		if(root.parent.Find("Middle") != null) {
			root.parent.Find("Middle").gameObject.SetActive(false);
		}

		var ribbons = root.parent.parent.Find("Ribbons");
		foreach (Transform child in ribbons) {
			child.GetComponent<tk2dSprite>().SetSprite("mid_ribbons");
		}

		if (index <= 6) {
			foreach (Transform child in root) {
				child.GetComponent<tk2dSprite>().SetSprite("mid_frame1");
				child.GetComponent<tk2dSprite>().SortingOrder = 2;
			}
		}
		if (index > 6 && index <= 12) {
			foreach (Transform child in root) {
				child.GetComponent<tk2dSprite>().SetSprite("mid_frame2");
				child.GetComponent<tk2dSprite>().SortingOrder = 2;
			}
		}
		if (index > 12 && index <= 18) {
			foreach (Transform child in root) {
				child.GetComponent<tk2dSprite>().SetSprite("mid_frame3");
				child.GetComponent<tk2dSprite>().SortingOrder = 2;
			}
		}
		if (index > 18 && index <= 24) {
			foreach (Transform child in root) {
				child.GetComponent<tk2dSprite>().SetSprite("mid_frame4");
				child.GetComponent<tk2dSprite>().SortingOrder = 2;
			}
		}
		if (index > 24 && index <= 29) {
			foreach (Transform child in root) {
				child.GetComponent<tk2dSprite>().SetSprite("mid_frame5");
				child.GetComponent<tk2dSprite>().SortingOrder = 2;
			}
		}
		// Card 29 passes both this check and the one above, so it ends with mid_frame6. In the top
		// two tiers, u_Left and u_Right move to y 0, every other corner is hidden, and the sorting
		// order is 3 instead of 2.
		if (index >= 29 && index < 34) {
			foreach (Transform child in root) {
				switch (child.name) {
				case "u_Left":
					child.localPosition = new Vector3(child.localPosition.x, 0, child.localPosition.z);
					break;
				case "u_Right":
					child.localPosition = new Vector3(child.localPosition.x, 0, child.localPosition.z);
					break;
				default:
					child.gameObject.SetActive(false);
					break;
				}
				child.GetComponent<tk2dSprite>().SetSprite("mid_frame6");
				child.GetComponent<tk2dSprite>().SortingOrder = 3;
			}
		}
		else if (index >= 34) {
			foreach (Transform child in root) {
				switch (child.name) {
				case "u_Left":
					child.localPosition = new Vector3(child.localPosition.x, 0, child.localPosition.z);
					break;
				case "u_Right":
					child.localPosition = new Vector3(child.localPosition.x, 0, child.localPosition.z);
					break;
				default:
					child.gameObject.SetActive(false);
					break;
				}
				child.GetComponent<tk2dSprite>().SetSprite("mid_frame7");
				child.GetComponent<tk2dSprite>().SortingOrder = 3;
			}
			
		}
	}

	/// <summary>
	/// Fills one card's texts from the Title table by its 1-based number. The purchase button label
	/// is rewritten once for each child of root.
	/// </summary>
	private void UpdateText(Transform root, int index) {
		foreach (Transform child in root) {
			var btn_Title = root.parent.Find("btn_TitleUpgrade").Find("btn_Purchase").Find("Text");
			btn_Title.GetComponent<TextMesh>().text = GameManager.TextString("Title", "Button", ("Name_" + GameManager.language_Type));
			foreach (Transform child_1 in btn_Title) {
				child_1.GetComponent<TextMesh>().text = GameManager.TextString("Title", "Button", ("Name_" + GameManager.language_Type));
			}

			switch (child.name) {
			case "Name":
				child.GetComponent<TextMesh>().text = GameManager.TextString("Title", "Title_" + index.ToString(), ("Name_" + GameManager.language_Type));
				// Checks for the literal two-character sequence before converting it, so two-line
				// names get a tighter 0.7 line spacing.
				if (child.GetComponent<TextMesh>().text.Contains("\\n")) {
					child.GetComponent<TextMesh>().lineSpacing = 0.7f;
				}
				else {
					child.GetComponent<TextMesh>().lineSpacing = 1f;
				}
				child.GetComponent<TextMesh>().text = child.GetComponent<TextMesh>().text.Replace("\\n", "\n");
				break;
			case "Upgrade":
				child.GetComponent<TextMesh>().text = GameManager.TextString("Title", "Cost", ("Name_" + GameManager.language_Type));
				break;
			case "Contents":
				// Effect is a fraction, so 0.05 shows as the bonus label plus 5%. G7 keeps at most
				// seven significant digits.
				var contents = GameManager.TextString("Title", "Win_Bonus", ("Name_" + GameManager.language_Type)) + " " + (float.Parse(GameManager.TextString("Title", "Title_" + index.ToString(), "Effect")) * 100).ToString ("G7") + "%";
				ChildText(child, contents);
				break;
			case "Price":
				var price = string.Empty;
				child.gameObject.SetActive(true);
				// A coin price takes precedence over a diamond price, and only a diamond price
				// swaps the icon. With both at zero, the Price object is hidden and ChildText
				// writes an empty string. Parse throws if a cell is not a number.
				if (long.Parse(GameManager.TextString("Title", "Title_" + index.ToString(), "Coin")) > 0) {
					price = GameManager.CurrencyType((double)long.Parse(GameManager.TextString("Title", "Title_" + index.ToString(), "Coin")));
				}
				else if(int.Parse(GameManager.TextString("Title", "Title_" + index.ToString(), "Diamond")) > 0) {
					child.Find("Icon").GetComponent<tk2dSprite>().SetSprite("icon_s_diamond");
					price = GameManager.CurrencyType((double)int.Parse(GameManager.TextString("Title", "Title_" + index.ToString(), "Diamond")));
				}
				else if(long.Parse(GameManager.TextString("Title", "Title_" + index.ToString(), "Coin")) == 0 && int.Parse(GameManager.TextString("Title", "Title_" + index.ToString(), "Diamond")) == 0) {
					child.gameObject.SetActive(false);
				}
				ChildText(child, price);
				break;
			}
		}
	}

	/// <summary>
	/// Tints every descendant of root, but not root itself, for each of the three tk2d sprite kinds
	/// it carries.
	/// </summary>
	private void ColorCheck(Transform root, Color color) {
		foreach (Transform child in root) {
			if (child.GetComponent<tk2dSprite>() != null) {
				tk2dSprite sprite = child.GetComponent<tk2dSprite>();
				sprite.color = color;
			}
			if (child.GetComponent<tk2dSlicedSprite>() != null) {
				tk2dSlicedSprite sprite = child.GetComponent<tk2dSlicedSprite>();
				sprite.color = color;
			}
			if (child.GetComponent<tk2dClippedSprite>() != null) {
				tk2dClippedSprite sprite = child.GetComponent<tk2dClippedSprite>();
				sprite.color = color;
			}
			ColorCheck(child, color);
		}
	}

	/// <summary>
	/// Writes text to root and every descendant, skipping any child named Icon along with its
	/// subtree. Each visited object must have a TextMesh.
	/// </summary>
	private void ChildText(Transform root, string text) {
		root.GetComponent<TextMesh>().text = text;
		foreach (Transform child in root) {
			if (child.name != "Icon") {
				child.GetComponent<TextMesh>().text = text;
				ChildText(child, text);
			}
		}
	}

	/// <summary>
	/// Alpha is linear in the anchor x, one unit per minBoundary. With scale 1 and the anchor at
	/// -5, index 0 gives the left card 1 - (0+5)/5 = 0 and card 2 (7.5+5)/5 = 2.5. Values are not
	/// clamped here.
	/// </summary>
	private void ChangeAlpha(Transform root, Transform left, Transform right, float leftPoint, float rightPoint) {
		ChildAlpha(left, 1 * (1 - ((leftPoint - root.localPosition.x) / minBoundary)));
		ChildAlpha(right, 1 * ((rightPoint - root.localPosition.x) / minBoundary));
	}

	/// <summary>
	/// Sets alpha on all descendants and keeps their colour. Sliced sprites are clamped to 0..0.76,
	/// while other sprites and text take the value unchanged.
	/// </summary>
	private void ChildAlpha(Transform root, float alpha) {
		foreach (Transform child in root) {
			if (child.GetComponent<tk2dSprite>() != null) {
				tk2dSprite sprite = child.GetComponent<tk2dSprite>();
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
			}
			if (child.GetComponent<tk2dSlicedSprite>() != null) {
				tk2dSlicedSprite sprite = child.GetComponent<tk2dSlicedSprite>();
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Clamp(alpha, 0, 0.76f));
			}
			if (child.GetComponent<tk2dClippedSprite>() != null) {
				tk2dClippedSprite sprite = child.GetComponent<tk2dClippedSprite>();
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
			}
			if (child.GetComponent<TextMesh>() != null) {
				TextMesh textMesh = child.GetComponent<TextMesh>();
				textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, alpha);
			}
			ChildAlpha(child, alpha);
		}
	}
}

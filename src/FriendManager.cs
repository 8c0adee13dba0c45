/*
 * Drives the friend and invite screen from the invite data that JalreToGamble exposes. Reset
 * rebuilds the whole screen: it returns old rows to the "CardSpawner" pool, reads the invite
 * counts and code, sets button states and localized texts, spawns one pooled row per friend and
 * computes the scroll limit. UpdateInformation is meant to be called every frame after that; it
 * fills in avatars for rows that have come into view, moves the list and reads the on-screen
 * keyboard. FriendInfo fills the detail panel for friendIndex. Avatars are cached in profilePics,
 * keyed by friend name; the cache is filled by LoadProfile and the default-avatar paths and
 * emptied by Close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class FriendManager : MonoBehaviour {
	public GameObject friend_Obj;
	public Animation	friend_Anim;

	// Main
	public Transform friendList_Transform;
	/// <summary>
	/// Rows spawned from the pool by PopulateList; Reset despawns every entry before respawning, so
	/// rows never pile up across resets.
	/// </summary>
	private List<Transform> friendList_Transforms = new List<Transform>();

	// InviteFrame_2
	public TextMesh ownInviteCode;
	public TextMesh inviteCode;
	/// <summary>
	/// Extra-invite progress, capped at 10 in Reset; it drives the progress bar and whether the
	/// extra-reward button is enabled.
	/// </summary>
	private long inviteCounts;
	public long friendCounts;
	/// <summary>
	/// Target y position of the friend list; Motion clamps it each frame before applying it.
	/// </summary>
	public float goal;
	public tk2dSprite btn_Confirm_Sprite;
	public Transform btn_Retrieve_Sprite;
	public Transform btn_RetrieveExtra_Sprite;
	public Transform inviteCode_Text;
	public Transform myCode_Transform;
	public Transform inviteFrame_1_Text_Transform;
	public Transform inviteFrame_2_Text_Transform;
	public TextMesh inviteFrame_1_Diamond_Text;
	public TextMesh reminder_1_Text;
	public TextMesh reminder_2_Text;
	public TextMesh notice_Text;
	public TextMesh bonus_Text;
	public Transform bonus_Icon_Transform;
	public TouchScreenKeyboard keyboard;

	// FriendInfo
	public List<FriendProfilePics> profilePics;
	public JalreToGamble.Friend[] friend;
	public Transform opponentInfo;
	public BoxCollider inputCollider;
	/// <summary>
	/// How far past either end the list may be dragged while a finger is down; once the finger
	/// lifts, Motion pulls goal back inside the range.
	/// </summary>
	private float boundaryMargin = 0.5f;
	public GameObject notice_Obj;

	// FriendInfo_
	public int friendIndex;
	public string friendName;
	public double friendCoin;
	public long friendWin;
	public long friendPlayed;
	public int friendLevel;
	public SpriteRenderer friendSprite;
	public string friendAvatarFrame;
	public string currentPage;
	public TextMesh levelText;
	public TextMesh nameText;
	public TextMesh winText;
	public TextMesh drawText;
	public TextMesh lostText;
	public TextMesh winRateText;
	public TextMesh coinText;
	public tk2dSprite [] localization_Sprites;
	/// <summary>
	/// Scroll limit in world units, recomputed at the end of each Reset from the friend count and
	/// GameManager.scale.
	/// </summary>
	private float maxBoundary;
	public Transform [] resolution_Transforms;
	public tk2dSprite coin_Level;
	public Material mat_1;
	public Material mat_2;

	// WIP
	public TextMesh wip_Text;

	void Awake(){
		GameManager.ResolutionCheck (resolution_Transforms);
	}

	void Start (){
		// Replaces any avatar cache set in the inspector, so the cache starts empty each time this
		// component starts.
		profilePics = new List<FriendProfilePics> ();
		friendList_Transforms = new List<Transform> ();
		currentPage = "Friend";
	}
	public void Initialization (){
		LanguageSetting ();
		friend_Anim.Play ("WIP_In");
	}
		
	public bool IsPlaying(){
		return friend_Anim.isPlaying;
	}
	public void Info_In(){
		friend_Anim.Play ("FriendInfo_In");
	}
	public void Info_Out(){
		friend_Anim.Play ("FriendInfo_Out");
	}
	public void Transition(){
		friend_Anim.Play ("WIP_Out");
	}
	public void Close(){
		// Dropping the cached textures before the forced collection lets them be reclaimed while
		// the screen is closed.
		profilePics.Clear ();
		System.GC.Collect ();
		friend_Obj.SetActive (false);
	}
	public void LanguageSetting (){
		wip_Text.text = GameManager.TextString ("Others", "WIP", GameManager.language_Type);
	}

	/// <summary>
	/// Order matters here: the rows are despawned and the counts refreshed first, then the button
	/// states and texts are set, and only then is the list rebuilt and maxBoundary computed from
	/// friendCounts.
	/// </summary>
	public void Reset(){
		opponentInfo.gameObject.SetActive (false);

		for (int i = 0; i < friendList_Transforms.Count; i++) {
			PathologicalGames.PoolManager.Pools ["CardSpawner"].Despawn(friendList_Transforms[i]);
		}
		friendList_Transforms = new List<Transform> ();

		inviteCounts = JalreToGamble.GetInviteExtraCount;
		friendCounts = JalreToGamble.GetInviteFriends.Length;


		friend_Obj.SetActive (true);

		string temp = JalreToGamble.GetInviteCode;
		ownInviteCode.text = temp.ToUpper();

		if (inviteCounts >= 10) {
			inviteCounts = 10;
		}

		// Once the player has entered a code, the input collider stays off, so the keyboard cannot
		// be opened to submit a second one.
		if (JalreToGamble.IsAlreadyInvited) {
			inputCollider.enabled = false;
		} else {
			inputCollider.enabled = true;
		}
		// Fills the progress bar against a goal of 10, for example "4/10" when four extra invites
		// are counted.
		ChangeExp (friend_Obj.transform.Find ("InviteFrame_2").Find ("Exp_Bar"), "Progress", false, inviteCounts, 10);
		long counts = JalreToGamble.GetInviteRewardCount;


		// A pending reward enables the retrieve button in full colour. Its children are either
		// sprites or holders of sprites, so the colour is applied down two levels; a grandchild
		// without a tk2dSprite would throw.
		if (counts > 0) {

			btn_Retrieve_Sprite.GetComponent<BoxCollider> ().enabled = true;

			foreach (Transform child in btn_Retrieve_Sprite) {
				if (child.GetComponent<tk2dSprite> () != null) {
					child.GetComponent<tk2dSprite> ().color = new Color (1, 1, 1, 1);
				} else {
					foreach (Transform child_ in child) {
						child_.GetComponent<tk2dSprite> ().color = new Color (1, 1, 1, 1);
					}
				}
			}

			string temp_ = GameManager.TextString ("Others", "Invited", GameManager.language_Type);
			// The "[invited]" placeholder gets the pending count, and the diamond label shows ten
			// per invite, e.g. 3 pending gives "30".
			temp_ = temp_.Replace ("[invited]",counts.ToString());


			ChangeText (inviteFrame_1_Text_Transform, temp_);
			inviteFrame_1_Text_Transform.GetComponent<TextMesh> ().fontSize = 30;
			foreach (Transform child in inviteFrame_1_Text_Transform) {
				child.GetComponent<TextMesh> ().fontSize = 30;
			}

			inviteFrame_1_Diamond_Text.text = (counts * 10).ToString ();
		} else {
			btn_Retrieve_Sprite.GetComponent<BoxCollider> ().enabled = false;

			foreach (Transform child in btn_Retrieve_Sprite) {
				if (child.GetComponent<tk2dSprite> () != null) {
					child.GetComponent<tk2dSprite> ().color = new Color (0.5F, 0.5f, 0.5f, 1);
				} else {
					foreach (Transform child_ in child) {
						child_.GetComponent<tk2dSprite> ().color = new Color (0.5F, 0.5f, 0.5f, 1);
					}
				}
			}
			// With nothing to collect, the frame shows the plain invite text in a larger font, and
			// the diamond label shows 10.
			ChangeText (inviteFrame_1_Text_Transform, GameManager.TextString ("Others", "Invite", GameManager.language_Type));
			inviteFrame_1_Text_Transform.GetComponent<TextMesh> ().fontSize = 40;
			foreach (Transform child in inviteFrame_1_Text_Transform) {
				child.GetComponent<TextMesh> ().fontSize = 40;
			}

			inviteFrame_1_Diamond_Text.text = "10";
		}
		ChangeText (inviteFrame_2_Text_Transform, GameManager.TextString ("Others", "Invite10", GameManager.language_Type));
		ChangeText (inviteCode_Text, GameManager.TextString ("Others", "InputCode", GameManager.language_Type));
		ChangeText (myCode_Transform, GameManager.TextString ("Others", "MyCode", GameManager.language_Type));
		reminder_1_Text.text = GameManager.TextString ("Others", "FriendReminder_1", GameManager.language_Type);
		reminder_1_Text.text = GameManager.TextBreak (reminder_1_Text.text);
		reminder_2_Text.text = GameManager.TextString ("Others", "FriendReminder_2", GameManager.language_Type);
		reminder_2_Text.text = GameManager.TextBreak (reminder_2_Text.text);

		notice_Text.text = GameManager.TextString ("Others", "FriendNotice", GameManager.language_Type);
		notice_Text.text = GameManager.TextBreak (notice_Text.text);

		bonus_Text.text = GameManager.TextString ("Others", "FriendBonus", GameManager.language_Type);
		// Only "EN_US" gets the wider icon offset; every other language uses 2.8.
		if (GameManager.language_Type == "EN_US") {
			bonus_Icon_Transform.localPosition = new Vector3 (3.1f, 0.75f, 0f);
		} else {
			bonus_Icon_Transform.localPosition = new Vector3 (2.8f, 0.75f, 0f);
		}


		// The confirm button starts greyed out and disabled; UpdateInformation enables it only
		// after a six-character code comes back from the keyboard.
		btn_Confirm_Sprite.color = new Color (0.5F, 0.5f, 0.5f, 1);
		btn_Confirm_Sprite.transform.Find("Submit_").GetComponent<tk2dSprite>().color = new Color (0.5F, 0.5f, 0.5f, 1);
		btn_Confirm_Sprite.GetComponent<BoxCollider> ().enabled = false;

		// The extra-reward button becomes usable only when the capped invite count has reached 10.
		if (inviteCounts >= 10) {
			btn_RetrieveExtra_Sprite.GetComponent<BoxCollider> ().enabled = true;
			foreach (Transform child in btn_RetrieveExtra_Sprite) {
				if (child.GetComponent<tk2dSprite> () != null) {
					child.GetComponent<tk2dSprite> ().color = new Color (1, 1, 1, 1);
				} else {
					foreach (Transform child_ in child) {
						child_.GetComponent<tk2dSprite> ().color = new Color (1, 1, 1, 1);
					}
				}
			}
		} else {
			btn_RetrieveExtra_Sprite.GetComponent<BoxCollider> ().enabled = false;
			foreach (Transform child in btn_RetrieveExtra_Sprite) {
				if (child.GetComponent<tk2dSprite> () != null) {
					child.GetComponent<tk2dSprite> ().color = new Color (0.5F, 0.5f, 0.5f, 1);
				} else {
					foreach (Transform child_ in child) {
						child_.GetComponent<tk2dSprite> ().color = new Color (0.5F, 0.5f, 0.5f, 1);
					}
				}
			}
		}
		// With no friends the notice is shown instead of the list, and friend is not reloaded
		// here.
		if (friendCounts > 0) {
			notice_Obj.SetActive (false);
			PopulateList ();
		} else {
			notice_Obj.SetActive (true);
		}

		// Each row is 1.2 units tall, and five rows fit in view. Example: with 8 friends it is 1.2
		// * 3 = 3.6 before scaling, so the list can scroll that far. Below five friends the value
		// is negative, and Motion only uses it when there are five or more.
		maxBoundary = 1.2f * (friendCounts - 5);
		maxBoundary *= GameManager.scale;
	}
	public void UpdateInformation (){
		// Skipped when there are no friends; PopulateList is what fills friend.
		if (friendCounts > 0 && friend.Length > 0) {
			UpdateProfile ();
		}
		Motion (friendList_Transform);

		// keyboard is opened elsewhere and cleared here once a valid code is taken. Longer input
		// is trimmed, so "abcdefg" becomes "ABCDEF". Input shorter than six characters leaves the
		// keyboard set and confirm disabled, and it is checked again next frame.
		if (keyboard != null) {
			if (keyboard.done) {
				if (keyboard.text.Length == 6) {
					inviteCode.text = keyboard.text.ToUpper ();
					btn_Confirm_Sprite.color = Color.white;
					btn_Confirm_Sprite.GetComponent<BoxCollider> ().enabled = true;
					keyboard = null;
				} else {
					while (keyboard.text.Length > 6) {
						keyboard.text = keyboard.text.Remove (keyboard.text.Length - 1);
					}
					if (keyboard.text.Length == 6) {
						inviteCode.text = keyboard.text.ToUpper ();
						btn_Confirm_Sprite.color = Color.white;
						btn_Confirm_Sprite.GetComponent<BoxCollider> ().enabled = true;
						keyboard = null;
					}			
				}

			}

		}


	}

	/// <summary>
	/// While touching, the list sits exactly at goal, which may overshoot by boundaryMargin. After
	/// release, goal is pulled back inside the range and the list eases toward it at Time.deltaTime
	/// * 10 per frame. The position is set in world space, not local space.
	/// </summary>
	void Motion(Transform main){
		if (friendCounts >= 5) {
			goal = Mathf.Clamp (goal, -boundaryMargin, maxBoundary + boundaryMargin);
		} else {
			goal = Mathf.Clamp (goal, -boundaryMargin, boundaryMargin);
		}


		if (Input.touchCount > 0) {
			main.position = new Vector3 (main.position.x, goal, main.position.z);
		} else {
			// The snap-back clamps goal to the range 0 to maxBoundary, or to 0 with fewer than
			// five friends.
			if (goal > maxBoundary || goal > 0 || goal < 0) {
				if (friendCounts >= 5) {
					if (goal > maxBoundary) {
						goal = maxBoundary;
					}
				} else if (goal > 0) {
					goal = 0;
				}

				if (goal < 0) {
					goal = 0;
				}


				main.position = Vector3.Lerp (main.position, new Vector3 (main.position.x, goal, main.position.z), Time.deltaTime * 10f);
			} else {


				main.position = Vector3.Lerp (main.position, new Vector3 (main.position.x, goal, main.position.z), Time.deltaTime * 10f);
			}
		}

	}
	/// <summary>
	/// Each row is named with its 1-based index, which UpdateProfile parses back into an index into
	/// friend. Rows are spaced 1.2 apart from -0.05 down, so the third row sits at -2.45, with z 0
	/// marking that it has no avatar yet.
	/// </summary>
	void PopulateList(){
		friend = JalreToGamble.GetInviteFriends;

		for (int i = 0; i < friend.Length; i++) {
			Transform tempTransform = PathologicalGames.PoolManager.Pools ["CardSpawner"].Spawn ("Friend", friendList_Transform);
			tempTransform.name = "" + (i + 1);
			tempTransform.localPosition = new Vector3 (0, -0.05f - (i + 1 - 1) * 1.2f, 0);
			tempTransform.localScale = new Vector3 (1f, 1f, 1f);
			// The name is written with ChangeTextMat, which also copies the text colour into
			// mat_2.
			ChangeTextMat (tempTransform.Find ("Name"), friend[i].name, mat_2);
			GameManager.ChangeAvatarFrame (tempTransform.Find ("Profile").GetComponent<SpriteRenderer>(), friend[i].headFrame);
			friendList_Transforms.Add (tempTransform);
		}
	}
	/// <summary>
	/// The clip rect is shifted left by the unfilled fraction: with 4 of 10 the x offset is -0.6,
	/// so 40% of the bar shows. The "Number" child gets the "current/dest" label.
	/// </summary>
	void ChangeExp(Transform main, string spriteName, bool hasComplete, long currentExp, long destExp){
		main.GetComponent<tk2dClippedSprite>().SetSprite(spriteName);
		main.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(-1 * (1 - (float)currentExp / (float)destExp), 0, 1, 1);

		//Number
		main.Find("Number").GetComponent<TextMesh>().text = currentExp + "/" + destExp;
	}
	/// <summary>
	/// Writes the same text to the root and to each direct child, and every one of them needs a
	/// TextMesh.
	/// </summary>
	void ChangeText(Transform root, string text){
		root.GetComponent<TextMesh> ().text = text;
		foreach (Transform child in root) {
			child.GetComponent<TextMesh> ().text = text;
		}
	}
	void ChangeTextMat(Transform root, string text, Material mat){
		// The material takes the root text's colour before any text is changed.
		mat.color = root.GetComponent<TextMesh> ().color;
		root.GetComponent<TextMesh> ().text = text;
		foreach (Transform child in root) {
			child.GetComponent<TextMesh> ().text = text;
		}
	}
	public void FriendInfo(){
		levelText.text = friendLevel.ToString ();
		nameText.text = friendName;
		// Long names shrink by one point per extra character, e.g. 8 characters give size 32.
		if (friendName.Length > 5) {
			nameText.fontSize = 35 - (friendName.Length - 5);
		} else {
			nameText.fontSize = 35;
		}

		winText.text = friendWin + GameManager.TextString ("Others", "Win", GameManager.language_Type);
		// Losses are taken as the games played minus the wins.
		long l = friendPlayed - friendWin;
		lostText.text = l + GameManager.TextString ("Others", "Lost", GameManager.language_Type);
		long d = friendPlayed - (friendWin + l);
		drawText.text = d + GameManager.TextString ("Others", "Draw", GameManager.language_Type);
		float w = 0;
		// The rate is a whole percentage, e.g. 7 wins in 20 games shows "35 % ". With no wins or
		// no games it stays 0, which avoids dividing by zero.
		if (friendWin != 0 && friendPlayed != 0) {
			w = ((float)friendWin / (float)friendPlayed) * 100;
		}
		winRateText.text = w.ToString("F0") + " % " + GameManager.TextString ("Others", "WinRate", GameManager.language_Type);
		coinText.text = GameManager.CurrencyType (friendCoin);

		if (profilePics.Count > 0) {
			bool exist = false;
			// The scan does not stop at a match, so a later cached entry with the same name
			// overwrites the sprite. Only on the last pass, with no match found, does it start a
			// download or fall back to the default texture, caching that texture under the
			// friend's name.
			for (int i = 0; i < profilePics.Count; i++) {
				if (friend [friendIndex].name == profilePics [i].id) {
					Sprite s = Sprite.Create (profilePics [i].image, new Rect (0, 0, profilePics [i].image.width, profilePics [i].image.height), new Vector2 (0.5f, 0.5f), 100);
					friendSprite.sprite = s;
					exist = true;
				}
				if (i == profilePics.Count - 1) {
					if (!exist) {
						if (friend [friendIndex].imageURL != null) {
							StartCoroutine (LoadProfile (friend [friendIndex].imageURL, friendSprite, friend [friendIndex].name));
						} else {
							Sprite s = Sprite.Create (GameManager.originalTexture, new Rect (0, 0, GameManager.originalTexture.width, GameManager.originalTexture.height), new Vector2 (0.5f, 0.5f), 100);
							friendSprite.sprite = s;
							profilePics.Add (new FriendProfilePics (friend [friendIndex].name, GameManager.originalTexture));
						}
					}
				}
			}
		} else if (friend [friendIndex].imageURL != null) {
			StartCoroutine (LoadProfile (friend [friendIndex].imageURL, friendSprite, friend [friendIndex].name));
		} else {
			Sprite s = Sprite.Create (GameManager.originalTexture, new Rect (0, 0, GameManager.originalTexture.width, GameManager.originalTexture.height), new Vector2 (0.5f, 0.5f), 100);
			friendSprite.sprite = s;
			profilePics.Add (new FriendProfilePics (friend [friendIndex].name, GameManager.originalTexture));
		}

		// The friend's avatar frame is applied after the avatar image has been chosen.
		GameManager.ChangeAvatarFrame(friendSprite, friendAvatarFrame);
	}

	/// <summary>
	/// A valid code grants a fixed 10 diamonds and adds the received-reward count to the daily and
	/// achievement totals. Both outcomes end in Reset, which never writes inviteCode, so the
	/// success or "WrongCode" message stays visible.
	/// </summary>
	void OnSendInviteSuccess(bool isSuccess){
		if (isSuccess) {
			inviteCode.text = GameManager.TextString ("Others", "Successful", GameManager.language_Type);
			GameManager.popUp_Manager.rewards = 10f;
			GameManager.popUp_Manager.Initialization (GameManager.TextString ("Message", "TEXT_NOTICE_REWARD_DIAMOND", GameManager.language_Type), new string[] { "Submit" }, 1);

			GameManager.gameSave.Daily_SuccessfulInvite += JalreToGamble.GetReceivedInviteRewardCount;
			GameManager.gameSave.Achievement_SuccessfulInvite += JalreToGamble.GetReceivedInviteRewardCount;
			GameManager.DiamondUpdate ((int)GameManager.popUp_Manager.rewards, true);
			Reset ();
		} else {
			inviteCode.text = GameManager.TextString ("Others", "WrongCode", GameManager.language_Type);
			Reset ();
		}
	}

	void OnReceiveRewardSuccess(bool isSuccess){
		if (isSuccess) {
			// Pays ten diamonds per received invite reward, e.g. 3 gives 30, then counts them
			// toward the daily and achievement totals.
			GameManager.popUp_Manager.rewards = JalreToGamble.GetReceivedInviteRewardCount * 10;
			GameManager.popUp_Manager.Initialization (GameManager.TextString ("Message", "TEXT_NOTICE_REWARD_DIAMOND", GameManager.language_Type), new string[] { "Submit" }, 1);

			GameManager.gameSave.Daily_SuccessfulInvite += JalreToGamble.GetReceivedInviteRewardCount;
			GameManager.gameSave.Achievement_SuccessfulInvite += JalreToGamble.GetReceivedInviteRewardCount;
			GameManager.DiamondUpdate ((int)GameManager.popUp_Manager.rewards, true);
			Reset ();
		}
	}	

	void OnReceiveExtraRewardSuccess(bool isSuccess){
		if (isSuccess) {
			// The extra reward is a fixed 100 diamonds and leaves the invite statistics alone.
			GameManager.popUp_Manager.rewards = 100f;
			GameManager.popUp_Manager.Initialization (GameManager.TextString ("Message", "TEXT_NOTICE_REWARD_DIAMOND", GameManager.language_Type), new string[] { "Submit" }, 1);
			GameManager.DiamondUpdate ((int)GameManager.popUp_Manager.rewards, true);
			Reset ();
		}
	}


	/// <summary>
	/// Only rows whose avatar renderer is visible get an image. z equal to 0 marks a row that has
	/// not been handled yet; moving it to -0.1 makes each spawned row load its avatar once. The
	/// cache lookup matches FriendInfo's. The continue skips the collider step for that frame.
	/// </summary>
	void UpdateProfile(){
		foreach (Transform tempTransform in friendList_Transforms) {
			if (tempTransform.Find ("Profile").GetComponent<SpriteRenderer> ().GetComponent<Renderer> ().isVisible == true ) {
				if (tempTransform.localPosition.z == 0) {
					tempTransform.localPosition = new Vector3 (tempTransform.localPosition.x, tempTransform.localPosition.y, -0.1f);
					int index = int.Parse (tempTransform.name) - 1;
					if (profilePics.Count > 0) {
						bool exist = false;
						for (int i = 0; i < profilePics.Count; i++) {
							if (friend [index].name == profilePics [i].id) {
								Sprite s = Sprite.Create (profilePics [i].image, new Rect (0, 0, profilePics [i].image.width, profilePics [i].image.height), new Vector2 (0.5f, 0.5f), 100);
								tempTransform.Find ("Profile").GetComponent<SpriteRenderer> ().sprite = s;
								exist = true;
							}
							if (i == profilePics.Count - 1) {
								if (!exist) {
									if (friend [index].imageURL != null) {
										StartCoroutine (LoadProfile (friend [index].imageURL, tempTransform.Find ("Profile").GetComponent<SpriteRenderer> (), friend [index].name));
									} else {
										Sprite s = Sprite.Create (GameManager.originalTexture, new Rect (0, 0, GameManager.originalTexture.width, GameManager.originalTexture.height), new Vector2 (0.5f, 0.5f), 100);
										tempTransform.Find ("Profile").GetComponent<SpriteRenderer> ().sprite = s;
										profilePics.Add (new FriendProfilePics (friend [index].name, GameManager.originalTexture));
									}
								}
							}
						}
					} else if (friend [index].imageURL != null) {
						StartCoroutine (LoadProfile (friend [index].imageURL, tempTransform.Find ("Profile").GetComponent<SpriteRenderer> (), friend [index].name));
					} else {
						Sprite s = Sprite.Create (GameManager.originalTexture, new Rect (0, 0, GameManager.originalTexture.width, GameManager.originalTexture.height), new Vector2 (0.5f, 0.5f), 100);
						tempTransform.Find ("Profile").GetComponent<SpriteRenderer> ().sprite = s;
						profilePics.Add (new FriendProfilePics (friend [index].name, GameManager.originalTexture));
					}

					continue;
				}
			}

			// The row's opponent button can only be tapped while its avatar is visible on screen.
			if (tempTransform.Find ("Profile").GetComponent<SpriteRenderer> ().GetComponent<Renderer> ().isVisible) {
				tempTransform.Find ("btn_Opponent").GetComponent<BoxCollider> ().enabled = true;
			} else if (tempTransform.Find ("Profile").GetComponent<SpriteRenderer> ().GetComponent<Renderer> ().isVisible == false) {
				tempTransform.Find ("btn_Opponent").GetComponent<BoxCollider> ().enabled = false;
			}
		}
	}
	/// <summary>
	/// A coroutine: once the download finishes, the image is resized to 129×129 and cached under id
	/// even when sprite is null.
	/// </summary>
	public IEnumerator LoadProfile (string url, SpriteRenderer sprite, string id){
		WWW www = new WWW(url);
		yield return www;
		if (www.isDone) {
			Texture2D tempTexture = www.texture;
			// If either side of the downloaded texture is 8, the default texture is shown and
			// cached in its place.
			if (tempTexture.width != 8 && tempTexture.height != 8) {
				TextureScale.Bilinear (tempTexture, 129, 129);
				if (sprite != null) {
					Sprite s = Sprite.Create (tempTexture, new Rect (0, 0, tempTexture.width, tempTexture.height), new Vector2 (0.5f, 0.5f), 100);
					sprite.sprite = s;
				}
				profilePics.Add(new FriendProfilePics(id, tempTexture));
			} else {
				if (sprite != null) {
					Sprite s = Sprite.Create (GameManager.originalTexture, new Rect (0, 0, GameManager.originalTexture.width, GameManager.originalTexture.height), new Vector2 (0.5f, 0.5f), 100);
					sprite.sprite = s;
				}
				profilePics.Add(new FriendProfilePics(id, GameManager.originalTexture));
			}
		}
	}
}

/*
 * Runs a shop screen with main, diamond, coin, other-item and avatar-frame pages. Initialization
 * builds a page: it localizes text, refreshes diamond amounts, shows one anchor through PageReset,
 * sets starting fades with ChangeAlpha and plays the enter animation. The avatar-frame page also
 * spawns pooled cards and marks them from the save's frame entries. On each call,
 * UpdateInformation clamps the shared goal value and eases the active anchor toward it, and Motion
 * re-fades the cards. ChangeAvatarFrame fills the static avatarFrameSprite cache on first use, and
 * Transition destroys the textures made for the frame cards.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using PathologicalGames;
using System;

public class PurchaseManager : MonoBehaviour {
	/// <summary>
	/// Current page. PageReset sets it, and UpdateInformation and Transition switch on it to pick
	/// the anchor and the exit animation.
	/// </summary>
	public Page page = Page.Diamond;

	[Header("Main")]
	public Transform main_Anchor;
	public Transform coin_Anchor;
	public Transform diamond_Anchor;
	public Transform other_Anchor;
	public Transform avatarFrame_Anchor;
	public Transform[] main_Transforms;
	public Transform[] coin_Transforms;
	public Transform[] diamond_Transforms;
	public Transform[] other_Transforms;
	public GameObject purchase_Obj;
	public Animation purchase_Anim;

	/// <summary>
	/// Spacing values in unscaled units. Awake multiplies most of them by GameManager.scale.
	/// boundaryMargin stays unscaled, and alphaBoundary is recomputed from the scaled minBoundary.
	/// </summary>
	private float mainBoundary=3.7f;
	private float minBoundary=5f;
	private float alphaBoundary=7.5f;
	private float boundaryMargin=3f;
	private float checkBoundary=12f;
	private float pageBoundary=18f;

	/// <summary>
	/// Horizontal scroll target. Initialization resets it to 0, Motion clamps it to [boundary -
	/// boundaryMargin, boundaryMargin], and the avatar page snaps it to multiples of -pageBoundary.
	/// For example, the diamond page at scale 1 allows -18 to 3.
	/// </summary>
	public float goal = 0;

	[Header("Discount")]
	public GameObject discount_Obj;
	public string currentIndex;

	[Header("Coin Exchange")]
	public int exchangeIndex;
	/// <summary>
	/// Coin amount of each of the five coin offers. CoinExchangeCheck refills it from the current
	/// level's condition, and Start reallocates it.
	/// </summary>
	public ObscuredDouble[] coinExchange=new ObscuredDouble[5];

	[Header("Avatar Frame")]
	public Material basicFrame_Material_1;
	public Material basicFrame_Material_2;
	public Material specialFrame_Material;
	public Transform spawnerTransform;
	public Transform pageTransform;
	public int currentPage;
	/// <summary>
	/// Cards spawned for the avatar page. Each avatar-page build appends to it, AvatarFrameReset
	/// refreshes every entry, and Transition frees their frame textures, skipping null entries.
	/// </summary>
	List<Transform> avatarFrame_Transforms=new List<Transform>();
	// 1:silver 2:gold 3:blue 4:pink 5:red
	public static Color[] goldColor=new Color[2]{new Color(0.88235295f,0.81960785f,0.45490196f,1),new Color(0.29411766f,0.101960786f,0f,1)};
	/// <summary>
	/// Each tint pair holds index 0, used on front_Frame with basicFrame_Material_1, and index 1,
	/// used on the other frame layers with basicFrame_Material_2. The tint is picked by the frame's
	/// digit 1 to 5 in the mapping above.
	/// </summary>
	public static Color[] silverColor=new Color[2]{new Color(0.88235295f,0.9411765f,0.88235295f,1),new Color(0.078431375f,0f,0.08235294f,1)};
	public static Color[] blueColor=new Color[2]{new Color(0.25490198f,0.69411767f,0.75686276f,1),new Color(0.20392157f,0.16862746f,0.34509805f,1)};
	public static Color[] pinkColor=new Color[2]{new Color(0.6745098f,0.28235295f,0.5176471f,1),new Color(0.34509805f,0.32941177f,0.32941177f,1)};
	public static Color[] redColor=new Color[2]{new Color(0.6039216f,0.2509804f,0.2509804f,1),new Color(0.4392157f,0,0,1)};
	/// <summary>
	/// Level label color. It is used as is when the level is reached, and with RGB halved when it
	/// is not.
	/// </summary>
	public static Color levelColor=new Color(252f/255,126f/255,253f/255,1);
	public tk2dSprite iconSprite;

	[Header("Localization")]
	public tk2dSprite[] localization_Sprites;

	[Header("Texture")]
	public static AvatarFrameSprite[] avatarFrameSprite;

	/// <summary>
	/// Base diamond amounts of the five diamond offers. RewardUpdate shows double the amount when
	/// buyTime is 99, and the amount plus a fifth (integer division) when buyTime is 0. For
	/// example, pouch 650 shows 1,300 or 650 + 130 = 780.
	/// </summary>
	private const int pile=200;
	private const int pouch=650;
	private const int bag=3125;
	private const int box=8140;
	private const int crate=20375;

	[Header("Resolution")]
	public Transform[] resolution_Transforms;
	/// <summary>
	/// Gem cost of each coin offer, overwritten by CoinExchangeCheck on every call.
	/// </summary>
	public ObscuredInt[] gemPrice;

	/// <summary>
	/// Objects named Icon or Discount get false passed to SceneResolution and the rest get true.
	/// The boundary scaling must come after minBoundary is scaled, because alphaBoundary is 1.5
	/// times the scaled minBoundary. For example, scale 2 gives minBoundary 10 and alphaBoundary
	/// 15.
	/// </summary>
	void Awake(){
		for (int a=0; a<resolution_Transforms.Length; a++) {
			if(resolution_Transforms[a].name!="Icon" && resolution_Transforms[a].name!="Discount"){
				GameManager.SceneResolution(resolution_Transforms[a],true);
			}
			else{
				GameManager.SceneResolution(resolution_Transforms[a],false);
			}
		}
		mainBoundary *=GameManager.scale;
		minBoundary *= GameManager.scale;
		checkBoundary *= GameManager.scale;
		alphaBoundary = minBoundary + minBoundary / 2;
		pageBoundary *= GameManager.scale;
	}

	/// <summary>
	/// Allocates 21 cache slots in the static avatarFrameSprite array, so every Start replaces the
	/// shared cache. Slots 0 to 9 get ids "S1" to "S10" for the special frames, and slots 10 to 20
	/// are filled below. Sprites start null until ChangeAvatarFrame loads them.
	/// </summary>
	void Start(){
		coinExchange=new ObscuredDouble[5];
		avatarFrameSprite=new AvatarFrameSprite[21];
		for(int a=0;a<10;a++){
			avatarFrameSprite[a]=new AvatarFrameSprite();
			avatarFrameSprite[a].id="S"+(a+1).ToString();
			avatarFrameSprite[a].sprite=null;
		}
		// Slot 10 gets an empty id, which ChangeAvatarFrame's empty-id branch matches. Slots 11 to
		// 20 get ids "1" to "10", the basic frame family numbers.
		int b=10;
		for (int a=0; a<11; a++) {
			avatarFrameSprite[b]=new AvatarFrameSprite();
			if(a==0){
				avatarFrameSprite[b].id=string.Empty;
			}
			else{
				avatarFrameSprite[b].id=a.ToString();
			}
			avatarFrameSprite[a].sprite=null;
			b++;
		}
	}

	/// <summary>
	/// Each sprite is set to its object name plus the language code. For example, a sprite named
	/// Title becomes "Title" followed by the code. Btn_View_Word takes no suffix: in EN_US it
	/// becomes Btn_GO_Word, and in ZH_TW or any other language it keeps its own name.
	/// </summary>
	void LanguageSetting(){
		for (int a=0; a<localization_Sprites.Length; a++) {
			string tempName=localization_Sprites[a].transform.name;
			if(tempName=="Btn_View_Word"){
				switch(GameManager.language_Type){
				case "EN_US":
					tempName="Btn_GO_Word";
					break;
				case "ZH_TW":
					tempName=localization_Sprites[a].transform.name;
					break;
				}
				localization_Sprites[a].SetSprite(tempName);
			}
			else{
				localization_Sprites[a].SetSprite(tempName+GameManager.language_Type);
			}
		}

		TextLocalization(diamond_Transforms,"Diamond");
		TextLocalization(other_Transforms,"Items");
	}

	/// <summary>
	/// The Diamond case sets the daily-offer card at index 5 from the text table and converts
	/// literal backslash-n sequences into line breaks. The other diamond cards swap the diamond
	/// word in their current reward text between the two languages with Replace, so this works only
	/// if the text holds the other language's word. Items handles every entry but the last. Entry 0
	/// uses the singular "Day" key and later entries use "Days". Each value is copied to the direct
	/// children of the text.
	/// </summary>
	void TextLocalization(Transform[] tempTransform,string type){
		switch (type) {
		case "Diamond":
			for (int a=0; a<tempTransform.Length; a++) {
				if(a==5){
					Transform titleTransform=tempTransform[a].Find("Title");
					titleTransform.GetComponent<TextMesh>().text=GameManager.TextString("Daily","Diamond_2","Name_"+GameManager.language_Type);
					titleTransform.Find("Outline").GetComponent<TextMesh>().text=GameManager.TextString("Daily","Diamond_2","Name_"+GameManager.language_Type);
					Transform contentTransform=tempTransform[a].Find("Content");
					string tempContent=GameManager.TextString("Daily","Diamond_2","Content_"+GameManager.language_Type);
					tempContent=tempContent.Replace("\\n","\n");
					contentTransform.GetComponent<TextMesh>().text=tempContent;
					contentTransform.Find("Outline").GetComponent<TextMesh>().text=tempContent;
				}
				else{
					Transform rewardTransform=tempTransform[a].Find("Reward");
					string tempContent=rewardTransform.GetComponent<TextMesh>().text;
					if(GameManager.language_Type=="EN_US"){
						tempContent=tempContent.Replace(GameManager.TextString("Shop","Diamond_1","Name_ZH_TW"),GameManager.TextString("Shop","Diamond_1","Name_EN_US"));
					}
					else{
						tempContent=tempContent.Replace(GameManager.TextString("Shop","Diamond_1","Name_EN_US"),GameManager.TextString("Shop","Diamond_1","Name_ZH_TW"));
					}
					rewardTransform.GetComponent<TextMesh>().text=tempContent;
					foreach(Transform t in rewardTransform){
						t.GetComponent<TextMesh>().text=tempContent;
					}
				}
			}
			break;
		case "Items":
			for (int a=0; a<tempTransform.Length-1; a++) {
				Transform titleTransform=tempTransform[a].Find("Title");
				// The table key is the item card's own object name, reached through the title's
				// parent.
				titleTransform.GetComponent<TextMesh>().text=GameManager.TextString("Shop",titleTransform.parent.name,"Name_"+GameManager.language_Type);
				foreach(Transform t in titleTransform){
					t.GetComponent<TextMesh>().text=GameManager.TextString("Shop",titleTransform.parent.name,"Name_"+GameManager.language_Type);
				}
				string tempType=string.Empty;
				if(a==0){
					tempType="Day";
				}
				else{
					tempType="Days";
				}
				Transform dayTransform=tempTransform[a].Find("Day");
				string tempContent=dayTransform.GetComponent<TextMesh>().text;
				if(GameManager.language_Type=="EN_US"){
					tempContent=tempContent.Replace(GameManager.TextString("Shop",tempType,"Name_ZH_TW"),GameManager.TextString("Shop",tempType,"Name_EN_US"));
				}
				else{
					tempContent=tempContent.Replace(GameManager.TextString("Shop",tempType,"Name_EN_US"),GameManager.TextString("Shop",tempType,"Name_ZH_TW"));
				}
				dayTransform.GetComponent<TextMesh>().text=tempContent;
				foreach(Transform t in dayTransform){
					t.GetComponent<TextMesh>().text=tempContent;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Shows the VIP child of the first diamond card when GameManager.isVIP is false and hides it
	/// otherwise.
	/// </summary>
	public void VIPCheck(){
		if (GameManager.isVIP == false) {
			diamond_Transforms [0].Find ("VIP").gameObject.SetActive (true);
		} else {
			diamond_Transforms [0].Find ("VIP").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Runs in this order: localization, goal reset, reward labels, then the page build. The main
	/// page pairs each card a with a+3 at mainBoundary spacing. The other pages pair a with a+2 at
	/// minBoundary spacing, and index 3 is skipped as a left card. For example, diamond at scale 1
	/// with a = 1 gives leftPoint -5 and rightPoint 7.5 - 5 = 2.5.
	/// </summary>
	public void Initialization(Page inPage){
		LanguageSetting();

		goal = 0;
		RewardUpdate ();
		switch (inPage) {
		case Page.MainPurchase:
			PageReset(Page.MainPurchase,false,false,false,false);
			for (int a=0; a<main_Transforms.Length; a++) {
				if (a < main_Transforms.Length - 3&&a!=3) {
					ChangeAlpha(main_Anchor,main_Transforms[a], main_Transforms[a + 3], -1 * (a * mainBoundary), mainBoundary - a * mainBoundary);
				}
			}
			GameManager.menu_Manager.icon_Obj.SetActive(true);
			iconSprite.gameObject.SetActive (false);
			purchase_Anim.Play("Main_Purchase_In");
			break;
		case Page.Diamond:
			purchase_Obj.SetActive (true);
			PageReset(Page.Diamond,false,true,false,false);
			VIPCheck();
			// Same buyTime rule as RewardUpdate: 99 shows Banner_2, 0 shows Banner_1, and any
			// other value hides the banner.
			if(GameManager.gameSave.buyTime==99){
				discount_Obj.SetActive(true);
				discount_Obj.transform.Find("Word").GetComponent<tk2dSprite>().SetSprite("Banner_2_"+GameManager.language_Type);
			}
			else if(GameManager.gameSave.buyTime==0){
				discount_Obj.SetActive(true);
				discount_Obj.transform.Find("Word").GetComponent<tk2dSprite>().SetSprite("Banner_1_"+GameManager.language_Type);
			}
			else{
				discount_Obj.SetActive (false);
			}
			for (int a=0; a<diamond_Transforms.Length; a++) {
				if (a < diamond_Transforms.Length - 2&&a!=3) {
					ChangeAlpha(diamond_Anchor,diamond_Transforms[a], diamond_Transforms[a + 2], -1 * (a * minBoundary), alphaBoundary - a * minBoundary);
				}
			}
			GameManager.menu_Manager.icon_Obj.SetActive(false);
			iconSprite.gameObject.SetActive (true);
			iconSprite.SetSprite("Diamond");
			purchase_Anim.Play("Purchase_In");
			break;
		case Page.Coin:
			CoinExchangeCheck();
			purchase_Obj.SetActive (true);
			PageReset(Page.Coin,false,false,true,false);
			discount_Obj.SetActive (false);
			for (int a=0; a<coin_Transforms.Length; a++) {
				if (a < coin_Transforms.Length - 2&&a!=3) {
					ChangeAlpha(coin_Anchor,coin_Transforms[a], coin_Transforms[a + 2], -1 * (a * minBoundary), alphaBoundary - a * minBoundary);
				}
			}
			GameManager.menu_Manager.icon_Obj.SetActive(false);
			iconSprite.gameObject.SetActive (true);
			iconSprite.SetSprite("Coin");
			purchase_Anim.Play("Purchase_In");
			break;
		case Page.Other:
			purchase_Obj.SetActive(true);
			PageReset(Page.Other,false,false,false,true);
			discount_Obj.SetActive (false);
			for (int a=0; a<other_Transforms.Length; a++) {
				if (a < other_Transforms.Length - 4&&a!=3) {
					ChangeAlpha(other_Anchor,other_Transforms[a],other_Transforms[a + 2], -1 * (a * minBoundary), alphaBoundary - a * minBoundary);
				}
			}
			GameManager.menu_Manager.icon_Obj.SetActive(false);
			iconSprite.gameObject.SetActive (true);
			iconSprite.SetSprite("Others");
			purchase_Anim.Play("Purchase_In");
			break;
		case Page.AvatarFrame:
			currentPage=0;
			purchase_Obj.SetActive (true);
			PageReset(Page.AvatarFrame,true,false,false,false);
			discount_Obj.SetActive (false);
			// Clear
			while(avatarFrame_Anchor.childCount!=0){
				foreach(Transform t in avatarFrame_Anchor){
					t.parent=spawnerTransform;
					PoolManager.Pools["CardSpawner"].Despawn(t);
				}
			}
			ChangePage();
			// Cards step 3 units apart. When x reaches y + 15 (five cards), 3 more units are added
			// and y restarts. That gives -6, -3, 0, 3, 6, then 12 to 24, so each group of five is
			// 18 units (pageBoundary before scaling) after the previous group. The ten special
			// cards fill pages 0 and 1.
			int x=-6;
			int y=-6;
			// Every special frame costs 2000. The value is written into the matching save entries,
			// and the label below uses the literal "2000".
			long price=2000;
			// One sprite built from GameManager.selfTexture serves as the Profile image on every
			// card.
			Sprite defaultSprite=Sprite.Create(GameManager.selfTexture,new Rect(0,0,GameManager.selfTexture.width,GameManager.selfTexture.height),new Vector2(0.5f,0.5f),100);
			for(int a=0;a<10;a++){
				// Spawn
				Transform clone=PoolManager.Pools["CardSpawner"].Spawn("AvatarFrame",avatarFrame_Anchor);
				clone.name = "S" + (a + 1);
				clone.localScale = new Vector3(1, 1, 1);
				avatarFrame_Transforms.Add(clone);
				clone.localPosition=new Vector3(x,0.5f,0);
				x += 3;
				if(x==y+15){
					x+=3;
					y=x;
				}
				// Check unlock
				bool unlocked=false;
				// Matches save entries by id against the card name, writes the price into each
				// matching entry, and takes the unlocked flag from the last match. A card with no
				// entry stays locked.
				for(int b=0; b<GameManager.gameSave.avatarFrames.Length; b++){
					if(GameManager.gameSave.avatarFrames[b].id==clone.name){
						GameManager.gameSave.avatarFrames[b].price=price;
						unlocked=GameManager.gameSave.avatarFrames[b].unlocked;
					}
				}
				foreach(Transform t in clone){
					switch(t.name){
					case "Profile":
						t.GetComponent<SpriteRenderer>().sprite=defaultSprite;
						t.GetComponent<SpriteRenderer>().color=Color.white;
						// Read frame
						TextAsset tempTexture=Resources.Load("AvatarFrames/SpecialFrame_"+(a+1)) as TextAsset;
						Texture2D tempTexture2D=new Texture2D(0,0,TextureFormat.ARGB32,false);
						tempTexture2D.LoadImage(tempTexture.bytes);
						tempTexture2D.Apply(false,true);
						// Only front_Frame stays visible with the special material. The other
						// frame layers under Profile are hidden.
						foreach(Transform t2 in t){
							t2.gameObject.SetActive(true);
							if(t2.name=="front_Frame"){
								Sprite tempTextureSprite=Sprite.Create(tempTexture2D,new Rect(0,0,tempTexture2D.width,tempTexture2D.height),new Vector2(0.5f,0.5f),100);
								t2.GetComponent<SpriteRenderer>().sprite=tempTextureSprite;
								t2.GetComponent<SpriteRenderer>().color=Color.white;
								t2.GetComponent<SpriteRenderer>().material=specialFrame_Material;
								ChangeColor(t2,Color.white,true);
							}
							else{
								t2.gameObject.SetActive(false);
							}
						}
						break;
						case "Price":
						if(unlocked){
							t.gameObject.SetActive(false);
						}
						else{
							t.gameObject.SetActive(true);
							TextMesh tempPriceMesh=t.Find("Price").GetComponent<TextMesh>();
							tempPriceMesh.text="2000";
							tempPriceMesh.color=new Color(0.06666667f,0.67058825f,1,1);
							tk2dSprite tempIcon=t.Find("Icon").GetComponent<tk2dSprite>();
							tempIcon.SetSprite("icon_s_diamond");
							tempIcon.transform.localPosition=new Vector3(tempIcon.transform.localPosition.x,-0.5f,tempIcon.transform.localPosition.z);
						}
						break;
						case "Level":
						TextMesh tempLevelMesh=t.GetComponent<TextMesh>();
						tempLevelMesh.color=levelColor;
						tempLevelMesh.text=GameManager.gameSave.CurrentTitleLevel.ToString();
						break;
						case "LevelRequirement":
						t.gameObject.SetActive(false);
						break;
						case "btn_purchase_buyframe":
						AvatarFrameReset("Special",t,true,unlocked,clone);
						break;
					}
				}
			}

			// Basic frames are 10 families times 5 tints, named "family_tint", such as "3_2". The
			// price grows by 100 per family, so family 3 costs 300. Layout resumes at x = 30, so
			// the 50 cards fill pages 2 to 11.
			x=30;
			y=30;
			price=0;
			for(int a=0;a<10;a++){
				price+=100;
				for(int b=0;b<5;b++){
					// Spawn
					Transform clone=PoolManager.Pools["CardSpawner"].Spawn("AvatarFrame",avatarFrame_Anchor);
					clone.name = (a+1).ToString()+"_"+(b+1);
					clone.localScale = new Vector3(1, 1, 1);
					avatarFrame_Transforms.Add(clone);
					clone.localPosition=new Vector3(x,0.5f,0);
					x += 3;
					if(x==y+15){
						x+=3;
						y=x;
					}
					// Check level
					int level=0;
					bool levelReached=false;
					bool unlocked=false;
					for(int c=0; c<GameManager.gameSave.avatarFrames.Length; c++){
						if(GameManager.gameSave.avatarFrames[c].id==clone.name){
							GameManager.gameSave.avatarFrames[c].price=price;
							level=GameManager.gameSave.avatarFrames[c].level;
							unlocked=GameManager.gameSave.avatarFrames[c].unlocked;
						}
					}
					if(GameManager.gameSave.CurrentTitleLevel<level){
						levelReached=false;
					}
					else{
						levelReached=true;
					}
					foreach(Transform t in clone){
						switch(t.name){
						case "Profile":
							t.GetComponent<SpriteRenderer>().sprite=defaultSprite;
							if(levelReached){
								t.GetComponent<SpriteRenderer>().color=Color.white;
							}
							else{
								t.GetComponent<SpriteRenderer>().color=Color.grey;
							}

							// Read frame
							TextAsset tempTexture=Resources.Load("AvatarFrames/Frame_"+(a+1)) as TextAsset;
							Texture2D tempTexture2D=new Texture2D(0,0,TextureFormat.ARGB32,false);
							tempTexture2D.LoadImage(tempTexture.bytes);
							tempTexture2D.Apply(false,true);
							foreach(Transform t2 in t){
								t2.gameObject.SetActive(true);
								if(t2.name=="front_Frame"){
									Sprite tempTextureSprite=Sprite.Create(tempTexture2D,new Rect(0,0,tempTexture2D.width,tempTexture2D.height),new Vector2(0.5f,0.5f),100);
									t2.GetComponent<SpriteRenderer>().sprite=tempTextureSprite;
									t2.GetComponent<SpriteRenderer>().material=basicFrame_Material_1;
									// The tint is chosen by tint number b+1 from the mapping
									// above. ChangeColor halves the RGB values when the level is
									// not reached.
									switch(b+1){
									case 1:
										ChangeColor(t2,silverColor[0],levelReached);
										break;
									case 2:
										ChangeColor(t2,goldColor[0],levelReached);
										break;
									case 3:
										ChangeColor(t2,blueColor[0],levelReached);
										break;
									case 4:
										ChangeColor(t2,pinkColor[0],levelReached);
										break;
									case 5:
										ChangeColor(t2,redColor[0],levelReached);
										break;
									}
								}
								else{
									Sprite tempTextureSprite=Sprite.Create(tempTexture2D,new Rect(0,0,tempTexture2D.width,tempTexture2D.height),new Vector2(0.5f,0.5f),100);
									t2.GetComponent<SpriteRenderer>().sprite=tempTextureSprite;
									t2.GetComponent<SpriteRenderer>().material=basicFrame_Material_2;
									switch(b+1){
									case 1:
										ChangeColor(t2,silverColor[1],levelReached);
										break;
									case 2:
										ChangeColor(t2,goldColor[1],levelReached);
										break;
									case 3:
										ChangeColor(t2,blueColor[1],levelReached);
										break;
									case 4:
										ChangeColor(t2,pinkColor[1],levelReached);
										break;
									case 5:
										ChangeColor(t2,redColor[1],levelReached);
										break;
									}
								}
							}
							break;
							case "Price":
							if(unlocked){
								t.gameObject.SetActive(false);
							}
							else{
								t.gameObject.SetActive(true);
								TextMesh tempPriceMesh=t.Find("Price").GetComponent<TextMesh>();
								tk2dSprite tempIcon=t.Find("Icon").GetComponent<tk2dSprite>();
								tempIcon.SetSprite("icon_s_diamond");
								// The price label is formatted by GameManager.CurrencyType, unlike
								// the special frames' fixed text.
								tempPriceMesh.text=GameManager.CurrencyType(price);
								tempPriceMesh.color=new Color(0.06666667f,0.67058825f,1,1);
							}
							break;
							case "Level":
							TextMesh tempLevelMesh=t.GetComponent<TextMesh>();
							tempLevelMesh.text=GameManager.gameSave.CurrentTitleLevel.ToString();
							if(levelReached){
								tempLevelMesh.color=levelColor;
							}
							else{
								tempLevelMesh.color=new Color(levelColor.r*0.5f,levelColor.g*0.5f,levelColor.b*0.5f,1);
							}
							break;
							case "LevelRequirement":
							if(!levelReached){
								// Shows the required level as "LV.n", only while that level is not
								// reached.
								t.GetComponent<TextMesh>().text="LV."+level.ToString();
								t.gameObject.SetActive(true);
							}
							else{
								t.gameObject.SetActive(false);
							}
							break;
							case "btn_purchase_buyframe":
							AvatarFrameReset("Basic",t,levelReached,unlocked,clone);
							break;
						}
					}
				}
			}
			
			// Ends the loading animation once every card is built.
			GameManager.game_Manager.LoadingAnimation(false);
			GameManager.menu_Manager.icon_Obj.SetActive(false);
			iconSprite.gameObject.SetActive (true);
			iconSprite.SetSprite("Frame");
			purchase_Anim.Play("Purchase_In");
			break;
		}
	}

	/// <summary>
	/// Re-reads the save for every spawned card and refreshes its price and button. Card names
	/// starting with 'S' take the Special path with the level check passed as true. Basic names
	/// start with a digit and take the default path. Level and unlock use the same last-match rule
	/// as the build.
	/// </summary>
	public void AvatarFrameReset(){
		foreach(Transform t in avatarFrame_Transforms){
			bool levelReached=false;
			bool unlocked=false;
			int tempLevel=0;
			for(int a=0; a<GameManager.gameSave.avatarFrames.Length; a++){
				if(GameManager.gameSave.avatarFrames[a].id==t.name){
					tempLevel=GameManager.gameSave.avatarFrames[a].level;
					unlocked=GameManager.gameSave.avatarFrames[a].unlocked;
				}
			}
			if(GameManager.gameSave.CurrentTitleLevel<tempLevel){
				levelReached=false;
			}
			else{
				levelReached=true;
			}
			if(unlocked){
				t.Find("Price").gameObject.SetActive(false);
			}
			else{
				t.Find("Price").gameObject.SetActive(true);
			}
			// Button
			Transform bTransform=t.Find("btn_purchase_buyframe");
			switch(t.name[0]){
			case 'S':
				AvatarFrameReset("Special",bTransform,true,unlocked,t);
				break;
			default:
				AvatarFrameReset("Basic",bTransform,levelReached,unlocked,t);
				break;
			}
		}
	}

	/// <summary>
	/// Sets the buy button's label, background and collider. Special: unlocked and equipped shows
	/// "current" on black with no collider, unlocked shows "equip" on green, and locked shows
	/// "purchase" with the price. Basic: the price is hidden only when the level is reached and the
	/// frame is unlocked. A level not reached shows "locked" on black with no collider, whatever
	/// the unlocked flag. Children named Text get the label and the others get the background.
	/// </summary>
	public void AvatarFrameReset(string type,Transform tempTransform,bool levelReached, bool unlocked,Transform parent){
		switch (type) {
		case "Special":
			tempTransform.GetComponent<BoxCollider>().enabled=true;
			string tempContent=string.Empty;
			string tempBg=string.Empty;
			if(unlocked){
				parent.Find("Price").gameObject.SetActive(false);
				if(GameManager.gameSave.CurrentAvatarFrame==parent.name){
					tempTransform.GetComponent<BoxCollider>().enabled=false;
					tempContent="current_"+GameManager.language_Type;
					tempBg="btn_bg_black";
				}
				else{
					tempTransform.GetComponent<BoxCollider>().enabled=true;
					tempContent="equip_"+GameManager.language_Type;
					tempBg="btn_bg_green";
				}
			}
			else{
				parent.Find("Price").gameObject.SetActive(true);
				tempTransform.GetComponent<BoxCollider>().enabled=true;
				tempContent="purchase_"+GameManager.language_Type;
				tempBg="btn_bg_green";
			}
			foreach(Transform t in tempTransform){
				if(t.name=="Text"){
					t.GetComponent<tk2dSprite>().SetSprite(tempContent);
				}
				else{
					t.GetComponent<tk2dSprite>().SetSprite(tempBg);
				}
			}
			break;
		case "Basic":
			tempTransform.GetComponent<BoxCollider>().enabled=true;
			string tempContent2=string.Empty;
			string tempBg2=string.Empty;
			parent.Find("Price").gameObject.SetActive(true);
			if(levelReached && unlocked){
				parent.Find("Price").gameObject.SetActive(false);
				if(GameManager.gameSave.CurrentAvatarFrame==parent.name){
					tempTransform.GetComponent<BoxCollider>().enabled=false;
					tempContent2="current_"+GameManager.language_Type;
					tempBg2="btn_bg_black";
				}
				else{
					tempTransform.GetComponent<BoxCollider>().enabled=true;
					tempContent2="equip_"+GameManager.language_Type;
					tempBg2="btn_bg_green";
				}
			}
			else if(levelReached && !unlocked){
				tempTransform.GetComponent<BoxCollider>().enabled=true;
				tempContent2="purchase_"+GameManager.language_Type;
				tempBg2="btn_bg_green";
			}
			else if(!levelReached){
				tempTransform.GetComponent<BoxCollider>().enabled=false;
				tempContent2="locked_"+GameManager.language_Type;
				tempBg2="btn_bg_black";
			}

			foreach(Transform t in tempTransform){
				if(t.name=="Text"){
					t.GetComponent<tk2dSprite>().SetSprite(tempContent2);
				}
				else{
					t.GetComponent<tk2dSprite>().SetSprite(tempBg2);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Applies a frame to a profile sprite from one of three id forms. An empty id uses cache slot
	/// 10 and Frame_0. A null id matches no slot, so only the color and material change. "S7" loads
	/// SpecialFrame_7 and "S10" loads SpecialFrame_10. A basic id like "3_2" or "10_2" loads the
	/// family's Frame texture with the tint from its last digit. Both non-basic branches hide every
	/// layer except front_Frame.
	/// </summary>
	public void ChangeAvatarFrame(SpriteRenderer profileSprite,string id){
		if(string.IsNullOrEmpty(id)){
			foreach(Transform t in profileSprite.transform){
				if(t.name=="front_Frame"){
					for(int a=0; a<avatarFrameSprite.Length; a++){
						if(id==avatarFrameSprite[a].id){
							if(avatarFrameSprite[a].sprite!=null){
								t.GetComponent<SpriteRenderer>().sprite=avatarFrameSprite[a].sprite;
							}
							else{
								TextAsset tempTexture=Resources.Load("AvatarFrames/Frame_0") as TextAsset;
								Texture2D tempTexture2D=new Texture2D(0,0,TextureFormat.ARGB32,false);
								tempTexture2D.LoadImage(tempTexture.bytes);
								tempTexture2D.Apply(false,true);
								Sprite tempTextureSprite=Sprite.Create(tempTexture2D,new Rect(0,0,tempTexture2D.width,tempTexture2D.height),new Vector2(0.5f,0.5f),100);
								t.GetComponent<SpriteRenderer>().sprite=tempTextureSprite;
								avatarFrameSprite[a].sprite=tempTextureSprite;
							}
						}
					}
					t.GetComponent<SpriteRenderer>().color=Color.white;
					t.GetComponent<SpriteRenderer>().material=specialFrame_Material;
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
		}
		else if(id[0]=='S'){
			foreach(Transform t in profileSprite.transform){
				if(t.name=="front_Frame"){
					for(int a=0; a<avatarFrameSprite.Length; a++){
						if(id==avatarFrameSprite[a].id){
							if(avatarFrameSprite[a].sprite!=null){
								t.GetComponent<SpriteRenderer>().sprite=avatarFrameSprite[a].sprite;
							}
							else{
								TextAsset tempTexture=null;
								if(id.Length>=3){
									tempTexture=Resources.Load("AvatarFrames/SpecialFrame_"+id[1]+id[2]) as TextAsset;
								}
								else{
									tempTexture=Resources.Load("AvatarFrames/SpecialFrame_"+id[1]) as TextAsset;
								}
								Texture2D tempTexture2D=new Texture2D(0,0,TextureFormat.ARGB32,false);
								tempTexture2D.LoadImage(tempTexture.bytes);
								tempTexture2D.Apply(false,true);
								Sprite tempTextureSprite=Sprite.Create(tempTexture2D,new Rect(0,0,tempTexture2D.width,tempTexture2D.height),new Vector2(0.5f,0.5f),100);
								t.GetComponent<SpriteRenderer>().sprite=tempTextureSprite;
								avatarFrameSprite[a].sprite=tempTextureSprite;
							}
						}
					}
					t.GetComponent<SpriteRenderer>().color=Color.white;
					t.GetComponent<SpriteRenderer>().material=specialFrame_Material;
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
		}
		else{
			Sprite frameSprite=new Sprite();
			// Strips the id down to the family number for the cache lookup: "3_2" becomes "3" with
			// Remove(1), and "10_2" becomes "10" with Remove(2).
			string tempId=id;
			if(tempId.Length<4){
				tempId=tempId.Remove(1);
			}
			else{
				tempId=tempId.Remove(2);
			}
			for(int a=0; a<avatarFrameSprite.Length; a++){
				if(tempId==avatarFrameSprite[a].id){
					if(avatarFrameSprite[a].sprite!=null){
						frameSprite=avatarFrameSprite[a].sprite;
					}
					else{
						TextAsset tempTexture=null;
						// A four-character id with '0' second is family 10, so "10_2" loads
						// Frame_10. Every other id uses its first character, so "3_2" loads
						// Frame_3.
						if(id.Length>=4 && id[1]=='0'){
							tempTexture=Resources.Load("AvatarFrames/Frame_"+id[0]+id[1]) as TextAsset;
						}
						else{
							tempTexture=Resources.Load("AvatarFrames/Frame_"+id[0]) as TextAsset;
						}
						Texture2D tempTexture2D=new Texture2D(0,0,TextureFormat.ARGB32,false);
						tempTexture2D.LoadImage(tempTexture.bytes);
						tempTexture2D.Apply(false,true);
						frameSprite=Sprite.Create(tempTexture2D,new Rect(0,0,tempTexture2D.width,tempTexture2D.height),new Vector2(0.5f,0.5f),100);
					}
				}
			}
			// Re-activates every layer, unlike the special branches. front_Frame gets tint index 0
			// with material 1, and the other layers get tint index 1 with material 2.
			foreach(Transform t2 in profileSprite.transform){
				t2.gameObject.SetActive(true);
				if(t2.name=="front_Frame"){
					t2.GetComponent<SpriteRenderer>().sprite=frameSprite;
					t2.GetComponent<SpriteRenderer>().material=basicFrame_Material_1;
					// The tint digit follows the underscore: index 2 for "3_2" and index 3 for
					// "10_2". Both give '2', which maps to gold.
					char type=id[2];
					if(id.Length>=4 && id[1]=='0'){
						type=id[3];
					}
					switch(type){
					case '1':
						t2.GetComponent<SpriteRenderer>().color=silverColor[0];
						break;
					case '2':
						t2.GetComponent<SpriteRenderer>().color=goldColor[0];
						break;
					case '3':
						t2.GetComponent<SpriteRenderer>().color=blueColor[0];
						break;
					case '4':
						t2.GetComponent<SpriteRenderer>().color=pinkColor[0];
						break;
					case '5':
						t2.GetComponent<SpriteRenderer>().color=redColor[0];
						break;
					}
				}
				else{
					char type=id[2];
					if(id.Length>=4 && id[1]=='0'){
						type=id[3];
					}
					t2.GetComponent<SpriteRenderer>().sprite=frameSprite;
					t2.GetComponent<SpriteRenderer>().material=basicFrame_Material_2;
					switch(type){
					case '1':
						t2.GetComponent<SpriteRenderer>().color=silverColor[1];
						break;
					case '2':
						t2.GetComponent<SpriteRenderer>().color=goldColor[1];
						break;
					case '3':
						t2.GetComponent<SpriteRenderer>().color=blueColor[1];
						break;
					case '4':
						t2.GetComponent<SpriteRenderer>().color=pinkColor[1];
						break;
					case '5':
						t2.GetComponent<SpriteRenderer>().color=redColor[1];
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// A frame whose level is not reached keeps its alpha but gets half its RGB, so it shows
	/// dimmed.
	/// </summary>
	private void ChangeColor(Transform tempTransform,Color tempColor,bool levelReached){
		if(levelReached){
			tempTransform.GetComponent<SpriteRenderer>().color=tempColor;
		}
		else{
			tempTransform.GetComponent<SpriteRenderer>().color=new Color(tempColor.r*0.5f,tempColor.g*0.5f,tempColor.b*0.5f,tempColor.a);
		}
	}

	/// <summary>
	/// Plays the exit clip that matches the current page. It then destroys the sprites and textures
	/// on each card's Profile children, which hold the frames Initialization created per card, and
	/// releases unused assets.
	/// </summary>
	public void Transition(){
		if (page == Page.MainPurchase) {
			purchase_Anim.Play ("Main_Purchase_Out");
		} else {
			purchase_Anim.Play ("Purchase_Out");
		}
		for(int a=0; a<avatarFrame_Transforms.Count; a++){
			if(avatarFrame_Transforms[a]!=null){
				Transform tempTransform=avatarFrame_Transforms[a].Find("Profile");
				foreach(Transform t in tempTransform){
					if(t.GetComponent<SpriteRenderer>().sprite!=null){
						Destroy(t.GetComponent<SpriteRenderer>().sprite.texture);
					}
					Destroy(t.GetComponent<SpriteRenderer>().sprite);
				}
			}
		}
		GameManager.menu_Manager.icon_Obj.SetActive (true);
		iconSprite.gameObject.SetActive (false);
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Returns to the main page state and hides the purchase root.
	/// </summary>
	public void Close(){
		page = Page.MainPurchase;
		purchase_Obj.SetActive (false);
	}

	/// <summary>
	/// Reports whether an enter or exit clip is still running.
	/// </summary>
	public bool IsPlaying(){
		return purchase_Anim.isPlaying;
	}

	/// <summary>
	/// Cards are matched by the names "1" to "5" against the five amount constants. Each diamond
	/// icon is moved left by 0.1 per character of the formatted amount. For example, "1,300" has
	/// five characters, giving x = -0.6. Card 5 also moves its label to x 0.3 under buyTime 99 and
	/// to 0.2 otherwise.
	/// </summary>
	public void RewardUpdate(){
		foreach(Transform t in diamond_Transforms){
			switch(t.name){
			case "1":
				Transform diamondTransform=t.Find("Diamond");
				Transform iconDiamond = t.Find ("Icon_Diamond");
				if(GameManager.gameSave.buyTime==99){
					PriceChange(diamondTransform,pile*2);
				}
				else if(GameManager.gameSave.buyTime==0){
					PriceChange(diamondTransform,pile+pile/5);
				}
				else{
					PriceChange(diamondTransform,pile);
				}
				iconDiamond.localPosition=new Vector3(-0.1f-0.1f*diamondTransform.GetComponent<TextMesh>().text.Length,0.9f,0);
				break;
			case "2":
				Transform diamondTransform1=t.Find("Diamond");
				Transform iconDiamond1 = t.Find ("Icon_Diamond");
				if(GameManager.gameSave.buyTime==99){
					PriceChange(diamondTransform1,pouch*2);
				}
				else if(GameManager.gameSave.buyTime==0){
					PriceChange(diamondTransform1,pouch+(pouch/5));
				}
				else{
					PriceChange(diamondTransform1,pouch);
				}
				iconDiamond1.localPosition=new Vector3(-0.1f-0.1f*diamondTransform1.GetComponent<TextMesh>().text.Length,0.9f,0);
				break;
				case "3":
				Transform diamondTransform2=t.Find("Diamond");
				Transform iconDiamond2 = t.Find ("Icon_Diamond");
				if(GameManager.gameSave.buyTime==99){
					PriceChange(diamondTransform2,bag*2);
				}
				else if(GameManager.gameSave.buyTime==0){
					PriceChange(diamondTransform2,bag+(bag/5));
				}
				else{
					PriceChange(diamondTransform2,bag);
				}
				iconDiamond2.localPosition=new Vector3(-0.1f-0.1f*diamondTransform2.GetComponent<TextMesh>().text.Length,0.9f,0);
				break;
				case "4":
				Transform diamondTransform3=t.Find("Diamond");
				Transform iconDiamond3 = t.Find ("Icon_Diamond");
				if(GameManager.gameSave.buyTime==99){
					PriceChange(diamondTransform3,box*2);
				}
				else if(GameManager.gameSave.buyTime==0){
					PriceChange(diamondTransform3,box+(box/5));
				}
				else{
					PriceChange(diamondTransform3,box);
				}
				iconDiamond3.localPosition=new Vector3(-0.1f-0.1f*diamondTransform3.GetComponent<TextMesh>().text.Length,0.9f,0);
				break;
				case "5":
				Transform diamondTransform4=t.Find("Diamond");
				Transform iconDiamond4 = t.Find ("Icon_Diamond");
				if(GameManager.gameSave.buyTime==99){
					diamondTransform4.localPosition=new Vector3(0.3f,0.88f,-2);
					PriceChange(diamondTransform4,crate*2);
				}
				else if(GameManager.gameSave.buyTime==0){
					diamondTransform4.localPosition=new Vector3(0.2f,0.88f,-2);
					PriceChange(diamondTransform4,crate+(crate/5));
				}
				else{
					diamondTransform4.localPosition=new Vector3(0.2f,0.88f,-2);
					PriceChange(diamondTransform4,crate);
				}
				iconDiamond4.localPosition=new Vector3(-0.1f-0.1f*diamondTransform4.GetComponent<TextMesh>().text.Length,0.9f,0);
				break;
			}
		}
	}

	/// <summary>
	/// "N0" formats with group separators and no decimals, for example 20375 becomes "20,375" under
	/// a comma culture. The same text goes to the label and its direct children.
	/// </summary>
	private void PriceChange(Transform tempTransform,int value){
		tempTransform.GetComponent<TextMesh>().text=value.ToString("N0");
		foreach(Transform t in tempTransform){
			t.GetComponent<TextMesh>().text=value.ToString("N0");
		}
	}
	
	/// <summary>
	/// Like Initialization, but skips localization, resetting goal, enter clips and icon_Obj. The
	/// AvatarFrame case neither rebuilds cards nor calls PageReset. The Coin and Other pages shift
	/// their fade points by one card: a = 1 gives leftPoint 0 and rightPoint alphaBoundary.
	/// </summary>
	public void SwitchPage(Page inPage){
		RewardUpdate ();
		switch (inPage) {
		case Page.MainPurchase:
			purchase_Obj.SetActive (false);
			PageReset(Page.MainPurchase,false,false,false,false);
			for (int a=0; a<main_Transforms.Length; a++) {
				if (a < main_Transforms.Length - 3&&a!=3) {
					ChangeAlpha(main_Anchor,main_Transforms[a], main_Transforms[a + 3], -1 * (a * mainBoundary), mainBoundary - a * mainBoundary);
				}
			}
			iconSprite.gameObject.SetActive (false);
			break;
		case Page.Diamond:
			purchase_Obj.SetActive (true);
			PageReset(Page.Diamond,false,true,false,false);
			if(GameManager.gameSave.buyTime==99){
				discount_Obj.SetActive(true);
				discount_Obj.transform.Find("Word").GetComponent<tk2dSprite>().SetSprite("Banner_2_"+GameManager.language_Type);
			}
			else if(GameManager.gameSave.buyTime==0){
				discount_Obj.SetActive(true);
				discount_Obj.transform.Find("Word").GetComponent<tk2dSprite>().SetSprite("Banner_1_"+GameManager.language_Type);
			}
			else{
				discount_Obj.SetActive (false);
			}
			for (int a=0; a<diamond_Transforms.Length; a++) {
				if (a < diamond_Transforms.Length - 2&&a!=4) {
					ChangeAlpha(diamond_Anchor,diamond_Transforms[a], diamond_Transforms[a + 2], -1 * (a * minBoundary), alphaBoundary - a * minBoundary);
				}
			}
			iconSprite.gameObject.SetActive (true);
			iconSprite.SetSprite("Diamond");
			break;
		case Page.Coin:
			CoinExchangeCheck();
			purchase_Obj.SetActive (true);
			PageReset(Page.Coin,false,false,true,false);
			discount_Obj.SetActive (false);
			for (int a=0; a<coin_Transforms.Length; a++) {
				if (a < coin_Transforms.Length - 2&&a!=3) {
					ChangeAlpha(coin_Anchor,coin_Transforms[a], coin_Transforms[a + 2], -1 * ((a-1) * minBoundary), alphaBoundary - (a-1) * minBoundary);
				}
			}
			iconSprite.gameObject.SetActive (true);
			iconSprite.SetSprite("Coin");
			break;
		case Page.Other:
			purchase_Obj.SetActive(true);
			PageReset(Page.Other,false,false,false,true);
			discount_Obj.SetActive (false);
			for (int a=0; a<other_Transforms.Length; a++) {
				if (a < other_Transforms.Length - 4&&a!=4) {
					ChangeAlpha(other_Anchor,other_Transforms[a],other_Transforms[a + 2], -1 * ((a-1) * minBoundary), alphaBoundary - (a-1) * minBoundary);
				}
			}
			iconSprite.gameObject.SetActive (true);
			iconSprite.SetSprite("Others");
			break;
		case Page.AvatarFrame:
			discount_Obj.SetActive (false);
			iconSprite.gameObject.SetActive (true);
			iconSprite.SetSprite("Frame");
			break;
		}
	}

	/// <summary>
	/// Each call clamps goal and moves the active anchor. The scroll limit is -4.45 for the main
	/// page, -15 for diamond, -10 for coin and 0 for other, each times scale.
	/// </summary>
	public void UpdateInformation(){
		switch (page) {
		case Page.MainPurchase:
			Motion(main_Anchor,main_Transforms,-4.45f*GameManager.scale,true);
			break;
		case Page.Diamond:
			Motion(diamond_Anchor,diamond_Transforms,-15*GameManager.scale,false);
			if(GameManager.gameSave.buyTime==99){
				discount_Obj.SetActive(true);
				discount_Obj.transform.Find("Word").GetComponent<tk2dSprite>().SetSprite("Banner_2_"+GameManager.language_Type);
			}
			else if(GameManager.gameSave.buyTime==0){
				discount_Obj.SetActive(true);
				discount_Obj.transform.Find("Word").GetComponent<tk2dSprite>().SetSprite("Banner_1_"+GameManager.language_Type);
			}
			else{
				discount_Obj.SetActive (false);
			}
			break;
		case Page.Coin:
			Motion(coin_Anchor,coin_Transforms,-10*GameManager.scale,false);
			break;
		case Page.Other:
			Motion(other_Anchor,other_Transforms,0*GameManager.scale,false);
			break;
		case Page.AvatarFrame:
			// The avatar page spans 12 pages, 0 to 11. 198 is 11 times the unscaled pageBoundary
			// of 18, and 3 units of overscroll are allowed past the start.
			goal=Mathf.Clamp(goal,-198*GameManager.scale,boundaryMargin);
			if (Input.touchCount > 0) {
				avatarFrame_Anchor.localPosition = new Vector3 (goal, avatarFrame_Anchor.localPosition.y, avatarFrame_Anchor.localPosition.z);
			} else {
				// After release, a drag past 4 scaled units beyond the current page turns the
				// page. For example, at scale 1 on page 2 (x -36), a goal of -40 or lower goes to
				// page 3, and a goal of -32 or higher goes back to page 1. A goal at the ends
				// jumps straight to page 11 or to 0.
				if (goal <= currentPage * -pageBoundary - 4*GameManager.scale) {
					if (goal <= -198*GameManager.scale) {
						currentPage = 11;
					} else {
						currentPage++;
					}
					ChangePage();
				}
				else if (goal >= currentPage * -pageBoundary + 4*GameManager.scale) {
					if (goal >= 0) {
						currentPage = 0;
						goal=0;
					} else {
						currentPage--;
					}
					ChangePage();
				}
				if(currentPage<=0){
					currentPage=0;
				}
				if(currentPage>=11){
					currentPage=11;
				}
				// Snaps goal to the page position and moves the anchor a fraction of the way each
				// call, giving a smooth settle.
				goal=currentPage*-pageBoundary;
				avatarFrame_Anchor.localPosition = Vector3.Lerp(avatarFrame_Anchor.localPosition, new Vector3(goal, avatarFrame_Anchor.localPosition.y, avatarFrame_Anchor.localPosition.z), Time.deltaTime * 10);
			}
			break;
		}
	}

	/// <summary>
	/// Allows overscroll of boundaryMargin past either end. While touching, the anchor follows goal
	/// directly. After release, goal is pulled back into [boundary, 0] and the anchor eases there.
	/// For example, on the diamond page at scale 1, releasing at -17 returns goal to -15.
	/// </summary>
	private void Motion(Transform main,Transform[] list,float boundary,bool isMain){
		float max = boundary;
		float min= 0;
		goal = Mathf.Clamp(goal,max-boundaryMargin,boundaryMargin);
		if (Input.touchCount > 0) {
			main.position = new Vector3 (goal, main.position.y, main.position.z);
		} else {
			if(goal<max || goal>0){
				if (goal < max) {
					goal = max;
				} else if(goal>min){
					goal=min;
				}
				main.position = Vector3.Lerp(main.position, new Vector3(goal, main.position.y, main.position.z), Time.deltaTime * 10);
			}
			else{
				main.position = Vector3.Lerp(main.position, new Vector3(goal, main.position.y, main.position.z), Time.deltaTime * 10);
			}
		}
		// A pair is re-faded only once the anchor's local x has reached that card's threshold. The
		// threshold is 11.1*scale - a*mainBoundary on the main page and checkBoundary -
		// a*minBoundary elsewhere.
		if(isMain){
			for(int a=0; a<list.Length; a++){
				if (a < list.Length - 3) {
					if(main.localPosition.x<=11.1f*GameManager.scale - a * mainBoundary){
						ChangeAlpha(main,list[a],list[a+3],-1 * (a * mainBoundary), mainBoundary - a * mainBoundary);
					}
				}
			}
		}
		else{
			for (int a=0; a<list.Length; a++) {
				if (a < list.Length - 2) {
					if(main.localPosition.x<=checkBoundary - a * minBoundary){
						ChangeAlpha(main,list[a],list[a+2],-1 * (a * minBoundary), alphaBoundary - a*minBoundary);
					}
				}
			}
		}
	}

	/// <summary>
	/// The level index is capped at the last levelInfo entry. Coins per gem equal that level's
	/// condition divided by 200, and each offer's coins equal that rate times its gem price. For
	/// example, a condition of 10000 gives 50 per gem, so the 600-gem offer shows 30000 coins.
	/// </summary>
	public void CoinExchangeCheck(){
		int tempLevel=GameManager.CurrentLevel();
		if(tempLevel>=GameManager.levelInfo.Length){
			tempLevel=GameManager.levelInfo.Length-1;
		}
		double tempPrice=GameManager.levelInfo[tempLevel].condition;
		tempPrice/=200;
		gemPrice=new ObscuredInt[5]{pile,600,2500,5500,12500};
		for (int a=0; a<coinExchange.Length; a++) {
			coinExchange[a]=tempPrice*gemPrice[a];
		}
		// b walks coin_Transforms in order as an index into the five-entry arrays, so
		// coin_Transforms must not have more than five entries.
		int b=0;
		foreach(Transform t in coin_Transforms){
			foreach(Transform t2 in t){
				switch(t2.name){
				case "Coin":
					ChildText(t2,GameManager.CurrencyType(coinExchange[b]));
					break;
				case "Price":
					ChildText(t2,gemPrice[b].ToString("N0"));
					break;
				}
			}
			b++;
		}
	}

	/// <summary>
	/// Writes the text to the root and to every TextMesh at any depth below it, so outline copies
	/// stay in sync.
	/// </summary>
	private void ChildText(Transform root,string text){
		if(root.GetComponent<TextMesh>()!=null){
			root.GetComponent<TextMesh>().text=text;
		}
		foreach(Transform t in root){
			ChildText(t,text);
		}
	}

	/// <summary>
	/// Sets the page, shows only the anchors flagged true and zeroes every anchor's local position.
	/// The avatar flag toggles the avatar anchor's parent rather than the anchor itself.
	/// </summary>
	private void PageReset(Page tempPage,bool avatar_On,bool diamond_On,bool coin_On,bool other_On){
		page = tempPage;
		avatarFrame_Anchor.parent.gameObject.SetActive (avatar_On);
		avatarFrame_Anchor.localPosition = Vector3.zero;
		diamond_Anchor.gameObject.SetActive (diamond_On);
		diamond_Anchor.localPosition = Vector3.zero;
		coin_Anchor.gameObject.SetActive (coin_On);
		coin_Anchor.localPosition = Vector3.zero;
		other_Anchor.gameObject.SetActive (other_On);
		other_Anchor.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Highlights the page indicator whose child name is currentPage + 1. For example, page 0
	/// highlights the child named "1".
	/// </summary>
	private void ChangePage(){
		foreach(Transform t in pageTransform){
			if(t.name==(currentPage+1).ToString()){
				t.GetComponent<tk2dSprite>().SetSprite("Slide_yellow");
			}
			else{
				t.GetComponent<tk2dSprite>().SetSprite("Slide_blue");
			}					
		}
	}

	/// <summary>
	/// The left card's alpha falls as the anchor's world x moves left of leftPoint, and the right
	/// card's alpha rises as x drops below rightPoint, both over one minBoundary. For example, at
	/// scale 1 with leftPoint -5, rightPoint 2.5 and x -7.5, left is 0.5 and right is 2. These
	/// values are not clamped here.
	/// </summary>
	public void ChangeAlpha(Transform root,Transform left, Transform right, float leftPoint, float rightPoint) {
		tk2dSprite L = left.GetComponent<tk2dSprite>();
		L.color = new Color(L.color.r, L.color.g, L.color.b, 1 * (1 - (leftPoint - root.position.x) / minBoundary));
		tk2dSprite R = right.GetComponent<tk2dSprite>();
		R.color = new Color(R.color.r, R.color.g, R.color.b, 1 * ((rightPoint - root.position.x) / minBoundary));
		ChildAlpha (left,1 * (1 - (leftPoint - root.position.x) / minBoundary));
		ChildAlpha (right,1 * ((rightPoint - root.position.x) / minBoundary));
	}

	/// <summary>
	/// Applies the alpha to every descendant. Sliced sprites are capped at 0.76, except children
	/// named "Left", which take the full value.
	/// </summary>
	private void ChildAlpha(Transform root, float alpha){
		foreach(Transform t in root){
			if(t.GetComponent<tk2dSprite>()!=null){
				tk2dSprite sprite=t.GetComponent<tk2dSprite>();
				sprite.color=new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
			}
			if(t.GetComponent<tk2dSlicedSprite>()!=null && t.name!="Left"){
				tk2dSlicedSprite sprite=t.GetComponent<tk2dSlicedSprite>();
				sprite.color=new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Clamp(alpha, 0f, 0.76f));
			}
			else if(t.GetComponent<tk2dSlicedSprite>()!=null && t.name=="Left"){
				tk2dSlicedSprite sprite=t.GetComponent<tk2dSlicedSprite>();
				sprite.color=new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
			}
			if(t.GetComponent<tk2dClippedSprite>()!=null){
				tk2dClippedSprite sprite=t.GetComponent<tk2dClippedSprite>();
				sprite.color=new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
			}
			if(t.GetComponent<TextMesh>()!=null){
				TextMesh sprite=t.GetComponent<TextMesh>();
				sprite.color=new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
			}
			ChildAlpha (t,alpha);
		}
	}
}

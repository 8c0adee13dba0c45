/*
 * Sets up the app once at start-up as a scene component. In Awake it sets the ObscuredPrefs crypto
 * key, copies the inspector's dev settings into JalreTo's static fields, chooses the language,
 * reads the first-boot flag, initialises JalreTo and keeps its object alive across scene loads.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class JalreToInit : MonoBehaviour 
{
	private const string serverUrlOrAppKey = "YOUR_APP_KEY";
	
	public bool useFullUrl;
	public string projectHashKey = "YOUR_PROJECT_HASH_KEY";
	
	public bool devHasNetwork = false;
	public string devVersion = string.Empty;
	/// <summary>
	/// These defaults read JalreTo's static values when the component is created; Awake then writes
	/// the inspector values back over them.
	/// </summary>
	public string devGameID = JalreTo.DEV_GAME_ID;
	public string devGameName = JalreTo.DEV_USER_NAME;
	public bool devInstalledApp = false;
	
	void OnGUI()
	{
		UnityEngine.GUI.Button( new Rect( Screen.width, Screen.height, 1, 1 ), string.Empty );
	}
	
	void Awake()
	{
		// The key must be set before any ObscuredPrefs read, so that Language and FirstBootUp are
		// decrypted with this key.
		ObscuredPrefs.SetNewCryptoKey ("YOUR_CRYPTO_KEY");

		JalreTo.DEV_HAS_NETWORK = this.devHasNetwork;		
		JalreTo.DEV_APP_VERSION = this.devVersion;
		JalreTo.DEV_GAME_ID = this.devGameID;
		JalreTo.DEV_USER_NAME = this.devGameName;		
		JalreTo.DEV_INSTALLED_APP = this.devInstalledApp;	
		JalreTo.DEV_DEBUG = false;

		//Set Game Setting
		if(ObscuredPrefs.HasKey("Language"))
		{
			GameManager.language_Type = ObscuredPrefs.GetString("Language","EN_US");
			
			// A stored value other than these two codes leaves LanguageSetting unchanged, while
			// language_Type still keeps the stored string.
			switch(GameManager.language_Type)
			{
			case "ZH_TW":
				JalreTo.LanguageSetting = JalreTo.Language.ZH_TW;
				break;
				
			case "EN_US":
				JalreTo.LanguageSetting = JalreTo.Language.EN_US;
				break;
			}
		}
		else
		{
			switch( Application.systemLanguage )
			{
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional:
			case SystemLanguage.Chinese:
				GameManager.language_Type = "ZH_TW";
				JalreTo.LanguageSetting = JalreTo.Language.ZH_TW;
				break;
			default:
				GameManager.language_Type = "EN_US";
				JalreTo.LanguageSetting = JalreTo.Language.EN_US;
				break;
			}
			
			// Saving the chosen code makes later launches take the stored-language branch.
			ObscuredPrefs.SetString("Language",GameManager.language_Type);
		}
		
		// When the key is missing, the first-boot flag reads as true.
		GameManager.firstBootUp = ObscuredPrefs.GetBool("FirstBootUp",true);
		
		JalreTo.InitializeWithAppKey( JalreToInit.serverUrlOrAppKey, this.projectHashKey );
		JalreTo.InitOfferWall();

		DontDestroyOnLoad(gameObject);
	}
}

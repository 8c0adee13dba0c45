// Stand-in for the JalreTo SDK (class JalreTo): the services it fronts (offer wall and ads,
// in-app billing, share, support mail, user-name upload, analytics) are plain stand-ins that
// answer as a service with nothing to give. Only the save-data version and the language carry
// state.
//
// Callbacks are sent to the listener at once with
// GameObject.SendMessage(callback, [argument,] SendMessageOptions.DontRequireReceiver):
//   PurchaseItem(listener, callback, productId)    -> callback(string "<productId>|0")
//   SubscribeItem(listener, callback, productId)   -> callback(string "<productId>|0")
//       The argument is the product id, a '|', then 1 when paid or 0 when not. The stand-in
//       bills nothing, so it always sends 0 (unpaid).
//   ShowOfferWall(listener, callback)              -> callback() with no argument
//   ShowAd()                                       -> no callback (the ad shows nothing and returns;
//       AdRequests counts the ads asked for)
//   ConfirmLobbyPopupMessage(listener, callback)   -> callback() with no argument
//       (the offer wall closes at once, having given nothing)
//   UploadUserName(name, listener, success, failed) -> success() with no argument (name accepted)
//   ConfirmInGamePopupMessage(listener, callback)  -> no callback: its callback (GamePlay's
//       onObtainExtraBonus(int bonus)) means "a bonus was granted", and there is none to give.
using UnityEngine;

public static class JalreTo
{
	public enum Language
	{
		ZH_TW,
		EN_US
	}

	private const string GameDataVersionKey = "JalreTo.GameDataVersion";

	public static bool DEV_HAS_NETWORK;
	public static string DEV_APP_VERSION = string.Empty;
	public static string DEV_GAME_ID = string.Empty;
	public static string DEV_USER_NAME = string.Empty;
	public static bool DEV_INSTALLED_APP;
	public static bool DEV_DEBUG;

	public static Language LanguageSetting { get; set; } = Language.EN_US;

	public static void InitializeWithAppKey(string appKey, string projectHashKey)
	{
	}

	public static void InitOfferWall()
	{
	}

	public static void DebugLog(string message)
	{
	}

	/// <summary>
	/// True: the shop's only use of it is to refuse its pages when the store cannot be reached,
	/// and the stand-in store is always at hand (it answers every purchase, unpaid). Answering
	/// DEV_HAS_NETWORK (false, from JalreToInit) would shut the shop's purchase buttons for good.
	/// </summary>
	public static bool HasNetwork()
	{
		return true;
	}

	public static void PurchaseItem(GameObject listener, string callback, string productId)
	{
		listener.SendMessage(callback, productId + "|0", SendMessageOptions.DontRequireReceiver);
	}

	public static void SubscribeItem(GameObject listener, string callback, string productId)
	{
		listener.SendMessage(callback, productId + "|0", SendMessageOptions.DontRequireReceiver);
	}

	public static void ShowOfferWall(GameObject listener, string callback)
	{
		listener.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>How many ads the game has asked for.</summary>
	public static int AdRequests { get; private set; }

	public static void ShowAd()
	{
		AdRequests++;
	}

	public static void ConfirmLobbyPopupMessage(GameObject listener, string callback)
	{
		listener.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
	}

	public static void ConfirmInGamePopupMessage(GameObject listener, string callback)
	{
	}

	/// <summary>The alert the service has for the table ({message, button text}), posted from
	/// outside the game (the host's alert command, or a test); null (no alert) unless it is set.
	/// It is handed out once, as a service's message is shown once.</summary>
	public static string[] InGameAlertMessage;

	public static string[] GetInGameAlertMessage()
	{
		string[] alert = InGameAlertMessage;
		InGameAlertMessage = null;
		return alert;
	}

	public static void Share(string subject, string body, Texture2D image)
	{
	}

	public static void Support(string name, string coinText, string diamondText)
	{
	}

	public static void UploadUserName(string name, GameObject listener, string successCallback, string failedCallback)
	{
		listener.SendMessage(successCallback, SendMessageOptions.DontRequireReceiver);
	}

	public static void CompleteZone(int level, double score)
	{
	}

	/// <summary>0 until SetGameDataVersion stores one (kept in PlayerPrefs).</summary>
	public static int GetGameDataVersion()
	{
		return PlayerPrefs.GetInt(GameDataVersionKey, 0);
	}

	public static void SetGameDataVersion(int version)
	{
		PlayerPrefs.SetInt(GameDataVersionKey, version);
	}
}

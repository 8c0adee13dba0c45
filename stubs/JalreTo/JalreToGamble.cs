// Stand-in for the JalreTo SDK's social and ranking services (class JalreToGamble): a server with
// no data. Rankings hold no rows, there are no invited friends, no invite code and no counts, and
// every invite call answers failure at once through its callback:
// listener.SendMessage(callback, false, SendMessageOptions.DontRequireReceiver).
using UnityEngine;

public class JalreToGamble
{
	public class Ranking
	{
		public class Data
		{
			public long uid;
			public string name;
			public string imageURL;
			public string headFrame;
			public int titleLevel;
			public double value;
			public double coin;
			public long playCount;
			public long winCount;
		}

		public Data[] rankingDatas = new Data[0];
		public int myRanking;
		public double myValue;
	}

	public class Friend
	{
		public string name;
		public string imageURL;
		public string headFrame;
		public int titleLevel;
		public double coin;
		public long plays;
		public long wins;
	}

	public static Ranking RankingCoin = new Ranking();
	public static Ranking RankingDiamond = new Ranking();
	public static Ranking RankingPlay = new Ranking();
	public static Ranking RankingWin = new Ranking();

	public static Friend[] GetInviteFriends { get { return new Friend[0]; } }
	public static string GetInviteCode { get { return string.Empty; } }
	public static bool IsAlreadyInvited { get { return false; } }
	public static long GetInviteRewardCount { get { return 0; } }
	public static long GetInviteExtraCount { get { return 0; } }
	public static int GetReceivedInviteRewardCount { get { return 0; } }

	public static void GambleInvite(MonoBehaviour owner, GameObject listener, string callback, string code, object extra)
	{
		listener.SendMessage(callback, false, SendMessageOptions.DontRequireReceiver);
	}

	public static void ReceiveGambleInvite(MonoBehaviour owner, GameObject listener, string callback, object extra)
	{
		listener.SendMessage(callback, false, SendMessageOptions.DontRequireReceiver);
	}

	public static void ReceiveGambleExtraInvite(MonoBehaviour owner, GameObject listener, string callback, object extra)
	{
		listener.SendMessage(callback, false, SendMessageOptions.DontRequireReceiver);
	}
}

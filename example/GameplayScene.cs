using UnityEngine;

/// <summary>
/// The gameplay scene, as Unity's scene file would hold it: the GamePlay root with its seats and
/// their five cards, and the card sprites, the arrays that the table indexes; windows hold their
/// texts, buttons and touch areas. Everything else the scene would supply (the pot's ChipAnimation,
/// the buttons, the texts) is a placeholder made when the code reaches for it. The menu scene holds
/// the StaticCoroutine.
/// </summary>
public static class GameplayScene
{
	const int CardCount = 5;
	static readonly Vector3[] SeatPositions = {
		new Vector3(0, -250, 0), new Vector3(-450, -50, 0), new Vector3(-300, 200, 0), new Vector3(300, 200, 0), new Vector3(450, -50, 0) };

	public static GameObject Load()
	{
		GameObject root = EngineHost.CreateSceneObject("GamePlay");
		// Seats are made before any touch area is on the root, so each seat gets its own card
		// touches.
		GamePlayer[] seats = new GamePlayer[SeatPositions.Length];
		for (int i = 0; i < seats.Length; i++)
		{
			seats[i] = Seat(root.transform, i);
		}

		GamePlay game = root.AddComponent<GamePlay>();
		game.gamePlayers = seats;
		// Flowers in the order Spade, Heart, Diamond, Club; numbers from A to K.
		game.cardFlowers = Sprites("Cards/", "Spade", "Heart", "Diamond", "Club");
		game.redCardNumbers = Sprites("Cards/Red_", "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K");
		game.blackCardNumbers = Sprites("Cards/Black_", "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K");
		// The full-screen touch area covers the whole table, so every touch in the scene is on it.
		game.fullScreenTouch = root.AddComponent<GTouch>();

		// Each window holds its texts, buttons and touch areas, so they show and take touches
		// only while it is open.
		Under(game.buyInWindowObj, game.buyInChipText, game.buyInScrollTouch, game.btnBuyIn,
			game.btnBuyInTextZHTWObj.transform, game.btnBuyInTextENUSObj.transform);
		Under(game.bettingWindowObj, game.bettingChipText, game.bettingScrollTouch,
			game.btnBettingBetRaise, game.btnBettingShowHand, game.btnBettingClose, game.btnBetting10Per, game.btnBetting30Per,
			game.btnBetting50Per, game.btnBetting70Per, game.btnBetting100Per);
		// A window's touch area covers its buttons (the hit test knows only the touched object, so
		// what lies inside the area is under it).
		Under(game.shareWindowObj, game.shareWindowTouch);
		Under(game.shareWindowTouch.gameObject, game.shareWindowBgImg, game.shareWindowMessageText,
			game.btnShare01, game.btnShare02, game.btnShareCamera);
		Under(game.bonusWindowObj, game.bonusWindowTouch);
		Under(game.bonusWindowTouch.gameObject, game.bonusWindowImg, game.bonusMessageText, game.btnBonusAccept);
		Under(game.btnShare01.gameObject, game.btnShare01Text);
		Under(game.btnShare02.gameObject, game.btnShare02Text);
		Under(game.btnBonusAccept.gameObject, game.bonusButtonText);
		Under(game.commisionInfoObj, game.commisionValueText);
		// A slider's touch area covers its track and knob; the buy-in's track runs from left to
		// right, the bet's from bottom to top.
		Under(game.buyInScrollTouch.gameObject, game.buyInScrollObj.transform);
		Under(game.bettingScrollTouch.gameObject, game.bettingScrollObj.transform);
		game.dragLeft = -200;
		game.dragRight = 200;
		game.dragDown = -150;
		game.dragUp = 150;
		return root;
	}

	/// <summary>
	/// Seat 0 (the player) at the bottom, the others around the table; five cards side by side.
	/// </summary>
	static GamePlayer Seat(Transform parent, int index)
	{
		GameObject seat = EngineHost.CreateSceneObject("Player" + index, parent);
		seat.transform.localPosition = SeatPositions[index];
		GamePlayer player = seat.AddComponent<GamePlayer>();
		GameObject cards = EngineHost.CreateSceneObject("Cards", seat.transform);
		player.handCards = new PokerCard[CardCount];
		for (int i = 0; i < CardCount; i++)
		{
			GameObject card = EngineHost.CreateSceneObject("Card" + i, cards.transform);
			card.transform.localPosition = new Vector3(i * 40f, 0, 0);
			player.handCards[i] = card.AddComponent<PokerCard>();
		}
		// The first and last cards are the ones that can be tapped.
		Under(player.handCards[0].gameObject, player.firstCardTouch);
		Under(player.handCards[CardCount - 1].gameObject, player.lastCardTouch);
		Under(player.betDialogueObj, player.betActionTextZHTW, player.betActionTextENUS);
		Under(player.cardSetObj, player.cardSetTextZHTW, player.cardSetTextENUS);
		Under(player.extraBonusObj, player.extraBonusLVText, player.extraBonusPercentText);
		Under(player.selectHintObj, player.selectHintText);
		Under(player.waitingObj, player.waitingZHTWObj.transform, player.waitingENUSObj.transform);
		return player;
	}

	static void Under(GameObject parent, params Component[] parts)
	{
		foreach (Component part in parts)
		{
			part.transform.SetParent(parent.transform, false);
		}
	}

	static Sprite[] Sprites(string prefix, params string[] names)
	{
		Sprite[] sprites = new Sprite[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			sprites[i] = Resources.Load<Sprite>(prefix + names[i]);
		}
		return sprites;
	}
}

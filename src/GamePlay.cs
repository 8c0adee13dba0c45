/*
 * Runs one table of a five-card show-hand poker game in Unity. It owns the ShowHand Core, supplies
 * its rules and decks, makes the seat-0 player's decisions from button input, and turns each Core
 * event into UI animations. Control flows through the gameState integer: Update advances the Core
 * only in the update states, and each listener callback switches to an animating state and
 * schedules a CocosAction sequence whose last CCCallFunc restores an update state by method name.
 * A session runs fade-in, buy-in, a silent fast-forward of CPU-only play, seating at seat 0, then
 * per hand a chain of showdown, pot, knockout, scoring and popup callbacks before CPUs retire and
 * rejoin. When GameManager exists it supplies level, currency and CPU profiles and receives
 * progress reports; while settings are open, input pauses and state changes go to gameStateStamp.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using ShowHand;
using DecisionType = ShowHand.Player.DecisionType;
using Decision = ShowHand.Player.Decision;

/// <summary>
/// Core calls back into this component through the implemented interfaces: rule getters, table
/// events, deck creation, and the seat-0 player's MakeDecision and FlipCard. Throughout the code, a
/// Player whose behaviour is a GamePlayer is drawn by that GamePlayer, and any other Player is
/// mapped to gamePlayers[0].
/// </summary>
public class GamePlay : MonoBehaviour, ICoreRule, ICoreListener, Core.ICustomCards, ShowHand.Player.IBehaviour, GameManager.IGambleBehavior
{
	public DebugTestCheater testCheater;
	public Camera gameCamera;
	/// <summary>
	/// Start reads each level's table colour from column level-1, row 0 of these textures.
	/// </summary>
	public Texture2D tablePalette01, tablePalette02;
	public Image tableImage01, tableImage02;
	public Sprite[] cardFlowers;
	public Sprite[] redCardNumbers, blackCardNumbers;
	/// <summary>
	/// Seat views. Index 0 is the seat-0 player and indices 1 and up are CPU seats; getProfile
	/// passes each index to Core as the seat id.
	/// </summary>
	public GamePlayer[] gamePlayers;
	public Text anteText;
	public ChipAnimation potAnime;
	public GameObject commisionInfoObj;
	public Text commisionValueText;
	public GameObject btnAllObj;
	public Button btnBetRaise, btnCallCheck, btnFold, btnShowHand;
	public GameObject btnBetTextObj, btnRaiseTextObj, btnCallTextObj, btnCheckTextObj;
	public GameObject btnBetZHTWObj, btnBetENUSObj;
	public GameObject btnRaiseZHTWObj, btnRaiseENUSObj;
	public GameObject btnCallZHTWObj, btnCallENUSObj;
	public GameObject btnCheckZHTWObj, btnCheckENUSObj;
	public GameObject btnFoldZHTWObj, btnFoldENUSObj;
	public GameObject btnShowHandZHTWObj, btnShowHandENUSObj;
	public GameObject commisionZHTWObj, commisionENUSObj;
	public Image screenMaskImg;
	public Image uiMaskImg;
	public GTouch fullScreenTouch;
	public GameObject buyInWindowObj, btnBuyInTextZHTWObj, btnBuyInTextENUSObj;
	public Text buyInChipText;
	public GTouch buyInScrollTouch;
	public GameObject buyInScrollObj;
	/// <summary>
	/// Local x limits of the buy-in slider knob. Money maps linearly from the minimum at dragLeft
	/// to the maximum at dragRight.
	/// </summary>
	public float dragRight, dragLeft;
	public Button btnBuyIn;
	public GameObject bettingWindowObj;
	public GameObject bettingBetTextObj, bettingRaiseTextObj;
	public GameObject bettingBetZHTWObj, bettingBetENUSObj;
	public GameObject bettingRaiseZHTWObj, bettingRaiseENUSObj;
	public GameObject bettingShowHandZHTWObj, bettingShowHandENUSObj;
	public Text bettingChipText;
	public GTouch bettingScrollTouch;
	public GameObject bettingScrollObj;
	/// <summary>
	/// Local y limits of the betting slider knob, with the minimum at dragDown and the maximum at
	/// dragUp.
	/// </summary>
	public float dragUp, dragDown;
	public Button btnBettingBetRaise, btnBettingShowHand, btnBettingClose;
	/// <summary>
	/// Preset buttons that move the betting slider to 10, 30, 50, 70 or 100 percent of its range.
	/// </summary>
	public Button btnBetting10Per, btnBetting30Per, btnBetting50Per, btnBetting70Per, btnBetting100Per; 
	public Button btnSetting;
	public GameObject shareWindowObj;
	public GTouch shareWindowTouch;
	public Image shareWindowBgImg;
	public Text shareWindowMessageText;
	public Button btnShare01, btnShare02, btnShareCamera;
	public Text btnShare01Text, btnShare02Text;
	public CCTask showhandAnimeTask;
	public Image showhandHeadImage;
	public GameObject[] showhandAnimeZHTWObjs;
	public GameObject[] showhandAnimeENUSObjs;
	public GameObject bonusWindowObj;
	public Image bonusWindowImg;
	public GTouch bonusWindowTouch;
	public Button btnBonusAccept;
	public Text bonusMessageText, bonusButtonText;

	private static GamePlay _game;

	/// <summary>
	/// Values of gameState. Update calls gameCore.update only in STATE_UPDATE and
	/// STATE_UPDATE_PLAYER, and in STATE_FAST_FORWARD while its counter lasts. The animating states
	/// wait for a scheduled callback to move on, and the BET, BETTING, BUYIN and BUYINING states
	/// drive the two sliders.
	/// </summary>
	private const int STATE_UPDATE = 0;
	private const int STATE_UPDATE_PLAYER = 1;
	private const int STATE_ANIMATING = 2;
	private const int STATE_ANIMATING_PLAYER = 3;
	private const int STATE_BET = 4;
	private const int STATE_BETTING = 5;
	private const int STATE_BUYIN = 6;
	private const int STATE_BUYINING = 7;
	private const int STATE_SHARE = 8;
	private const int STATE_FAST_FORWARD = 9;
	private const int STATE_ANIMATING_FAST_FORWARD = 10;
	private const int STATE_EXTRA_BONUS = 11;

	/// <summary>
	/// Values of gameResult. After the end-of-hand popup, RESULT_WIN or RESULT_LOSE sends the
	/// player to the lobby, and RESULT_NORMAL continues at the table.
	/// </summary>
	private const int RESULT_NORMAL = 0;
	private const int RESULT_WIN = 1;
	private const int RESULT_LOSE = 2;

	private Core gameCore;
	/// <summary>
	/// gameStateStamp holds the state to return to while settings are open. setGameState writes
	/// there instead of gameState, so callbacks that finish during the menu do not resume play.
	/// </summary>
	private int gameState, gameStateStamp, gameResult;
	private bool menuSettingFlag;
	/// <summary>
	/// Set by OnPlayerDecisionStart so that the next MakeDecision call sets up the buttons once for
	/// this turn.
	/// </summary>
	private bool playerOprateStart;
	/// <summary>
	/// True while FlipCard's card picker is open. Update then skips updateLookCard so touches go to
	/// the picker.
	/// </summary>
	[HideInInspector] public bool playerFlipSelectFlag;
	/// <summary>
	/// -1 while no card is chosen. FlipCard stores 0 for the first card or 1 for the last once
	/// touched, then returns and clears the value on its next call.
	/// </summary>
	private int playerFlipSelectIndex;
	/// <summary>
	/// The player's choice for the current turn. DecisionType.None makes MakeDecision return null
	/// until a button sets a value.
	/// </summary>
	private DecisionType playerDecisionType;
	/// <summary>
	/// The decision each dual-purpose button stands for this turn, set in MakeDecision from the
	/// decisions Core allows.
	/// </summary>
	private DecisionType btnBetRaiseType, btnCallCheckType;
	/// <summary>
	/// Resting local position of the show-hand button; the button sits 100 units below this while
	/// hidden.
	/// </summary>
	private Vector3 showhandOrigin;
	/// <summary>
	/// CPU profiles fetched from GameManager, taken from the front by getProfile when CPUs join.
	/// </summary>
	private List<CPUProfile> profileList;
	private CPUProfile operatePlayerProfile;
	/// <summary>
	/// Number of Core updates still to run silently before the player is seated.
	/// </summary>
	private int fastForwardCount;
	private Player operatePlayer;
	private AudioListener audioListener;
	/// <summary>
	/// Fraction of the pot shown as commission, 0.05 by default. The label shows it as a truncated
	/// whole percent, so 0.05 displays as -5%.
	/// </summary>
	private float commision;
	/// <summary>
	/// Name of the method the popup's text buttons call, passed the button index 0 or 1.
	/// </summary>
	private string shareCallback;
	private System.Object shareParam;
	/// <summary>
	/// Set once a show-hand animation has played this round; OnRoundStart clears it.
	/// </summary>
	private bool showhandAnimeOnceFlag;
	/// <summary>
	/// Guards shakeScreen so a new shake cannot start until the running one calls
	/// setShakeFlag(false).
	/// </summary>
	private bool shakeFlag;
	/// <summary>
	/// isRequestingCPU blocks a new GetCPUInfo call until CPUInfo answers. requestCPUCount collects
	/// how many profiles are wanted in the meantime.
	/// </summary>
	private bool isRequestingCPU;
	private int requestCPUCount;
	/// <summary>
	/// Set by the bonus callback and read by delayCheckExtraBonus one second after the accept
	/// button. extraBonusCount sums the bonuses reported since the accept.
	/// </summary>
	private bool isGetExtraBonus;
	private int extraBonusCount;
	/// <summary>
	/// Text of the end-of-hand popup, kept so it can be shown again after the extra-bonus message.
	/// </summary>
	private string shareMessage;

	/// <summary>
	/// Money values kept as ObscuredDouble. playerStartMoney is the player's stack at the start of
	/// the current hand; it is reset after each hand is scored.
	/// </summary>
	private ObscuredDouble anteMoney, buyInMoney, playerStartMoney;
	/// <summary>
	/// selectMoney first holds the buy-in amount and later the extra chips of a chosen bet.
	/// currentBet is Core's current bet when the player's turn began.
	/// </summary>
	private ObscuredDouble selectMoney, currentBet;
	/// <summary>
	/// Bounds of the betting slider for this turn: from the ante plus Core's current bet up to
	/// Core's getMaxBetAble for the player.
	/// </summary>
	private ObscuredDouble selectableMinMoney, selectableMaxMoney;
	/// <summary>
	/// The player's gain on the last scored hand, negative for a loss. It picks the win or lose
	/// wording when sharing.
	/// </summary>
	private ObscuredDouble obtainMoneyStamp;
	private ObscuredFloat playerWinAddition;

	/// <summary>
	/// Returns the instance stored in Awake; the field is null until a GamePlay has woken.
	/// </summary>
	public static GamePlay Game()
	{
		return _game;
	}

	/// <summary>
	/// Stores the instance for the static Game accessor during Awake, ahead of the scene's Start
	/// calls.
	/// </summary>
	void Awake()
	{
		_game = this;
	}

	/// <summary>
	/// Core's seat count equals the number of seat views.
	/// </summary>
	public int GetPlayerMaxCount()
	{
		return gamePlayers.Length;
	}

	public double GetAnte()
	{
		return (double)anteMoney;
	}

	public double GetOneBetMax()
	{
		return 0;
	}

	/// <summary>
	/// The smallest allowed bet is the ante.
	/// </summary>
	public double GetOneBetMin()
	{
		return GetAnte();
	}

	public int GetOneRoundRaiseMax()
	{
		return -1;
	}

	public float GetCommision()
	{
		return commision;
	}
		
	/// <summary>
	/// Bounces the camera up and down for about 0.3 seconds. The moves sum to zero (12 - 24 + 12 +
	/// 6 - 12 + 6), and the final CCSetPosition snaps back to the starting position to absorb any
	/// drift. Calls made while a shake runs are ignored until setShakeFlag clears the guard.
	/// </summary>
	public void shakeScreen()
	{
		if (shakeFlag) return;

		shakeFlag = true;

		Vector3 toPos = gameCamera.transform.localPosition;
		CocosAction.RunAction(gameCamera.gameObject,
			CCSequence.Create(
				CCMoveBy.Create(0.05f, new Vector3(0, 12, 0), CCCoordinate.Local),
				CCMoveBy.Create(0.1f, new Vector3(0, -24, 0), CCCoordinate.Local),
				CCMoveBy.Create(0.05f, new Vector3(0, 12, 0), CCCoordinate.Local),
				CCMoveBy.Create(0.025f, new Vector3(0, 6, 0), CCCoordinate.Local),
				CCMoveBy.Create(0.05f, new Vector3(0, -12, 0), CCCoordinate.Local),
				CCMoveBy.Create(0.025f, new Vector3(0, 6, 0), CCCoordinate.Local),
				CCSetPosition.Create(gameCamera.gameObject, toPos, CCCoordinate.Local),
				CCCallFunc.Create(gameObject, "setShakeFlag", false)
			)
		);
	}

	/// <summary>
	/// Target of the CCCallFunc that ends shakeScreen's sequence. It is called by its string name,
	/// so renaming it would leave the shake guard set.
	/// </summary>
	private void setShakeFlag(bool value)
	{
		shakeFlag = value;
	}

	/// <summary>
	/// Deck source for Core. When seat 0 is empty, as during the fast-forward before the player is
	/// seated, a plain shuffle is used; otherwise CreateCoordinateCards may stack the deck.
	/// setCount is not read.
	/// </summary>
	public Card[] CreateCustomCards(ShowHand.Core core, int setCount)
	{
		if (core.getPlayerInPlay(0) == null)
		{
			return ShowHand.Core.CreateStandardCards(3);
		}

		return CreateCoordinateCards(core);
	}

	/// <summary>
	/// Steers the deal from the player's recorded win rate when GameManager exists. smallWinRate
	/// falls with level: level 1 gives 1.0, level 3 gives 0.9, level 6 gives 1 - 0.25 + 0.25 - 0.1
	/// = 0.9, and level 11 gives 0.8; smallLoseRate is 0.3 lower. A rate at or below smallLoseRate
	/// gives seat 0 a made hand. A rate at or above smallWinRate gives a made hand to a random
	/// funded opponent. Anything between uses a plain shuffle.
	/// </summary>
	public static Card[] CreateCoordinateCards(ShowHand.Core core)
	{
		if (HasGameManager())
		{
			int level = GameManager.GetCurrentLevel();
			// (level-1)/5 is integer division, so both Floor terms step once every five levels.
			float smallWinRate = 1f - 0.05f * (level-1) + 0.25f*Mathf.Floor((level-1)/5) - Mathf.Min(0.5f,0.1f*Mathf.Floor((level-1)/5));
			float smallLoseRate = smallWinRate - 0.3f;
			// GetWinRate is divided by 100 and compared as a fraction. For example, 65 becomes
			// 0.65, which is below level 1's bound of 0.7, so seat 0 gets the made hand.
			float maxRate = GameManager.GetWinRate() / 100f;

			if (maxRate <= smallLoseRate)
			{
				return createWithCardSets(core, true);
			}
			else if (maxRate >= smallWinRate)
			{
				return createWithCardSets(core, false);
			}
		}

		return ShowHand.Core.CreateStandardCards(3);
	}

	/// <summary>
	/// Forwards to createWithCardSets unchanged.
	/// </summary>
	private static Card[] createWithLuckystar(ShowHand.Core core, bool toFirstPlayer)
	{
		return createWithCardSets(core, toFirstPlayer);
	}

	/// <summary>
	/// Builds a deck where one seat's five cards are drawn by weight from all 52 cards, and the
	/// rest is shuffled around them. Here card i is suit i/13 and number i%13. In every suit, the
	/// weight row gives numbers 0-2 a weight of 1, numbers 3-6 a weight of 2 and numbers 7-12 a
	/// weight of 5.
	/// </summary>
	private static Card[] createWithBigCards(ShowHand.Core core, bool toFirstPlayer)
	{
		float[] weights = new float[]{
			1, 1, 1, 2, 2, 2, 2, 5, 5, 5, 5, 5, 5,
			1, 1, 1, 2, 2, 2, 2, 5, 5, 5, 5, 5, 5,
			1, 1, 1, 2, 2, 2, 2, 5, 5, 5, 5, 5, 5,
			1, 1, 1, 2, 2, 2, 2, 5, 5, 5, 5, 5, 5,
		};
		// GUtil.DiceWeight picks card indices from the weights. Each index matched in the loop
		// below moves that card into the chosen seat's block.
		int[] diceStarts = GUtil.DiceWeight(5, weights);
		int playerIndex;
		if (toFirstPlayer)
		{
			playerIndex = 0;
		}
		else
		{
			List<int> playerIndexs = new List<int>();
			// Candidate seats are 1 and up with a player who still holds money; seat 0 is
			// excluded.
			for (int i=1; i<core.getPlayerMaxCount(); i++)
			{
				Player player = core.getPlayerInPlay(i);
				if (player != null && player.gameMoney>0)
				{
					playerIndexs.Add(i);
				}
			}
			// A random opponent that still holds money.
			playerIndex = playerIndexs[UnityEngine.Random.Range(0, playerIndexs.Count)];
		}

		List<Card> restCards = new List<Card>();
		List<Card> diceCards = new List<Card>();
		// Splits the 52 cards into the picked ones and the rest, then shuffles both lists with
		// Core.ShuffleCards.
		for (int i=0; i<52; i++)
		{
			bool isStart = false;
			for (int j=0; j<diceStarts.Length; j++)
			{
				if (i == diceStarts[j])
				{
					isStart = true;
					break;
				}
			}

			Card card = Card.Create(i/13, i%13);
			if (isStart)
			{
				diceCards.Add(card);
			}
			else
			{
				restCards.Add(card);
			}
		}
		Core.ShuffleCards(3, restCards);
		Core.ShuffleCards(3, diceCards);

		// Seat s takes deck positions s*5 to s*5+4, so seat 2 receives positions 10-14. Every
		// other position is filled in order from the shuffled rest.
		Card[] cards = new Card[52];
		for (int i=0; i<diceCards.Count; i++)
		{
			cards[playerIndex*5+i] = diceCards[i];
		}
		for (int i=0; i<cards.Length; i++)
		{
			if (cards[i] == null)
			{
				cards[i] = restCards[0];
				restCards.RemoveAt(0);
			}
		}
		return cards;
	}

	/// <summary>
	/// Builds a deck that hands one seat a ready-made poker hand. A weighted wheel picks the hand
	/// type and the hand's cards are created. Any gap up to five cards is filled from the shuffled
	/// rest, and the five cards are shuffled into the target seat's block at seat*5. The other 47
	/// positions take the remaining cards in order.
	/// </summary>
	private static Card[] createWithCardSets(Core core, bool toFirstPlayer)
	{
		// Weights for hand types 1 to 9, from pair up to royal straight flush. They sum to 101, so
		// a pair comes up 22 times in 101 and a royal straight flush once.
		int[] wheel = new int[]{22,20,18,16,11,7,4,2,1};
		int length = 0;
		for (int i=0; i<wheel.Length; i++)
		{
			length += wheel[i];
		}

		// Walks the running total to turn the roll into a type. A roll of 45 passes 22 and 42 and
		// falls under 60, giving i = 2 and type 3, three of a kind.
		int roll = UnityEngine.Random.Range(0, length);
		length = 0;
		for (int i=0; i<wheel.Length; i++)
		{
			length += wheel[i];
			if (roll < length)
			{
				roll = i + 1;
				break;
			}
		}

		Card[] cards = null;
		switch (roll)
		{
		// Two distinct suits give two cards of one number; three filler cards are added later.
		case 1: // 一對
			int[] pairNum1 = randomNumbers(1);
			int[] pairFlowers1 = randomFlowers(2);
			cards = new Card[]{
				Card.Create(pairFlowers1[0], pairNum1[0]),
				Card.Create(pairFlowers1[1], pairNum1[0])
			};
			break;
		// Two distinct numbers, each with its own pair of distinct suits; one filler card is added
		// later.
		case 2: // 兩對
			int[] pairNums2 = randomNumbers(2);
			int[] pairFlowers21 = randomFlowers(2);
			int[] pairFlowers22 = randomFlowers(2);
			cards = new Card[]{
				Card.Create(pairFlowers21[0], pairNums2[0]),
				Card.Create(pairFlowers21[1], pairNums2[0]),
				Card.Create(pairFlowers22[0], pairNums2[1]),
				Card.Create(pairFlowers22[1], pairNums2[1])
			};
			break;
		// One number in three distinct suits; two filler cards are added later.
		case 3: // 三條
			int[] threeNum1 = randomNumbers(1);
			int[] threeFlowers1 = randomFlowers(3);
			cards = new Card[]{
				Card.Create(threeFlowers1[0], threeNum1[0]),
				Card.Create(threeFlowers1[1], threeNum1[0]),
				Card.Create(threeFlowers1[2], threeNum1[0])
			};
			break;
		// sn4 is the top number of the run, from 3 to 12, and each of the five cards gets an
		// independently drawn suit.
		case 4: // 順子
			int sn4 = UnityEngine.Random.Range(3, 13);
			int[] sf4 = new int[5];
			for (int i=0; i<sf4.Length; i++)
			{
				sf4[i] = UnityEngine.Random.Range(0, 4);
			}
			// With sn4 = 3 the run would start at index -1, so that case is spelled out as ace
			// through five using the named constants. Otherwise the run covers sn4-4 to sn4; for
			// example, sn4 = 12 gives 8, 9, 10, 11, 12.
			if (sn4 == 3)
			{
				cards = new Card[]{
					Card.Create(sf4[0], Card.NUM_A),
					Card.Create(sf4[1], Card.NUM_2),
					Card.Create(sf4[2], Card.NUM_3),
					Card.Create(sf4[3], Card.NUM_4),
					Card.Create(sf4[4], Card.NUM_5)
				};	
			}
			else
			{
				cards = new Card[5];
				for (int i=0; i<cards.Length; i++)
				{
					cards[i] = Card.Create(sf4[i], sn4-4+i);
				}
			}
			break;
		// Five distinct numbers, all in one random suit.
		case 5: // 同花
			int[] numbers5 = randomNumbers(5);
			int flower5 = UnityEngine.Random.Range(0, 4);
			cards = new Card[]{
				Card.Create(flower5, numbers5[0]),
				Card.Create(flower5, numbers5[1]),
				Card.Create(flower5, numbers5[2]),
				Card.Create(flower5, numbers5[3]),
				Card.Create(flower5, numbers5[4])
			};
			break;
		// Two distinct numbers: three suits for the first and two for the second.
		case 6: // 葫蘆
			int[] numbers61 = randomNumbers(2);
			int[] flowers61 = randomFlowers(3);
			int[] flowers62 = randomFlowers(2);
			cards = new Card[]{
				Card.Create(flowers61[0], numbers61[0]),
				Card.Create(flowers61[1], numbers61[0]),
				Card.Create(flowers61[2], numbers61[0]),
				Card.Create(flowers62[0], numbers61[1]),
				Card.Create(flowers62[1], numbers61[1])
			};
			break;
		// One number in all four suits; one filler card is added later.
		case 7: // 金剛
			int[] numbers71 = randomNumbers(1);
			int[] flowers71 = randomFlowers(4);
			cards = new Card[]{
				Card.Create(flowers71[0], numbers71[0]),
				Card.Create(flowers71[1], numbers71[0]),
				Card.Create(flowers71[2], numbers71[0]),
				Card.Create(flowers71[3], numbers71[0])
			};
			break;
		// Uses the same top-number rule as the straight in case 4, but every card shares one suit.
		case 8: // 同花順
			int scn8 = UnityEngine.Random.Range(3, 13);
			int scf8 = UnityEngine.Random.Range(0, 4);
			if (scn8 == 3)
			{
				cards = new Card[]{
					Card.Create(scf8, Card.NUM_A),
					Card.Create(scf8, Card.NUM_2),
					Card.Create(scf8, Card.NUM_3),
					Card.Create(scf8, Card.NUM_4),
					Card.Create(scf8, Card.NUM_5)
				};	
			}
			else
			{
				cards = new Card[5];
				for (int i=0; i<cards.Length; i++)
				{
					cards[i] = Card.Create(scf8, scn8-4+i);
				}
			}
			break;
		// The fixed ten-through-ace run in one random suit.
		case 9: // 皇家同花順
			int f9 = UnityEngine.Random.Range(0, 4);
			cards = new Card[]{
				Card.Create(f9, Card.NUM_10),
				Card.Create(f9, Card.NUM_J),
				Card.Create(f9, Card.NUM_Q),
				Card.Create(f9, Card.NUM_K),
				Card.Create(f9, Card.NUM_A)
			};	
			break;
		}

		// Rebuilds the rest of the deck with card i as suit i%4 and number i/4, skipping any card
		// already in the hand. A full five-card hand leaves 47 cards and a pair leaves 50.
		List<Card> extraCards = new List<Card>(cards);
		List<Card> restCards = new List<Card>();
		for (int i=0; i<52; i++)
		{
			int fi = i % 4;
			int ni = i / 4;
			bool isExtra = false;
			for (int j=0; j<extraCards.Count; j++)
			{
				if (fi == extraCards[j].flower && ni == extraCards[j].number)
				{
					isExtra = true;
					break;
				}
			}
			if (!isExtra)
			{
				restCards.Add(Card.Create(fi, ni));
			}
		}

		Core.ShuffleCards(3, restCards);
		cards = new Card[52];
		// Funded opponent seats, 1 and up, read only when the hand goes to an opponent.
		List<int> playerIndexs = new List<int>();
		for (int i=1; i<core.getPlayerMaxCount(); i++)
		{
			Player player = core.getPlayerInPlay(i);
			if (player != null && player.gameMoney>0)
			{
				playerIndexs.Add(i);
			}
		}
		// The seat that gets the five-card block: the player, or a random opponent that still
		// holds money.
		int playerIndex = toFirstPlayer ? 0 : playerIndexs[UnityEngine.Random.Range(0, playerIndexs.Count)];
		// Tops the hand up to five cards from the shuffled rest; a pair, for example, takes three
		// fillers. Shuffling the five then mixes the hand cards with the fillers inside the seat's
		// block.
		for (int i=extraCards.Count; i<5; i++)
		{
			extraCards.Add(restCards[0]);
			restCards.RemoveAt(0);
		}
		Core.ShuffleCards(3, extraCards);
		for (int i=0; i<extraCards.Count; i++)
		{
			// The five cards land at positions playerIndex*5 to playerIndex*5+4. Every other
			// position takes restCards from the front, in order.
			cards[playerIndex*5+i] = extraCards[i];
		}
		for (int i=0; i<cards.Length; i++)
		{
			if (cards[i] == null)
			{
				cards[i] = restCards[0];
				restCards.RemoveAt(0);
			}
		}
		return cards;
	}

	/// <summary>
	/// Draws count distinct suits from 0-3 without replacement, so count can be at most 4.
	/// </summary>
	private static int[] randomFlowers(int count)
	{
		List<int> restFlowers = new List<int>();
		for (int i=0; i<=3; i++)
		{
			restFlowers.Add(i);
		}
		int[] values = new int[count];
		for (int i=0; i<values.Length; i++)
		{
			int rollIndex = UnityEngine.Random.Range(0, restFlowers.Count);
			values[i] = restFlowers[rollIndex];
			restFlowers.RemoveAt(rollIndex);
		}
		return values;
	}

	/// <summary>
	/// Draws count distinct numbers from 0-12 without replacement; callers here ask for at most
	/// five.
	/// </summary>
	private static int[] randomNumbers(int count)
	{
		List<int> restNumbers = new List<int>();
		for (int i=0; i<=12; i++)
		{
			restNumbers.Add(i);
		}
		int[] values = new int[count];
		for (int i=0; i<values.Length; i++)
		{
			int rollIndex = UnityEngine.Random.Range(0, restNumbers.Count);
			values[i] = restNumbers[rollIndex];
			restNumbers.RemoveAt(rollIndex);
		}
		return values;
	}

	private void playSFX(string key)
	{
		GAudio.playSFX(key);
	}

	/// <summary>
	/// Per-step callback for the buy-in CCActionTween. It plays a short, quiet chip sound and
	/// ignores value.
	/// </summary>
	private void playChipNumberSFX(double value)
	{
		GAudio.playSFX("ShowhandSounds/chip2", 0.08f);
	}

	/// <summary>
	/// Rewrites the ante label and shows either the ZH_TW or the EN_US variant of each localized
	/// object; any other language code hides both variants. Each GamePlayer also relocalizes
	/// itself.
	/// </summary>
	private void resetLanguage()
	{
		anteText.text = GameSystem.GetText("TEXT_TERM_ANTE") + ":" + GameSystem.GetMoneyTextFormat(GetAnte());
		string language = GameSystem.Sys().language;

		btnBetZHTWObj.SetActive(language == "ZH_TW");
		btnRaiseZHTWObj.SetActive(language == "ZH_TW");
		btnCallZHTWObj.SetActive(language == "ZH_TW");
		btnCheckZHTWObj.SetActive(language == "ZH_TW");
		btnFoldZHTWObj.SetActive(language == "ZH_TW");
		btnShowHandZHTWObj.SetActive(language == "ZH_TW");
		btnBuyInTextZHTWObj.SetActive(language == "ZH_TW");
		bettingBetZHTWObj.SetActive(language == "ZH_TW");
		bettingRaiseZHTWObj.SetActive(language == "ZH_TW");
		bettingShowHandZHTWObj.SetActive(language == "ZH_TW");
		commisionZHTWObj.SetActive(language == "ZH_TW");

		btnBetENUSObj.SetActive(language == "EN_US");
		btnRaiseENUSObj.SetActive(language == "EN_US");
		btnCallENUSObj.SetActive(language == "EN_US");
		btnCheckENUSObj.SetActive(language == "EN_US");
		btnFoldENUSObj.SetActive(language == "EN_US");
		btnShowHandENUSObj.SetActive(language == "EN_US");
		btnBuyInTextENUSObj.SetActive(language == "EN_US");
		bettingBetENUSObj.SetActive(language == "EN_US");
		bettingRaiseENUSObj.SetActive(language == "EN_US");
		bettingShowHandENUSObj.SetActive(language == "EN_US");
		commisionENUSObj.SetActive(language == "EN_US");

		for (int i=0; i<gamePlayers.Length; i++)
		{
			gamePlayers[i].resetLanguage();
		}

		for (int i=0; i<showhandAnimeZHTWObjs.Length; i++)
		{
			showhandAnimeZHTWObjs[i].SetActive(language == "ZH_TW");
		}

		for (int i=0; i<showhandAnimeENUSObjs.Length; i++)
		{
			showhandAnimeENUSObjs[i].SetActive(language == "EN_US");
		}
	}

	/// <summary>
	/// The presence of GameManager's object decides whether level, currency and progress calls are
	/// made. Without it, the defaults set in Start apply.
	/// </summary>
	public static bool HasGameManager()
	{
		return GameManager.gameManager_Obj != null;
	}

	public void SetMusicVolume(float volume)
	{
		GAudio.setBGMVolume(volume);
	}

	public void SetSFXVolume(float volume)
	{
		GAudio.setSFXVolume(volume);
	}

	/// <summary>
	/// gameSpeed scales every animeTime below. Speed 0 gives 1.5, so animations last 50% longer; 1
	/// gives normal timing; 2 halves them. Any other value keeps the current speed.
	/// </summary>
	public void SetSpeed(int speed)
	{
		if (speed == 0)
		{
			GameSystem.Sys().gameSpeed = 1.5f;
		}
		else if (speed == 1)
		{
			GameSystem.Sys().gameSpeed = 1f;
		}
		else if (speed == 2)
		{
			GameSystem.Sys().gameSpeed = 0.5f;
		}
	}

	/// <summary>
	/// Stores the language code and re-applies the localized objects immediately.
	/// </summary>
	public void SetLanguage(string language)
	{
		GameSystem.Sys().language = language;
		resetLanguage();
	}

	/// <summary>
	/// Re-enables the audio listener that was disabled when settings opened, fades out the music,
	/// and fades a black mask in over 0.5 seconds. Only then does it ask GameManager to return to
	/// the lobby.
	/// </summary>
	public void RequestReturnToLobby()
	{
		audioListener.enabled = true;
		GAudio.stopBGM(0.5f);
		screenMaskImg.gameObject.SetActive(true);
		screenMaskImg.color = new Color(0, 0, 0, 0);
		CocosAction.RunAction(screenMaskImg.gameObject,
			CCSequence.Create(
				CCuGUIAlphaTo.Create(0.5f, screenMaskImg, 1, true),
				CCCallFunc.Create(gameObject, "onBackToLobby")
			)
		);
	}

	private void onBackToLobby()
	{
		GameManager.ReturnToLobby();
	}

	/// <summary>
	/// Closing settings: the dim mask fades out over 0.4 seconds, then forceResetGameState restores
	/// the stamped state and clears menuSettingFlag. Until that happens, Update and clicks stay
	/// blocked.
	/// </summary>
	public void RequestReturnToGameplay()
	{
		audioListener.enabled = true;
		CocosAction.RunAction(screenMaskImg.gameObject, 
			CCSequence.Create(
				CCuGUIAlphaTo.Create(0.4f, screenMaskImg, 0f, true),
				CCSetActive.Create(screenMaskImg.gameObject, false),
				CCCallFunc.Create(gameObject, "forceResetGameState")
			)
		);
	}

	public void PopUpButtonPressed(int index)
	{

	}

	/// <summary>
	/// Answer to GameManager.GetCPUInfo. It appends the profiles for getProfile and clears
	/// isRequestingCPU so Update may send the next pending request.
	/// </summary>
	public void CPUInfo(CPUProfile[] cpuInfo)
	{
		profileList.AddRange(cpuInfo);
		isRequestingCPU = false;
	}

	/// <summary>
	/// Only queues the count. Update sends it when no request is outstanding, so several calls
	/// merge into one request.
	/// </summary>
	private void requestCPUInfo(int count)
	{
		requestCPUCount += count;
	}

	/// <summary>
	/// Sets up the UI, table defaults and settings, then fades in from black and starts the buy-in
	/// flow.
	/// </summary>
	void Start()
	{
		audioListener = gameObject.AddComponent<AudioListener>();
		// The action buttons start rotated away and the show-hand button starts 100 units down.
		// MakeDecision swings them into view for each of the player's turns.
		btnAllObj.transform.localEulerAngles = new Vector3(0, 0, 180);
		showhandOrigin = btnShowHand.transform.localPosition;
		btnShowHand.transform.localPosition = showhandOrigin + new Vector3(0, -100, 0);
		testCheater.gameObject.SetActive(false);
		buyInWindowObj.SetActive(false);
		bettingWindowObj.SetActive(false);
		uiMaskImg.gameObject.SetActive(false);
		shareWindowObj.SetActive(false);
		bonusWindowObj.SetActive(false);
		commisionInfoObj.SetActive(false);
		// Every button funnels into onButtonClicked, which filters by gameState.
		btnBetRaise.onClick.AddListener(() =>
		{
			onButtonClicked(btnBetRaise);
		});
		btnCallCheck.onClick.AddListener(() =>
		{
			onButtonClicked(btnCallCheck);
		});
		btnFold.onClick.AddListener(() =>
		{
			onButtonClicked(btnFold);
		});
		btnShowHand.onClick.AddListener(() =>
		{
			onButtonClicked(btnShowHand);
		});
		btnBuyIn.onClick.AddListener(() =>
		{
			onButtonClicked(btnBuyIn);
		});
		btnBettingBetRaise.onClick.AddListener(() =>
		{
			onButtonClicked(btnBettingBetRaise);
		});
		btnBettingShowHand.onClick.AddListener(() =>
		{
			onButtonClicked(btnBettingShowHand);
		});
		btnBettingClose.onClick.AddListener(() =>
		{
			onButtonClicked(btnBettingClose);
		});
		btnBetting10Per.onClick.AddListener(() =>
		{
			onButtonClicked(btnBetting10Per);
		});
		btnBetting30Per.onClick.AddListener(() =>
		{
			onButtonClicked(btnBetting30Per);
		});
		btnBetting50Per.onClick.AddListener(() =>
		{
			onButtonClicked(btnBetting50Per);
		});
		btnBetting70Per.onClick.AddListener(() =>
		{
			onButtonClicked(btnBetting70Per);
		});
		btnBetting100Per.onClick.AddListener(() =>
		{
			onButtonClicked(btnBetting100Per);
		});
		btnSetting.onClick.AddListener(() =>
		{
			onButtonClicked(btnSetting);
		});
		btnShare01.onClick.AddListener(() =>
		{
			onButtonClicked(btnShare01);
		});
		btnShare02.onClick.AddListener(() =>
		{
			onButtonClicked(btnShare02);
		});
		btnShareCamera.onClick.AddListener(() =>
		{
			onButtonClicked(btnShareCamera);
		});
		btnBonusAccept.onClick.AddListener(() =>
		{
			onButtonClicked(btnBonusAccept);
		});

		// Defaults are a 5,000,000 buy-in, a 10,000 ante and 5% commission; the matching level
		// entry from GameManager replaces them.
		buyInMoney = 5000 * 1000;
		anteMoney = 10 * 1000;
		commision = 0.05f;
		playerWinAddition = 0;
		int testDiamondRecord = 1;

		GameSystem.Sys().language = "ZH_TW";
		profileList = new List<CPUProfile>();
		if (HasGameManager())
		{
			SetMusicVolume(GameManager.GetMusicVolume());
			SetSFXVolume(GameManager.GetSFXVolume());
			SetSpeed(GameManager.GetGameSpeed());
			SetLanguage(GameManager.GetLanguage());
			LevelInfo[] infos = GameManager.GetLevelInfo();
			for (int i=0; i<infos.Length; i++)
			{
				if (GameManager.GetCurrentLevel() == (int)infos[i].levelID)
				{
					buyInMoney = infos[i].condition;
					anteMoney = infos[i].price;
					commision = GameManager.GetCommission();
					break;
				}
			}
			// Table colours come from column level-1 of the palettes, so level 1 reads x = 0.
			tableImage01.color = tablePalette01.GetPixel(GameManager.GetCurrentLevel()-1, 0);
			tableImage02.color = tablePalette02.GetPixel(GameManager.GetCurrentLevel()-1, 0);
			// Queues six CPU profiles ahead of the first join.
			requestCPUInfo(6);
		}
		// Shows the rate as a truncated whole percent: 0.05 gives -5%, and 0.075 would give -7%.
		commisionValueText.text = "-" + (int)(commision*100) + "%";

		menuSettingFlag = false;
		resetLanguage();
		for (int i=0; i<gamePlayers.Length; i++)
		{
			gamePlayers[i].gameObject.SetActive(false);
			gamePlayers[i].resetPlayer(0, true);
		}

		if (HasGameManager())
		{
			operatePlayerProfile = GameManager.GetPlayerProfile();
			gamePlayers[0].setProfile(operatePlayerProfile, true);
		}

		gamePlayers[0].extraBonusLVText.text = testDiamondRecord.ToString();
		float diamondWinAddition = (float)playerWinAddition * 100;
		gamePlayers[0].extraBonusPercentText.text = ((int)diamondWinAddition).ToString();
		// No card has been chosen for FlipCard yet.
		playerFlipSelectIndex = -1;
		potAnime.potMoney = 0;
		
		showhandAnimeTask.gameObject.SetActive(false);

		GAudio.playBGM("ShowhandSounds/showhand_gameplay");
		// STATE_ANIMATING keeps Update from calling gameCore.update during the fade; Core is only
		// created later, in onBuyInSelected.
		gameState = STATE_ANIMATING;
		screenMaskImg.gameObject.SetActive(true);
		screenMaskImg.color = Color.black;
		CocosAction.RunAction(screenMaskImg.gameObject,
			CCSequence.Create(
				CCuGUIAlphaTo.Create(0.5f, screenMaskImg, 0f, true),
				CCSetActive.Create(screenMaskImg.gameObject, false),
				CCCallFunc.Create(gameObject, "onBuyInProcess")
			)
		);
	}

	/// <summary>
	/// Offers a buy-in between buyInMoney*BUY_IN_MIN and buyInMoney*BUY_IN_MAX, each capped at the
	/// player's currency. If capping leaves no range, the window is skipped and that amount is
	/// bought in directly. For example, currency below the minimum makes both bounds equal to the
	/// currency.
	/// </summary>
	private void onBuyInProcess()
	{
		double minMoney = buyInMoney * CONST.BUY_IN_MIN;
		if (HasGameManager())
		{
			minMoney = minMoney <= GameManager.GetCurrency() ? minMoney : GameManager.GetCurrency();
		}
		double maxMoney = buyInMoney * CONST.BUY_IN_MAX;
		if (HasGameManager())
		{
			maxMoney = maxMoney <= GameManager.GetCurrency() ? maxMoney : GameManager.GetCurrency();
		}
		if (maxMoney > minMoney)
		{
			// The knob starts at the minimum. The window scales in, and only after that does
			// STATE_BUYIN enable the slider and the button.
			setBetBarWithMoney(STATE_BUYIN, minMoney, minMoney, maxMoney);
			buyInWindowObj.SetActive(true);
			buyInWindowObj.transform.localScale = Vector3.zero;
			uiMaskImg.gameObject.SetActive(true);
			uiMaskImg.color = new Color(0, 0, 0, 0);
			CocosAction.RunAction(buyInWindowObj,
				CCSequence.Create(
					CCSpawn.Create(
						CCEaseBackOut.Create(CCScaleTo.Create(buyInWindowObj, 0.4f, Vector3.one)),
						CCuGUIAlphaTo.Create(0.4f, uiMaskImg, 0.5f, true)
					),
					CCCallFunc.Create(gameObject, "setGameState", STATE_BUYIN)
				)
			);
		}
		else
		{
			selectMoney = minMoney;
			onBuyInSelected();
		}
	}

	/// <summary>
	/// Creates Core with this object as rule set, listener and deck source, then animates the
	/// player's stack to the chosen amount before moving on. The amount stays in selectMoney until
	/// onFastForwardEnd gives it to the player.
	/// </summary>
	private void onBuyInSelected()
	{
		gameCore = Core.CreateCustomize(this, this, this, new ObscuredData());
		gameCore.debug = false;
		float animeTime = 1 * GameSystem.Sys().gameSpeed;
		gamePlayers[0].moneyAnimation(animeTime, selectMoney, 0, false);
		CocosAction.RunAction(gameObject, 
			CCSequence.Create(
				CCActionTween.Create(animeTime, playChipNumberSFX, 0, 1),
				CCCallFunc.Create(gameObject, "onBuyInEnd")
			)
		);
	}

	private void onBuyInEnd()
	{
		// Seats CPUs without animation, then invokes onFastForward 0.6 seconds later.
		playerRetireAndJoin("onFastForward", false);
	}

	/// <summary>
	/// Runs 10 to 29 Core updates, one per frame, with only CPUs seated, so play is already under
	/// way when the player arrives. The listener callbacks return early while in this state.
	/// </summary>
	private void onFastForward()
	{
		fastForwardCount = UnityEngine.Random.Range(10, 30);
		gameState = STATE_FAST_FORWARD;
	}

	/// <summary>
	/// Ends the fast-forward. It fades in the seated CPUs and the current pot, then creates the
	/// seat-0 Player with this object as behaviour, shown half transparent with the waiting marker.
	/// The state has no Core update branch for 0.4 seconds, after which restartUpdateState resumes
	/// play.
	/// </summary>
	private void onFastForwardEnd()
	{
		// 電腦加入
		for (int i=1; i<gamePlayers.Length; i++)
		{
			if (gamePlayers[i].isJoinGame)
			{
				gamePlayers[i].gameObject.SetActive(true);
				gamePlayers[i].updatePlayer(gameCore);
				gamePlayers[i].fadeIn(0.4f);
			}
		}

		// 底池
		potAnime.animePotChip(0, gameCore.getTotalPot(), new Vector3[]{Vector3.zero});
		potAnime.setChipsAlpha(0);
		potAnime.fadeChipsAlpha(0.4f, 1);

		// 玩家加入
		operatePlayer = Player.Create(this, null);
		// The bought-in amount becomes the stack and also the baseline for scoring the first hand.
		operatePlayer.gameMoney = selectMoney;
		operatePlayer.setWinAddition(playerWinAddition);
		playerStartMoney = selectMoney;
		gameCore.addPlayer(operatePlayer, 0);
		gamePlayers[0].dataPlayer = operatePlayer;
		gamePlayers[0].gameObject.SetActive(true);
		gamePlayers[0].waitingObj.SetActive(true);
		CCuGUI.SetAlpha(gamePlayers[0].gameObject, 0, true);
		CocosAction.RunAction(gameObject,
			CCSpawn.Create(
				CCuGUIAlphaTo.Create(0.4f, gamePlayers[0].gameObject, 0.5f, true),	
				CCuGUIAlphaTo.Create(0.4f, gamePlayers[0].waitingObj, 1f, true)
			)
		);
		gameState = STATE_ANIMATING_FAST_FORWARD;
		Invoke("restartUpdateState", 0.4f);
	}

	private void setBetBarWithMoney(int state, double money)
	{
		setBetBarWithMoney(state, money, selectableMinMoney, selectableMaxMoney);
	}

	/// <summary>
	/// Places a slider knob for a money amount by linear interpolation: rate = (money - min) / (max
	/// - min). With min 100,000, max 500,000 and money 200,000, rate is 0.25, so the buy-in knob
	/// sits a quarter of the way from dragLeft to dragRight. The betting knob moves on y between
	/// dragDown and dragUp. The label shows the money itself.
	/// </summary>
	private void setBetBarWithMoney(int state, double money, double minMoney, double maxMoney)
	{
		GameSystem.SetMoneyText(state == STATE_BUYIN ? buyInChipText : bettingChipText, money, false);
		float rate = (float)((money - minMoney) / (maxMoney - minMoney));
		if (state == STATE_BUYIN)
		{
			buyInScrollObj.transform.localPosition = new Vector3(
				dragLeft + (dragRight - dragLeft) * rate,
				buyInScrollObj.transform.localPosition.y,
				buyInScrollObj.transform.localPosition.z);
		}
		else
		{
			bettingScrollObj.transform.localPosition = new Vector3(
				bettingScrollObj.transform.localPosition.x,
				dragDown + (dragUp - dragDown) * rate,
				bettingScrollObj.transform.localPosition.z);
		}
	}

	private void setBetBarWithPos(int state, float value)
	{
		setBetBarWithPos(state, value, selectableMinMoney, selectableMaxMoney);
	}

	/// <summary>
	/// Inverse of setBetBarWithMoney. A knob coordinate gives rate, and money = rate * (max - min)
	/// + min is written to the label, which the click handlers later read back as the chosen
	/// amount.
	/// </summary>
	private void setBetBarWithPos(int state, float value, double minMoney, double maxMoney)
	{
		double rate;
		if (state == STATE_BUYIN)
		{
			rate = (value - dragLeft) / (dragRight-dragLeft);
		}
		else
		{
			rate = (value - dragDown) / (dragUp-dragDown);
		}
		double money = rate * (maxMoney - minMoney) + minMoney;
		GameSystem.SetMoneyText(state == STATE_BUYIN ? buyInChipText : bettingChipText, money, false);
	}

	private void playerRetireAndJoin(string next)
	{
		playerRetireAndJoin(next, true);
	}

	private void playerRetireAndJoin(string next, bool withAnime)
	{
		playerRetireAndJoin(next, withAnime, null);
	}

	/// <summary>
	/// On each call, every CPU seat counts down playCountExit, floored at 0. A seat retires if it
	/// is listed in forceRetires, or with a 10% chance once its count reaches 0. Retired players
	/// leave Core at once. Joining follows, delayed 0.55 seconds when retire animations play. A
	/// join count of -1 asks for a random count, and next names the method to invoke afterwards.
	/// </summary>
	private void playerRetireAndJoin(string next, bool withAnime, List<GamePlayer> forceRetires)
	{
		List<GamePlayer> retires = new List<GamePlayer>();
		for (int i = 1; i < gamePlayers.Length; i++)
		{
			gamePlayers[i].playCountExit--;
			if (gamePlayers[i].playCountExit < 0)
			{
				gamePlayers[i].playCountExit = 0;
			}

			bool forceRetire = forceRetires != null && forceRetires.Contains(gamePlayers[i]);
			if (forceRetire || (gamePlayers[i].isJoinGame && gamePlayers[i].playCountExit == 0 && UnityEngine.Random.Range(0, 100) < 10))
			{ // rate(0~100)
				if (withAnime)
				{
					gamePlayers[i].retire(0.5f);
				}
				else
				{
					gamePlayers[i].gameObject.SetActive(false);
					gamePlayers[i].isJoinGame = false;
				}
				gameCore.removePlayer(gamePlayers[i].dataPlayer);
				gamePlayers[i].dataPlayer = null;
				retires.Add(gamePlayers[i]);
			}
		}

		if (withAnime && retires.Count > 0)
		{
			CocosAction.RunAction(gameObject,
				CCSequence.Create(
					CCDelayTime.Create(0.55f),
					CCCallFunc.Create(gameObject, "onComputerJoin", new object[]{next, withAnime, -1})
				)
			);
		}
		else
		{
			onComputerJoin(new object[]{next, withAnime, -1});
		}
	}

	/// <summary>
	/// Tries to seat exactly count CPUs with animation. No follow-up method is invoked, because
	/// next is empty.
	/// </summary>
	public void playerJoin(int count)
	{
		onComputerJoin(new object[]{string.Empty, true, count});
	}

	/// <summary>
	/// Unpacks the array built for CCCallFunc and runs getProfile as a coroutine, since it may wait
	/// for profiles.
	/// </summary>
	private void onComputerJoin(object[] param)
	{
		StartCoroutine(getProfile((string)param[0], (bool)param[1], (int)param[2]));
	}

	/// <summary>
	/// Seats CPUs in empty seats 1 and up. For a random count, when every CPU seat is empty it
	/// seats at least two if seat 0 is also empty, or at least one otherwise. If some CPU seats are
	/// taken, it seats from zero up to every free seat. A fixed count joins only if that many seats
	/// are free; otherwise no one joins.
	/// </summary>
	private IEnumerator getProfile(string next, bool withAnime, int joinCount)
	{
		List<GamePlayer> joinList = new List<GamePlayer>();
		for (int i = 1; i < gamePlayers.Length; i++)
		{
			if (!gamePlayers[i].isJoinGame)
			{
				joinList.Add(gamePlayers[i]);
			}
		}

		int count;
		if (joinCount == -1)
		{
			int minChance;
			if (joinList.Count == gamePlayers.Length-1)
			{
				if (gameCore.getPlayerInPlay(0) == null)
					minChance = 2;
				else
					minChance = 1;
			}
			else
			{
				minChance = 0;
			}
			count = UnityEngine.Random.Range(minChance, joinList.Count+1);
		}
		else
		{
			count = joinList.Count >= joinCount ? joinCount : 0;
		}

		CPUProfile[] profiles = null;
		if (HasGameManager())
		{
			// With GameManager, waits frame by frame until enough profiles have arrived, then
			// takes them from the front. It requests more when fewer than ten remain; for example,
			// 7 left asks for 3.
			while (count > profileList.Count)
			{
				yield return 0;
			}

			profiles = new CPUProfile[count];
			for (int i=0; i<profiles.Length; i++)
			{
				profiles[i] = profileList[0];
				profileList.RemoveAt(0);
			}

			if (profileList.Count<10)
			{
				requestCPUInfo(10-profileList.Count);
			}
		}

		for (int i = 0; i < count; i++)
		{
			int index = UnityEngine.Random.Range(0, joinList.Count);
			GamePlayer gamePlayer = joinList[index];
			joinList.RemoveAt(index);
			// The CPU stays for 2 to 9 calls of playerRetireAndJoin before it may randomly leave.
			gamePlayer.playCountExit = UnityEngine.Random.Range(2, 10);
			gamePlayer.randomAIMode();
			gamePlayer.isJoinGame = true;
			if (profiles != null)
			{
				gamePlayer.setProfile(profiles[i], false);
			}
			Player player = Player.Create(gamePlayer, new ObscuredData());

			// 加入金額(以玩家1為例)
			ObscuredDouble maxMoney = buyInMoney * CONST.BUY_IN_MAX;
			float randomRate = UnityEngine.Random.Range(0f, 1f);
			player.gameMoney = buyInMoney + (maxMoney-buyInMoney)*randomRate;

			gamePlayer.setPlayer(player);
			gamePlayer.resetPlayer(0, true);
			// The Core seat id is the GamePlayer's index in gamePlayers.
			int gameSeatID = 0;
			for (int j=1; j<gamePlayers.Length; j++)
			{
				if (gamePlayer == gamePlayers[j])
				{
					gameSeatID = j;
					break;
				}
			}
			gameCore.addPlayer(player, gameSeatID);
			
			if (withAnime)
			{
				gamePlayer.joinForWaiting(0.5f);
			}
		}

		// next is called through Invoke, so it must name a method on this component.
		if (next != string.Empty)
		{
			Invoke(next, 0.6f);
		}
	}

	/// <summary>
	/// Handles every button and ignores all clicks while settings are open. Settings can open only
	/// in the two update states and STATE_ANIMATING_PLAYER. Opening them stamps the state, disables
	/// the audio listener, dims the screen and calls GameManager.InitSetting.
	/// </summary>
	private void onButtonClicked(Button btn)
	{
		if (menuSettingFlag) return;

		if (gameState == STATE_UPDATE || 
			gameState == STATE_UPDATE_PLAYER || gameState == STATE_ANIMATING_PLAYER)
		{
			if (btn == btnSetting)
			{
				GAudio.playSFX("ShowhandSounds/click");
				gameStateStamp = gameState;
				menuSettingFlag = true;
				audioListener.enabled = false;
				screenMaskImg.gameObject.SetActive(true);
				screenMaskImg.color = new Color(0, 0, 0, 0);
				CocosAction.RunAction(screenMaskImg.gameObject, CCuGUIAlphaTo.Create(0.4f, screenMaskImg, 0.5f, true));
				GameManager.InitSetting(this);
				return;
			}
		}

		switch (gameState)
		{
		// During the player's turn, call, check, fold and show hand only set playerDecisionType,
		// which the next MakeDecision call returns. Bet or raise first opens the betting window at
		// the minimum amount.
		case STATE_UPDATE_PLAYER:
			if (btn == btnBetRaise)
			{
				GAudio.playSFX("ShowhandSounds/click");
				setBetBarWithMoney(STATE_BET, selectableMinMoney);
				bettingBetTextObj.SetActive(btnBetRaiseType == DecisionType.Bet);
				bettingRaiseTextObj.SetActive(btnBetRaiseType == DecisionType.Raise);
				btnBettingBetRaise.gameObject.SetActive(true);
				btnBettingShowHand.gameObject.SetActive(false);
				bettingWindowObj.SetActive(true);
				bettingWindowObj.transform.localScale = Vector3.zero;
				uiMaskImg.gameObject.SetActive(true);
				uiMaskImg.color = new Color(0, 0, 0, 0);
				gameState = STATE_ANIMATING;
				CocosAction.RunAction(bettingWindowObj,
					CCSequence.Create(
						CCSpawn.Create(
							CCEaseBackOut.Create(CCScaleTo.Create(bettingWindowObj, 0.4f, Vector3.one)),
							CCuGUIAlphaTo.Create(0.4f, uiMaskImg, 0.5f, true)
						),
						CCCallFunc.Create(gameObject, "setGameState", STATE_BET)
					)
				);
			}  
			else if (btn == btnCallCheck)
			{
				GAudio.playSFX("ShowhandSounds/click");
				playerDecisionType = btnCallCheckType;
			}
			else if (btn == btnFold)
			{
				GAudio.playSFX("ShowhandSounds/click");
				playerDecisionType = DecisionType.Fold;
			}
			else if (btn == btnShowHand)
			{
				GAudio.playSFX("ShowhandSounds/click");
				playerDecisionType = DecisionType.ShowHand;
			}
			break;
		case STATE_BET:
			if (btn == btnBettingBetRaise || btn == btnBettingShowHand)
			{
				GAudio.playSFX("ShowhandSounds/click");
				// The slider shows the total bet level, so Core's current bet is subtracted. A
				// slider value of 50,000 with currentBet 20,000 gives 30,000 as the decision's
				// money.
				selectMoney = GameSystem.GetMoneyText(bettingChipText) - currentBet;
				playerDecisionType = (btn == btnBettingBetRaise) ? btnBetRaiseType : DecisionType.ShowHand;
				closeBettingWindow();
			}
			else if (btn == btnBetting10Per || btn == btnBetting30Per || btn == btnBetting50Per || 
				     btn == btnBetting70Per || btn == btnBetting100Per)
			{
				GAudio.playSFX("ShowhandSounds/click");
				// Presets move the slider to min plus a fraction of the range: min 20,000 and max
				// 120,000 at 30% gives 50,000. If the label then reads exactly the maximum, the
				// show-hand button replaces bet/raise.
				double gap = selectableMaxMoney - selectableMinMoney; 
				if (btn == btnBetting10Per) gap = gap * 0.1;
				else if (btn == btnBetting30Per) gap = gap * 0.3;
				else if (btn == btnBetting50Per) gap = gap * 0.5;
				else if (btn == btnBetting70Per) gap = gap * 0.7;
				else if (btn == btnBetting100Per) gap = gap * 1.0;

				setBetBarWithMoney(STATE_BET, selectableMinMoney+gap);
				bool showhandStyle = GameSystem.GetMoneyText(bettingChipText) == selectableMaxMoney;
				btnBettingBetRaise.gameObject.SetActive(!showhandStyle);
				btnBettingShowHand.gameObject.SetActive(showhandStyle);
			}
			else if (btn == btnBettingClose)
			{
				GAudio.playSFX("ShowhandSounds/click");
				closeBettingWindow();
			}
			break;
		case STATE_BUYIN:
			if (btn == btnBuyIn)
			{
				GAudio.playSFX("ShowhandSounds/click");
				// Reads the chosen buy-in back from the label text set by the slider.
				selectMoney = GameSystem.GetMoneyText(buyInChipText);
				gameState = STATE_ANIMATING;
				CocosAction.RunAction(buyInWindowObj, 
					CCSequence.Create(
						CCSpawn.Create(
							CCEaseBackIn.Create(CCScaleTo.Create(buyInWindowObj, 0.4f, Vector3.zero)),
							CCuGUIAlphaTo.Create(0.4f, uiMaskImg, 0, true)
						),
						CCSetActive.Create(uiMaskImg.gameObject, false),
						CCSetActive.Create(buyInWindowObj, false),
						CCCallFunc.Create(gameObject, "onBuyInSelected")
					)
				);
			} 
			break;
		// In the end-of-hand popup, either text button closes it and calls shareCallback by name
		// with 0 or 1. An open bonus panel slides down by its own height, hides, and is moved back
		// to its origin.
		case STATE_SHARE:
			if (btn == btnShare01 || btn == btnShare02)
			{
				GAudio.playSFX("ShowhandSounds/click");
				gameState = STATE_ANIMATING;
				CocosAction.RunAction(shareWindowObj, 
					CCSequence.Create(
						CCEaseBackIn.Create(CCScaleTo.Create(shareWindowObj, 0.4f, Vector3.zero)),
						CCSetActive.Create(shareWindowObj, false),
						CCCallFunc.Create(gameObject, shareCallback, btn == btnShare01 ? 0 : 1)
					)
				);
				if (bonusWindowObj.activeSelf)
				{
					Vector3 bonusOrigin = bonusWindowObj.transform.localPosition;
					CocosAction.RunAction(bonusWindowObj, 
						CCSequence.Create(
							CCEaseBackIn.Create(CCMoveBy.Create(bonusWindowObj, 0.4f, new Vector3(0, -bonusWindowImg.rectTransform.sizeDelta.y, 0), CCCoordinate.Local)),
							CCSetActive.Create(bonusWindowObj, false),
							CCSetPosition.Create(bonusWindowObj, bonusOrigin, CCCoordinate.Local)
						)
					);
				}
			} 
			else if (btn == btnShareCamera)
			{
				// The camera button flashes the screen white, plays the shutter sound, and starts
				// the capture once the mask is hidden again. The bonus panel slides away but stays
				// active, so captureScreenShot can slide it back.
				GAudio.playSFX("ShowhandSounds/click");
				gameState = STATE_ANIMATING;
				screenMaskImg.color = new Color(1,1,1,0);
				CocosAction.RunAction(shareWindowObj, 
					CCSequence.Create(
						CCEaseBackIn.Create(CCScaleTo.Create(shareWindowObj, 0.4f, Vector3.zero)),
						CCSetActive.Create(shareWindowObj, false),
						CCSetActive.Create(screenMaskImg.gameObject, true),
						CCCallFunc.Create(gameObject, "playSFX", "ShowhandSounds/camera"),
						CCuGUIAlphaTo.Create(0.2f, screenMaskImg, 1f, true),
						CCuGUIAlphaTo.Create(0.2f, screenMaskImg, 0f, true),
						CCSetActive.Create(screenMaskImg.gameObject, false),
						CCDelayTime.Create(0.01f),
						CCCallFunc.Create(gameObject, "onScreenCapture")
					)
				);
				if (bonusWindowObj.activeSelf)
				{
					CocosAction.RunAction(bonusWindowObj, 
						CCSequence.Create(
							CCEaseBackIn.Create(CCMoveBy.Create(bonusWindowObj, 0.4f, new Vector3(0, -bonusWindowImg.rectTransform.sizeDelta.y, 0), CCCoordinate.Local))
						)
					);
				}
			}
			else if (btn == btnBonusAccept)
			{
				// Accepting the bonus clears the tally, gives JalreTo the name of
				// onObtainExtraBonus as its callback, and checks one second later whether any
				// bonus arrived.
				GAudio.playSFX("ShowhandSounds/click");
				isGetExtraBonus = false;
				extraBonusCount = 0;
				gameState = STATE_ANIMATING;
				JalreTo.DebugLog("before ConfirmInGamePopupMessage-----");
				JalreTo.ConfirmInGamePopupMessage(gameObject, "onObtainExtraBonus");
				Invoke("delayCheckExtraBonus", 1);
				JalreTo.DebugLog("after ConfirmInGamePopupMessage-----");
			}
			break;
		// After the extra-bonus message only its OK button responds, and its callback reopens the
		// saved end-of-hand popup.
		case STATE_EXTRA_BONUS:
			if (btn == btnShare01 || btn == btnShare02)
			{
				GAudio.playSFX("ShowhandSounds/click");
				gameState = STATE_ANIMATING;
				CocosAction.RunAction(shareWindowObj, 
					CCSequence.Create(
						CCEaseBackIn.Create(CCScaleTo.Create(shareWindowObj, 0.4f, Vector3.zero)),
						CCSetActive.Create(shareWindowObj, false),
						CCCallFunc.Create(gameObject, shareCallback, btn == btnShare01 ? 0 : 1)
					)
				);
			}
			break;
		}
	}

	/// <summary>
	/// Shrinks the betting window, clears the dim mask and returns to STATE_UPDATE_PLAYER. A choice
	/// already made is then returned by MakeDecision; closing without one leaves the turn open.
	/// </summary>
	private void closeBettingWindow()
	{
		gameState = STATE_ANIMATING;
		CocosAction.RunAction(bettingWindowObj, 
			CCSequence.Create(
				CCSpawn.Create(
					CCEaseBackIn.Create(CCScaleTo.Create(bettingWindowObj, 0.4f, Vector3.zero)),
					CCuGUIAlphaTo.Create(0.4f, uiMaskImg, 0, true)
				),
				CCSetActive.Create(uiMaskImg.gameObject, false),
				CCSetActive.Create(bettingWindowObj, false),
				CCCallFunc.Create(gameObject, "setGameState", STATE_UPDATE_PLAYER)
			)
		);
	}

	/// <summary>
	/// Counts the share toward achievements, sets the mask back to black for later fades, and
	/// starts the capture.
	/// </summary>
	private void onScreenCapture()
	{
		if (HasGameManager())
		{
			GameManager.ReportProgress(Achievement.Shares);
		}
		screenMaskImg.color = Color.black;
		StartCoroutine(captureScreenShot());
	}
		
	/// <summary>
	/// Waits for the end of the frame so ReadPixels copies the fully rendered screen, then shares
	/// it with text chosen by the last hand's result; a gain of exactly zero uses the win wording.
	/// The share window comes back after 0.5 seconds.
	/// </summary>
	private IEnumerator captureScreenShot()
	{
		yield return new WaitForEndOfFrame();

		Texture2D capture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		capture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
		capture.Apply();

		string subject = obtainMoneyStamp >= 0 ? "TEXT_SHARE_SUBJECT_WIN" : "TEXT_SHARE_SUBJECT_LOSE";
		subject = GameSystem.GetText(subject);
		subject = subject.Replace("[app]", GameSystem.GetText("TEXT_LINK_APP"));

		string body = obtainMoneyStamp >= 0 ? "TEXT_SHARE_BODY_WIN" : "TEXT_SHARE_BODY_LOSE";
		double moneyShare = obtainMoneyStamp;
		// [coin] always gets the magnitude, so a loss of 30,000 shows as 30,000.
		body = GameSystem.GetText(body).Replace("[coin]", GameSystem.GetMoneyTextFormat(moneyShare < 0 ? -moneyShare : moneyShare));
		if (HasGameManager())
		{
			body = body.Replace("[name]", GameManager.GetUserName());
		}
		body = body.Replace("[link]", "https://www.cardtable-share.example/fsh");
		body = body.Replace("[app]", GameSystem.GetText("TEXT_LINK_APP"));
		JalreTo.Share(subject, body, capture);

		shareWindowObj.transform.localScale = Vector3.zero;
		CocosAction.RunAction(shareWindowObj, 
			CCSequence.Create(
				CCDelayTime.Create(0.5f),
				CCSetActive.Create(shareWindowObj, true),
				CCEaseBackOut.Create(CCScaleTo.Create(shareWindowObj, 0.4f, Vector3.one)),
				CCCallFunc.Create(gameObject, "setGameState", STATE_SHARE)
			)
		);
		if (bonusWindowObj.activeSelf)
		{
			CocosAction.RunAction(bonusWindowObj, 
				CCSequence.Create(
					CCDelayTime.Create(0.5f),
					CCEaseBackOut.Create(CCMoveBy.Create(bonusWindowObj, 0.4f, new Vector3(0, bonusWindowImg.rectTransform.sizeDelta.y, 0), CCCoordinate.Local))
				)
			);
		}
	}

	/// <summary>
	/// Runs one second after the bonus is accepted. If the callback reported a bonus by then, both
	/// windows close and the bonus message opens; otherwise the share popup accepts input again.
	/// </summary>
	private void delayCheckExtraBonus()
	{
		JalreTo.DebugLog("delayCheckExtraBonus-----");
		if (isGetExtraBonus){
			CocosAction.RunAction(bonusWindowObj,
				CCSequence.Create(
					CCEaseBackIn.Create(CCMoveBy.Create(bonusWindowObj, 0.4f, new Vector3(0, -bonusWindowImg.rectTransform.sizeDelta.y, 0), CCCoordinate.Local)),
					CCSetActive.Create(bonusWindowObj, false)
				)
			);
			CocosAction.RunAction(shareWindowObj, 
				CCSequence.Create(
					CCEaseBackIn.Create(CCScaleTo.Create(shareWindowObj, 0.4f, Vector3.zero)),
					CCSetActive.Create(shareWindowObj, false),
					CCCallFunc.Create(gameObject, "onPopupObtainExtraBonusMessage")
				)
			);
		}else{
			gameState = STATE_SHARE;
		}

	}

	/// <summary>
	/// Callback named in the accept handler. Several calls within the wait add up in
	/// extraBonusCount, and each one is credited as diamonds right away.
	/// </summary>
	private void onObtainExtraBonus(int bonus)
	{
		JalreTo.DebugLog("onObtainExtraBonus----bonus = " + bonus);
		isGetExtraBonus = true;
		extraBonusCount += bonus;
		if (HasGameManager())
		{
			GameManager.DiamondUpdate(bonus, true);
		}
	}

	/// <summary>
	/// Fills [get] with the tally and [total] with GameManager's diamonds. Its popup uses
	/// STATE_EXTRA_BONUS, so only the OK button responds.
	/// </summary>
	private void onPopupObtainExtraBonusMessage()
	{
		string message = GameSystem.GetText("TEXT_EXTRA_BONUS");
		message = message.Replace("[get]", extraBonusCount.ToString());
		message = message.Replace("[total]", HasGameManager() ? GameManager.GetDiamond() .ToString() : "100");
		popupMessage(message, new []{GameSystem.GetText("TEXT_BUTTON_OK")}, "onExtraBonusObtained", false, STATE_EXTRA_BONUS);
	}

	private void onExtraBonusObtained(int btnIndex)
	{
		popupMessage(shareMessage, new []{GameSystem.GetText("TEXT_BUTTON_OK")}, "onShareEnd", true);
	}

	/// <summary>
	/// Runs every frame. It sends any pending CPU profile request, then, unless settings are open,
	/// routes touches and advances Core. Only the update states call gameCore.update, and the
	/// fast-forward state counts down. The bet and buy-in states switch to their dragging variants
	/// when their slider is touched, and those variants track the finger until release.
	/// </summary>
	void Update()
	{
		// Only one GetCPUInfo request is in flight at a time. The pending count is moved out and
		// zeroed before sending.
		if (!isRequestingCPU && requestCPUCount > 0)
		{
			isRequestingCPU = true;
			int requestCount = requestCPUCount;
			requestCPUCount = 0;
			if (HasGameManager())
			{
				GameManager.GetCPUInfo(this, requestCount);
			}
		}

		if (menuSettingFlag) return;

		// Any touch hides the finger hint on the player's cards.
		if (fullScreenTouch.getState() == (int)eGTouchState.BEGIN)
		{
			gamePlayers[0].setFingerAnime(false, 0);
		}

		if (gameState == STATE_UPDATE || gameState == STATE_UPDATE_PLAYER ||
			gameState == STATE_ANIMATING || gameState == STATE_ANIMATING_PLAYER)
		{
			if (!playerFlipSelectFlag)
			{
				gamePlayers[0].updateLookCard(fullScreenTouch);
			}
		}

		if (gameState == STATE_UPDATE || gameState == STATE_UPDATE_PLAYER)
		{
			gameCore.update();
		}
		else if (gameState == STATE_FAST_FORWARD)
		{
			// A counter below zero ends the fast-forward instead of updating Core that frame.
			fastForwardCount --;
			if (fastForwardCount < 0)
			{
				onFastForwardEnd();
			}
			else
			{
				gameCore.update();
			}
		} 
		else if (gameState == STATE_BET)
		{
			if (bettingScrollTouch.getState() == (int)eGTouchState.BEGIN)
			{
				gameState = STATE_BETTING;
			}
		}
		else if (gameState == STATE_BUYIN)
		{
			if (buyInScrollTouch.getState() == (int)eGTouchState.BEGIN)
			{
				gameState = STATE_BUYINING;
			}
		}
			
		if (gameState == STATE_BETTING)
		{
			// Clamps the finger's local y to the slider range, moves the knob and relabels. An
			// amount exactly equal to the maximum switches to the show-hand button.
			if (fullScreenTouch.getState() == (int)eGTouchState.MOVE)
			{
				float posY = fullScreenTouch.getPointerInLocal(0).y;
				if (posY > dragUp)
				{
					posY = dragUp;
				}
				else if (posY < dragDown)
				{
					posY = dragDown;
				}
				bettingScrollObj.transform.localPosition = new Vector3(bettingScrollObj.transform.localPosition.x, posY, bettingScrollObj.transform.localPosition.z);
				setBetBarWithPos(STATE_BET, posY);
				bool showhandStyle = GameSystem.GetMoneyText(bettingChipText) == selectableMaxMoney;
				btnBettingBetRaise.gameObject.SetActive(!showhandStyle);
				btnBettingShowHand.gameObject.SetActive(showhandStyle);
			}
			else if (fullScreenTouch.getState() == (int)eGTouchState.END)
			{
				gameState = STATE_BET;
			}
		}
		else if (gameState == STATE_BUYINING)
		{
			if (fullScreenTouch.getState() == (int)eGTouchState.MOVE)
			{
				float posX = fullScreenTouch.getPointerInLocal(0).x;
				if (posX > dragRight)
				{
					posX = dragRight;
				}
				else if (posX < dragLeft)
				{
					posX = dragLeft;
				}
				buyInScrollObj.transform.localPosition = new Vector3(posX, buyInScrollObj.transform.localPosition.y, buyInScrollObj.transform.localPosition.z);
				// The maximum is recomputed with the same currency cap as in onBuyInProcess.
				double maxMoney = buyInMoney * CONST.BUY_IN_MAX;
				if (HasGameManager())
				{
					maxMoney = maxMoney <= GameManager.GetCurrency() ? maxMoney : GameManager.GetCurrency();
				}
				setBetBarWithPos(STATE_BUYIN, posX, buyInMoney, maxMoney);
			}
			else if (fullScreenTouch.getState() == (int)eGTouchState.END)
			{
				gameState = STATE_BUYIN;
			}
		}

		// Resets world rotation every frame so these three buttons stay upright while btnAllObj
		// rotates.
		btnBetRaise.transform.eulerAngles = Vector3.zero;
		btnCallCheck.transform.eulerAngles = Vector3.zero;
		btnFold.transform.eulerAngles = Vector3.zero;

		// In STATE_SHARE, a touch outside both the share window and the bonus panel toggles the
		// share window. A shown window scales out and a hidden one scales back in, with the bonus
		// panel sliding along; the state returns to SHARE either way.
		if (gameState == STATE_SHARE && fullScreenTouch.getState() == (int)eGTouchState.BEGIN && shareWindowTouch.getState() != (int)eGTouchState.BEGIN && bonusWindowTouch.getState() != (int)eGTouchState.BEGIN)
		{
			if (shareWindowObj.activeSelf)
			{
				GAudio.playSFX("ShowhandSounds/click");
				gameState = STATE_ANIMATING;
				CocosAction.RunAction(shareWindowObj, 
					CCSequence.Create(
						CCEaseBackIn.Create(CCScaleTo.Create(shareWindowObj, 0.4f, Vector3.zero)),
						CCSetActive.Create(shareWindowObj, false),
						CCCallFunc.Create(gameObject, "setGameState", STATE_SHARE)
					)
				);
				if (bonusWindowObj.activeSelf)
				{
					CocosAction.RunAction(bonusWindowObj, 
						CCSequence.Create(
							CCEaseBackIn.Create(CCMoveBy.Create(bonusWindowObj, 0.4f, new Vector3(0, -bonusWindowImg.rectTransform.sizeDelta.y, 0), CCCoordinate.Local))
						)
					);
				}
			}
			else 
			{
				GAudio.playSFX("ShowhandSounds/click");
				gameState = STATE_ANIMATING;
				shareWindowObj.SetActive(true);
				shareWindowObj.transform.localScale = Vector3.zero;
				CocosAction.RunAction(shareWindowObj, 
					CCSequence.Create(
						CCEaseBackOut.Create(CCScaleTo.Create(shareWindowObj, 0.4f, Vector3.one)),
						CCCallFunc.Create(gameObject, "setGameState", STATE_SHARE)
					)
				);
				if (bonusWindowObj.activeSelf)
				{
					CocosAction.RunAction(bonusWindowObj, 
						CCSequence.Create(
							CCEaseBackOut.Create(CCMoveBy.Create(bonusWindowObj, 0.4f, new Vector3(0, bonusWindowImg.rectTransform.sizeDelta.y, 0), CCCoordinate.Local))
						)
					);
				}
			}
		}
	}

	/// <summary>
	/// Restart helpers named in Invoke and CCCallFunc strings; both go through setGameState and so
	/// respect the settings stamp.
	/// </summary>
	private void resumeAnimating()
	{
		setGameState(STATE_UPDATE);
	}

	private void resumeFastForward()
	{
		setGameState(STATE_FAST_FORWARD);
	}

	/// <summary>
	/// Target of most animation callbacks. While settings are open it only updates the stamp, so
	/// returning from the menu restores the state the animation was meant to reach.
	/// </summary>
	private void setGameState(int state)
	{
		if (menuSettingFlag)
		{
			gameStateStamp = state;
		}
		else
		{
			gameState = state;
		}
	}

	private void forceResetGameState()
	{
		gameState = gameStateStamp;
		menuSettingFlag = false;
	}

	/// <summary>
	/// Invoked by name after joins. It sets STATE_UPDATE directly, without going through the
	/// settings stamp.
	/// </summary>
	private void restartUpdateState()
	{
		gameState = STATE_UPDATE;
	}

	/// <summary>
	/// Supplies the seat-0 player's move. The first call of a turn configures the buttons: each
	/// dual button shows whichever of its two decisions is allowed, the slider runs from the ante
	/// plus Core's current bet to getMaxBetAble, and the panel swings in over 0.5*gameSpeed
	/// seconds. Every call returns null until a button sets playerDecisionType, then returns a
	/// Decision carrying selectMoney.
	/// </summary>
	public Decision MakeDecision(DecisionType[] possibleDecisions, Core core, Player player)
	{
		if (playerOprateStart)
		{
			playerOprateStart = false;
			selectableMinMoney = GetOneBetMin() + core.currentBet;
			currentBet = core.currentBet;

			bool betBtnFlag = Player.ContainsDecision(DecisionType.Bet, possibleDecisions);
			btnBetTextObj.SetActive(betBtnFlag);
			bool raiseBtnFlag = Player.ContainsDecision(DecisionType.Raise, possibleDecisions);
			btnRaiseTextObj.SetActive(raiseBtnFlag);
			bool callBtnFlag = Player.ContainsDecision(DecisionType.Call, possibleDecisions);
			btnCallTextObj.SetActive(callBtnFlag);
			bool checkBtnFlag = Player.ContainsDecision(DecisionType.Check, possibleDecisions);
			btnCheckTextObj.SetActive(checkBtnFlag);

			// Bet takes precedence over raise, and call over check, when both are allowed, since
			// each button holds a single type.
			btnBetRaiseType = betBtnFlag ? DecisionType.Bet : DecisionType.Raise;
			btnBetRaise.gameObject.SetActive(betBtnFlag || raiseBtnFlag);
			btnCallCheckType = callBtnFlag ? DecisionType.Call : DecisionType.Check;
			btnCallCheck.gameObject.SetActive(callBtnFlag || checkBtnFlag);
			selectableMaxMoney = core.getMaxBetAble(player);

			btnAllObj.transform.localEulerAngles = new Vector3(0, 0, 180);
			btnShowHand.transform.localPosition = showhandOrigin + new Vector3(0, -100, 0);

			// The finger hint points at card 0 when that card is a burn card, and at card 4
			// otherwise.
			bool isBurnCard = player.getCards()[0].isBurnCard;
			gamePlayers[0].setFingerAnime(true, isBurnCard ? 0 : 4);
			GAudio.playSFX("ShowhandSounds/showhang_gear");
			gameState = STATE_ANIMATING;
			float animeTime = 0.5f * GameSystem.Sys().gameSpeed;
			CocosAction.RunAction(btnAllObj, 
				CCSequence.Create(
					CCSpawn.Create(
						CCEaseOut.Create(CCRotateBy.Create(btnAllObj, animeTime, new Vector3(0, 0, -180), CCCoordinate.Local), 2),
						CCEaseBackOut.Create(CCMoveTo.Create(btnShowHand.gameObject, animeTime, showhandOrigin, CCCoordinate.Local))
					),
					CCSetRotation.Create(btnAllObj, Vector3.zero, CCCoordinate.Local),
					CCCallFunc.Create(gameObject, "setGameState", STATE_UPDATE_PLAYER)
				)
			);
		}

		// OnPlayerDecisionStart resets the type to None at each new turn.
		if (playerDecisionType == DecisionType.None) return null;
		// Raise, show hand and fold each count toward achievements when a decision is returned.
		if (HasGameManager())
		{
			if (playerDecisionType == DecisionType.Raise)
			{
				GameManager.ReportProgress(Achievement.Raised);
			}
			if (playerDecisionType == DecisionType.ShowHand)
			{
				GameManager.ReportProgress(Achievement.ShowHand);
			}
			if (playerDecisionType == DecisionType.Fold)
			{
				GameManager.ReportProgress(Achievement.Folded);
			}
		}
		return new Decision() 
		{
			type = playerDecisionType,
			money = selectMoney
		};
	}

	/// <summary>
	/// Asks the player which card to flip and returns -1 until the choice is known. The first call
	/// opens the picker. Later calls poll the first and last card touches, store 0 or 1, and close
	/// the picker. The call after that returns the stored index and resets the picker state.
	/// </summary>
	public int FlipCard(Core core, Player player)
	{
		if (playerFlipSelectIndex != -1)
		{
			int index = playerFlipSelectIndex;
			playerFlipSelectIndex = -1;
			playerFlipSelectFlag = false;
			return index;
		}

		float animeTime = 0.4f * GameSystem.Sys().gameSpeed;
		if (!gamePlayers[0].selectHintObj.activeSelf)
		{
			playerFlipSelectFlag = true;
			gamePlayers[0].openSelectCard(animeTime);
			gameState = STATE_ANIMATING;
			CocosAction.RunAction(gameObject, 
				CCSequence.Create(
					CCDelayTime.Create(animeTime),
					CCCallFunc.Create(gameObject, "setGameState", STATE_UPDATE_PLAYER)
				)
			);
			return -1;
		}
		else
		{
			if (gamePlayers[0].firstCardTouch.getState() == (int)eGTouchState.BEGIN ||
			    gamePlayers[0].lastCardTouch.getState() == (int)eGTouchState.BEGIN)
			{
				playerFlipSelectIndex = gamePlayers[0].firstCardTouch.getState() == (int)eGTouchState.BEGIN ? 0 : 1;
				gamePlayers[0].closeSelectCard(animeTime);
				gameState = STATE_ANIMATING;
				CocosAction.RunAction(gameObject, 
					CCSequence.Create(
						CCDelayTime.Create(animeTime),
						CCCallFunc.Create(gameObject, "setGameState", STATE_UPDATE_PLAYER)
					)
				);
				return -1;
			}
		}

		return -1;
	}

	/// <summary>
	/// Starts a hand's animation. Every player whose last decision is not Fold is reset, shown
	/// their dealt cards, stack and bet, and chips fly from each of those seats to the pot.
	/// STATE_ANIMATING_PLAYER keeps Core paused but still allows settings and card peeking until
	/// the state returns to UPDATE.
	/// </summary>
	public void OnOneSetStart(Core core, int setCount)
	{
		if (gameState == STATE_FAST_FORWARD) return;

		float animeTime = 0.5f * GameSystem.Sys().gameSpeed;
		List<Vector3> chipTos = new List<Vector3>();
		for (int i=0; i<core.getPlayerMaxCount(); i++)
		{
			Player player = core.getPlayerInPlay(i);
			if (player == null || player.getLastDecision() == DecisionType.Fold) continue;
			GamePlayer gp = player.behaviour is GamePlayer ? (GamePlayer)player.behaviour : gamePlayers[0];
			gp.resetPlayer(0, true);
			gp.receiveCards(animeTime, player.getCards());
			gp.moneyAnimation(animeTime, player.gameMoney, player.roundBet, false);
			chipTos.Add(gp.transform.position);
		}
		GAudio.playSFX("ShowhandSounds/chip1");
		potAnime.animePotChip(animeTime, core.getTotalPot(), chipTos.ToArray());
		gameState = STATE_ANIMATING_PLAYER;
		CocosAction.RunAction(gameObject, 
			CCSequence.Create(
				CCDelayTime.Create(animeTime + 0.1f),
				CCCallFunc.Create(gameObject, "setGameState", STATE_UPDATE)
			)
		);
	}

	/// <summary>
	/// Ends a hand. During fast-forward it retires PLAYING CPUs that are short of the ante and
	/// resumes fast-forward after rejoining. Otherwise, if more than one player is still in,
	/// face-down cards 0 and 4 are flipped for the showdown and onAllFlipCardEnd follows; a lone
	/// remaining player goes straight to onShowCardSetEnd. The chain continues through
	/// onCommisionAnimeEnd, onPotMoneyEnd and onOutAnimeEnd.
	/// </summary>
	public void OnOneSetEnd(Core core, int setCount)
	{
		if (gameState == STATE_FAST_FORWARD)
		{
			List<GamePlayer> retires = new List<GamePlayer>();

			for (int i=0; i<core.getPlayerMaxCount(); i++)
			{
				Player player = core.getPlayerInPlay(i);
				if (player == null || player.state != Player.PLAYING) continue;
				GamePlayer gp = player.behaviour is GamePlayer ? (GamePlayer)player.behaviour : gamePlayers[0];
				if (player.gameMoney < GetAnte())
				{
					retires.Add(gp);
				}
			}

			gameState = STATE_ANIMATING_FAST_FORWARD;
			playerRetireAndJoin("resumeFastForward", false, retires);
			return;
		}

		float animeTime = 0.5f * GameSystem.Sys().gameSpeed;

		int fightCount = 0;
		for (int i=0; i<core.getPlayerMaxCount(); i++)
		{
			Player player = core.getPlayerInPlay(i);
			if (player == null || player.getLastDecision() == DecisionType.Fold) continue;
			fightCount ++;
		}

		if (fightCount > 1)
		{
			for (int i=0; i<core.getPlayerMaxCount(); i++)
			{
				Player player = core.getPlayerInPlay(i);
				if (player == null || player.getLastDecision() == DecisionType.Fold) continue;
				GamePlayer gp = player.behaviour is GamePlayer ? (GamePlayer)player.behaviour : gamePlayers[0];
				// Only cards still showing their back are flipped.
				if (gp.handCards[0].bgBack.gameObject.activeSelf)
				{
					GamePlayer.FlipCardAnime(animeTime, gp.handCards[0], false);
				}
				if (gp.handCards[4].bgBack.gameObject.activeSelf)
				{
					GamePlayer.FlipCardAnime(animeTime, gp.handCards[4], false);
				}
			}	
		}

		if (fightCount <= 1) animeTime = 0;
		gameState = STATE_ANIMATING;
		CocosAction.RunAction(gameObject, 
			CCSequence.Create(
				CCDelayTime.Create(animeTime + 0.1f),
				CCCallFunc.Create(gameObject, fightCount > 1 ? "onAllFlipCardEnd" : "onShowCardSetEnd")
			)
		);
	}

	/// <summary>
	/// Shows each scored hand, lights the winner, and reports the seat-0 player's hand type as an
	/// achievement.
	/// </summary>
	private void onAllFlipCardEnd()
	{
		float animeTime = 0.5f * GameSystem.Sys().gameSpeed;
		for (int i=0; i<gameCore.getPlayerMaxCount(); i++)
		{
			Player player = gameCore.getPlayerInPlay(i);
			if (player == null || player.getResultSet() == null) continue;
			GamePlayer gp = player.behaviour is GamePlayer ? (GamePlayer)player.behaviour : gamePlayers[0];
			gp.showCardSet(animeTime, player.getResultSet());
			if (player == gameCore.getWinnerPlayer())
			{
				gp.openWinEffect();
			}	

			// Applies to the seat-0 player only, since CPU players have a GamePlayer behaviour.
			if (!(player.behaviour is GamePlayer) && HasGameManager())
			{
				switch (player.getResultSet().type)
				{
				case Card.SET_PAIR: GameManager.ReportProgress(Achievement.Pair); break;
				case Card.SET_TWO_PAIR: GameManager.ReportProgress(Achievement.TwoPair); break;
				case Card.SET_THREE_KIND: GameManager.ReportProgress(Achievement.ThreeOfAKind); break;
				case Card.SET_STRAIGHT: GameManager.ReportProgress(Achievement.Straight); break;
				case Card.SET_FLUSH: GameManager.ReportProgress(Achievement.Flush); break;
				case Card.SET_FULL_HOUSE: GameManager.ReportProgress(Achievement.FullHouse); break;
				case Card.SET_FOUR_KIND: GameManager.ReportProgress(Achievement.FourOfAKind); break;
				case Card.SET_STRAIGHT_FLUSH: GameManager.ReportProgress(Achievement.StraightFlush); break;
				case Card.SET_ROYAL_STRAIGHT_FLUSH: GameManager.ReportProgress(Achievement.RoyalStraightFlush); break;
				}
			}
		}

		CocosAction.RunAction(gameObject,
			CCSequence.Create(
				CCDelayTime.Create(animeTime + 0.1f),
				CCCallFunc.Create(gameObject, "onShowCardSetEnd")
			)
		);
	}

	/// <summary>
	/// Sends the pot chips to a point 500 units above the pot and flashes the commission label: 0.4
	/// seconds in, 0.5 held, 0.4 out. The next step waits 0.5*gameSpeed + 0.5 seconds.
	/// </summary>
	private void onShowCardSetEnd()
	{
		float animeTime = 0.5f * GameSystem.Sys().gameSpeed;
		GAudio.playSFX("ShowhandSounds/chip1");
		potAnime.animePotChip(animeTime, gameCore.getTotalPot(), new Vector3[]{potAnime.transform.TransformPoint(new Vector3(0, 500, 0))});
		commisionInfoObj.SetActive(true);
		CCuGUI.SetAlpha(commisionInfoObj, 0, true);
		CocosAction.RunAction(commisionInfoObj, 
			CCSequence.Create(
				CCuGUIAlphaTo.Create(0.4f, commisionInfoObj, 0, 1, true),
				CCDelayTime.Create(0.5f),
				CCuGUIAlphaTo.Create(0.4f, commisionInfoObj, 1, 0, true),
				CCSetActive.Create(commisionInfoObj, false)
			)
		);
		CocosAction.RunAction(gameObject,
			CCSequence.Create(
				CCDelayTime.Create(animeTime + 0.5f),
				CCCallFunc.Create(gameObject, "onCommisionAnimeEnd")
			)
		);
	}

	/// <summary>
	/// Pays the pot into the winner's view. The stack animates from its displayed value using the
	/// pot amount, and the chips fly to the winner's seat.
	/// </summary>
	private void onCommisionAnimeEnd()
	{
		float animeTime = 0.5f * GameSystem.Sys().gameSpeed;
		Player winner = gameCore.getWinnerPlayer();
		GamePlayer gp = winner.behaviour is GamePlayer ? (GamePlayer)winner.behaviour : gamePlayers[0];
		gp.moneyAnimation(animeTime, GameSystem.GetMoneyText(gp.gameMoneyText), potAnime.potMoney, false);
		GAudio.playSFX("ShowhandSounds/chip1");
		potAnime.animePotChip(animeTime, 0, new Vector3[]{gp.transform.position});
		CocosAction.RunAction(gameObject,
			CCSequence.Create(
				CCDelayTime.Create(animeTime + 0.1f),
				CCCallFunc.Create(gameObject, "onPotMoneyEnd")
			)
		);
	}

	/// <summary>
	/// Adds the winner's winAdditionMoney to the seat-0 bet figure, flashes the extra-bonus badge
	/// for twice the animation time, then continues to onPotMoneyEnd.
	/// </summary>
	private void onPlayerWinAddition()
	{
		float animeTime = 1.0f * GameSystem.Sys().gameSpeed;
		Player winner = gameCore.getWinnerPlayer();
		GamePlayer gp = gamePlayers[0];
		gp.moneyAnimation(animeTime, GameSystem.GetMoneyText(gp.gameMoneyText), GameSystem.GetMoneyText(gp.betMoneyText) + winner.winAdditionMoney, false);
		gp.extraBonusObj.SetActive(true);
		CCuGUI.SetAlpha(gp.extraBonusObj, 0, true);
		CocosAction.RunAction(gp.extraBonusObj, 
			CCSequence.Create(
				CCuGUIAlphaTo.Create(animeTime * 0.5f, gp.extraBonusObj, 0, 1, true),
				CCDelayTime.Create(animeTime * 1.0f),
				CCuGUIAlphaTo.Create(animeTime * 0.5f, gp.extraBonusObj, 1, 0, true),
				CCSetActive.Create(gp.extraBonusObj, false)
			)
		);
		CocosAction.RunAction(gameObject,
			CCSequence.Create(
				CCDelayTime.Create(animeTime*2.0f + 0.1f),
				CCCallFunc.Create(gameObject, "onPotMoneyEnd")
			)
		);
	}

	/// <summary>
	/// Knocks out CPUs left below the ante and counts each as an achievement. Only the last gameOut
	/// duration sets the wait before onOutAnimeEnd.
	/// </summary>
	private void onPotMoneyEnd()
	{
		float animeTime = 0f;
		bool playerOutFlag = false;
		for (int i=1; i<gameCore.getPlayerMaxCount(); i++)
		{
			Player player = gameCore.getPlayerInPlay(i);
			if (player == null || player.getResultSet() == null) continue;
			// Seats 1 and up hold CPUs, so the behaviour is cast directly.
			GamePlayer gp = (GamePlayer)player.behaviour;
			if (player.gameMoney < GetAnte())
			{
				animeTime = gp.gameOut();
				playerOutFlag = true;

				if (HasGameManager())
				{
					GameManager.ReportProgress(Achievement.KnockOuts);
				}
			}
		}
		if (playerOutFlag)
		{
			CocosAction.RunAction(gameObject,
				CCSequence.Create(
					CCDelayTime.Create(animeTime + 0.5f),
					CCCallFunc.Create(gameObject, "onOutAnimeEnd")
				)
			);
		}
		else
		{
			onOutAnimeEnd();
		}
	}

	/// <summary>
	/// Scores the finished hand; if seat 0 is empty, it skips the popup and play continues.
	/// Otherwise GameManager gets zone progress, win or loss history, and the new currency
	/// (currency - start + final stack, floored at 0). For example, currency 20,000,000 with start
	/// 5,000,000 and final 8,000,000 becomes 23,000,000.
	/// </summary>
	private void onOutAnimeEnd()
	{
		if (gameCore.getPlayerInPlay(0) == null)
		{
			gameResult = RESULT_NORMAL;
			onShareEnd(0);
			return;
		}

		if (HasGameManager())
		{
			// Maps money to a log-like score: the digit count plus the mantissa. 5,000,000 gives 6
			// + 0.5 = 6.5. Money of 0 scores 0.
			double startAc = Mathf.Floor(Mathf.Log10((float)playerStartMoney)) + playerStartMoney / Mathf.Pow(10, Mathf.Floor(Mathf.Log10((float)playerStartMoney)) + 1);
			double gameAc = operatePlayer.gameMoney <= 0 ? 0 : Mathf.Floor(Mathf.Log10((float)operatePlayer.gameMoney)) + operatePlayer.gameMoney / Mathf.Pow(10, Mathf.Floor(Mathf.Log10((float)operatePlayer.gameMoney)) + 1);
			// Zone progress is the score difference times 10,000: going from 5,000,000 to
			// 8,000,000 gives (6.8 - 6.5) * 10,000 = 3,000.
			JalreTo.CompleteZone(GameManager.GetCurrentLevel(), (gameAc - startAc)*10000);
			GameManager.ReportProgress(Achievement.Played);
			if (operatePlayer.gameMoney > (double)playerStartMoney)
			{
				GameManager.ReportProgress(Achievement.Wins);
				GameManager.ReportProgress(Achievement.Coins, operatePlayer.gameMoney - (double)playerStartMoney);

				GameManager.ReportHistory(true, operatePlayer.gameMoney - (double)playerStartMoney);
			}
			if (operatePlayer.gameMoney < (double)playerStartMoney)
			{
				GameManager.ReportProgress(Achievement.Loses);

				GameManager.ReportHistory(false, (double)playerStartMoney - operatePlayer.gameMoney);
			}
			double playerCurrency = GameManager.GetCurrency() - (double)playerStartMoney + operatePlayer.gameMoney;
			if (playerCurrency < 0) playerCurrency = 0;
			GameManager.SetCurrency(playerCurrency);
			GameManager.SaveGame();
		}
		// Stores this hand's gain for the share text, then moves the baseline so the next hand is
		// scored from the current stack.
		obtainMoneyStamp = operatePlayer.gameMoney - (double)playerStartMoney;
		playerStartMoney = operatePlayer.gameMoney;

		if (HasGameManager())
		{
			GameManager.ShowAd();
		}

		shareMessage = string.Empty;
		// A stack below the ante marks a loss, which sends the player to the lobby after the
		// popup.
		if (operatePlayer.gameMoney < GetAnte())
		{
			gameResult = RESULT_LOSE;
			shareMessage = GameSystem.GetText("TEXT_INFO_YOU_LOSE");
		}
		else
		{
			gameResult = RESULT_NORMAL;
			shareMessage = GameSystem.GetText("TEXT_SHARE_PAGE_INFO");
		}
		popupMessage(shareMessage, new []{GameSystem.GetText("TEXT_BUTTON_OK")}, "onShareEnd", true);
        // A pending in-game alert from JalreTo appears as the bonus panel, with the message first
        // and the button label second.
        string[] alert = JalreTo.GetInGameAlertMessage();
        if (alert != null)
        {
            popupBonus(alert[0], alert[1]);
        }
    }

	/// <summary>
	/// Continues after the popup. A win or loss result returns to the lobby. Otherwise, if
	/// GameManager lists a higher level the currency now meets and the player is seated, a yes/no
	/// prompt offers to leave, with yes as index 0. In every other case play continues as if no was
	/// chosen.
	/// </summary>
	private void onShareEnd(int btnIndex)
	{
		if (gameResult == RESULT_WIN || gameResult == RESULT_LOSE)
		{
			RequestReturnToLobby();
			return;
		}

		bool moreLevelOpen = false;
		if (HasGameManager())
		{
			LevelInfo[] infos = GameManager.GetLevelInfo();
			for (int i = 0; i < infos.Length; i++)
			{
				if ((int)infos[i].levelID > GameManager.GetCurrentLevel() && GameManager.GetCurrency() >= infos[i].condition)
				{
					moreLevelOpen = true;
					break;
				}
			}
		}
		if (moreLevelOpen && gameCore.getPlayerInPlay(0) != null)
		{
			popupMessage(GameSystem.GetText("TEXT_INFO_YOU_WIN"), new []{GameSystem.GetText("TEXT_BUTTON_YES"), GameSystem.GetText("TEXT_BUTTON_NO")}, "onGameContinue", false);
		}
		else
		{
			onGameContinue(1);
		}
	}

	/// <summary>
	/// Index 0 leaves for the lobby. Otherwise every seated player resets, and each CPU may retire
	/// with InverseLerp(buyInMoney*0.2, ante, money) as the chance; a CPU with no money always
	/// retires. With buyInMoney 5,000,000 and ante 10,000, money of 505,000 gives 1 -
	/// 495,000/990,000 = 0.5, a 50% chance. Money at or above 1,000,000 gives 0.
	/// </summary>
	private void onGameContinue(int btnIndex)
	{
		if (btnIndex == 0)
		{
			RequestReturnToLobby();
			return;
		}

		float animeTime = 0.5f * GameSystem.Sys().gameSpeed;
		List<GamePlayer> retires = new List<GamePlayer>();
		for (int i = 0; i < gameCore.getPlayerMaxCount(); i ++)
		{
			Player player = gameCore.getPlayerInSeat(i);
			if (player == null) continue;
			GamePlayer gp = player.behaviour is GamePlayer ? (GamePlayer)player.behaviour : gamePlayers[0];
			gp.closeWinEffect();
			gp.resetPlayer(animeTime, false);

			double joinProbability = InverseLerp(buyInMoney * 0.2, GetAnte(), player.gameMoney);
			if (i > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < (joinProbability * 100) || player.gameMoney <= 0)
				{
					retires.Add(gp);
				}
			}
		}
		CocosAction.RunAction(gameObject,
			CCSequence.Create(
				CCDelayTime.Create(animeTime + 0.1f),
				CCCallFunc.Create(gameObject, "onRestartGame", retires)
			)
		);
	}

	/// <summary>
	/// Gives the clamped position of current between from and to, 0 at from and 1 at to, in either
	/// direction. When from equals to, the result is 0.
	/// </summary>
	private static double InverseLerp(double from, double to, double current)
	{
		if (from < to)
		{
			if (current <= from) return 0;
			if (current >= to) return 1;
			return (current - from) / (to - from);
		}
		else if (from > to)
		{
			if (current <= to) return 1;
			if (current >= from) return 0;
			return 1 - (current - to) / (from - to);
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Applies the chosen retirements with animation and restarts updates after the joins.
	/// </summary>
	private void onRestartGame(List<GamePlayer> retires)
	{
		playerRetireAndJoin("restartUpdateState", true, retires);
	}

	/// <summary>
	/// Opens the shared popup. One button is centred at x 0; two buttons sit at x 100 and -100. The
	/// background grows to the text's preferred height plus 300 and the touch area follows it.
	/// After the 0.4-second scale-in the state becomes nextState, and the buttons call callback by
	/// name with their index.
	/// </summary>
	private void popupMessage(string message, string[] buttons, string callback, bool withShare, int nextState = STATE_SHARE)
	{
		shareCallback = callback;
		shareWindowMessageText.text = message;
		if (buttons.Length == 1)
		{
			btnShare01.gameObject.SetActive(true);
			btnShare01.transform.localPosition = new Vector3(0, btnShare01.transform.localPosition.y, btnShare01.transform.localPosition.z);
			btnShare01Text.text = buttons[0];
			btnShare02.gameObject.SetActive(false);
		}
		else
		{
			btnShare01.gameObject.SetActive(true);
			btnShare01.transform.localPosition = new Vector3(100, btnShare01.transform.localPosition.y, btnShare01.transform.localPosition.z);
			btnShare01Text.text = buttons[0];
			btnShare02.gameObject.SetActive(true);
			// Both buttons share btnShare01's y and z.
			btnShare02.transform.localPosition = new Vector3(-100, btnShare01.transform.localPosition.y, btnShare01.transform.localPosition.z);
			btnShare02Text.text = buttons[1];
		}
		btnShareCamera.gameObject.SetActive(withShare);
		RectTransform shareBg = (RectTransform)shareWindowBgImg.transform;
		shareBg.sizeDelta = new Vector2(shareBg.sizeDelta.x, shareWindowMessageText.preferredHeight + 300);
		shareWindowTouch.touchSize = shareBg.sizeDelta + shareWindowTouch.touchOrigin*2;
		shareWindowObj.SetActive(true);
		shareWindowObj.transform.localScale = Vector3.zero;
		gameState = STATE_ANIMATING;
		CocosAction.RunAction(gameObject, 
			CCSequence.Create(
				CCEaseBackOut.Create(CCScaleTo.Create(shareWindowObj, 0.4f, Vector3.one)),
				CCCallFunc.Create(gameObject, "setGameState", nextState)
			)
		);
	}

	/// <summary>
	/// Sizes the bonus panel to its text height plus 50, starts it that far below its resting
	/// place, and slides it up over 0.4 seconds.
	/// </summary>
	private void popupBonus(string message, string button)
	{
		bonusWindowObj.SetActive(true);
		bonusMessageText.text = message;
		bonusButtonText.text = button;
		Vector2 size = bonusWindowImg.rectTransform.sizeDelta;
		size.y = bonusMessageText.preferredHeight + 50;
		bonusWindowImg.rectTransform.sizeDelta = size;
		bonusWindowTouch.touchSize = size;
		Vector3 originPos = bonusWindowObj.transform.localPosition;
		bonusWindowObj.transform.localPosition = originPos + new Vector3(0, -size.y, 0);
		CocosAction.RunAction(gameObject,
			CCEaseBackOut.Create(CCMoveTo.Create(bonusWindowObj, 0.4f, originPos, CCCoordinate.Local))
		);
	}

	/// <summary>
	/// Round start: syncs the pot figure, marks the player returned by core.getBeterPlayer() with
	/// the dealer animation, and clears the once-per-round show-hand flag before resuming.
	/// </summary>
	public void OnRoundStart(Core core, int roundCount)
	{
		if (gameState == STATE_FAST_FORWARD) return;

		float animeTime = 0.5f * GameSystem.Sys().gameSpeed;
		potAnime.potMoney = core.getTotalPot();
		for (int i=0; i<gameCore.getPlayerMaxCount(); i++)
		{
			Player player = gameCore.getPlayerInPlay(i);
			if (player == null) continue;
			GamePlayer gp = player.behaviour is GamePlayer ? (GamePlayer)player.behaviour : gamePlayers[0];
			gp.dealerAnime(animeTime, player == core.getBeterPlayer(), false);
		}
			
		showhandAnimeOnceFlag = false;
		gameState = STATE_ANIMATING;
		CocosAction.RunAction(gameObject, 
			CCSequence.Create(
				CCDelayTime.Create(animeTime),
				CCCallFunc.Create(gameObject, "setGameState", STATE_UPDATE)
			)
		);
	}

	/// <summary>
	/// Round end: only seats whose displayed bet differs from Core's roundBet animate chips to the
	/// pot; if none do, the wait drops to 0.1 seconds. Every seat's bet action label is cleared,
	/// and onMoneyToPotEnd handles the next deal.
	/// </summary>
	public void OnRoundEnd(Core core, int roundCount)
	{
		if (gameState == STATE_FAST_FORWARD) return;

		float animeTime = 0.5f * GameSystem.Sys().gameSpeed;
		List<Vector3> chipTos = new List<Vector3>();
		for (int i=0; i<core.getPlayerMaxCount(); i++)
		{
			Player player = core.getPlayerInPlay(i);
			if (player == null) continue;
			GamePlayer gp = player.behaviour is GamePlayer ? (GamePlayer)player.behaviour : gamePlayers[0];
			if (GameSystem.GetMoneyText(gp.betMoneyText) != player.roundBet)
			{
				gp.moneyAnimation(animeTime, player.gameMoney, player.roundBet, false);
				chipTos.Add(gp.transform.position);
			}
			gp.betAction(animeTime, DecisionType.None, false);
		}

		if (chipTos.Count <= 0)
		{
			animeTime = 0;
		}
		GAudio.playSFX("ShowhandSounds/chip1");
		potAnime.animePotChip(animeTime, core.getTotalPot(), chipTos.ToArray());
		gameState = STATE_ANIMATING_PLAYER;
		CocosAction.RunAction(gameObject,
			CCSequence.Create(
				CCDelayTime.Create(animeTime + 0.1f),
				CCCallFunc.Create(gameObject, "onMoneyToPotEnd")
			)
		);
	}

	/// <summary>
	/// Deals newly drawn cards wherever Core holds more cards than the seat shows. In round 4,
	/// every non-folded player whose last decision was show hand has cards 0 and 4 flipped after
	/// the deal, which adds 0.4 seconds to the wait.
	/// </summary>
	private void onMoneyToPotEnd()
	{
		if (gameState == STATE_FAST_FORWARD) return;

		float animeTime = 0.5f * GameSystem.Sys().gameSpeed;
		bool flipCardFlag = false;
		bool needFlipForShowHand = false;
		for (int i=0; i<gameCore.getPlayerMaxCount(); i++)
		{
			Player player = gameCore.getPlayerInPlay(i);
			if (player == null || player.getLastDecision() == DecisionType.Fold) continue;
			GamePlayer gp = player.behaviour is GamePlayer ? (GamePlayer)player.behaviour : gamePlayers[0];
			if (player.getCards().Count > gp.getAvailableHandCardCount())
			{
				gp.receiveCards(animeTime, player.getCards());
				flipCardFlag = true;
			}
			if (gameCore.getRoundCount() == 4 && player.getLastDecision() == DecisionType.ShowHand)
			{
				needFlipForShowHand = true;
				CocosAction.RunAction(gameObject, 
					CCSequence.Create(
						CCDelayTime.Create(animeTime + 0.1f),
						CCCallFunc.Create(gameObject, "flipAllPlayerCard", gp)
					)
				);
			}
		}
		if (!flipCardFlag)
		{
			animeTime = 0;
		}
		else
		{
			GAudio.playSFX("ShowhandSounds/card2");
		}
		if (needFlipForShowHand)
		{
			animeTime += 0.4f;
		}
		CocosAction.RunAction(gameObject,
			CCSequence.Create(
				CCDelayTime.Create(animeTime + 0.1f),
				CCCallFunc.Create(gameObject, "setGameState", STATE_UPDATE)
			)
		);
	}

	/// <summary>
	/// Flips cards 0 and 4 of one seat over 0.3 seconds, or instantly during fast-forward.
	/// </summary>
	private void flipAllPlayerCard(GamePlayer gamePlayer)
	{
		float animeTime = 0.3f;
		if (gameState == STATE_FAST_FORWARD) animeTime = 0;

		GamePlayer.FlipCardAnime(animeTime, gamePlayer.handCards[0], false);
		GamePlayer.FlipCardAnime(animeTime, gamePlayer.handCards[4], false);
	}

	/// <summary>
	/// Only the seat-0 player's turn needs input. The choice is cleared, MakeDecision is flagged to
	/// set up the buttons, and Core updates resume in STATE_UPDATE_PLAYER.
	/// </summary>
	public void OnPlayerDecisionStart(Core core, Player player)
	{
		if (gameState == STATE_FAST_FORWARD) return;
		
		if (!(player.behaviour is GamePlayer))
		{
			playerDecisionType = DecisionType.None;
			playerOprateStart = true;
			gameState = STATE_UPDATE_PLAYER;
		}
	}

	/// <summary>
	/// Animates a finished decision. The first show hand of a round plays the CCTask animation with
	/// the deciding seat's head image and two sounds one second apart, and waits its full duration.
	/// Other decisions are animated at once.
	/// </summary>
	public void OnPlayerDecisionEnd(Core core, Player player)
	{
		if (gameState == STATE_FAST_FORWARD) return;
		
		gameState = STATE_ANIMATING_PLAYER;
		bool cpuAIFlag = player.behaviour is GamePlayer;
		GamePlayer gp = cpuAIFlag ? (GamePlayer)player.behaviour : gamePlayers[0];
		if (player.getLastDecision() == DecisionType.ShowHand && !showhandAnimeOnceFlag)
		{
			showhandAnimeOnceFlag = true;
			showhandHeadImage.material.SetTexture("_MainTex", gp.headProfile != null && gp.headProfile.profileSprite != null ? gp.headProfile.profileSprite : null);
			string state = "Showhand";
			showhandAnimeTask.SetAutoRun(state, false);
			showhandAnimeTask.Run(state);
			CocosAction.RunAction(showhandAnimeTask.gameObject, 
				CCSequence.Create(
					CCCallFunc.Create(gameObject, "playSFX", "ShowhandSounds/eye-shine1"),
					CCDelayTime.Create(1.0f),
					CCCallFunc.Create(gameObject, "playSFX", "ShowhandSounds/shakin1")
				)
			);
			CocosAction.RunAction(showhandAnimeTask.gameObject,
				CCSequence.Create(
					CCDelayTime.Create(showhandAnimeTask.GetDuration(state)),
					CCCallFunc.Create(gameObject, "onShowhandAnimeEnd", player)
				)
			);
		}
		else
		{
			onShowhandAnimeEnd(player);
		}
	}

	/// <summary>
	/// Shows the decision and the new stack. A fold flips the seat's non-burn cards and sends chips
	/// to the pot; after 1.5 animation times it collects the cards and dims the seat to half alpha,
	/// doubling the wait. For the seat-0 player, the buttons swing away and the show-hand button
	/// drops 100 units. A 5% roll may seat one more CPU.
	/// </summary>
	private void onShowhandAnimeEnd(Player player)
	{
		float animeTime = 0.5f * GameSystem.Sys().gameSpeed;
		bool cpuAIFlag = player.behaviour is GamePlayer;
		GamePlayer gp = cpuAIFlag ? (GamePlayer)player.behaviour : gamePlayers[0];
		gp.betAction(animeTime, player.getLastDecision(), false);
		gp.moneyAnimation(animeTime, player.gameMoney, player.roundBet, false);
		if (player.getLastDecision() == DecisionType.Fold)
		{
			List<Card> cards = player.getCards();
			for (int i=0; i<cards.Count; i++)
			{
				if (!cards[i].isBurnCard)
				{
					GamePlayer.FlipCardAnime(animeTime, gp.handCards[i], true);
				}
			}
			GAudio.playSFX("ShowhandSounds/chip1");
			potAnime.animePotChip(animeTime, gameCore.getTotalPot(), new Vector3[]{gp.transform.position});
			CocosAction.RunAction(gp.gameObject,
				CCSequence.Create(
					CCDelayTime.Create(animeTime * 1.5f),
					CCCallFunc.Create(gp.gameObject, "collectHandCardsWithNoReset", animeTime),
					CCuGUIAlphaTo.Create(animeTime, gp.gameObject, 0.5f, true)
				)
			);
			animeTime += animeTime;
		}
		if (!cpuAIFlag)
		{
			CocosAction.RunAction(btnAllObj, 
				CCSequence.Create(
					CCSpawn.Create(
						CCEaseOut.Create(CCRotateBy.Create(btnAllObj, animeTime, new Vector3(0, 0, -180), CCCoordinate.Local), 2),
						CCEaseBackIn.Create(CCMoveBy.Create(btnShowHand.gameObject, animeTime, new Vector3(0, -100, 0), CCCoordinate.Local))
					),
					CCSetRotation.Create(btnAllObj, new Vector3(0, 0, 180), CCCoordinate.Local)
				)
			);
		}
			
		if (UnityEngine.Random.Range(0, 100) < 5)
		{
			playerJoin(1);
		}
		CocosAction.RunAction(gameObject,
			CCSequence.Create(
				CCDelayTime.Create(animeTime + 0.2f * GameSystem.Sys().gameSpeed),
				CCCallFunc.Create(gameObject, "setGameState", STATE_UPDATE)
			)
		);
	}

	/// <summary>
	/// When exactly one of cards 0 and 4 is a burn card, the other card of the two flips over in
	/// 0.3 seconds. If both or neither are burn cards, nothing flips here.
	/// </summary>
	public void OnPlayerFlipCard(Core core, Player player)
	{
		if (gameState == STATE_FAST_FORWARD) return;
		
		bool cpuAIFlag = player.behaviour is GamePlayer;
		GamePlayer gp = cpuAIFlag ? (GamePlayer)player.behaviour : gamePlayers[0];
		PokerCard pokerCard = null;
		if (player.getCards()[0].isBurnCard && !player.getCards()[4].isBurnCard)
		{
			pokerCard = gp.handCards[4];
		}
		else if (!player.getCards()[0].isBurnCard && player.getCards()[4].isBurnCard)
		{
			pokerCard = gp.handCards[0];
		}
		if (pokerCard != null)
		{
			GamePlayer.FlipCardAnime(0.3f, pokerCard, false);
		}
	}

	/// <summary>
	/// Core's store for sensitive numbers. Values are kept by tag as ObscuredDouble, a missing tag
	/// reads as 0, and SetDouble overwrites any earlier value.
	/// </summary>
	public class ObscuredData : ISensitiveData
	{
		private Dictionary<string, ObscuredDouble> table = new Dictionary<string, ObscuredDouble>();

		#region ISensitiveData implementation
		public double GetDouble(string tag)
		{
			return (double)(table.ContainsKey(tag) ? table[tag] : 0);
		}
		public void SetDouble(string tag, double value)
		{
			ObscuredDouble newValue = value;
			table[tag] = newValue;
		}
		#endregion
	}
}

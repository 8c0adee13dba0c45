/*
 * Runs a five-card betting game as a state machine that moves one step on each call to update().
 * The steps are: seat players, start a set with a deck and antes, run betting rounds seat by seat,
 * deal one more card after each early round, and settle the pot to one winner. addPlayer and
 * removePlayer fill currentArray. Each new set copies the seats with enough money into
 * playersArray, which all betting code reads by the same index. Decisions and final flips come
 * from each Player through askDecision and askFlip, and listener callbacks report set, round and
 * decision boundaries. Bet, pot and commission totals live in private fields, or in an
 * ISensitiveData store under fixed tags when one is given.
 */
using System;
using System.Collections.Generic;
namespace ShowHand {
    ///<summary>
    /// Core of "Show Hand".
    /// You can set it's rule by ShowHand.ICoreRule , 
    /// and whatever happened, it's callback by ShowHand.ICoreListener.
    /// If you want customize the card-deal of system, you can do it by setting ShowHand.Core.ICustomCards.
    /// If you want core to debug you game, implement ShowHand.Core.IDebugger.
    ///</summary>
	public class Core {
        /// <summary>
        /// Keys for reading and writing currentBet, currentPot and commisionMoney in the
        /// ISensitiveData store when one is supplied; without a store the matching private fields
        /// are used.
        /// </summary>
        private const string TAG_CURRENT_BET = "SHCurrentBet";
        private const string TAG_CURRENT_POT = "SHCurrentPot";
        private const string TAG_COMMISION = "SHCommision";
        ///<summary> Core use standard cards. </summary>
        private const int TYPE_STANDARD = 0;
        ///<summary> Core use customize cards. </summary>
        private const int TYPE_CUSTOMIZE = 1;

        /// <summary>
        /// Phases that update() switches on. gameState holds one of them, and each case sets the
        /// next one before returning.
        /// </summary>
        private const int STATE_NONE = 0;
        private const int STATE_ONE_SET_START = 1;
        private const int STATE_ONE_SET_END = 2;
        private const int STATE_ROUND_START = 3;
        private const int STATE_ROUND_END = 4;
        private const int STATE_DECISION_START = 5;
        private const int STATE_DECISION_UPDATE = 6;
        private const int STATE_DECISION_END = 7;

        /// <summary>
        /// Shared by every Core and by both Random helpers, and created on first use.
        /// </summary>
        private static System.Random _random;

        /// <summary>
        /// 对外公开的
        /// 设置当前调试模式状态（打印更多状态信息）
        /// </summary>
        public bool debug {
            get {
                return _debug;
            }
            set {
                _debug = value;
            }
        }
        private bool _debug;
        /// <summary>
        /// TYPE_STANDARD or TYPE_CUSTOMIZE. With TYPE_CUSTOMIZE and a non-null customCards, each
        /// set's deck comes from ICustomCards instead of a shuffled standard deck.
        /// </summary>
        private int coreType;

        private ICoreRule coreRule;
        private ICoreListener coreListener;
        private ISensitiveData sensitiveData;
        private ICustomCards customCards;
        private IDebugger debugger;

        /// <summary>
        /// Index into playersArray of the seat whose decision is pending.
        /// </summary>
        private int currentPlayerIndex;

        /// <summary>
        /// The seat that last bet or raised (at first, the round's opener). The round ends when
        /// turn order comes back to it.
        /// </summary>
        private int lastBetPlayerIndex;
        /// <summary>
        /// Bit mask of Player.DecisionType values, built in DECISION_START and handed to
        /// askDecision to limit what the player may choose.
        /// </summary>
        private int possibleDecisions;
        private int gameState;
        private int gameSetCount;
        /// <summary>
        /// Rounds counted from 1 within a set: rounds 1 to 3 bet and deal, round 4 is the flip
        /// step, and round 5 is the last betting round.
        /// </summary>
        private int gameRoundCount;
        /// <summary>
        /// Bets, raises and raising ShowHands made this round, compared with GetOneRoundRaiseMax.
        /// </summary>
        private int gameRaiseCount;
        /// <summary>
        /// Seat chosen to open the current round, or -1 when none has been chosen.
        /// </summary>
        private int gameBeter;
        /// <summary>
        /// Makes DECISION_END close the round even though the turn has not come back to the last
        /// bettor; it is cleared there.
        /// </summary>
        private bool forceRoundEndFlag = false;

        private Player winnerPlayer;
        /// <summary>
        /// The deck for the current set; each seat index owns five consecutive cards in it.
        /// </summary>
        internal List<Card> pokerList;
        /// <summary>
        /// currentArray holds the seats as filled by addPlayer. playersArray holds this set's
        /// participants at the same indices and is rebuilt at every STATE_NONE.
        /// </summary>
        internal Player[] currentArray;
        internal Player[] playersArray;

        private double _currentBet;
        private double _currentPot;
        private double _commisionMoney;

        /// <summary>
        /// The arrays are sized by GetPlayerMaxCount only when a rule is given; with a null rule
        /// they stay null, and update() logs an error and returns.
        /// </summary>
        private Core(int coreType, ICustomCards customCards, ICoreRule coreRule, ICoreListener coreListener, ISensitiveData sensitiveData, IDebugger debugger) {
            this.customCards = customCards;
            this.coreType = coreType;
            this.coreRule = coreRule;
            this.coreListener = coreListener;
            this.sensitiveData = sensitiveData;
            this.debugger = debugger;

            pokerList= new List<Card>();
            if (coreRule != null) {
                currentArray = new Player[coreRule.GetPlayerMaxCount()];
                playersArray = new Player[coreRule.GetPlayerMaxCount()];
            }
            gameState = STATE_NONE;
            
            _debug = false;
        }

        /// <summary>
        /// 创建一个标准规则的游戏核心逻辑
        /// </summary>
        public static Core CreateStandard(ICoreRule coreRule, ICoreListener coreListener, ISensitiveData sensitiveData = null, IDebugger debugger = null) {
            return new Core(TYPE_STANDARD, null, coreRule, coreListener, sensitiveData, debugger);
        }

        /// <summary>
        /// 创建一个自定义规则的游戏核心逻辑，即直接设定牌堆
        /// </summary>
        public static Core CreateCustomize(ICustomCards customCards, ICoreRule coreRule, ICoreListener coreListener, ISensitiveData sensitiveData = null, IDebugger debugger = null) {
            return new Core(TYPE_CUSTOMIZE, customCards, coreRule, coreListener, sensitiveData, debugger);
        }

        /// <summary>
        /// 创建一组存在的牌
        /// </summary>
        public static Card[] CreateStandardCards(int shuffleCount = 0) {
            // Builds the 52 cards in order, calling Card.Create with i / 13 (0 to 3) and i % 13 (0
            // to 12); for example i = 27 gives Card.Create(2, 1).
            List<Card> pokerList = new List<Card>();
            for (int i = 0; i < 52; i++) {
                pokerList.Add(Card.Create(i / 13, i % 13));
            }
            // A shuffleCount of zero or less returns the deck in creation order.
            if (shuffleCount > 0) {
                ShuffleCards(shuffleCount, pokerList);
            }
            return pokerList.ToArray();
        }
        /// <summary>
        /// 洗牌
        /// </summary>
        /// <param name="count">洗牌次数</param>
        /// <param name="list">牌堆</param>
        public static void ShuffleCards(int count, List<Card> list) {
            // One pass swaps each position with a position drawn from the whole list. Next's upper
            // bound is exclusive, so randomIndex runs from 0 to Count - 1.
            for (int i = 0; i < list.Count; i++) {
                int randomIndex = Random(0, list.Count);
                Card card = list[i];
                list[i] = list[randomIndex];
                list[randomIndex] = card;
            }
            // Recurses for the remaining passes. A count of 3 gives three passes, and a count of 0
            // or 1 still gives one, because the first pass runs before count is checked.
            count--;
            if (count > 0) {
                ShuffleCards(count, list);
            }
        }
		/// <summary>
		/// 更新游戏逻辑
		/// </summary>
		public void update() {
			if (coreRule == null) {
				error("You must set ICoreRule else core will NOT update.");
				return;
			}
			// Each call does the work of exactly one state. A state that is waiting on a player
			// leaves gameState unchanged, so the caller keeps calling update() to poll.
			switch (gameState) {
				case STATE_NONE:
					// Clears the last winner and rebuilds playersArray from the seats. Only
					// players with more money than the ante take part, and waiting players become
					// PLAYING. A set starts only with at least two PLAYING; otherwise the state
					// stays NONE and the next call tries again.
					winnerPlayer = null;
					int iSetWaitingSet = 0;
					for (int i = 0; i < currentArray.Length; i++) {
						// Every slot is cleared first, so a seat that was emptied or ran low drops
						// out of this set.
						playersArray[i] = null;
						if (currentArray[i] != null && currentArray[i].gameMoney > coreRule.GetAnte()) {
							if (currentArray[i].state == Player.WAITING) {
								currentArray[i].state = Player.PLAYING;
							}
							playersArray[i] = currentArray[i];
							if (currentArray[i].state == Player.PLAYING) {
								iSetWaitingSet++;
							}
						}
					}
					if (iSetWaitingSet >= 2) {
						// Restarts the set count; ONE_SET_START raises it before it reaches
						// OnOneSetStart and ICustomCards.
						gameSetCount = 0;
						gameState = STATE_ONE_SET_START;
					} else {
						if (debug) {
							log("available " + iSetWaitingSet + " player are not enough");
						}
					}
					break;
				case STATE_ONE_SET_START:
					gameSetCount++;
					gameRoundCount = 0;
					pokerList.Clear();
					// A custom deck must hold at least five cards per seat index in use, because
					// getPokerCards reads position playerIndex * 5 + offset.
					if (coreType == TYPE_CUSTOMIZE && customCards != null) {
						pokerList.AddRange(customCards.CreateCustomCards(this, gameSetCount));
					} else {
						pokerList.AddRange(CreateStandardCards());
						shuffleCards(3);
					}
					// Clears each participant's hand, last decision and bet totals from the
					// previous set.
					for (int i = 0; i < playersArray.Length; i++) {
						if (playersArray[i] != null) {
							playersArray[i].resetCards();
							playersArray[i].resetDecision();
							playersArray[i].roundBet = 0;
							playersArray[i].totalBet = 0;
						}
					}
					currentBet = 0;
					currentPot = 0;
					double iAnte = coreRule.GetAnte();
					for (int i = 0; i < playersArray.Length; i++) {
						if (playersArray[i] != null) {
							if (playersArray[i].state == Player.PLAYING) {
								// Deals offsets 0 and 1 of this seat's five-card block. The first
								// card is hidden (isBurnCard true) and the second is open.
								Card[] cards = getPokerCards(i, new int[] { 0, 1 });
								cards[0].isBurnCard = true;
								cards[1].isBurnCard = false;
								playersArray[i].dealCards(cards);
								if (playersArray[i].gameMoney <= iAnte) {
									playersArray[i].totalBet = playersArray[i].gameMoney;
									playersArray[i].gameMoney = 0;
									playersArray[i].setLastDecision(Player.DecisionType.ShowHand);
								} else {
									// The ante moves from the stack into totalBet, which counts
									// everything this player put in during the set and decides the
									// winner's own share at settlement.
									playersArray[i].gameMoney -= iAnte;
									playersArray[i].totalBet = iAnte;
								}
								currentPot += playersArray[i].totalBet;
							}
						}
					}
					gameBeter = -1;
					if (coreListener != null) {
						coreListener.OnOneSetStart(this, gameSetCount);
					}
					gameState = STATE_ROUND_START;
					break;
				case STATE_ROUND_START:
					gameRoundCount++;
					gameRaiseCount = 0;
					gameBeter = -1;
					// Round 4 has no betting. It goes straight to DECISION_UPDATE, where the
					// remaining players choose which hidden card to turn over.
					if (gameRoundCount == 4) {
						if (coreListener != null) {
							coreListener.OnRoundStart(this, gameRoundCount);
						}
						gameState = STATE_DECISION_UPDATE;
						break;
					}
					// With one or no player able to act, betting is skipped and DECISION_END
					// closes the round at once, which still deals the next card.
					int iBetableCount= getBetableCount();
					if (iBetableCount <= 1) {
						if (coreListener != null) {
							coreListener.OnRoundStart(this, gameRoundCount);
						}
						forceRoundEndFlag = true;
						gameState = STATE_DECISION_END;
						break;
					}
					for (int i = 0; i < playersArray.Length; i++) {
						if (playersArray[i] != null) {
							if (playersArray[i].state == Player.PLAYING && playersArray[i].gameMoney > 0 && playersArray[i].getLastDecision() != Player.DecisionType.ShowHand && playersArray[i].getLastDecision() != Player.DecisionType.Fold) {
								// This picks the opening seat by the open card set, among the
								// seats that can still act. The first of them is the starting
								// point, and a later seat takes over when Compare returns 0
								// against it. What 0 means depends on Card.CardSet.Compare.
								if (gameBeter == -1) {
									gameBeter = i;
								} else {
									Card.CardSet iCurSet = Card.CheckSet(playersArray[i].getCards().ToArray(), false);
									Card.CardSet iBeterSet = Card.CheckSet(playersArray[gameBeter].getCards().ToArray(), false);
									int icrEqual = iCurSet.Compare(iBeterSet);
									if (icrEqual == 0) {
										gameBeter = i;
									}
								}
							}
						}
					}
					// The opener acts first and ends the round when the turn comes back to it,
					// unless someone bets or raises and takes over lastBetPlayerIndex.
					lastBetPlayerIndex = gameBeter;
					currentPlayerIndex = lastBetPlayerIndex;
					// Round bets were moved into the pot when the previous round closed, so the
					// amount to match starts again at zero.
					currentBet = 0;
					// Clears the last decision of players who can still act, so choices from the
					// last round don't count. ShowHand and Fold marks are kept, and those players
					// stay skipped for the rest of the set.
					for (int i = 0; i < playersArray.Length; i++) {
						if (playersArray[i] != null && playersArray[i].state == Player.PLAYING && playersArray[i].getLastDecision() != Player.DecisionType.ShowHand && playersArray[i].getLastDecision() != Player.DecisionType.Fold) {
							playersArray[i].resetDecision();
						}
					}
					if (coreListener != null) {
						coreListener.OnRoundStart(this, gameRoundCount);
					}
					gameState = STATE_DECISION_START;
					break;

				case STATE_DECISION_START:
					possibleDecisions = 0;
					Player iPlayer = playersArray[currentPlayerIndex];
					double iBetMax = coreRule.GetOneBetMax();
					double iBetMin = coreRule.GetOneBetMin();
					// iOtherMax is the largest stack plus round bet among the other players who
					// can still act. Bet and Raise are offered only if some opponent can cover
					// more than one minimum bet above currentBet.
					double iOtherMax = getOtherPlayerMax(iPlayer);
					// Bet opens a round that has no bet yet. Example: minimum 10, currentBet 0,
					// player 50, largest other 40. Bet is offered because 40 > 10 and 50 > 10,
					// provided nobody is all-in.
					if (currentBet == 0 && iOtherMax > currentBet + iBetMin && iPlayer.gameMoney > iBetMin && !isAnyOneShowHand()) {
						possibleDecisions += (int)Player.DecisionType.Bet;
					}
					// Call needs a standing bet and more money (stack plus round bet) than that
					// bet. With exactly the bet or less, only ShowHand can match it.
					if (currentBet > 0 && iPlayer.gameMoney + iPlayer.roundBet > currentBet && !isAnyOneShowHand()) {
						possibleDecisions += (int)Player.DecisionType.Call;
					}
					int iRaiseMax = coreRule.GetOneRoundRaiseMax();
					if (currentBet > 0) {
						// A limit of -1 means raises are unlimited.
						if (iRaiseMax == -1 || gameRaiseCount < iRaiseMax) {
							if (iOtherMax > currentBet + iBetMin && iPlayer.gameMoney + iPlayer.roundBet > currentBet + iBetMin && !isAnyOneShowHand()) {
								possibleDecisions += (int)Player.DecisionType.Raise;
							}
						}
					}
					if (iPlayer.gameMoney > 0) {
						// ShowHand is offered in three cases: the bet maximum is zero or less (no
						// maximum), the stack fits under the maximum, or the stack cannot cover
						// currentBet. Example: maximum 100, stack 150, currentBet 200, so it is
						// offered through the last test.
						if (iBetMax <= 0 || iPlayer.gameMoney <= iBetMax || iPlayer.gameMoney <= currentBet) {
							possibleDecisions += (int)Player.DecisionType.ShowHand;
						}
					}
					if (currentBet == 0 && !isAnyOneShowHand()) {
						possibleDecisions += (int)Player.DecisionType.Check;
					}
					// Fold is offered every turn.
					possibleDecisions += (int)Player.DecisionType.Fold;
					if (coreListener != null) {
						coreListener.OnPlayerDecisionStart(this, iPlayer);
					}
					gameState = STATE_DECISION_UPDATE;
					break;

				case STATE_DECISION_UPDATE:
					Player p = playersArray[currentPlayerIndex];
					// removePlayer sets state NONE but leaves the player in playersArray, so a
					// player who left mid-set is passed over here.
					if (p.state != Player.PLAYING) {
						gameState = STATE_DECISION_END;
						break;
					}
					if (gameRoundCount == 4) { //最后一轮是通知哪些人翻牌
						// flipCorrect becomes false if any player with two hidden cards answers
						// other than 0 or 1. The state then stays here and the next update() asks
						// again. Players who already flipped are not asked again, since card 0 or
						// card 4 is now open.
						bool flipCorrect = true;
						for (int i = 0; i < playersArray.Length; i++) {
							if (playersArray[i] != null) {
								List<Card> cards = playersArray[i].getCards();
								if (playersArray[i].state == Player.PLAYING && playersArray[i].getLastDecision() != Player.DecisionType.Fold) {
									// All-in players have both hidden cards opened without being
									// asked.
									if (playersArray[i].getLastDecision() == Player.DecisionType.ShowHand) {
										playersArray[i].getCards()[0].isBurnCard = false;
										playersArray[i].getCards()[4].isBurnCard = false;
									} else if (cards[0].isBurnCard && cards[4].isBurnCard) {
										// 0 opens the first card and 1 opens the fifth card (index
										// 4).
										int flipType = playersArray[i].askFlip(this);
										if (flipType==0 || flipType==1) {
											if (flipType == 0) {
												playersArray[i].getCards()[0].isBurnCard = false;
											} else {
												playersArray[i].getCards()[4].isBurnCard = false;
											}
											if (coreListener != null) {
												coreListener.OnPlayerFlipCard(this, playersArray[i]);
											}
										} else {
											flipCorrect = false;
										}
									}
								}
							}
						}
						if (flipCorrect) { //这次结果正常才能继续
							forceRoundEndFlag = true;
							gameState = STATE_DECISION_END;
						}
						break;
					}
					// A null result (no behaviour, or a choice outside the mask) leaves the state
					// unchanged, so this player is asked again next call. askDecision may already
					// have turned an oversized Bet or Raise into ShowHand.
					Player.Decision iDecision = p.askDecision(this, possibleDecisions);
					if (iDecision != null) {
						switch (iDecision.type) {
							case Player.DecisionType.Bet:
								double iBetMoney1 = iDecision.money;
								// The bet becomes the amount to match, and this seat becomes the
								// last bettor, so every other active player acts before the round
								// can close.
								currentBet = iBetMoney1;
								p.gameMoney -= iBetMoney1;
								p.roundBet += iBetMoney1;
								p.totalBet += iBetMoney1;
								lastBetPlayerIndex = currentPlayerIndex;
								gameRaiseCount++;
								// deceive grows by 0.01 for each minimum bet wagered and is
								// clamped to 0..1. For example, a bet of 50 with a minimum of 10
								// adds 0.05.
								p.deceive += (float)(0.01 * iBetMoney1 / coreRule.GetOneBetMin());
								p.deceive = Clamp(p.deceive, 0, 1);
								break;
							case Player.DecisionType.Call:
								// Pays only the gap to currentBet. For example, currentBet 30 with
								// roundBet 10 costs 20.
								double iCallMoney = currentBet - p.roundBet;
								p.gameMoney -= iCallMoney;
								p.roundBet += iCallMoney;
								p.totalBet += iCallMoney;
								break;
							case Player.DecisionType.ShowHand:
								// If stack plus round bet does not exceed the bet, everything goes
								// in and currentBet stays as it is.
								if (p.gameMoney + p.roundBet <= currentBet) {
									p.roundBet += p.gameMoney;
									p.totalBet += p.gameMoney;
									p.gameMoney = 0;
								} else {
									double iShowHandMoney = currentBet - p.roundBet;
									p.gameMoney -= iShowHandMoney;
									p.roundBet += iShowHandMoney;
									p.totalBet += iShowHandMoney;
									// Any money left above the call raises currentBet, but only up
									// to the smallest other live stack (round bets counted in).
									// This happens only when no other player is already all-in.
									if (!isAnyOneShowHandElse(p) && p.gameMoney > 0) {
										// Example: currentBet 20, 80 left after calling, smallest
										// other stack plus round bet 50. The raise is Min(Max(50 -
										// 20, 0), 80) = 30, so currentBet becomes 50 and 50 stays
										// in the stack.
										iShowHandMoney = Min(Max(getOtherPlayerMin(p) - currentBet, 0), p.gameMoney);
										currentBet += iShowHandMoney;
										p.gameMoney -= iShowHandMoney;
										p.roundBet += iShowHandMoney;
										p.totalBet += iShowHandMoney;
										lastBetPlayerIndex = currentPlayerIndex;
										gameRaiseCount++;
									}
								}
								break;
							case Player.DecisionType.Raise:
								// Raise first matches currentBet, then adds iDecision.money on
								// top. For example, currentBet 20, roundBet 0 and a raise of 10
								// cost 30 and leave currentBet at 30.
								double iRaiseMoney1 = currentBet - p.roundBet;
								p.gameMoney -= iRaiseMoney1;
								p.roundBet += iRaiseMoney1;
								p.totalBet += iRaiseMoney1;
								iRaiseMoney1 = iDecision.money;
								currentBet += iRaiseMoney1;
								p.gameMoney -= iRaiseMoney1;
								p.roundBet += iRaiseMoney1;
								p.totalBet += iRaiseMoney1;

								lastBetPlayerIndex = currentPlayerIndex;
								gameRaiseCount++;
								p.deceive += (float)(0.01 * iRaiseMoney1 / coreRule.GetOneBetMin());
								p.deceive = Clamp(p.deceive, 0, 1);
								break;
							case Player.DecisionType.Fold:
								// The folder's round bet goes into the pot at once. Zeroing
								// roundBet keeps the round-end sweep from counting it twice, and
								// the Fold mark set by askDecision keeps this player out of later
								// turns.
								currentPot += p.roundBet;
								p.roundBet = 0;
								break;
						}
						if (coreListener != null) {
							coreListener.OnPlayerDecisionEnd(this, p);
						}
						gameState = STATE_DECISION_END;
					}
					break;

				case STATE_DECISION_END:
					// Counts players still in the set, all-in players included. With one or none
					// left the round is forced to end. Otherwise the turn passes to the next seat
					// that can act, or stops at lastBetPlayerIndex.
					int iNotFoldCount = getNotFoldCount();
					if (iNotFoldCount <= 1) {
						forceRoundEndFlag = true;
					} else {
						currentPlayerIndex = getNextPlayer(currentPlayerIndex, true);
					}
					// The round closes when forced or when the turn reaches the last bettor; every
					// PLAYING player's round bet is then swept into the pot.
					if (forceRoundEndFlag || currentPlayerIndex == lastBetPlayerIndex) {
						forceRoundEndFlag = false;
						for (int i = 0; i < playersArray.Length; i++) {
							if (playersArray[i] != null) {
								if (playersArray[i].state == Player.PLAYING) {
									currentPot += playersArray[i].roundBet;
									playersArray[i].roundBet = 0;
								}
							}
						}
						// A lone survivor ends the set at once, with no more cards dealt.
						if (iNotFoldCount <= 1) {
							if (coreListener != null) {
								coreListener.OnRoundEnd(this, gameRoundCount);
							}
							gameState = STATE_ONE_SET_END;
							break;
						}
						// After rounds 1 to 3, each remaining player gets the card at offset
						// gameRoundCount + 1 (2, then 3, then 4). Only the one dealt after round
						// 3, the fifth card, is hidden.
						if (gameRoundCount <= 3) {
							for (int i = 0; i < playersArray.Length; i++) {
								if (playersArray[i] != null) {
									if (playersArray[i].state == Player.PLAYING && playersArray[i].getLastDecision() != Player.DecisionType.Fold) {
										Card[] cards = getPokerCards(i, new int[] { 2 + gameRoundCount - 1 });
										cards[0].isBurnCard = gameRoundCount == 3;
										playersArray[i].dealCards(cards);
									}
								}
							}
						}
						if (coreListener != null) {
							coreListener.OnRoundEnd(this, gameRoundCount);
						}
						// Round 5 is the last betting round with all cards out; after it the set
						// is settled.
						if (gameRoundCount >= 5) {
							gameState = STATE_ONE_SET_END;
						} else {
							gameState = STATE_ROUND_START;
						}

					} else {
						// The round continues, so the next player's options are rebuilt.
						gameState = STATE_DECISION_START;
					}
					break;
				case STATE_ONE_SET_END:
					int iPlayerPlayingCount = 0;
					Player iSetLastPlayer = null;
					// Every player still in has all cards opened and a hand set computed from all
					// of them.
					for (int i = 0; i < playersArray.Length; i++) {
						if (playersArray[i] != null) {
							if (isPlayerCouldPlay(playersArray[i])) {
								List<Card> cards = playersArray[i].getCards();
								for (int j = 0; j < cards.Count; j++) {
									cards[j].isBurnCard = false;
								}
								playersArray[i].resultSet = Card.CheckSet(playersArray[i].getCards(), false);
								iPlayerPlayingCount++;
								iSetLastPlayer = playersArray[i];
							}
						}
					}
					if (iPlayerPlayingCount <= 1) {
						winnerPlayer = iSetLastPlayer;
					} else {
						// Seats are scanned in order. A later hand takes over as winner when its
						// Compare against the current best returns 0, so the outcome follows
						// Card.CardSet.Compare.
						Card.CardSet iCompareSet = null;
						for (int i = 0; i < playersArray.Length; i++) {
							if (playersArray[i] != null) {
								if (playersArray[i].state == Player.PLAYING && playersArray[i].getLastDecision() != Player.DecisionType.Fold) {
									if (iCompareSet == null || playersArray[i].resultSet.Compare(iCompareSet) == 0) {
										iCompareSet = playersArray[i].resultSet;
										winnerPlayer = playersArray[i];
									}
								}
							}
						}
					}

					// Commission, clamped to 0..1, is taken only from what the other players put
					// in. Example: pot 300, winner's totalBet 100, commission 0.1. The others' 200
					// yields 20, so the pot becomes 280; with win addition 0.5 the winner also
					// gets 100, and gameMoney rises by 380.
					double commision = Clamp(coreRule.GetCommision(), 0, 1);
					double totalNotWinnerBet= currentPot - winnerPlayer.totalBet;
					commisionMoney = totalNotWinnerBet * commision;
					currentPot = winnerPlayer.totalBet + totalNotWinnerBet - commisionMoney ;
					winnerPlayer.winAdditionMoney = totalNotWinnerBet * winnerPlayer.getWinAddition();
					winnerPlayer.gameMoney += currentPot + winnerPlayer.winAdditionMoney;
					winnerPlayer.deceive -= 0.05f;
					winnerPlayer.deceive = Clamp(winnerPlayer.deceive, 0, 1);
					if (coreListener != null) {
						coreListener.OnOneSetEnd(this, gameSetCount);
					}
					// Returning to NONE reseats players, so the next set starts on the following
					// calls if enough players remain.
					gameState = STATE_NONE;
					break;
			}
		}

        public void setRule(ICoreRule rule) {
            coreRule = rule;
        }

        public ICoreRule getRule() {
            return coreRule;
        }

        ///<summary> Get game's round count. </summary>
        public int getRoundCount() {
            // Reports 1 before any round has started in the set.
            return gameRoundCount <= 0 ? 1 : gameRoundCount;
        }

        ///<summary> Get the player who bet highest. </summary>
        public Player getBeterPlayer() {
            if (gameBeter == -1) {
                return null;
            }
            return playersArray[gameBeter];
        }

        ///<summary> Get player array's length. </summary>
        public int getPlayerMaxCount() {
            return playersArray.Length;
        }

        ///<summary> Get count of players in this round. </summary>
        public int getPlayerExistCount() {
           // Counts every non-null slot in playersArray, whatever that player's state.
           int existCount =0;
            for (int i = 0; i < playersArray.Length; i++) {
                if (playersArray[i] != null) {
                    existCount++;
                }
            }
            return existCount;
        }

        ///<summary> Get player by index in this round. </summary>
        public Player getPlayerInPlay(int index) {
            return playersArray[index];
        }

        ///<summary> Get player by index in seat </summary>
        public Player getPlayerInSeat(int index) {
            return currentArray[index];
        }

        ///<summary> Add a player in a position. You can add player only when system is not running. </summary>
        public void addPlayer(Player player, int positionIndex) {
            // A player with no money, or a seat that is taken, is ignored without notice. A seated
            // player waits until the next STATE_NONE pass moves them into play.
            if (player.gameMoney <= 0) {
                return;
            }
            if (currentArray[positionIndex] != null) {
                return;
            }
            currentArray[positionIndex] = player;
            player.state = Player.WAITING;
            player.core = this;
        }

        ///<summary> Remove a player by it's position index. You can remove player only when system is not running. </summary>
        public void removePlayer(int positionIndex) {
            // Marks the player NONE so that update() passes them over. If they are in the current
            // set, their round bet goes to the pot at once; what they put in earlier is already in
            // the pot.
            Player result = currentArray[positionIndex];
            if (result != null) {
                currentArray[positionIndex] = null;
                result.state = Player.NONE;
                if (result == playersArray[positionIndex] && result.roundBet > 0) {
                    currentPot += result.roundBet;
                    result.roundBet = 0;
                }
            }
        }

        ///<summary> Remove a player</summary>
        public void removePlayer(Player player) {
            // Only the first seat holding this player is cleared.
            for (int i = 0; i < currentArray.Length; i++) {
                if (currentArray[i] == player) {
                    removePlayer(i);
                    break;
                }
            }
        }

        ///<summary> Get max money that player allows to bet. </summary>
        public double getMaxBetAble(Player player) {
            // The most this player can commit this round is their own stack plus round bet, capped
            // by the smallest such total among others who can still act. When nobody else can act,
            // getOtherPlayerMin returns 0, and so does this.
            return Min(getOtherPlayerMin(player), player.gameMoney + player.roundBet);
        }

        ///<summary> Get pot in game. </summary>
        public double getTotalPot() {
            return currentPot;
        }

        ///<summary> Get the player wins this game. </summary>
        public Player getWinnerPlayer() {
            return winnerPlayer;
        }

        internal void log(string message) {
            // Without a debugger, log, warning and error messages are dropped.
            if (debugger != null) {
                debugger.Log(message);
            }
        }

        internal void warning(string message) {
            if (debugger != null) {
                debugger.Warning(message);
            }
        }

        internal void error(string message) {
            if (debugger != null) {
                debugger.Error(message);
            }
        }

        internal static int Random(int min, int max) {
            if (_random == null) {
                _random = new System.Random();
            }
            // The upper bound is exclusive, as with System.Random.Next.
            return _random.Next(min, max);
        }

        internal static double RandomDouble(double min, double max) {
            if (_random == null) {
                _random = new System.Random();
            }
            // Returns a value in [min, max), scaled from NextDouble.
            return min + _random.NextDouble() * (max - min);
        }

        /// <summary>
        /// The amount each player's roundBet must reach to stay in the current round.
        /// </summary>
        internal double currentBet {
            get {
                return sensitiveData == null ? _currentBet : sensitiveData.GetDouble(TAG_CURRENT_BET);
            }
            set {
                if (sensitiveData == null) {
                    _currentBet = value;
                } else {
                    sensitiveData.SetDouble(TAG_CURRENT_BET, value);
                }
            }
        }
        internal double currentPot { //奖池
            get {
                return sensitiveData == null ? _currentPot : sensitiveData.GetDouble(TAG_CURRENT_POT);
            }
            set {
                if (sensitiveData == null) {
                    _currentPot = value;
                } else {
                    sensitiveData.SetDouble(TAG_CURRENT_POT, value);
                }
            }
        }
        internal double commisionMoney { //抽成
            get {
                return sensitiveData == null ? _commisionMoney : sensitiveData.GetDouble(TAG_COMMISION);
            }
            set {
                if (sensitiveData == null) {
                    _commisionMoney = value;
                } else {
                    sensitiveData.SetDouble(TAG_COMMISION, value);
                }
            }
        }
        /// <summary>
        /// Cards are read by position and not removed. For example, seat 2 with offset 3 reads
        /// pokerList[13].
        /// </summary>
        internal Card[] getPokerCards(int playerIndex, int[] cardIndices) {
            Card[] result = new Card[cardIndices.Length];
            for (int i = 0; i < result.Length; i++) {
                result[i] = pokerList[playerIndex * 5 + cardIndices[i]];
            }
            return result;
        }

        /// <summary>
        /// Walks forward and wraps to 0, skipping empty, inactive, broke, all-in and folded seats.
        /// With stopInLastBet, reaching lastBetPlayerIndex returns it even if that seat can no
        /// longer act, so the turn there closes the round.
        /// </summary>
        private int getNextPlayer(int current, bool stopInLastBet) {
            current++;
            if (current >= playersArray.Length) {
                current = 0;
            }
            if (stopInLastBet && current == lastBetPlayerIndex) {
                return current;
            }
            if (playersArray[current] == null || playersArray[current].state != Player.PLAYING || playersArray[current].gameMoney <= 0 || playersArray[current].getLastDecision() == Player.DecisionType.ShowHand || playersArray[current].getLastDecision() == Player.DecisionType.Fold) {
                return getNextPlayer(current, stopInLastBet);
            }
            return current;
        }
        /// <summary>
        /// Counts players who can still make a betting decision: PLAYING, holding money, and
        /// neither all-in nor folded.
        /// </summary>
        private int getBetableCount() {
            int size = 0;
            for (int i = 0; i < playersArray.Length; i++) {
                if (playersArray[i] != null && playersArray[i].state == Player.PLAYING && playersArray[i].gameMoney > 0 && playersArray[i].getLastDecision() != Player.DecisionType.ShowHand && playersArray[i].getLastDecision() != Player.DecisionType.Fold) {
                    size++;
                }
            }
            return size;
        }
        private int getNotFoldCount() {
            int size = 0;
            for (int i = 0; i < playersArray.Length; i++) {
                if (isPlayerCouldPlay(playersArray[i])) {
                    size++;
                }
            }
            return size;
        }
        /// <summary>
        /// True for a player still in the set: PLAYING, not folded, and either holding money or
        /// all-in.
        /// </summary>
        internal bool isPlayerCouldPlay(Player player) {
            return player != null && player.state == Player.PLAYING && (player.gameMoney > 0 || (player.getLastDecision() == Player.DecisionType.ShowHand)) && player.getLastDecision() != Player.DecisionType.Fold;
        }
        /// <summary>
        /// Returns 0 when no other player can act.
        /// </summary>
        internal double getOtherPlayerMax(Player player, bool withRoundBet = true) {
            double result = 0;
            for (int i = 0; i < playersArray.Length; i++) {
                if (player != playersArray[i] && playersArray[i] != null && playersArray[i].state == Player.PLAYING && playersArray[i].gameMoney > 0 && playersArray[i].getLastDecision() != Player.DecisionType.ShowHand && playersArray[i].getLastDecision() != Player.DecisionType.Fold) {
                    result = Max(result, playersArray[i].gameMoney + (withRoundBet ? playersArray[i].roundBet : 0));
                }
            }
            return result;
        }
        internal double getOtherPlayerMin(Player player, bool withRoundBet = true) {
            // -1 marks that no player has been found yet; it becomes 0 if no other player can act.
            double result = -1;
            for (int i = 0; i < playersArray.Length; i++) {
                if (player != playersArray[i] && playersArray[i] != null && playersArray[i].state == Player.PLAYING && playersArray[i].gameMoney > 0 && playersArray[i].getLastDecision() != Player.DecisionType.ShowHand && playersArray[i].getLastDecision() != Player.DecisionType.Fold) {
                    double leftMoney = playersArray[i].gameMoney + (withRoundBet ? playersArray[i].roundBet : 0);
                    if (result == -1) {
                        result = leftMoney;
                    } else {
                        result = Min(result, leftMoney);
                    }
                }
            }
            if (result == -1) {
                return 0;
            }
            return result;
        }
        /// <summary>
        /// Includes every PLAYING seat. isAnyOneShowHandElse is the same check with one given
        /// player left out.
        /// </summary>
        internal bool isAnyOneShowHand() {
            for (int i = 0; i < playersArray.Length; i++) {
                if (playersArray[i] != null && playersArray[i].state == Player.PLAYING && playersArray[i].getLastDecision() == Player.DecisionType.ShowHand) {
                    return true;
                }
            }
            return false;
        }
        internal bool isAnyOneShowHandElse(Player elsePlayer) {
            for (int i = 0; i < playersArray.Length; i++) {
                if (playersArray[i] != null && playersArray[i] != elsePlayer && playersArray[i].state == Player.PLAYING && playersArray[i].getLastDecision() == Player.DecisionType.ShowHand) {
                    return true;
                }
            }
            return false;
        }
        private void shuffleCards(int count = 1) {
            ShuffleCards(count, pokerList);
        }

        internal static double Clamp(double value, double min, double max) {
            if (value < min) {
                value = min;
            } else if (value > max) {
                value = max;
            }
            return value;
        }
        internal static float Clamp(float value, float min, float max) {
            if (value < min) {
                value = min;
            } else if (value > max) {
                value = max;
            }
            return value;
        }
        /// <summary>
        /// On equal values Max and Min return the first argument.
        /// </summary>
        internal static double Max(double value1, double value2) {
            return value1 >= value2 ? value1 : value2;
        }
        internal static double Min(double value1, double value2) {
            return value1 <= value2 ? value1 : value2;
        }

        ///<summary> 自定义牌堆 </summary>
        public interface ICustomCards {
            /// <summary>
            /// 做两副手牌
            /// </summary>
            /// <param name="setCount">套牌数（前面发了几副牌了，每发一套增1，以便控制发牌）</param>
            Card[] CreateCustomCards(Core core, int setCount);
        }

        ///<summary> 调试器接口，用来接收核心的调试信息 </summary>
        public interface IDebugger {
            /// <summary>
            /// 核心调试信息，可以打开日志文件写入个文件内存之类的
            /// </summary>
            /// <param name="message">日志信息</param>
            void Log(string message);
            /// <summary>
            /// 核心警告信息，有的话玩家可能玩不起来的
            /// </summary>
            /// <param name="message">警号信息</param>
            void Warning(string message);
            /// <summary>
            /// 核心错误信息，有的话会影响核心的正常运行
            /// </summary>
            /// <param name="message">错误信息</param>
            void Error(string message);
        }

    }
}

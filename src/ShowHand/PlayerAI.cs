/*
 * Chooses poker actions for a computer-controlled player through the Player.IBehaviour hooks.
 * MakeDecision returns null until the first hand card exists, then takes one of two paths. The
 * cheating path reads every active player's five cards from Core and compares the hands directly.
 * The normal path estimates a win rate by playing out calculate random deals in simulateGame, then
 * passes that rate through a chain of random rolls for fold, all-in, call or raise, sizing raises
 * with calculateProfit. Most returned decisions are first checked against possibleDecisions, and
 * the only state kept between calls is callAdditionCount.
 */
using System.Collections.Generic;

namespace ShowHand
{
    public class PlayerAI : Player.IBehaviour
    {
        /// <summary>
        /// Clamped to 0..1 on each normal decision and written back. It weighs 0.2 against the win
        /// rate in the continue and all-in rolls and 0.5 in the raise roll. On its own it sets the
        /// all-in chance when at most a minimum bet would remain after calling.
        /// </summary>
        public float personality = 0.5f;
        /// <summary>
        /// Raise sizing stops once calculateProfit falls to this value or below; since that ratio
        /// never drops under the win rate, a win rate above this value leaves the stop to the stack
        /// and round limits.
        /// </summary>
        public float profit = 0.8f;
        /// <summary>
        /// Number of simulated deals per normal decision, and the divisor that turns the win count
        /// into winRate.
        /// </summary>
        public int calculate = 100;//计算次数
        /// <summary>
        /// Added to callAdditionCount each time the normal path reaches its raise branch.
        /// </summary>
        public float callAddition = 0f;
        /// <summary>
        /// Fraction of the remaining stack that the amount to call must reach before the extra fold
        /// roll is made.
        /// </summary>
        public float betRateTofold = 0.2f;

        /// <summary>
        /// Selects makeDecisionCheat, which looks at every player's hidden cards.
        /// </summary>
        public bool isCheater = false;
        /// <summary>
        /// The four fields below drive only the cheating path: budget is budgetRate of the stack,
        /// winBoundary and loseBoundary are fractions of that budget, and uncertainty is the chance
        /// of adding noise to the target and of flipping the win flag in the call test.
        /// </summary>
        public float budgetRate = 0.2f;
        public float winBoundary = 0.5f;
        public float loseBoundary = 0.3f;
        public float uncertainty = 0.5f;

        /// <summary>
        /// Grows by callAddition per raise branch and is subtracted from the raise chance, so
        /// repeated raises make later calls more likely; nothing in this class lowers it.
        /// </summary>
        private float callAdditionCount = 0f;

        public Player.Decision MakeDecision(Player.DecisionType[] possibleDecisions, Core core, Player player)
        {
            // Without a first hand card there is nothing to evaluate, so no decision is returned.
            if (player.handCards[0] == null)
                return null;

            if (isCheater)
            {
                return makeDecisionCheat(possibleDecisions, core, player);
            }
            else
            {
                return makeDecisionNormally(possibleDecisions, core, player);
            }
        }

        public int FlipCard(Core core, Player player)
        {
            // Picks the card to flip at random, without looking at the hand.
            return Core.Random(0, 4);
        }

        private Player.Decision makeDecisionCheat(Player.DecisionType[] possibleDecisions, Core core, Player player)
        {
            int selfIndex = -1;
            // One slot per seat so indexes match core.playersArray; seats that can't play stay
            // null, and selfIndex is found in the same pass.
            Card[][] handCards = new Card[core.playersArray.Length][];
            for (int i = 0; i < core.playersArray.Length; i++)
            {
                if (!core.isPlayerCouldPlay(core.playersArray[i]))
                    continue;

                if (core.playersArray[i] == player)
                    selfIndex = i;

                handCards[i] = core.getPokerCards(i, new int[] { 0, 1, 2, 3, 4 });
            }

            List<Card.CardSet> sets = new List<Card.CardSet>();
            for (int i = 0; i < handCards.Length; i++)
            {
                sets.Add(Card.CheckSet(handCards[i], false));
            }

            // isWin stays true only if no other hand beats this player's; a Compare result of 1 is
            // treated as this player losing.
            bool isWin = true;
            for (int i = 0; i < sets.Count; i++)
            {
                if (i == selfIndex || sets[i] == null)
                    continue;

                int result = sets[selfIndex].Compare(sets[i]);
                if (result == 1)
                {
                    isWin = false;
                    break;
                }
            }

            // Example: gameMoney 1000 and budgetRate 0.2 give budget 200, winBound 100 with
            // winBoundary 0.5 and loseBound 60 with loseBoundary 0.3; a winning hand then targets
            // 100 to 200 and a losing one 0 to 100.
            double budget = budgetRate * player.gameMoney;
            double winBound = winBoundary * budget;
            double loseBound = loseBoundary * budget;
            double betMoney;

            if (isWin)
            {
                betMoney = Core.RandomDouble(winBound, budget);
            }
            else
            {
                betMoney = Core.RandomDouble(0, winBound);
            }

            // With chance uncertainty the target moves by up to a whole budget either way, so a
            // losing hand can still bet big and a winning one can drop to a check; negative
            // results become 0.
            if (Core.Random(0, 100) < uncertainty * 100)
            {
                betMoney += Core.RandomDouble(-budget, budget);
                if (betMoney < 0)
                    betMoney = 0;
            }

            // A target at or below loseBound means no real stake: check when allowed, otherwise
            // fold.
            if (betMoney <= loseBound)
            {
                if (Player.containsDecision(Player.DecisionType.Check, possibleDecisions))
                    return new Player.Decision(Player.DecisionType.Check, 0);
                else
                    return new Player.Decision(Player.DecisionType.Fold, 0);
            }
            else if (betMoney <= core.currentBet)
            {
                // Calls when the target is more than a third of currentBet, or when the win flag
                // after the random flip is false. A losing hand usually passes the second test,
                // while a winning hand with a small target usually skips the call and falls
                // through to check, bet or raise. Example: target 80 against currentBet 300 fails
                // the first test, since 240 is not above 300.
                if (betMoney * 3 > core.currentBet || !(Core.Random(0, 100) < uncertainty * 100 ? !isWin : isWin))
                {
                    if (Player.containsDecision(Player.DecisionType.Call, possibleDecisions))
                        return new Player.Decision(Player.DecisionType.Call, 0);
                    else if (Player.containsDecision(Player.DecisionType.Check, possibleDecisions))
                        return new Player.Decision(Player.DecisionType.Check, 0);
                    else
                        return new Player.Decision(Player.DecisionType.Fold, 0);
                }
            }

            // Reached when the target exceeds currentBet or the call branch declined. When Check
            // is allowed it is taken half the time. A raise is the part of the target above
            // currentBet.
            if (Player.containsDecision(Player.DecisionType.Check, possibleDecisions) && Core.Random(0, 100) < 50)
                return new Player.Decision(Player.DecisionType.Check, 0);
            else if (Player.containsDecision(Player.DecisionType.Bet, possibleDecisions))
                return new Player.Decision(Player.DecisionType.Bet, betMoney);
            else if (Player.containsDecision(Player.DecisionType.Raise, possibleDecisions))
                return new Player.Decision(Player.DecisionType.Raise, betMoney - core.currentBet);
            else
                return new Player.Decision(Player.DecisionType.ShowHand, 0);

        }

        private Player.Decision makeDecisionNormally(Player.DecisionType[] possibleDecisions, Core core, Player player)
        {
            // One slot per seat, null where the player can't play, so simulateGame and
            // calculateProfit index it like core.playersArray; count is the number of non-null
            // slots.
            List<Player> playerList = new List<Player>();
            int count = 0;//记录未弃牌玩家数量
            for (int i = 0; i < core.playersArray.Length; i++)
            {
                if (core.isPlayerCouldPlay(core.playersArray[i]))
                {
                    playerList.Add(core.playersArray[i]);
                    count++;
                }
                else
                {
                    playerList.Add(null);
                }
            }
            int winCount = 0;
            for (int i = 0; i < calculate; i++)
            {
                if (simulateGame(core, playerList, player))
                {
                    winCount++;
                }
            }

            // Share of simulated deals this player won; the same rate feeds every roll below.
            float winRate = (float)winCount / (float)calculate;

            personality = Core.Clamp(personality, 0, 1);

            float isCall;

            // A rate at or above the fair share 1/count always continues. Example: with 3 active
            // players a rate of 0.4 gives 1, while a rate of 0.2 with personality 0.5 gives
            // 0.2*0.8 + 0.5*0.2 = 0.26, about a 74% chance of the fold branch below.
            if (winRate >= 1f / count)
                isCall = 1;
            else
                isCall = winRate * 0.8f + personality * 0.2f;

            if (winRate == 0)   //如果在随机得出的算法中胜率为0，一定弃牌，防止无法卡上限制利润时强行跟注
                isCall = 0;

            //是否要弃牌
            if (Core.Random(0, 100) >= isCall * 100)
            {
                // A check costs nothing, so it is taken instead of folding when allowed.
                if (core.currentBet <= 0 && Player.containsDecision(Player.DecisionType.Check, possibleDecisions))
                    return new Player.Decision(Player.DecisionType.Check, 0);

                // Share of the money this player controls that is already bet this round. With
                // something in, the player continues with chance 1 - ratio, else folds; example:
                // roundBet 100 and gameMoney 300 give ratio 0.25, a 75% chance to continue.
                float ratio = Core.Clamp((float)(player.roundBet / (player.gameMoney + player.roundBet)), 0, 1);
                if (player.roundBet > 0 && (Core.Random(0, 100) < (1 - ratio) * 100))
                {

                }
                else
                {
                    return new Player.Decision(Player.DecisionType.Fold, 0);
                }
            }

            //是否要梭哈
            double needMoney = core.currentBet - player.roundBet;
            // needMoney is what remains to match currentBet; if the stack can't cover it, the only
            // ways on are all-in or fold, settled by the same mixed win-rate roll.
            if (player.gameMoney <= needMoney)
            {
                if (Core.Random(0, 100) < (winRate * 0.8f + personality * 0.2f) * 100)
                {
                    return new Player.Decision(Player.DecisionType.ShowHand, player.gameMoney);
                }
                else
                {
                    return new Player.Decision(Player.DecisionType.Fold, 0);
                }
            }

            //下注额是否足够让人弃牌
            if (needMoney / player.gameMoney >= betRateTofold && Core.Random(0, 100) >= (winRate * 0.8f + personality * 0.2f) * 100)
            {
                // Reached when calling costs at least betRateTofold of the stack and the mixed
                // roll fails; example: needMoney 50 of gameMoney 200 is 0.25, which passes the
                // default 0.2.
                return new Player.Decision(Player.DecisionType.Fold, 0);
            }

            //加注量是否能符合利润
            double OneBetMin = core.getRule().GetOneBetMin();
            double canUseMoneyCount = player.gameMoney - needMoney;
            // canUseMoneyCount is the stack left after calling. With at most one minimum bet left
            // there is no room to raise, so the player goes all-in with chance personality, else
            // checks, calls or folds.
            if (canUseMoneyCount <= OneBetMin)
            {
                if (Core.Random(0, 100) < personality * 100)
                    return new Player.Decision(Player.DecisionType.ShowHand, player.gameMoney);
                else if (core.currentBet <= 0 && Player.containsDecision(Player.DecisionType.Check, possibleDecisions))
                    return new Player.Decision(Player.DecisionType.Check, 0);
                else if (Player.containsDecision(Player.DecisionType.Call, possibleDecisions))
                    return new Player.Decision(Player.DecisionType.Call, 0);
                else
                    return new Player.Decision(Player.DecisionType.Fold, 0);
            }


            // Calls unless the raise roll succeeds; the raise chance is winRate*0.5 +
            // personality*0.5 minus callAdditionCount, e.g. 0.4 and 0.5 give 0.45, or 0.35 once
            // callAdditionCount reaches 0.1.
            if (Core.Random(0, 100) >= (winRate * 0.5f + personality * 0.5f) * 100 - callAdditionCount * 100 && Player.containsDecision(Player.DecisionType.Call, possibleDecisions))
            {
                return new Player.Decision(Player.DecisionType.Call, 0);
            }

            //随机选取一个加注次数
            int rounds = 1;     //回合数
            // randomRounds comes from Core.Random(1, 5) and randomAvoid is 4; the round limit
            // applies only when randomRounds is below randomAvoid, otherwise only the profit test
            // and the stack end the loop.
            int randomRounds = Core.Random(rounds, rounds + 4);     //限制的回合数
            int randomAvoid = rounds + 3;       //保底回合数

            // Example: needMoney 100 and OneBetMin 50 give 150, which floating moves to somewhere
            // from 120 to 180; anything under 150 is lifted back to 150 by the first clamp in the
            // loop.
            double realMoney = floating(needMoney + OneBetMin * rounds);

            // Adds one minimum bet per pass until the profit test or the round cap stops it, or
            // the amount above the call reaches canUseMoneyCount.
            while (true)
            {
                //1回合时加注量与下注金额的差应该高于最小金额
                if (realMoney < needMoney + OneBetMin)
                    realMoney = needMoney + OneBetMin;

                //如果加注量大于玩家能用的最大金额则加注量为最大金额
                if (realMoney - needMoney >= canUseMoneyCount)
                {
                    // Capping at the whole stack makes the branch after the loop return an all-in.
                    realMoney = needMoney + canUseMoneyCount;
                    break;
                }

                //比较真正的利润，计算最大下注
                float trueProfit = calculateProfit(core, winRate, realMoney, playerList);

                // Example with winRate 0.5, pot 200 and needMoney 0: an amount of 50 gives about
                // 0.83, above the default profit 0.8, so another minimum is added; 100 gives 0.75
                // and stops.
                if (trueProfit <= profit || (randomRounds < randomAvoid && rounds >= randomRounds))
                    break;

                rounds++;

                // Each pass rebuilds the amount from one more minimum bet with fresh noise, rather
                // than adding to the previous amount.
                realMoney = floating(needMoney + OneBetMin * rounds);
            }

            // Not reached while the clamps above keep realMoney at least one minimum bet over the
            // call.
            if (realMoney <= needMoney)
            {
                //如果加注的的情况下利润小于无-加注时的利润，跟注/check
                if (core.currentBet <= 0 && Player.containsDecision(Player.DecisionType.Check, possibleDecisions))
                    return new Player.Decision(Player.DecisionType.Check, 0);
                else if (Player.containsDecision(Player.DecisionType.Call, possibleDecisions))
                    return new Player.Decision(Player.DecisionType.Call, 0);
                else if (Player.containsDecision(Player.DecisionType.ShowHand, possibleDecisions))
                    return new Player.Decision(Player.DecisionType.ShowHand, 0);
                else
                    return new Player.Decision(Player.DecisionType.Fold, 0);
            }
            else if (realMoney - needMoney >= canUseMoneyCount)
            {
                // All-in with what is left after the call, the amount set by the cap in the loop.
                return new Player.Decision(Player.DecisionType.ShowHand, canUseMoneyCount);
            }
            else
            {
                // With nothing bet yet, the player opens with a Bet of the part above the call.
                if (core.currentBet <= 0 && Player.containsDecision(Player.DecisionType.Bet, possibleDecisions))
                    return new Player.Decision(Player.DecisionType.Bet, realMoney - needMoney);

                // Only reached when no Bet was returned above, so opening bets don't raise the
                // count.
                callAdditionCount += callAddition;

                if (Player.containsDecision(Player.DecisionType.Raise, possibleDecisions))
                    return new Player.Decision(Player.DecisionType.Raise, realMoney - needMoney);
                else if (Player.containsDecision(Player.DecisionType.ShowHand, possibleDecisions))
                    return new Player.Decision(Player.DecisionType.ShowHand, 0);
                else
                    return new Player.Decision(Player.DecisionType.Fold, 0);
            }
        }

        /// <summary>
        /// Plays out one random deal and reports whether this player ends with the best hand. Known
        /// cards go into five-slot hands: all of the deciding player's, and only opponents' cards
        /// not marked isBurnCard. Each copied card is removed from a fresh standard deck, which is
        /// then shuffled so every empty slot can be filled by a random draw.
        /// </summary>
        private bool simulateGame(Core core, List<Player> playerList, Player player)
        {
            List<Card> cards = new List<Card>(Core.CreateStandardCards());

            Card[][] handCards = new Card[playerList.Count][];

            for (int i = 0; i < playerList.Count; i++)
            {
                // Players not in the PLAYING state get no hand and take no part in the comparison.
                if (playerList[i] == null || playerList[i].state != Player.PLAYING)
                    continue;

                handCards[i] = new Card[5];

                for (int j = 0; j < playerList[i].handCards.Count; j++)
                {
                    if (playerList[i] != player && playerList[i].handCards[j].isBurnCard)
                        continue;

                    handCards[i][j] = playerList[i].handCards[j];

                    for (int k = 0; k < cards.Count; k++)
                    {
                        if (playerList[i].handCards[j] == cards[k])
                        {
                            cards.RemoveAt(k);
                            break;
                        }
                    }
                }
            }

            Core.ShuffleCards(3, cards);
            //填充没有发到的手牌
            for (int i = 0; i < handCards.Length; i++)
            {
                if (handCards[i] == null)
                    continue;

                for (int j = 0; j < handCards[i].Length; j++)
                {
                    if (handCards[i][j] == null)
                    {
                        int index = Core.Random(0, cards.Count);
                        handCards[i][j] = cards[index];
                        cards.RemoveAt(index);
                    }
                }
            }

            List<Card.CardSet> cardSets = new List<Card.CardSet>();

            for (int i = 0; i < handCards.Length; i++)
            {
                // Sets stay in seat order so maxIndex maps back to playerList; slots whose set is
                // null are skipped below.
                cardSets.Add(Card.CheckSet(handCards[i], true));
            }

            Card.CardSet maxSet = null;
            int maxIndex = -1;
            for (int i = 0; i < cardSets.Count; i++)
            {
                if (cardSets[i] == null)
                    continue;

                if (maxSet == null)
                {
                    maxSet = cardSets[i];
                    maxIndex = i;
                }
                else
                {
                    int compareResult = cardSets[i].Compare(maxSet);
                    // A result of 0 moves the lead to seat i for anyone, while 2 moves it only
                    // when seat i is the deciding player, so that case goes in its favour whatever
                    // order the seats come in.
                    if (compareResult == 0 || (compareResult == 2 && playerList[i] == player))    //主角吃牌
                    {
                        maxSet = cardSets[i];
                        maxIndex = i;
                    }
                }
            }

            if (maxIndex != -1 && playerList[maxIndex] == player)
                return true;

            return false;
        }

        /// <summary>
        /// Returns winRate*(pot + bet) / (winRate*pot + bet), the two divisions by bet cancelling;
        /// pot is the total pot plus every active seat's roundBet. The value is near 1 for a tiny
        /// bet and falls toward winRate as the bet grows, never below it, which is what lets the
        /// raise loop stop against profit.
        /// </summary>
        private static float calculateProfit(Core core, float winRate, double bet, List<Player> playerList)
        {
            double potMoney = core.getTotalPot();
            for (int i = 0; i < playerList.Count; i++)
            {
                if (playerList[i] != null)
                {
                    potMoney += playerList[i].roundBet;
                }
            }
            double trueProfit = winRate * (potMoney + bet) / bet;
            trueProfit = trueProfit / (((winRate) * potMoney + bet) / bet);

            return (float)trueProfit;
        }

        private static double floating(double money)
        {
            // Scales the amount by a whole-percent factor from Core.Random(-20, 20), so by at most
            // 20% either way.
            return money + money * ((double)Core.Random(-20, 20) / 100d);
        }
    }
}

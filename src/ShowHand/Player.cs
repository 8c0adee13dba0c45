using System.Collections.Generic;
using System;
namespace ShowHand {
    ///<summary>
    /// One Player in my game.
    ///</summary>
    public class Player {
        //The player state
        ///<summary> Player not in game. </summary>        
        public const int NONE = 0;
        ///<summary> Player waiting for join game. </summary>
        public const int WAITING = 1;
        ///<summary> Player playing game. </summary>
        public const int PLAYING = 2;

        /// <summary>
        /// 对外公开的
        /// 设置代理
        /// </summary>
        public IBehaviour behaviour {
            get {
                return _behaviour;
            }
            set {
                _behaviour = value;
            }
        }
        private const string TAG_GAME_MONEY = "SHGameMoney";
        private const string TAG_ROUND_BET = "SHRoundBet";
        private const string TAG_TOTAL_BET = "SHTotalBet";
        private const string TAG_WIN_ADDITION = "SHWinAddition";

        /// <summary>
        /// 对外公开的
        /// 玩家额外保存数据
        /// </summary>
        public object extraData {
            get {
                return _extraData;
            }
            set {
                _extraData = value;
            }
        }

        ///<summary> Money that player have </summary>
        public double gameMoney //用double应该是不会超范围的吧……
        {
            get {
                return sensitiveData == null ? _gameMoney : sensitiveData.GetDouble(TAG_GAME_MONEY);
            }
            internal set {
                if (sensitiveData == null) {
                    _gameMoney = value;
                } else {
                    sensitiveData.SetDouble(TAG_GAME_MONEY, value);
                }
            }
        }

        ///<summary> Money that player has bet in this round. </summary>
        public double roundBet {
            get {
                return sensitiveData == null ? _roundBet : sensitiveData.GetDouble(TAG_ROUND_BET);
            }
            internal set {
                if (sensitiveData == null) {
                    _roundBet = value;
                } else {
                    sensitiveData.SetDouble(TAG_ROUND_BET, value);
                }
            }
        }

        ///<summary> Money that player has bet in this game. </summary>
        public double totalBet {
            get {
                return sensitiveData == null ? _totalBet : sensitiveData.GetDouble(TAG_TOTAL_BET);
            }
            internal set {
                if (sensitiveData == null) {
                    _totalBet = value;
                } else {
                    sensitiveData.SetDouble(TAG_TOTAL_BET, value);
                }
            }
        }

        ///<summary> Additional won money by player addition which you can get it by getWinAddition(). </summary>
        public double winAdditionMoney {
            get {
                return sensitiveData == null ? _winAdditionMoney : sensitiveData.GetDouble(TAG_WIN_ADDITION);
            }
            internal set {
                if (sensitiveData == null) {
                    _winAdditionMoney = value;
                } else {
                    sensitiveData.SetDouble(TAG_WIN_ADDITION, value);
                }
            }
        }

        internal Core core;
        internal Card.CardSet resultSet;
        internal float deceive;
        internal List<Card> handCards;

        private double _gameMoney;
        private double _roundBet;
        private double _totalBet;
        private int playerState;
        private double _winAdditionMoney;


        //玩家决定
        //The player decision
        public enum DecisionType {
            ///<summary> Decide nothing, means invalid. </summary>
            None = 0b0,
            ///<summary> Decide bet. </summary>
            Bet = 0b10,
            ///<summary> Decide call </summary>
            Call = 0b100,
            ///<summary> Decide raise. </summary>
            Raise = 0b1000,
            ///<summary> Decide show hand. </summary>
            ShowHand = 0b10000,
            ///<summary> Decide check. </summary>
            Check = 0b100000,
            ///<summary> Decide fold </summary>
            Fold = 0b1000000,
        }

        ///<summary>
        /// The decision of player. 
        /// If you check a decision by a player or player do a decision ,this may be used. 
        ///</summary>
        public class Decision {
            ///<summary> Decision type. </summary>
            public DecisionType type;
            ///<summary> Decision money. </summary>
            public double money;
            ///<summary> Create a decision. </summary>
            public Decision() {
            }
            ///<summary> Create a decision. </summary>
            ///<param name="type">Decision type. </param>
            ///<param name="money">Decision money. </param>
            public Decision(DecisionType type, double money) {
                this.type = type;
                this.money = money;
            }
        }

        ///<summary>
        /// Player's Behaviour.
        /// A player may has their own behaviour, for example "simular player","a AI", "a dealer" or "muppet"
        ///</summary>
        public interface IBehaviour {
            /// <summary>
            /// 玩家决策，返回一个当前可以决策的值，赢的就是 DecisionType
            /// </summary>
            /// <returns>The decision.</returns>
            /// <param name="possibleDecisions">Possible decisions.</param>
            /// <param name="core">Core.</param>
            /// <param name="player">Player.</param>
            Decision MakeDecision(DecisionType[] possibleDecisions, Core core, Player player);

            /// <summary>
            /// 翻牌：返回第几个牌，0表示第一个配，1表示第五个牌
            /// </summary>
            /// <returns>The card.</returns>
            /// <param name="core">Core.</param>
            /// <param name="player">Player.</param>
            int FlipCard(Core core, Player player);
        }
        private Player.IBehaviour _behaviour;
        private ISensitiveData sensitiveData;
        private DecisionType lastDecision;
        private float winAddition;
        private object _extraData;

        private Player() {
            handCards = new List<Card>();
            winAddition = 0;
            playerState = NONE;
        }

        ///<summary>
        /// Create a player. 
        ///</summary>
        ///<param name="behaviour">Behaviour of this player have. If you want control player by your self, use Behaviour_Remote. </param>
        public static Player Create(IBehaviour behaviour, ISensitiveData sensitiveData = null) {
            // The private setters are assigned directly in the object initializer.
            return new Player() { _behaviour = behaviour, sensitiveData = sensitiveData};
        }

        internal void dealCards(Card[] cards) {
            handCards.AddRange(cards);
        }

        internal void resetCards() {
            handCards.Clear();
            resultSet = null;
        }

        ///<summary> Get hand cards of me. </summary>
        public List<Card> getCards() {
            return handCards;
        }

        ///<summary> Ask your decision to behaviour, you can get it by getLastDecision(). </summary>
        ///<param name="core">Core </param>
        ///<param name="possibleDecisions">Possible decisions of u, you can make it by "bitsToArray()", "arrayToBits()". </param>
        internal Decision askDecision(Core core, int possibleDecisions) {
            if (_behaviour == null) {
                core.warning("Player has no IBehaviour, askDecision() will never do anything.");
                return null;
            }
            Decision decision = _behaviour.MakeDecision(bitsToArray(possibleDecisions), core, this);
            // Anything outside the offered mask is rejected, and null is returned so that Core
            // asks again.
            if (decision != null && containsDecision(decision.type, possibleDecisions)) { //Check if decision content checks out
                ICoreRule rule = core.getRule();
                double iRuleBetMin = rule.GetOneBetMin();
                double iRuleBetMax = rule.GetOneBetMax();
                if (decision.type == DecisionType.Bet) {
                    if (decision.money < iRuleBetMin) {
                        decision.money = iRuleBetMin;
                    }
                    if (iRuleBetMax > 0 && decision.money > iRuleBetMax) {
                        decision.money = iRuleBetMax;
                    }
                    // A bet that reaches the player's own stack, or any other player's stack,
                    // becomes an all-in.
                    if (decision.money >= gameMoney || decision.money >= core.getOtherPlayerMin(this)) {
                        decision.type = DecisionType.ShowHand;
                    }
                } else if (decision.type == DecisionType.Raise) {
                    if (decision.money < iRuleBetMin) {
                        decision.money = iRuleBetMin;
                    }
                    if (iRuleBetMax > 0 && decision.money > iRuleBetMax) {
                        decision.money = iRuleBetMax;
                    }
                    // The raise becomes all-in if what it adds is at least what is left after
                    // matching. For example, stack 40, roundBet 10 and currentBet 30 give 40 + 10
                    // - 30 = 20 left, so a raise of 20 goes all-in.
                    if (decision.money >= gameMoney + roundBet - core.currentBet) {
                        decision.type = DecisionType.ShowHand;
                    }
                }
                // lastDecision is set only for an accepted decision, after any change to all-in
                // has been made.
                lastDecision = decision.type;
                return decision;
            }
            return null;
        }

        internal int askFlip(Core core) {
            if (_behaviour == null) {
                core.warning("Player has no IBehaviour, askFlip() will never do anything.");
                return -1;
            }
            return _behaviour.FlipCard(core, this);
        }

        internal void resetDecision() {
            lastDecision = DecisionType.None;
        }

        ///<summary> Get last decision of player. </summary>
        public DecisionType getLastDecision() {
            return lastDecision;
        }

        /// <summary> 
        /// Check if player could have some decision.
        /// </summary>
        ///<param name="possibles">Possible decisions. </param> 
        internal static bool containsDecision(DecisionType decision, DecisionType[] possibles) {
            return containsDecision(decision, arrayToBits(possibles));
        }

        ///<summary> this check decision by bits. </summary>
        internal static bool containsDecision(DecisionType decision, int possibles) {
            return containsDecision((int)decision, possibles);
        }

        ///<summary> this check decision by bits. </summary>
        internal static bool containsDecision(int decision, int possibles) {
            // All the bits in decision must be in the mask. None (0), an invalid decision, is
            // never contained.
            return decision != 0 && (possibles & decision) == decision;
        }

        ///<summary> Check if one decisions is help by array. </summary>
        public static bool ContainsDecision(DecisionType decision, DecisionType[] possibles) {
            for (int i = 0; i < possibles.Length; i++) {
                if (decision == possibles[i]) {
                    return true;
                }
            }
            return false;
        }

        internal void setLastDecision(DecisionType decision) {
            lastDecision = decision;
        }

        ///<summary> Convert by bits to array. </summary>
        internal static DecisionType[] bitsToArray(int bits) {
            List<DecisionType> result = new List<DecisionType>();
            foreach (DecisionType value in Enum.GetValues(typeof(DecisionType))) {
                // None is left out. Values come back in the order of the enum's values.
                if (value != DecisionType.None && (bits & (int)value) == (int)value) {
                    result.Add(value);
                }
            }
            return result.ToArray();
        }

        ///<summary> Convert by array to bits. </summary>
        internal static int arrayToBits(DecisionType[] decisions) {
            int result = 0b0;
            foreach (DecisionType decision in decisions) {
                // This adds the flags instead of ORing them, so a repeated entry would set a
                // different bit.
                result += (int)decision;
            }
            return result;
        }

        ///<summary> Get player state. </summary>
        public int state {
            get {
                return playerState;
            }
            internal set {
                playerState = value;
            }
        }

        ///<summary> Get card set of player. </summary>
        public Card.CardSet getResultSet() {
            return resultSet;
        }
        ///<summary> Get winTimes by player addition, this use to increase commision that player would be given. Most time, it's 0. </summary>
        public float getWinAddition() {
            return winAddition;
        }
        ///<summary> Set win addition help to increase commision this player do contribution. </summary>
        public void setWinAddition(float addition) {
            // This value multiplies the other players' stakes when the player wins. For example,
            // 0.5 with 200 from others adds 100.
            winAddition = addition;
        }
    }
}

/*
 * Models a playing card as a suit index and a rank index, and ranks hands of these cards for the
 * ShowHand game. CheckSet drops burn cards unless asked to keep them, then sorts the cards in
 * place from weakest to strongest with SortSmallToBig. It then calls the Find methods from royal
 * straight flush down to pair and returns the first CardSet any of them builds, or else a
 * high-card set. Each finder depends on that ascending order and returns a five-slot array whose
 * layout Compare reads by fixed index, so a finder and the matching Compare case have to change
 * together. Compare judges two sets of any type, and at equal rank a lower suit index wins.
 */
using System.Collections.Generic;
using UnityEngine;


namespace ShowHand {
    /// <summary>
    /// Suits and ranks are plain ints taken from the constants below. Create stores them unchecked,
    /// so an out-of-range value simply prints nothing for that part in debugInfo.
    /// </summary>
    public class Card {
        /// <summary>
        /// Suit indexes. Wherever two cards of the same rank are ordered, the lower index counts as
        /// stronger, so SPADE beats HEART, CLUB and DIAMOND.
        /// </summary>
        public const int SPADE = 0;
        public const int HEART = 1;
        public const int CLUB = 2;
        public const int DIAMOND = 3;
        /// <summary>
        /// Rank indexes run from 0 for a two up to 12 for an ace, so consecutive ranks differ by
        /// exactly 1. The straight finders rely on that when they add an offset to a rank.
        /// </summary>
        public const int NUM_2 = 0;
        public const int NUM_3 = 1;
        public const int NUM_4 = 2;
        public const int NUM_5 = 3;
        public const int NUM_6 = 4;
        public const int NUM_7 = 5;
        public const int NUM_8 = 6;
        public const int NUM_9 = 7;
        public const int NUM_10 = 8;
        public const int NUM_J = 9;
        public const int NUM_Q = 10;
        public const int NUM_K = 11;
        public const int NUM_A = 12;
        /// <summary>
        /// Hand types in ascending strength. Compare decides between different types by comparing
        /// these values directly, so their numeric order is the ranking.
        /// </summary>
        public const int SET_HIGH = 0;
        public const int SET_PAIR = 1;
        public const int SET_TWO_PAIR = 2;
        public const int SET_THREE_KIND = 3;
        public const int SET_STRAIGHT = 4;
        public const int SET_FLUSH = 5;
        public const int SET_FULL_HOUSE = 6;
        public const int SET_FOUR_KIND = 7;
        public const int SET_STRAIGHT_FLUSH = 8;
        public const int SET_ROYAL_STRAIGHT_FLUSH = 9;
        /// <summary>
        /// Count of hand types, one past the highest type value.
        /// </summary>
        public const int SET_COUNT = 10;

        // 花色
        private int _flower;
        // 牌的數值
        private int _number;

        /// <summary>
        /// Marks a card that CheckSet leaves out unless withBurnCard is true. It takes no part in
        /// equality, ordering or hashing.
        /// </summary>
        private bool _isBurnCard;
        
        /// <summary>
        /// Private so that cards are made only through Create.
        /// </summary>
        private Card() {
        }

        /// <summary>
        /// Builds a card with the burn flag cleared, and stores the suit and rank as given.
        /// </summary>
        public static Card Create(int flower, int number) {
            return new Card {
                _flower = flower,
                _number = number,
                _isBurnCard = false
            };
        }

        public int flower{
            get {
                return _flower;
            }
        }

        public int number{
            get {
                return _number;
            }
        }

        /// <summary>
        /// The only mutable state of a card; suit and rank are fixed once Create returns.
        /// </summary>
        public bool isBurnCard{
            get {
                return _isBurnCard;
            }
            set {
                _isBurnCard = value;
            }
        }

        /// <summary>
        /// Joins the suit name and the rank symbol with a hyphen, for example a HEART with NUM_10
        /// gives Heart-10.
        /// </summary>
        public string debugInfo{
            get {
                string str = string.Empty;
                switch (this.flower) {
                    case Card.SPADE:
                        str += "Spade-";
                        break;
                    case Card.HEART:
                        str += "Heart-";
                        break;
                    case Card.DIAMOND:
                        str += "Diamond-";
                        break;
                    case Card.CLUB:
                        str += "Club-";
                        break;
                }
                switch (this.number) {
                    case Card.NUM_A:
                        str += "A";
                        break;
                    case Card.NUM_2:
                        str += "2";
                        break;
                    case Card.NUM_3:
                        str += "3";
                        break;
                    case Card.NUM_4:
                        str += "4";
                        break;
                    case Card.NUM_5:
                        str += "5";
                        break;
                    case Card.NUM_6:
                        str += "6";
                        break;
                    case Card.NUM_7:
                        str += "7";
                        break;
                    case Card.NUM_8:
                        str += "8";
                        break;
                    case Card.NUM_9:
                        str += "9";
                        break;
                    case Card.NUM_10:
                        str += "10";
                        break;
                    case Card.NUM_J:
                        str += "J";
                        break;
                    case Card.NUM_Q:
                        str += "Q";
                        break;
                    case Card.NUM_K:
                        str += "K";
                        break;
                }
                return str;
            }
        }

        /// <summary>
        /// Works on a copy made by ToArray, so the list keeps its order even though the ranking
        /// sorts in place.
        /// </summary>
        public static CardSet CheckSet(List<Card> cardList, bool withBurnCard = false) {
            return CheckSet(cardList.ToArray(), withBurnCard);
        }

        /// <summary>
        /// Returns null for a null array or when nothing is left after burn cards are filtered.
        /// Otherwise it always returns a set, falling back to a high-card set.
        /// </summary>
        public static CardSet CheckSet(Card[] cards, bool withBurnCard = false) {
            if (cards == null ) {
                return null;
            }
            if (!withBurnCard) { // 過濾掉燒牌
                List<Card> list = new List<Card>();
                for(int i=0;i<cards.Length;i++) {
                    if (cards[i].isBurnCard)continue;
                    list.Add(cards[i]);
                }
                // The filtered copy replaces the argument here, so the sort below reorders the
                // caller's own array only when withBurnCard is true.
                cards = list.ToArray();
            }
            // For example, a hand made only of burn cards ends here with null.
            if (cards.Length == 0) {
                return null;
            }

            // Every finder assumes ascending rank order with the strongest suit last among equal
            // ranks. Without this step, cards of equal rank would not sit next to each other and
            // the finders would miss them.
            SortSmallToBig(cards);
            CardSet set = null;
            // Checked from strongest to weakest, so a hand matching several patterns, such as a
            // full house that also holds a pair, is reported as the strongest one.
            set = FindRoyalStraightFlush(cards);
            if (set != null) return set; // (1) 皇家同花順
            set = FindStraightFlush(cards);
            if (set != null) return set; // (2) 同花順
            set = FindFourKing(cards);
            if (set != null) return set; // (3) 四條
            set = FindFullHouse(cards);
            if (set != null) return set; // (4) 葫蘆
            set = FindFlush(cards);
            if (set != null) return set; // (5) 同花
            set = FindStraight(cards);
            if (set != null) return set; // (6) 順子
            set = FindThreeKing(cards);
            if (set != null) return set; // (7) 三條
            set = FindTwoPair(cards);
            if (set != null) return set; // (8) 兩對
            set = FindPair(cards);
            if (set != null) return set; // (9) 一對

            CardSet highSet = new CardSet();
            highSet.type = SET_HIGH;
            // Ascending order leaves the highest card last, and the five highest are kept. With
            // fewer than five cards the remaining slots stay null, and Compare skips them.
            highSet.cards = new Card[5];
            // Example: seven sorted cards give skip 2, so cards[2] to cards[6] fill slots 0 to 4
            // and the highest card lands in slot 4.
            int skip = cards.Length > 5 ? cards.Length - 5 : 0;
            for(int i=skip;i<cards.Length;i++){
                highSet.cards[i - skip] = cards[i];
            }
            return highSet;
        }

        /// <summary>
        /// Higher rank wins; at equal rank the lower suit index wins, so a SPADE seven is greater
        /// than a HEART seven. A null on either side makes the result false.
        /// </summary>
        public static bool operator >(Card a, Card b) {
            if ((a == null) || (b == null)) {
                return false;
            }
            return a.number > b.number || (a.number == b.number && a.flower < b.flower);
        }

        /// <summary>
        /// Mirror of the greater-than operator, also false when either side is null, so both
        /// operators can be false at once.
        /// </summary>
        public static bool operator <(Card a, Card b) {
            if ((a == null) || (b == null)) {
                return false;
            }
            return a.number < b.number || (a.number == b.number && a.flower > b.flower);
        }

        // this == b ?
        public static bool operator ==(Card a, Card b) {
            // ReferenceEquals is used instead of == so the null checks do not call this operator
            // again. Two nulls are equal, and a null is never equal to a card. Compare and
            // SortSmallToBig rely on this when they test slots for null.
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null)) {
                return true;
            }
            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null)) {
                return false;
            }
            // Identity is suit plus rank only, so two separately created cards with the same
            // values are equal whatever their burn flags.
            return (a.number == b.number && a.flower == b.flower);
        }

        public static bool operator !=(Card a, Card b) {
            return !(a == b);
        }
        

        /// <summary>
        /// Agrees with the == operator for non-null cards, which keeps collections that use Equals
        /// consistent with the operator.
        /// </summary>
        public override bool Equals(object obj) { 
            if ((obj == null) || !(obj is Card)) {
                return false;
            }
            Card c = obj as Card;
            return (c._flower == _flower && c._number == _number);
        }


        /// <summary>
        /// Equal cards get equal hashes, but different cards can collide: suit 1 with rank 0 and
        /// suit 0 with rank 1 both give 1.
        /// </summary>
        public override int GetHashCode() {
            return _flower ^ _number;
        }

        /// <summary>
        /// A ranked hand: its type and a five-slot array, with each slot's meaning set by the
        /// finder that built it. Unused slots are null.
        /// </summary>
        public class CardSet {
            /// <summary>
            /// One of the SET_ constants.
            /// </summary>
            public int type;
            public Card[] cards;

            public CardSet() {
            }

            /// <summary>
            /// Precondition: other is not null. Types are compared first, and only sets of the same
            /// type go on to the per-type tie-breaks below, where a lower suit index wins. Returns
            /// 2 only when every comparison made is equal.
            /// </summary>
            public int Compare(CardSet other) {
                //this大, return 0
                //other大, return 1
                //平手, return 2

                if (this.type > other.type) {
                    return 0;
                } else if (this.type < other.type) {
                    return 1;
                }
                // Each case reads the slots in the layout its finder produced, so the indexes here
                // must match the Find methods.
                switch (this.type) {
                    case SET_ROYAL_STRAIGHT_FLUSH:
                    case SET_STRAIGHT_FLUSH:
                    case SET_STRAIGHT:
                        // Straight-type arrays are ascending, so walking down from slot 4 compares
                        // the top card first. For an ace-low straight the ace sits in slot 0, so
                        // the five in slot 4 is what counts. Slots that are null on either side,
                        // as in a three- or four-card straight, are skipped.
                        for (int i = cards.Length - 1; i >= 0; i--) {
                            if (cards[i] == null || other.cards[i] == null)continue;
                            if (cards[i].number>other.cards[i].number) {
                                return 0;
                            } else if (cards[i].number < other.cards[i].number) {
                                return 1;
                            } else {
                                if (cards[i].flower < other.cards[i].flower) {
                                    return 0;
                                } else if (cards[i].flower > other.cards[i].flower) {
                                    return 1;
                                }
                            }
                        }
                        break;
                    // Four-of-a-kind layout: slots 0 to 3 hold the quad and slot 4 the kicker,
                    // which is null when the hand had no fifth card.
                    case Card.SET_FOUR_KIND:
                        if (cards[0].number>other.cards[0].number) {
                            return 0;
                        } else if (cards[0].number < other.cards[0].number) {
                            return 1;
                        }
                        // The kicker is compared only when both sides have one; otherwise the
                        // switch falls through to the tie result.
                        if (cards[4] != null && other.cards[4] != null) {
                            if (cards[4].number > other.cards[4].number) {
                                return 0;
                            } else if (cards[4].number < other.cards[4].number) {
                                return 1;
                            } else {
                                if (cards[4].flower < other.cards[4].flower) {
                                    return 0;
                                } else if (cards[4].flower > other.cards[4].flower) {
                                    return 1;
                                }
                            }
                        }
                        break;
                    // Full house layout: slots 0 to 2 are the triple and slots 3 and 4 the pair,
                    // so the triple's rank decides first and the pair's rank second.
                    case Card.SET_FULL_HOUSE:
                        if (cards[0].number > other.cards[0].number) {
                            return 0;
                        } else if (cards[0].number < other.cards[0].number) {
                            return 1;
                        }
                        if (cards[3].number > other.cards[3].number) {
                            return 0;
                        } else if (cards[3].number < other.cards[3].number) {
                            return 1;
                        }
                        // As a last resort, the pair with the stronger suit wins, taken as the
                        // lowest suit index between its two cards.
                        if (maxFlower(cards[3], cards[4]) < maxFlower(other.cards[3], other.cards[4])) {
                            return 0;
                        } else if (maxFlower(cards[3], cards[4]) > maxFlower(other.cards[3], other.cards[4])) {
                            return 1;
                        }
                        break;
                    // A flush compares all five ranks from the top down before any suit, so suits
                    // matter only when every rank matches.
                    case Card.SET_FLUSH:
                        for (int i = cards.Length - 1; i >= 0; i--) {
                            if (cards[i] == null || other.cards[i] == null)continue;
                            if (cards[i].number>other.cards[i].number) {
                                return 0;
                            } else if (cards[i].number < other.cards[i].number) {
                                return 1;
                            }
                        }
                        // Suits are then checked in the same top-down order, and the first slot
                        // whose suits differ decides.
                        for (int i = cards.Length - 1; i >= 0; i--) {
                            if (cards[i] == null || other.cards[i] == null) continue;
                            if (cards[i].flower < other.cards[i].flower) {
                                return 0;
                            } else if (cards[i].flower > other.cards[i].flower) {
                                return 1;
                            } 
                        }
                        break;
                    // Three-of-a-kind layout: slots 0 to 2 hold the triple and slots 3 and 4 the
                    // two kickers. After the triple's rank, the strongest suit among the three
                    // cards decides, and the kickers are not compared.
                    case Card.SET_THREE_KIND:
                        if (cards[0].number > other.cards[0].number) {
                            return 0;
                        } else if (cards[0].number < other.cards[0].number) {
                            return 1;
                        } 
                        if (maxFlower(cards[0], cards[1], cards[2]) < maxFlower(other.cards[0], other.cards[1], other.cards[2])) {
                            return 0;
                        } else if (maxFlower(cards[0], cards[1], cards[2]) > maxFlower(other.cards[0], other.cards[1], other.cards[2])) {
                            return 1;
                        }
                        break;
                    // Two-pair layout: slots 0 and 1 hold the lower pair, slots 2 and 3 the higher
                    // pair and slot 4 the kicker, so the higher pair's rank is checked before the
                    // lower pair's.
                    case Card.SET_TWO_PAIR:
                        if (cards[2].number > other.cards[2].number) {
                            return 0;
                        } else if (cards[2].number < other.cards[2].number) {
                            return 1;
                        }
                        if (cards[0].number > other.cards[0].number) {
                            return 0;
                        } else if (cards[0].number < other.cards[0].number) {
                            return 1;
                        }
                        // With both pair ranks equal, the pair suits decide, higher pair first,
                        // then the kicker if both sides have one.
                        if (maxFlower(cards[2], cards[3]) < maxFlower(other.cards[2], other.cards[3])) {
                            return 0;
                        } else if (maxFlower(cards[2], cards[3]) > maxFlower(other.cards[2], other.cards[3])) {
                            return 1;
                        }
                        if (maxFlower(cards[0], cards[1]) < maxFlower(other.cards[0], other.cards[1])) {
                            return 0;
                        } else if (maxFlower(cards[0], cards[1]) > maxFlower(other.cards[0], other.cards[1])) {
                            return 1;
                        }
                        if (cards[4] != null && other.cards[4] != null) {
                            if (cards[4].number > other.cards[4].number) {
                                return 0;
                            } else if (cards[4].number < other.cards[4].number) {
                                return 1;
                            } else {
                                if (cards[4].flower < other.cards[4].flower) {
                                    return 0;
                                } else if (cards[4].flower > other.cards[4].flower) {
                                    return 1;
                                }
                            }
                        }
                        break;
                    // Pair layout: slots 0 and 1 hold the pair and slots 2 to 4 the kickers, which
                    // the finder fills from highest to lowest. After the pair's rank and its
                    // strongest suit, the kickers are compared by rank and then by suit, walking
                    // from slot 4 down to slot 2 and skipping null slots.
                    case Card.SET_PAIR:
                        if (cards[0].number > other.cards[0].number) {
                            return 0;
                        } else if (cards[0].number < other.cards[0].number) {
                            return 1;
                        }
                        if (maxFlower(cards[0], cards[1]) < maxFlower(other.cards[0], other.cards[1])) {
                            return 0;
                        } else if (maxFlower(cards[0], cards[1]) > maxFlower(other.cards[0], other.cards[1])) {
                            return 1;
                        }
                        for (int i = cards.Length - 1; i >= 2; i--) {
                            if (cards[i] == null || other.cards[i] == null)continue;
                            if (cards[i].number > other.cards[i].number) {
                                return 0;
                            } else if (cards[i].number < other.cards[i].number) {
                                return 1;
                            }
                        }
                        for (int i = cards.Length - 1; i >= 2; i--) {
                            if (cards[i] == null || other.cards[i] == null)continue;
                            if (cards[i].flower < other.cards[i].flower) {
                                return 0;
                            } else if (cards[i].flower > other.cards[i].flower) {
                                return 1;
                            }
                        }
                        break;
                    // High-card arrays are ascending with the top card in slot 4, so both loops
                    // start there. Ranks are exhausted before any suit is looked at.
                    case Card.SET_HIGH:
                        for (int i = cards.Length - 1; i >= 0; i--) {
                            if (cards[i] == null || other.cards[i] == null)continue;
                            if (cards[i].number>other.cards[i].number) {
                                return 0;
                            } else if (cards[i].number < other.cards[i].number) {
                                return 1;
                            }
                        }
                        for (int i = cards.Length - 1; i >= 0; i--) {
                            if (cards[i] == null || other.cards[i] == null)continue;
                            if (cards[i].flower < other.cards[i].flower) {
                                return 0;
                            } else if (cards[i].flower > other.cards[i].flower) {
                                return 1;
                            }
                        }
                        break;
                }
                // Reached by every case that finds no difference, and by a type outside the
                // switch.
                return 2;
            }

            /// <summary>
            /// Returns the lowest suit index among the given cards, which under this ordering is
            /// the strongest suit, or -1 when called with no cards. Example: a HEART and a SPADE
            /// give 0.
            /// </summary>
            private int maxFlower(params Card[] cards) {
                if (cards == null || cards.Length<=0)return -1;
                int max = cards[0].flower;
                for(int i=1;i<cards.Length;i++) {
                    if (cards[i].flower < max) {
                        max = cards[i].flower;
                    }
                }
                return max;
            }

            /// <summary>
            /// Builds a line of the form Set = PAIR Detail = followed by each card's debugInfo and
            /// a space. Null slots are left out.
            /// </summary>
            public string debugInfo {
                get {
                    string str = "Set = ";
                    switch(type) {
                        case SET_HIGH:
                            str += "HIGH";
                            break;
                        case SET_PAIR:
                            str += "PAIR";
                            break;
                        case SET_TWO_PAIR:
                            str += "TWO_PAIR";
                            break;
                        case SET_THREE_KIND:
                            str += "THREE_KIND";
                            break;
                        case SET_STRAIGHT:
                            str += "STRAIGHT";
                            break;
                        case SET_FLUSH:
                            str += "FLUSH";
                            break;
                        case SET_FULL_HOUSE:
                            str += "FULL_HOUSE";
                            break;
                        case SET_FOUR_KIND:
                            str += "FOUR_KIND";
                            break;
                        case SET_STRAIGHT_FLUSH:
                            str += "STRAIGHT_FLUSH";
                            break;
                        case SET_ROYAL_STRAIGHT_FLUSH:
                            str += "ROYAL_STRAIGHT_FLUSH";
                            break;
                    }
                    if (cards != null) {
                        str += " Detail = ";
                        for (int i = 0; i < cards.Length; i++) {
                            if (cards[i] == null)continue;
                            str += cards[i].debugInfo + " ";
                        }
                    }
                    return str;
                }
            }
        } // CardSet

        /// <summary>
        /// Bubble sort in place. Afterwards ranks ascend and, within one rank, suit indexes
        /// descend, so the card the greater-than operator calls strongest ends up last. A pair with
        /// a null on either side is never swapped, so nulls keep their positions.
        /// </summary>
        internal static void SortSmallToBig(Card[] cards) {
            // Runs all Length - 1 passes even when the array is already sorted.
            for(int i=0;i<cards.Length-1;i++){
                for(int j=0;j<cards.Length-1;j++){
                    if (cards[j] == null || cards[j + 1] == null) continue;
                    // Same test as the greater-than operator: swap when the left card is the
                    // stronger one. Example: HEART 7 then SPADE 7 is left alone, while SPADE 7
                    // then HEART 7 is swapped.
                    if (cards[j].number > cards[j + 1].number || (cards[j].number == cards[j + 1].number && cards[j].flower < cards[j + 1].flower)) {
                        Card temp = cards[j];
                        cards[j] = cards[j + 1];
                        cards[j + 1] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Takes the first adjacent equal ranks, which is the only pair once CheckSet has ruled out
        /// two pair and stronger hands. It then fills slots 2, 3 and 4 with the highest remaining
        /// cards of distinct ranks.
        /// </summary>
        internal static CardSet FindPair(Card[] cards) {
            CardSet cardSet = null;
            for(int i=0;i<cards.Length-1;i++){
                if (cards[i].number == cards[i + 1].number) {
                    cardSet = new CardSet();
                    cardSet.type = SET_PAIR;
                    cardSet.cards = new Card[]{cards[i],cards[i + 1], null, null, null};
                    break;
                }
            }
            
            // Each kicker loop walks from the top down and skips ranks already used. Example:
            // sorted 3,5,5,9,K gives the pair of fives, then K, 9 and 3. With fewer cards the
            // later slots stay null, and the earlier rank tests short-circuit before a null slot
            // is read.
            if (cardSet != null ) {
                for(int i=cards.Length-1;i>=0;i--){
                    if (cards[i].number == cardSet.cards[0].number)continue;
                    cardSet.cards[2] = cards[i];
                    break;
                }
                for(int i=cards.Length-1;i>=0;i--){
                    if (cards[i].number == cardSet.cards[0].number||cards[i].number==cardSet.cards[2].number)continue;
                    cardSet.cards[3] = cards[i];
                    break;
                }
                for(int i=cards.Length-1;i>=0;i--){
                    if (cards[i].number == cardSet.cards[0].number || cards[i].number == cardSet.cards[2].number|| cards[i].number == cardSet.cards[3].number) continue;
                    cardSet.cards[4] = cards[i];
                    return cardSet;
                }
            }
            
            return cardSet;
        }

        /// <summary>
        /// Collects non-overlapping pairs in ascending order and keeps the two highest. The kicker
        /// is the highest card whose rank belongs to neither pair.
        /// </summary>
        internal static CardSet FindTwoPair(Card[] cards) {
            List<Card[]> list = new List<Card[]>();
            for(int i=0;i<cards.Length-1;i++){
                if (cards[i].number == cards[i + 1].number) {
                    list.Add(new Card[] { cards[i], cards[i + 1] });
                    // Skips the second card of the pair just taken, so three equal ranks count as
                    // one pair, not two.
                    i++;
                }
            }
            if (list.Count<2)return null;
            CardSet cardSet = new CardSet();
            cardSet.type = SET_TWO_PAIR;
            // Lower pair first, higher pair second, as Compare expects. Example: sorted
            // 2,4,4,8,8,J,J gives 8,8,J,J, and a 4 becomes the kicker.
            cardSet.cards = new Card[] { 
                list[list.Count-2][0], list[list.Count-2][1], 
                list[list.Count-1][0], list[list.Count-1][1], 
                null
            };
            // Slot 4 stays null when every card belongs to one of the two pairs.
            for(int i=cards.Length-1;i>=0;i--){
                if(cards[i].number == cardSet.cards[0].number || cards[i].number == cardSet.cards[2].number)continue;
                cardSet.cards[4] = cards[i];
                break;
            }
            return cardSet;
        }

        /// <summary>
        /// Takes the first three adjacent equal ranks, then the highest other card for slot 3 and
        /// the next highest card of a different rank for slot 4.
        /// </summary>
        internal static CardSet FindThreeKing(Card[] cards) {
            CardSet cardSet = null;
            for(int i=0;i<cards.Length-2;i++){
                if (cards[i].number == cards[i + 1].number && cards[i].number == cards[i + 2].number) {
                    cardSet = new CardSet();
                    cardSet.type = SET_THREE_KIND;
                    cardSet.cards = new Card[] { cards[i], cards[i + 1], cards[i + 2], null, null };
                    break;
                }
            }
            
            // With three or four cards the kicker slots stay null, and every triple card is
            // skipped by the first rank test before slot 3 is read.
            if (cardSet != null ) {
                for(int i=cards.Length-1;i>=0;i--){
                    if (cards[i].number == cardSet.cards[0].number) continue;
                    cardSet.cards[3] = cards[i];
                    break;
                }
                for(int i=cards.Length-1;i>=0;i--){
                    if (cards[i].number == cardSet.cards[0].number || cards[i].number == cardSet.cards[3].number)continue;
                    cardSet.cards[4] = cards[i];
                    return cardSet;
                }
            }
            return cardSet;
        }

        /// <summary>
        /// Looks for runs of consecutive ranks in the sorted array. The run length needed is the
        /// card count clamped to 3..5, so three cards can form a three-card straight while seven
        /// need five. Among the runs found, the one from the highest start index is returned.
        /// </summary>
        internal static CardSet FindStraight(Card[] cards) {
            List<Card[]> lists = new List<Card[]>();
            // Each start index gets a fresh array, so arrays already stored in the list are not
            // overwritten by later starts.
            for(int i=0;i<cards.Length-2;i++){
                int c = 1;
                int inc = 1;
                Card[] temp = new Card[5];
                // Ace-low case: when the top card is an ace and this start is a two, the ace goes
                // in slot 0 ahead of the two. Example: sorted 2,3,4,5,A builds A,2,3,4,5 from
                // start 0.
                if (cards[cards.Length - 1].number == NUM_A && cards[i].number == NUM_2) {
                    temp[0] = cards[cards.Length - 1];
                    temp[1] = cards[i];
                    c++;
                } else {
                    temp[0] = cards[i];
                }
                for(int j=i+1;j<cards.Length;j++){
                    // Because inc grows only on a match, a duplicate rank right after a matched
                    // card fails the test and is passed over. Example: 3,4,4,5 matches the first
                    // 4, then looks for a 5 and skips the second 4.
                    if (cards[i].number + inc == cards[j].number) {
                        c++;
                        inc++;
                        temp[c - 1] = cards[j];
                        // Clamps the needed length: 3 cards need 3, 4 need 4, and 5 to 7 need 5.
                        int min = cards.Length < 3 ? 3 : cards.Length > 5 ? 5 : cards.Length;
                        if (c >= min) {
                            lists.Add(temp);
                            break;
                        }
                    }
                }
            }
            //順子
            if (lists.Count > 0) {
                // The set uses the run's array as is, with nulls after a run shorter than five.
                return new CardSet {type = Card.SET_STRAIGHT, cards = lists[lists.Count - 1]};
            }
            return null;
        }

        /// <summary>
        /// For each start card, gathers it and the next four cards of its suit later in the array.
        /// A start that reaches five is recorded, and the last recorded one is returned. Fewer than
        /// five cards never yield a flush.
        /// </summary>
        internal static CardSet FindFlush(Card[] cards) {
            List<Card[]> lists = new List<Card[]>();
            // Start indexes stop four short of the end because a start needs four more cards after
            // it.
            for(int i=0;i<cards.Length-4;i++){
                int c = 1;
                Card[] temp = new Card[5];
                temp[c - 1] = cards[i];
                
                for(int j=i+1;j<cards.Length;j++){
                    if (cards[i].flower == cards[j].flower) {
                        c++;
                        temp[c - 1] = cards[j];
                        if (c >= 5) {
                            lists.Add(temp);
                            break;
                        }
                    }
                }
            }
            //同花
            if (lists.Count > 0) {
                // Cards come in ascending order, so Compare finds the top card of the flush in
                // slot 4.
                return new CardSet { type = Card.SET_FLUSH , cards = lists[lists.Count - 1]};
            }
            return null;
        }

        /// <summary>
        /// Takes the highest triple, then the highest pair of a different rank, which may be two
        /// cards of a second, lower triple. Example: sorted 3,3,3,9,9,9,K gives 9,9,9,3,3.
        /// </summary>
        internal static CardSet FindFullHouse(Card[] cards) {
            List<Card[]> lists = new List<Card[]>();
            for(int i=0;i<cards.Length-2;i++){
                if (cards[i].number == cards[i + 1].number && cards[i].number == cards[i + 2].number) {
                    lists.Add(new Card[] { cards[i], cards[i + 1], cards[i + 2] });
                }
            }
            if (lists.Count == 0) {
                return null;
            }
            // The triple list is cleared and reused for pairs, and slots 0 to 2 keep the triple
            // found.
            Card[] temp = new Card[5];
            temp[0] = lists[lists.Count - 1][0];
            temp[1] = lists[lists.Count - 1][1];
            temp[2] = lists[lists.Count - 1][2];
            lists.Clear();

            // Excludes the triple's rank and skips the pair's second card, as FindTwoPair does.
            for(int i=0;i<cards.Length-1;i++){
                if(cards[i].number!=temp[0].number && cards[i].number == cards[i + 1].number) {
                    lists.Add(new Card[] { cards[i], cards[i + 1] });
                    i++;
                }
            }
            // A triple without a separate pair is not a full house, so FindThreeKing handles it
            // later.
            if (lists.Count == 0) {
                return null;
            }
            temp[3] = lists[lists.Count - 1][0];
            temp[4] = lists[lists.Count - 1][1];

            return new CardSet() { type = Card.SET_FULL_HOUSE , cards = temp };
        }

        /// <summary>
        /// Finds four adjacent equal ranks and puts the highest card of another rank in slot 4 as
        /// the kicker, or leaves that slot null when there is none.
        /// </summary>
        internal static CardSet FindFourKing(Card[] cards) {
            CardSet cardSet = null;
            for(int i=0;i<cards.Length-3;i++){
                if (cards[i].number == cards[i + 1].number && cards[i].number == cards[i + 2].number && cards[i].number == cards[i + 3].number) {
                    cardSet = new CardSet();
                    cardSet.type = SET_FOUR_KIND;
                    cardSet.cards = new Card[] { cards[i], cards[i + 1], cards[i + 2], cards[i + 3], null };
                    break;
                }
            }
            
            if (cardSet != null ) {
                for(int i=cards.Length-1;i>=0;i--){
                    if (cards[i].number == cardSet.cards[0].number)continue;
                    cardSet.cards[4] = cards[i];
                    return cardSet;
                }
            }
            return cardSet;
        }

        /// <summary>
        /// For each start with at least four cards after it, builds a same-suit run of consecutive
        /// ranks. It returns the first start that reaches five cards, unlike the flush and straight
        /// finders, which keep the last.
        /// </summary>
        internal static CardSet FindStraightFlush(Card[] cards) {
            for(int i=0;i<cards.Length-4;i++){
                int c = 1;
                int inc = 1;
                Card[] temp = new Card[5];
                int kk = -1;
                // A two may open an ace-low run: an ace of the same suit at least four places
                // later is put in slot 0, ahead of the two.
                if (cards[i].number == NUM_2) {
                    // Walks down from the end and keeps the last match found, which is the lowest
                    // such index.
                    for(int k=cards.Length-1;k>=(i+4);k--){
                        if (cards[k].number == NUM_A && cards[k].flower == cards[i].flower) {
                            kk = k;
                        }
                    }
                }
                if (kk != -1) {
                    temp[0] = cards[kk];
                    temp[1] = cards[i];
                    c++;
                } else {
                    temp[0] = cards[i];
                }
                for(int j=i+1;j<cards.Length;j++){
                    if (cards[i].number + inc == cards[j].number && cards[i].flower == cards[j].flower ) {
                        c++;
                        inc++;
                        temp[c - 1] = cards[j];
                        if (c >= 5) {
                            // The array is returned directly. Slot 4 holds the top card, or the
                            // five in an ace-low run.
                            return new CardSet { type = Card.SET_STRAIGHT_FLUSH ,cards = temp};
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only a start whose rank is ten can succeed. It then needs J, Q, K and A of the same suit
        /// later in the array, in that order.
        /// </summary>
        internal static CardSet FindRoyalStraightFlush(Card[] cards) {
            for(int i=0;i<cards.Length-4;i++){
                // Ace-low runs are not considered here and fall to FindStraightFlush.
                if (cards[i].number != NUM_10)continue;
                int c = 1;
                int inc = 1;
                Card[] temp = new Card[5];
                temp[0] = cards[i];
                for(int j=i+1;j<cards.Length;j++){
                    if (cards[i].number + inc == cards[j].number && cards[i].flower == cards[j].flower) {
                        c++;
                        inc++;
                        temp[c - 1] = cards[j];
                        if (c >= 5) {
                            // Slots hold 10 through A in ascending order, matching the straight
                            // layout Compare reads.
                            return new CardSet {type = Card.SET_ROYAL_STRAIGHT_FLUSH ,cards = temp};
                        }
                    }
                }
            }
            return null;
        }

    } 
}

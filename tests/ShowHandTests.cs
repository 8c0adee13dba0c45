using ShowHand;
using Xunit;
using D = ShowHand.Player.DecisionType;

/// <summary>
/// The rules engine as GamePlay joins it: Core.CreateCustomize with a deck laid out per seat (five
/// cards a seat), scripted players, update() until the hand ends.
/// </summary>
public class ShowHandTests
{
	class Rule : ICoreRule
	{
		public int seats = 3;
		public double ante = 10, betMin = 10;
		public float commision;
		public int GetPlayerMaxCount() { return seats; }
		public double GetAnte() { return ante; }
		public double GetOneBetMax() { return 0; }
		public double GetOneBetMin() { return betMin; }
		public int GetOneRoundRaiseMax() { return -1; }
		public float GetCommision() { return commision; }
	}

	class Script : Player.IBehaviour
	{
		public readonly Queue<Player.Decision> decisions = new Queue<Player.Decision>();
		public int flip = -1, asked;
		public Script(params (D type, double money)[] plan) { foreach (var d in plan) decisions.Enqueue(new Player.Decision(d.type, d.money)); }
		public Player.Decision MakeDecision(D[] possible, Core core, Player player) { asked++; return decisions.Count > 0 ? decisions.Dequeue() : null; }
		public int FlipCard(Core core, Player player) { return flip; }
	}

	class Deck : Core.ICustomCards
	{
		public Card[] cards;
		public Card[] CreateCustomCards(Core core, int setCount) { return cards; }
	}

	class Log : ICoreListener
	{
		public readonly List<string> events = new List<string>();
		public Action<Core, int> roundEnd = delegate { };
		public bool setEnded;
		public void OnOneSetStart(Core core, int setCount) { }
		public void OnOneSetEnd(Core core, int setCount) { setEnded = true; }
		public void OnRoundStart(Core core, int roundCount) { events.Add("round " + roundCount); }
		public void OnRoundEnd(Core core, int roundCount) { roundEnd(core, roundCount); }
		public void OnPlayerDecisionStart(Core core, Player player) { events.Add("ask " + player.extraData); }
		public void OnPlayerDecisionEnd(Core core, Player player) { events.Add(player.extraData + " " + player.getLastDecision()); }
		public void OnPlayerFlipCard(Core core, Player player) { events.Add(player.extraData + " flips"); }
	}

	static Card C(int flower, int number) { return Card.Create(flower, number); }

	/// <summary>Seats the players (seat i gets money[i]) and returns the core.</summary>
	static Core Table(Rule rule, Log log, Card[] deck, double[] money, Script[] scripts, out Player[] players)
	{
		Core core = Core.CreateCustomize(new Deck { cards = deck }, rule, log);
		players = new Player[money.Length];
		for (int i = 0; i < money.Length; i++)
		{
			players[i] = Player.Create(scripts[i]);
			players[i].extraData = "seat" + i;
			players[i].gameMoney = money[i];
			core.addPlayer(players[i], i);
		}
		return core;
	}

	static void Run(Core core, Func<bool> until)
	{
		for (int i = 0; i < 1000 && !until(); i++)
			core.update();
		Assert.True(until(), "the hand did not reach the expected point");
	}

	[Fact]
	public void OneWholeHandPaysTheWinnerLessCommissionOnTheOthersStakes()
	{
		var rule = new Rule { commision = 0.25f };
		var log = new Log();
		// seat0: pair of aces, opens with the ace up; seat1: pair of kings; seat2 folds.
		Card[] deck = {
			C(Card.HEART, Card.NUM_A), C(Card.SPADE, Card.NUM_A), C(Card.CLUB, Card.NUM_2), C(Card.DIAMOND, Card.NUM_5), C(Card.HEART, Card.NUM_9),
			C(Card.SPADE, Card.NUM_K), C(Card.HEART, Card.NUM_K), C(Card.CLUB, Card.NUM_3), C(Card.DIAMOND, Card.NUM_6), C(Card.HEART, Card.NUM_8),
			C(Card.HEART, Card.NUM_Q), C(Card.SPADE, Card.NUM_Q), C(Card.CLUB, Card.NUM_4), C(Card.DIAMOND, Card.NUM_7), C(Card.HEART, Card.NUM_J),
		};
		var scripts = new[] {
			new Script((D.Bet, 100), (D.Check, 0), (D.Check, 0), (D.Check, 0)) { flip = 0 },
			new Script((D.Call, 0), (D.Check, 0), (D.Check, 0), (D.Check, 0)) { flip = 1 },
			new Script((D.Fold, 0)),
		};
		Core core = Table(rule, log, deck, new double[] { 1000, 1000, 1000 }, scripts, out Player[] p);
		var dealt = new List<string>();
		log.roundEnd = (c, round) => dealt.Add(round + ":" + p[0].getCards().Count + "," + p[1].getCards().Count + "," + p[2].getCards().Count
			+ (round == 3 ? " card4 hidden " + p[0].getCards()[4].isBurnCard : "")
			+ (round == 4 ? " shown " + !p[0].getCards()[0].isBurnCard + p[0].getCards()[4].isBurnCard + p[1].getCards()[0].isBurnCard + !p[1].getCards()[4].isBurnCard : ""));

		Run(core, () => log.setEnded);

		Assert.Equal(new[] { "ask seat0", "seat0 Bet", "ask seat1", "seat1 Call", "ask seat2", "seat2 Fold" }, log.events.GetRange(1, 6));
		Assert.Equal(new[] { "1:3,3,2", "2:4,4,2", "3:5,5,2 card4 hidden True", "4:5,5,2 shown TrueTrueTrueTrue" }, dealt.GetRange(0, 4));
		Assert.Contains("seat0 flips", log.events);
		Assert.Contains("seat1 flips", log.events);
		Assert.Same(p[0], core.getWinnerPlayer());
		// Pot 230 (antes 30, 100 + 100): the others staked 120, so the commission is 30.
		Assert.Equal(1000 - 110 + 200, p[0].gameMoney);
		Assert.Equal(890, p[1].gameMoney);
		Assert.Equal(990, p[2].gameMoney);
	}

	[Fact]
	public void CheckSetFindsEachHandTypeAndCompareRanksThem()
	{
		Card[][] hands = {
			new[] { C(Card.SPADE, Card.NUM_2), C(Card.HEART, Card.NUM_5), C(Card.CLUB, Card.NUM_7), C(Card.DIAMOND, Card.NUM_9), C(Card.SPADE, Card.NUM_J) },
			new[] { C(Card.SPADE, Card.NUM_2), C(Card.HEART, Card.NUM_2), C(Card.CLUB, Card.NUM_7), C(Card.DIAMOND, Card.NUM_9), C(Card.SPADE, Card.NUM_J) },
			new[] { C(Card.SPADE, Card.NUM_2), C(Card.HEART, Card.NUM_2), C(Card.CLUB, Card.NUM_7), C(Card.DIAMOND, Card.NUM_7), C(Card.SPADE, Card.NUM_J) },
			new[] { C(Card.SPADE, Card.NUM_2), C(Card.HEART, Card.NUM_2), C(Card.CLUB, Card.NUM_2), C(Card.DIAMOND, Card.NUM_9), C(Card.SPADE, Card.NUM_J) },
			new[] { C(Card.SPADE, Card.NUM_5), C(Card.HEART, Card.NUM_6), C(Card.CLUB, Card.NUM_7), C(Card.DIAMOND, Card.NUM_8), C(Card.SPADE, Card.NUM_9) },
			new[] { C(Card.HEART, Card.NUM_2), C(Card.HEART, Card.NUM_5), C(Card.HEART, Card.NUM_7), C(Card.HEART, Card.NUM_9), C(Card.HEART, Card.NUM_J) },
			new[] { C(Card.SPADE, Card.NUM_2), C(Card.HEART, Card.NUM_2), C(Card.CLUB, Card.NUM_2), C(Card.DIAMOND, Card.NUM_9), C(Card.SPADE, Card.NUM_9) },
			new[] { C(Card.SPADE, Card.NUM_2), C(Card.HEART, Card.NUM_2), C(Card.CLUB, Card.NUM_2), C(Card.DIAMOND, Card.NUM_2), C(Card.SPADE, Card.NUM_J) },
			new[] { C(Card.CLUB, Card.NUM_5), C(Card.CLUB, Card.NUM_6), C(Card.CLUB, Card.NUM_7), C(Card.CLUB, Card.NUM_8), C(Card.CLUB, Card.NUM_9) },
			new[] { C(Card.DIAMOND, Card.NUM_10), C(Card.DIAMOND, Card.NUM_J), C(Card.DIAMOND, Card.NUM_Q), C(Card.DIAMOND, Card.NUM_K), C(Card.DIAMOND, Card.NUM_A) },
		};
		for (int type = Card.SET_HIGH; type < Card.SET_COUNT; type++)
		{
			Card.CardSet set = Card.CheckSet(hands[type]);
			Assert.Equal(type, set.type);
			if (type > 0)
			{
				Assert.Equal(0, set.Compare(Card.CheckSet(hands[type - 1])));
				Assert.Equal(1, Card.CheckSet(hands[type - 1]).Compare(set));
			}
		}
		// Same pair and kickers: the lower suit value (spade) wins the tie-break.
		Card.CardSet spades = Card.CheckSet(new[] { C(Card.SPADE, Card.NUM_A), C(Card.HEART, Card.NUM_A), C(Card.SPADE, Card.NUM_3) });
		Card.CardSet clubs = Card.CheckSet(new[] { C(Card.CLUB, Card.NUM_A), C(Card.DIAMOND, Card.NUM_A), C(Card.CLUB, Card.NUM_3) });
		Assert.Equal(0, spades.Compare(clubs));
		Assert.Equal(1, clubs.Compare(spades));
		// Hidden cards are left out unless asked for.
		Card hidden = C(Card.HEART, Card.NUM_2);
		hidden.isBurnCard = true;
		Assert.Equal(Card.SET_HIGH, Card.CheckSet(new[] { hidden, C(Card.SPADE, Card.NUM_2) }).type);
		Assert.Equal(Card.SET_PAIR, Card.CheckSet(new[] { hidden, C(Card.SPADE, Card.NUM_2) }, true).type);
		// Six cards with nothing better than a high card: the five highest make the hand.
		Card.CardSet six = Card.CheckSet(new[] { hidden, C(Card.SPADE, Card.NUM_4), C(Card.SPADE, Card.NUM_6), C(Card.SPADE, Card.NUM_8), C(Card.HEART, Card.NUM_10), C(Card.CLUB, Card.NUM_Q) }, true);
		Assert.Equal(Card.SET_HIGH, six.type);
		Assert.Equal(new[] { Card.NUM_4, Card.NUM_6, Card.NUM_8, Card.NUM_10, Card.NUM_Q }, six.cards.Select(c => c.number));
	}

	static Card[] Deck3()
	{
		// seat0 shows the king and opens; seat1 the queen; seat2 a three, and a pair of threes from round 2.
		return new[] {
			C(Card.SPADE, Card.NUM_2), C(Card.SPADE, Card.NUM_K), C(Card.SPADE, Card.NUM_4), C(Card.SPADE, Card.NUM_6), C(Card.SPADE, Card.NUM_8),
			C(Card.HEART, Card.NUM_5), C(Card.HEART, Card.NUM_Q), C(Card.HEART, Card.NUM_7), C(Card.HEART, Card.NUM_9), C(Card.HEART, Card.NUM_J),
			C(Card.CLUB, Card.NUM_10), C(Card.CLUB, Card.NUM_3), C(Card.DIAMOND, Card.NUM_3), C(Card.CLUB, Card.NUM_J), C(Card.CLUB, Card.NUM_Q),
		};
	}

	[Fact]
	public void PlayerDecisionsAreCheckedAgainstTheOfferAndTheRule()
	{
		// Raise is not offered before a bet: asked again. A bet of 1 is raised to the minimum 10.
		var log = new Log();
		var scripts = new[] { new Script((D.Raise, 50), (D.Bet, 1)), new Script(), new Script() };
		Core core = Table(new Rule(), log, Deck3(), new double[] { 1000, 1000, 1000 }, scripts, out Player[] p);
		Run(core, () => scripts[1].asked > 0);
		Assert.Equal(2, scripts[0].asked);
		Assert.Equal(D.Bet, p[0].getLastDecision());
		Assert.Equal(10, p[0].roundBet);

		// A decision of no type is never offered: asked again.
		scripts = new[] { new Script((D.None, 0), (D.Check, 0)), new Script(), new Script() };
		core = Table(new Rule(), new Log(), Deck3(), new double[] { 1000, 1000, 1000 }, scripts, out p);
		Run(core, () => scripts[1].asked > 0);
		Assert.Equal(2, scripts[0].asked);
		Assert.Equal(D.Check, p[0].getLastDecision());

		// A bet that reaches the stack, and a raise that does, become show hand.
		scripts = new[] { new Script((D.Bet, 5000)), new Script(), new Script() };
		core = Table(new Rule(), new Log(), Deck3(), new double[] { 1000, 2000, 2000 }, scripts, out p);
		Run(core, () => scripts[1].asked > 0);
		Assert.Equal(D.ShowHand, p[0].getLastDecision());

		scripts = new[] { new Script((D.Bet, 100)), new Script((D.Raise, 5000)), new Script() };
		core = Table(new Rule(), new Log(), Deck3(), new double[] { 1000, 1000, 3000 }, scripts, out p);
		Run(core, () => scripts[2].asked > 0);
		Assert.Equal(D.ShowHand, p[1].getLastDecision());
	}

	[Fact]
	public void ShowHandAboveTheCallRaisesOnlyToTheSmallestOtherStack()
	{
		// Ante 10: seat0 bets 100, seat1 (500 left) calls, seat2 shows hand with a larger stack.
		var scripts = new[] { new Script((D.Bet, 100)), new Script((D.Call, 0)), new Script((D.ShowHand, 0)) };
		Core core = Table(new Rule(), new Log(), Deck3(), new double[] { 2000, 510, 3000 }, scripts, out Player[] p);
		Run(core, () => p[2].getLastDecision() == D.ShowHand);
		Assert.Equal(500, p[2].roundBet);
		Assert.Equal(2490, p[2].gameMoney);
	}

	[Fact]
	public void AnAllInSeatDoesNotOpenTheNextRound()
	{
		// Round 1: seat0 checks, seat1 bets, seat2 raises, seat3 and seat0 call, seat1 goes all in
		// under the bet, which closes the round. In round 2 seat1's pair of threes is the best open
		// hand, but the round is opened by seat0 (king high), which can still act.
		var log = new Log();
		var scripts = new[] {
			new Script((D.Check, 0), (D.Call, 0)), new Script((D.Bet, 10), (D.ShowHand, 0)),
			new Script((D.Raise, 30)), new Script((D.Call, 0)),
		};
		Card[] deck = {
			C(Card.SPADE, Card.NUM_2), C(Card.SPADE, Card.NUM_K), C(Card.SPADE, Card.NUM_4), C(Card.SPADE, Card.NUM_6), C(Card.SPADE, Card.NUM_8),
			C(Card.CLUB, Card.NUM_10), C(Card.CLUB, Card.NUM_3), C(Card.DIAMOND, Card.NUM_3), C(Card.CLUB, Card.NUM_J), C(Card.CLUB, Card.NUM_Q),
			C(Card.HEART, Card.NUM_5), C(Card.HEART, Card.NUM_Q), C(Card.HEART, Card.NUM_7), C(Card.HEART, Card.NUM_9), C(Card.HEART, Card.NUM_J),
			C(Card.DIAMOND, Card.NUM_6), C(Card.DIAMOND, Card.NUM_J), C(Card.DIAMOND, Card.NUM_8), C(Card.DIAMOND, Card.NUM_10), C(Card.DIAMOND, Card.NUM_Q),
		};
		Core core = Table(new Rule { seats = 4 }, log, deck, new double[] { 1010, 45, 1010, 1010 }, scripts, out Player[] p);
		Run(core, () => log.events.Contains("round 2") && log.events.Count > log.events.IndexOf("round 2") + 1);
		Assert.Equal(D.ShowHand, p[1].getLastDecision());
		Assert.Equal("ask seat0", log.events[log.events.IndexOf("round 2") + 1]);
	}

	/// <summary>
	/// Hands the turns from round fromRound on to PlayerAI and keeps each answer with the offer and
	/// the money it faced; earlier turns check, or call when they cannot.
	/// </summary>
	class Watched : Player.IBehaviour
	{
		public readonly PlayerAI ai = new PlayerAI { calculate = 20 };
		public int fromRound;
		public readonly List<(D[] offer, D type, double money, double stack, double toCall)> turns = new List<(D[], D, double, double, double)>();
		public Player.Decision MakeDecision(D[] possible, Core core, Player player)
		{
			if (core.getRoundCount() < fromRound)
				return new Player.Decision(Array.IndexOf(possible, D.Check) >= 0 ? D.Check : D.Call, 0);
			Player.Decision decision = ai.MakeDecision(possible, core, player);
			if (decision != null)
				turns.Add((possible, decision.type, decision.money, player.gameMoney, core.currentBet - player.roundBet));
			return decision;
		}
		public int FlipCard(Core core, Player player) { return ai.FlipCard(core, player); }
	}

	[Fact]
	public void PlayerAIAnswersOnlyWithWhatIsOfferedBetsWithinItsStackAndFoldsAHandThatCannotWin()
	{
		// Four CPUs play hands to a winner: every answer is one of the offered decisions, a fold
		// only when there is no check, and a bet or raise at least the minimum (give or take the
		// rounding of doubles) and short of the stack (the whole stack is a show hand).
		var rule = new Rule { seats = 4, commision = 0.05f };
		var log = new Log();
		Core core = Core.CreateStandard(rule, log);
		var cpus = new Watched[4];
		var players = new Player[4];
		for (int i = 0; i < 4; i++)
		{
			cpus[i] = new Watched();
			players[i] = Player.Create(cpus[i]);
			players[i].gameMoney = 1000;
			core.addPlayer(players[i], i);
		}
		for (int hand = 0; hand < 5 && Array.FindAll(players, x => x.gameMoney > rule.ante).Length >= 2; hand++)
		{
			log.setEnded = false;
			for (int i = 0; i < 5000 && !log.setEnded; i++)
				core.update();
			Assert.True(log.setEnded);
			Assert.Contains(core.getWinnerPlayer(), players);
		}
		var turns = cpus.SelectMany(c => c.turns).ToList();
		Assert.NotEmpty(turns);
		foreach (var (offer, type, money, stack, toCall) in turns)
		{
			Assert.Contains(type, offer);
			if (type == D.Fold)
				Assert.DoesNotContain(D.Check, offer);
			if (type == D.Bet || type == D.Raise)
				Assert.True(money > rule.betMin - 1e-6 && money < stack - toCall, type + " " + money + " of " + stack);
		}

		// Round 3: seat0 shows three aces and bets; seat1's high card loses to any deal of the
		// hidden cards, so it folds.
		Card[] deck = {
			C(Card.HEART, Card.NUM_2), C(Card.SPADE, Card.NUM_A), C(Card.HEART, Card.NUM_A), C(Card.DIAMOND, Card.NUM_A), C(Card.HEART, Card.NUM_5),
			C(Card.SPADE, Card.NUM_2), C(Card.HEART, Card.NUM_4), C(Card.CLUB, Card.NUM_7), C(Card.DIAMOND, Card.NUM_9), C(Card.SPADE, Card.NUM_J),
		};
		log = new Log();
		core = Core.CreateCustomize(new Deck { cards = deck }, new Rule { seats = 2 }, log);
		Player opener = Player.Create(new Script((D.Check, 0), (D.Check, 0), (D.Bet, 100)));
		var cpu = new Watched { fromRound = 3 };
		Player hopeless = Player.Create(cpu);
		opener.gameMoney = 1000;
		hopeless.gameMoney = 1000;
		core.addPlayer(opener, 0);
		core.addPlayer(hopeless, 1);

		Run(core, () => log.setEnded);
		Assert.Equal(D.Fold, cpu.turns.Single().type);
		Assert.Same(opener, core.getWinnerPlayer());

		// Round 3: seat0 shows 5-6-7 and bets; seat1 holds four aces, one hidden, and cannot lose.
		// A cheating CPU raises the table's bet of 50 to its target, a fifth of its 1,000, so by
		// 150; one that counts its chances, with a minimum bet of 300, raises the bet of 400 by at
		// least 300 and keeps the rest of its stack.
		deck = new[] {
			C(Card.CLUB, Card.NUM_2), C(Card.SPADE, Card.NUM_5), C(Card.HEART, Card.NUM_6), C(Card.DIAMOND, Card.NUM_7), C(Card.CLUB, Card.NUM_9),
			C(Card.SPADE, Card.NUM_A), C(Card.HEART, Card.NUM_A), C(Card.DIAMOND, Card.NUM_A), C(Card.CLUB, Card.NUM_A), C(Card.SPADE, Card.NUM_K),
		};
		foreach (bool cheat in new[] { true, false })
		{
			core = Core.CreateCustomize(new Deck { cards = deck }, new Rule { seats = 2, betMin = cheat ? 10 : 300 }, new Log());
			cpu = new Watched { fromRound = 3 };
			cpu.ai.isCheater = cheat;
			cpu.ai.winBoundary = 1;
			cpu.ai.uncertainty = 0;
			cpu.ai.personality = 1;
			cpu.ai.profit = 2;
			opener = Player.Create(new Script((D.Check, 0), (D.Check, 0), (D.Bet, cheat ? 50 : 400)));
			Player aces = Player.Create(cpu);
			opener.gameMoney = 1010;
			aces.gameMoney = 1010;
			core.addPlayer(opener, 0);
			core.addPlayer(aces, 1);

			Run(core, () => cpu.turns.Count > 0);
			Assert.Equal(D.Raise, cpu.turns[0].type);
			if (cheat)
				Assert.Equal(150, cpu.turns[0].money, 3);
			else
				Assert.InRange(cpu.turns[0].money, 300, 599);
		}
	}
}

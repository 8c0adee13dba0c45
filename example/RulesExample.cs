/*
 * Drives the rules engine with no Unity scene: one instance supplies Core's fixed table rules
 * through its Get methods and receives the callbacks that print each hand. Run seats four PlayerAI
 * players with 1000 each. For each hand it clears handEnded and calls core.update until
 * OnOneSetEnd sets the flag again, so the loop and the listener share only that flag.
 */
using ShowHand;

/// <summary>
/// The rules engine on its own: a table of PlayerAI players run by Core.CreateStandard for a number
/// of hands, printing each hand's cards, decisions, winner and stacks.
/// </summary>
public class RulesExample : ICoreRule, ICoreListener
{
	public int GetPlayerMaxCount() { return 4; }
	public double GetAnte() { return 10; }
	public double GetOneBetMax() { return 0; }
	public double GetOneBetMin() { return 10; }
	public int GetOneRoundRaiseMax() { return 3; }
	public float GetCommision() { return 0.05f; }

	/// <summary>
	/// Cleared before each hand and set only by OnOneSetEnd; it is what ends the update loop in
	/// Run.
	/// </summary>
	bool handEnded;

	public static void Run(int hands)
	{
		var table = new RulesExample();
		Core core = Core.CreateStandard(table, table);
		for (int i = 0; i < 4; i++)
		{
			Player player = Player.Create(new PlayerAI { calculate = 50 });
			player.extraData = "CPU" + (i + 1);
			player.gameMoney = 1000;
			core.addPlayer(player, i);
		}
		for (int hand = 1; hand <= hands; hand++)
		{
			// A hand needs two players with more than the ante; the knocked-out keep their seats.
			if (PlayersWithChips(core) < 2)
				break;
			table.handEnded = false;
			Console.WriteLine("Hand " + hand);
			// The step cap stops a hand that never reaches OnOneSetEnd after 100000 updates.
			for (int step = 0; step < 100000 && !table.handEnded; step++)
				core.update();
		}
	}

	static int PlayersWithChips(Core core)
	{
		int count = 0;
		for (int i = 0; i < core.getPlayerMaxCount(); i++)
		{
			Player player = core.getPlayerInSeat(i);
			// A stack must be strictly more than the ante: with an ante of 10, a stack of exactly
			// 10 does not count.
			if (player != null && player.gameMoney > core.getRule().GetAnte())
				count++;
		}
		return count;
	}

	static string Cards(Player player)
	{
		// Cards are joined with spaces, and each burn card is marked as hidden.
		return string.Join(" ", player.getCards().ConvertAll(c => c.debugInfo + (c.isBurnCard ? "(hidden)" : "")));
	}

	public void OnOneSetStart(Core core, int setCount) { }
	public void OnRoundStart(Core core, int roundCount) { Console.WriteLine("  round " + roundCount); }
	public void OnRoundEnd(Core core, int roundCount) { }
	public void OnPlayerDecisionStart(Core core, Player player) { }
	public void OnPlayerDecisionEnd(Core core, Player player)
	{
		Console.WriteLine("    " + player.extraData + " " + player.getLastDecision() + " " + player.roundBet.ToString("0.##") + "  [" + Cards(player) + "]");
	}
	public void OnPlayerFlipCard(Core core, Player player) { Console.WriteLine("    " + player.extraData + " shows [" + Cards(player) + "]"); }

	public void OnOneSetEnd(Core core, int setCount)
	{
		Player winner = core.getWinnerPlayer();
		for (int i = 0; i < core.getPlayerMaxCount(); i++)
		{
			// Seats that come back null here are skipped, so only players still in play are
			// printed.
			Player player = core.getPlayerInPlay(i);
			if (player != null)
				Console.WriteLine("  " + player.extraData + " " + player.gameMoney.ToString("0.##") + "  [" + Cards(player) + "]");
		}
		Console.WriteLine("  winner " + winner.extraData + " with " + winner.getResultSet().debugInfo);
		handEnded = true;
	}
}

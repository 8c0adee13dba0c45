using UnityEngine;

/// <summary>
/// The host: Unity's part and no more. It loads the first scene (MenuScene; the gameplay scene is
/// built when the game asks for it), runs frames and reads commands, one a line, from a file or
/// standard input:
///   frames N          run N frames (1/30 s each)
///   wait PATH         run frames until the object at PATH is shown (at most 30 s)
///   tap PATH          a touch on the object at PATH ("Root/Child/Leaf"), then the touch's frames
///   drag PATH DX DY   a touch that begins on the object at PATH, moves by DX, DY screen pixels over
///                     five frames and ends, then the touch's frames
///   click NAME        a touch on the table's uGUI button NAME, then the touch's frames
///   type TEXT         the text typed into the open on-screen keyboard, and done
///   alert MSG|BUTTON  the SDK's service posts a message for the table, shown at the next hand's end
///   screen            the texts on screen
///   save              coins, diamonds, title and levels, quest and achievement counters, history
///   # ...             a comment, echoed
/// `rules [hands]` runs the rules engine's example instead.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "rules")
		{
			RulesExample.Run(args.Length > 1 ? int.Parse(args[1]) : 3);
			return 0;
		}
		string saveFolder = "save";
		TextReader input = Console.In;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--save")
				saveFolder = args[++i];
			else
				input = File.OpenText(args[i]);
		}
		Directory.CreateDirectory(saveFolder);
		EngineHost.Reset();
		EngineHost.PrefsFolder = saveFolder;
		// UnityEngine.Random and the rules engine's shared random numbers (made from the clock on
		// first use) are seeded, so that a command file plays the same hands every time.
		EngineHost.Seed(1);
		typeof(ShowHand.Core).GetField("_random", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new System.Random(1));
		MenuScene.Load();

		string line;
		while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
				continue;
			string command = line.Split(' ')[0];
			string rest = line.Substring(command.Length).Trim();
			try
			{
				if (!Run(command, rest, line))
					return 2;
			}
			catch (InvalidOperationException e)
			{
				// A tap or click on something that is not on screen.
				Console.WriteLine(line + ": " + e.Message);
			}
			foreach (string error in EngineHost.Errors)
				Console.Error.WriteLine(error);
			EngineHost.Errors.Clear();
		}
		if (EngineHost.QuitRequested)
			Console.WriteLine("quit");
		return 0;
	}

	static bool Run(string command, string rest, string line)
	{
		switch (command)
		{
			case "#":
				Console.WriteLine(line);
				break;
			case "frames":
				EngineHost.RunFrames(int.Parse(rest));
				break;
			case "wait":
				for (int i = 0; i < 900 && EngineHost.Shown(rest) == null; i++)
					EngineHost.RunFrame();
				if (EngineHost.Shown(rest) == null)
					throw new InvalidOperationException("Not shown after 30 s");
				break;
			case "tap":
				EngineHost.Tap(rest);
				EngineHost.RunFrames(3);
				break;
			case "drag":
				string[] drag = rest.Split(' ');
				EngineHost.Drag(drag[0], new Vector2(float.Parse(drag[1]), float.Parse(drag[2])), 5);
				EngineHost.RunFrames(8);
				break;
			case "click":
				EngineHost.Click(rest);
				EngineHost.RunFrames(3);
				break;
			case "type":
				if (EngineHost.Keyboard == null)
					throw new InvalidOperationException("No keyboard is open");
				EngineHost.Keyboard.text = rest;
				EngineHost.Keyboard.done = true;
				EngineHost.RunFrame();
				break;
			case "alert":
				JalreTo.InGameAlertMessage = rest.Split('|');
				break;
			case "screen":
				Console.Write(EngineHost.ScreenText());
				break;
			case "save":
				PrintSave();
				break;
			default:
				Console.Error.WriteLine("unknown command: " + line);
				return false;
		}
		return true;
	}

	static void PrintSave()
	{
		GameSave save = GameManager.gameSave;
		Console.WriteLine("coins " + save.Currency.ToString("N0") + ", diamonds " + save.Diamond + ", title " + save.CurrentTitle + " level " + save.CurrentTitleLevel
			+ " (exp " + save.CurrentTitleLevelExp + "), coin tier " + save.CurrencyLevel);
		Console.WriteLine("daily: played " + save.Daily_Played + ", won " + save.Daily_Win + ", lost " + save.Daily_Lost + ", coins " + save.Daily_Coin.ToString("N0")
			+ "; achievements: played " + save.Achievement_Played + ", won " + save.Achievement_Win + ", lost " + save.Achievement_Lost + ", coins " + save.Achievement_Coin.ToString("N0"));
		Console.WriteLine("history (" + save.historyCounts + "):");
		foreach (System.Collections.Hashtable entry in GameManager.historyData)
			Console.WriteLine("  " + GameManager.ReturnTimestamp(long.Parse(entry["Date"].ToString())).ToString("yyyy-MM-dd HH:mm") + " "
				+ (bool.Parse(entry["DidWin"].ToString()) ? "won " : "lost ") + GameManager.LoadDouble(entry["Result"], 0).ToString("N0"));
	}
}

/// <summary>
/// `rules [hands]` runs the rules engine's example.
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
		Console.Error.WriteLine("usage: rules [hands]");
		return 2;
	}
}

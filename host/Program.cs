// The start: builds the game scene, then runs the commands read from standard input, one a line.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Game game = Game.Start(Settings.From(args));
		string line;
		while (!game.Quitting && (line = Console.ReadLine()) != null)
		{
			string output = game.Command(line);
			if (output.Length > 0)
				Console.WriteLine(output);
		}
		game.Quit();
		return 0;
	}
}

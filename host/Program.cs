using System;

namespace Host
{
	/// <summary>Starts the game and reads one command a line from standard input.</summary>
	public static class Program
	{
		public static void Main()
		{
			var game = new GameHost(Console.Out);
			game.Start();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!game.Run(line)) break;
			}
			game.Quit();
		}
	}
}

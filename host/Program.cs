// The program's start: plays the Unity player's part (see Player) and reads the user's commands from standard input,
// one a line, until `quit` or the end of input. Frames keep running while no command is waiting.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Host
{
	public static class Program
	{
		public static void Main()
		{
			var lines = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
				{
					lines.Add(line);
				}
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();

			var player = new Player();
			player.Start();
			while (!player.hasQuit)
			{
				string line;
				if (lines.TryTake(out line))
				{
					string output = player.Execute(line);
					if (output.Length > 0)
					{
						Console.Out.WriteLine(output);
					}
				}
				else if (lines.IsCompleted)
				{
					player.Quit();
				}
				else
				{
					player.Frame();
				}
			}
		}
	}
}

using System;
using System.Diagnostics;
using Xunit;

// the game runs on one thread, as in the player: its shared random generator is not for parallel use
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The program, started once per process as the player starts it (the scene and the protobuf bindings are process-wide),
	/// driven through the host's own command handling
	/// </summary>
	public class GameApp
	{
		public Host.Player player { get; private set; }

		public GameApp()
		{
			player = new Host.Player();
			player.Start();
			WaitFor(() => Run("show Canvas").Contains("UserName \"Offline user\""), 10);
		}

		public string Run(string command)
		{
			return player.Execute(command);
		}

		// lets frames run until the condition holds
		public void WaitFor(Func<bool> condition, int seconds = 30)
		{
			var watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed.TotalSeconds > seconds)
					throw new TimeoutException(Run("show"));
				player.Frame();
			}
		}
	}

	[CollectionDefinition("App")]
	public class AppCollection : ICollectionFixture<GameApp>
	{
	}
}

using System.Linq;
using Framework.GameCore.Data.Events;
using Games.Common.Data;
using Games.Common.Data.Actions;
using Games.Common.Data.Commands;
using Xunit;
using static Tests.Battles;

namespace Tests
{
	public class M3FSimulationTests
	{
		[Fact]
		public void SwapScoresRefillsThenAiPlaysAndSurrenderEnds()
		{
			var sim = M3F();
			var events = Record(sim);
			sim.Start();
			var nextId = 1000;
			// row 0: R R B ... with a red chip above the blue one
			Paint(sim, (x, color) => new Games.M3F.Sim.Unit(nextId++, sim.staticGameData.chipTypes[color.ToString()]), (1, 0, ElementColor.Red));

			Send(sim, Swap(2, 0, 2, 1), 1);
			sim.Update();

			var turn = events.OfType<PlayerTurnFinishedGameEvent>().Single(e => e.playerId == 1);
			var scored = Actions(turn).OfType<MatchActionData>().SelectMany(m => m.matches).Sum(l => l.matches.Count);
			Assert.True(scored >= 3);
			Assert.Equal(scored, sim.GetPlayer(1).score);
			Assert.Contains(Actions(turn), a => a is FillActionData);
			Assert.All(Enumerable.Range(0, 49), i => Assert.NotNull(sim.board.GetCell(i % 7, i / 7).element));

			RunUntil(sim, () => events.OfType<PlayerTurnFinishedGameEvent>().Any(e => e.playerId == 2));
			RunUntil(sim, () => sim.state == Framework.GameCore.GameState.WaitCommands);
			Send(sim, new SurrenderGameCommand(), 1);
			RunUntil(sim, () => events.OfType<GameFinishedGameEvent>().Any());
			var result = (GameResult)events.OfType<GameFinishedGameEvent>().Single().gameResult;
			Assert.Equal(2, result.winnerPlayerId);
		}
	}
}

using System.Linq;
using Framework.GameCore.Data.Events;
using Games.Common.Data;
using Games.Common.Data.Actions;
using Games.Common.Data.Commands;
using Games.M3W.Sim;
using Xunit;
using static Tests.Battles;

namespace Tests
{
	public class M3WSimulationTests
	{
		[Fact]
		public void SwapLineDamagesTowerThenAiMovesAndRoundGivesMana()
		{
			var sim = M3W(8, 5, 10, Hero("RedHero", 0));
			var events = Record(sim);
			sim.Start();
			// row 0: R R B ... with a red unit above the blue one; the AI gets a move on row 4: G G Y with a green unit below Y
			PaintM3W(sim, (1, 0, ElementColor.Red), (6, 4, ElementColor.Green));

			Send(sim, Swap(2, 0, 2, 1), 1);
			sim.Update();

			var turn = events.OfType<PlayerTurnFinishedGameEvent>().Single(e => e.playerId == 1);
			var match = (MatchActionData)Actions(turn)[1];
			Assert.Equal(new[] { 0, 1, 2 }, match.matches[0].matches.Select(c => c.x).OrderBy(x => x));
			Assert.All(match.matches[0].matches, c => Assert.Equal(0, c.z));
			Assert.True(((Player)sim.GetPlayer(2)).towers[0].health < 10);
			Assert.Contains(Actions(turn), a => a is FillActionData);
			Assert.All(Enumerable.Range(0, 40), i => Assert.NotNull(sim.board.GetCell(i % 8, i / 8).element));

			RunUntil(sim, () => events.OfType<RoundFinishedGameEvent>().Any());
			var aiTurn = events.OfType<PlayerTurnFinishedGameEvent>().Single(e => e.playerId == 2);
			Assert.IsType<SwapActionData>(Actions(aiTurn)[0]);
			Assert.Equal(1, ((Player)sim.GetPlayer(1)).hero.mana);
			Assert.Equal(1, ((Player)sim.GetPlayer(2)).hero.mana);
		}

		[Fact]
		public void SideWithAllTowersDownLoses()
		{
			var sim = M3W(6, 3, 1, Hero("RedHero", 0));
			var events = Record(sim);
			sim.Start();

			RunUntil(sim, () =>
			{
				if (sim.state == Framework.GameCore.GameState.WaitCommands && sim.currentPlayerTurn.id == 1)
				{
					var move = sim.board.LookForPossibleMoves().First();
					Send(sim, Swap(move[0].column, move[0].row, move[1].column, move[1].row), 1);
				}
				return events.OfType<GameFinishedGameEvent>().Any();
			}, 90);

			var result = (GameResult)events.OfType<GameFinishedGameEvent>().Single().gameResult;
			Assert.Equal(GameResult.EndReason.Domination, result.reason);
			var loser = (Player)sim.GetPlayer(result.winnerPlayerId == 1 ? 2 : 1);
			Assert.All(loser.towers, t => Assert.Equal(0, t.health));
		}

		[Fact]
		public void SurrenderGivesTheBattleToTheOpponent()
		{
			var sim = M3W(8, 5, 10, Hero("RedHero", 0));
			var events = Record(sim);
			sim.Start();

			Send(sim, new SurrenderGameCommand(), 1);
			sim.Update();

			var result = (GameResult)events.OfType<GameFinishedGameEvent>().Single().gameResult;
			Assert.Equal(2, result.winnerPlayerId);
			Assert.Equal(GameResult.EndReason.PlayerSurrended, result.reason);
		}

		[Fact]
		public void ClonedCommandKeepsItsPlayer()
		{
			var command = Swap(0, 0, 1, 0);
			command.playerId = 2;
			Assert.Equal(2, ((SwapGameCommand)command.MakeClone()).playerId);
		}
	}
}

/*
 * AI for this mode that sends a skip when the board offers no possible move. Otherwise it sends a
 * swap of one possible move chosen at random, addressed to the simulation's battle id so
 * AddGameCommand accepts it.
 */
using System.Linq;
using Framework.Common;
using Framework.GameCore.Data;
using Games.Common.AI;
using Games.Common.Data.Commands;
using Games.Common.Sim;

namespace Games.M3F.AI
{
	public class AIPlayerController : AIPlayerControllerBase
	{
		public AIPlayerController(int playerId, M3GameSimulationBase gameSimulation) : base(playerId, gameSimulation)
		{
		}

		protected override void MakeTurn()
		{
			var moves = _gameSimulation.board.LookForPossibleMoves();

			if (moves.Count == 0)
			{
				var command = new SkipTurnGameCommand();
				command.roomId = _gameSimulation.battleId;
				command.playerId = playerId;
				_gameSimulation.AddGameCommand(command);
				return;
			}

			var moveIndex = RandomUtils.SharedRandom.Next(moves.Count);
			var move = moves[moveIndex];
			// Each move's cells become column and row points, the form that SwapElements checks.
			var swapCells = move.Select(cell => new CellPoint(cell.column, cell.row)).ToList();
			var swapCommand = new SwapGameCommand();
			swapCommand.roomId = _gameSimulation.battleId;
			swapCommand.playerId = playerId;
			swapCommand.cells = swapCells;
			_gameSimulation.AddGameCommand(swapCommand);
		}
	}
}

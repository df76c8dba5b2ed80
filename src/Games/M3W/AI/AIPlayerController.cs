/*
 * AI controllers for this mode. One picks a random move among those that involve at least one of
 * its own units and skips when there is none; the training one always skips.
 */
using System.Linq;
using Framework.Common;
using Framework.GameCore.Data;
using Games.Common.AI;
using Games.Common.Data.Commands;
using Games.Common.Sim;
using Games.M3W.Sim;

namespace Games.M3W.AI
{
	public class AIPlayerController : AIPlayerControllerBase
	{
		public AIPlayerController(int playerId, M3GameSimulationBase gameSimulation) : base(playerId, gameSimulation)
		{
		}

		protected override void MakeTurn()
		{
			var moves = _gameSimulation.board.LookForPossibleMoves();

			// remove invalid moves
			for (var i = 0; i < moves.Count; i++)
			{
				var move = moves[i];

				// A move is dropped when none of its elements belongs to this controller. Each
				// element is cast to this mode's Unit to read its owner.
				var allOpponentUnits = move.Select(cell => cell.element).Cast<Unit>().All(unit => unit.playerId != playerId);
				if (!allOpponentUnits)
					continue;

				moves.RemoveAt(i);
				// Steps back after removing, so the move that slid into index i is still checked.
				i--;
			}

			if (moves.Count == 0)
			{
				var command = new SkipTurnGameCommand();
				command.roomId = _gameSimulation.battleId;
				command.playerId = playerId;
				_gameSimulation.AddGameCommand(command);
				return;
			}

			var moveIndex = RandomUtils.SharedRandom.Next(moves.Count);
			var chosenMove = moves[moveIndex];
			var swapCells = chosenMove.Select(cell => new CellPoint(cell.column, cell.row)).ToList();
			var swapCommand = new SwapGameCommand();
			swapCommand.roomId = _gameSimulation.battleId;
			swapCommand.playerId = playerId;
			swapCommand.cells = swapCells;
			_gameSimulation.AddGameCommand(swapCommand);
		}
	}

	public class TrainingAIPlayerController : AIPlayerControllerBase
	{
		public TrainingAIPlayerController(int playerId, M3GameSimulationBase gameSimulation) : base(playerId,
			gameSimulation)
		{
		}

		protected override void MakeTurn()
		{
			var command = new SkipTurnGameCommand();
			command.roomId = _gameSimulation.battleId;
			command.playerId = playerId;
			_gameSimulation.AddGameCommand(command);
		}
	}
}

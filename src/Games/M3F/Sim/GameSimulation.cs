/*
 * Concrete simulation for this mode. It uses a 7 by 7 board, makes elements as Units with a chip
 * type taken from the static data through RandomDictElement and ids counting up from 1, and gives
 * AI players this mode's controller. CheckForEndBattle always returns false, so here the battle
 * ends through the base class's surrender or timeout paths.
 */
using Framework.Common;
using Games.Common.AI;
using Games.Common.Data;
using Games.Common.Sim;
using Games.M3F.AI;
using Games.M3F.Data;
using Games.M3F.Data.Static;

namespace Games.M3F.Sim
{
	public class GameSimulation : M3GameSimulationBase
	{
		public StaticGameData staticGameData;
		private int _nextUnitId = 1;

		public GameSimulation(string battleId, StaticGameData staticGameData) : base(battleId)
		{
			this.staticGameData = staticGameData;
		}

		protected override M3Board CreateBoard()
		{
			return new M3Board(7, 7, this);
		}

		/// <summary>
		/// The snapshot clones the rules and stores board data and each player's data, keyed by
		/// player id.
		/// </summary>
		protected override void CreateGameDataSnapshot()
		{
			var gameData = new GameData();
			gameData.rules = (M3BattleRules)rules.MakeClone();
			gameData.board = board.GetData();
			gameData.players = new System.Collections.Generic.Dictionary<int, Games.Common.Data.M3PlayerData>();
			foreach (var playerP in _players)
			{
				gameData.players.Add(playerP.Key, playerP.Value.GetData());
			}

			_gameDataSnapshot = gameData;
		}

		public override Element CreateElement(Cell cell, bool initial)
		{
			var chipType = staticGameData.chipTypes.RandomDictElement();
			var unit = new Unit(_nextUnitId++, chipType);
			return unit;
		}

		public override AIPlayerControllerBase CreateAIPlayerController(M3Player player)
		{
			return new AIPlayerController(player.id, this);
		}

		protected override bool CheckForEndBattle()
		{
			return false;
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;

			base.Dispose();
			staticGameData = null;
		}
	}
}

/*
 * Builds M3W game simulations the way the coordinators do and drives them without a screen. M3W
 * makes an initialized simulation with a "user" and an "ai" player, and PaintM3W or LineOnRow then
 * lay a known board over it. Call Record before sending commands so their events land in the list.
 * Send stamps a command and queues it, and RunUntil pumps Update until the outcome shows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Framework.Common;
using Framework.GameCore;
using Framework.GameCore.Data;
using Framework.Photon.Data.Battle;
using Games.Common.Data;
using Games.Common.Data.Commands;
using Games.M3W.Data;

namespace Tests
{
	/// <summary>
	/// Builds battles as the game coordinators build them and drives them in real time
	/// </summary>
	public static class Battles
	{
		/// <summary>
		/// PaintM3W indexes this array by (x + 2z) mod 4 and LineOnRow by 2z mod 4, so the order of
		/// the entries fixes every painted board.
		/// </summary>
		public static readonly ElementColor[] colors = { ElementColor.Red, ElementColor.Green, ElementColor.Blue, ElementColor.Yellow };

		public static HeroData Hero(string type, int mana, params string[] skills)
		{
			// maxMana is never below 7: a mana of 3 gives a maximum of 7, and a mana of 10 gives
			// 10.
			return new HeroData { type = type, mana = mana, maxMana = Math.Max(mana, 7), manaPerRound = 1, skills = skills.ToList() };
		}

		// the opponent is the AI, or a second player when given a hero
		public static Games.M3W.Sim.GameSimulation M3W(int columns, int rows, int towerHealth, HeroData hero, HeroData opponent = null)
		{
			var description = new BattleDescriptionBase
			{
				gameType = Games.M3W.MagicNumbers.gameType,
				rules = new BattleRules
				{
					boardColumnCount = columns, boardRowCount = rows, towerHealth = towerHealth,
					elements = new Dictionary<string, int> { { "RedPawn", 1 }, { "GreenPawn", 1 }, { "BluePawn", 1 }, { "YellowPawn", 1 } }
				}
			};
			description.players.Add("user", new PlayerDescription { userId = "user", userName = "User", type = PlayerType.Player, hero = hero });
			// With no opponent hero the second player is the AI and gets a GreenHero with 0 mana.
			description.players.Add("ai", new PlayerDescription { userId = "ai", userName = "AI Player", type = opponent == null ? PlayerType.AI : PlayerType.Player, hero = opponent ?? Hero("GreenHero", 0) });
			var sim = new Games.M3W.Sim.GameSimulation("battle", Games.M3W.Data.Static.StaticGameData.CreateFakeData());
			// The board and players exist only after Initialize, so PaintM3W and Send must come
			// after this call.
			sim.Initialize(description);
			return sim;
		}

		// a board with no line: colour (x + 2z) mod 4; then the given cells are repainted
		public static void PaintM3W(Games.M3W.Sim.GameSimulation sim, params (int x, int z, ElementColor color)[] cells)
		{
			// Along a row the index steps by 1, so three neighbours always differ. Down a column
			// it steps by 2 and alternates two colours, for example (0,0) Red, (0,1) Blue, (0,2)
			// Red, so no line of three can form.
			for (var x = 0; x < sim.board.columnCount; x++)
				for (var z = 0; z < sim.board.rowCount; z++)
				{
					var color = colors[(x + 2 * z) % 4];
					// When a cell is listed more than once, the last entry wins.
					foreach (var cell in cells.Where(c => c.x == x && c.z == z))
						color = cell.color;
					sim.board.GetCell(x, z).element = null;
					// Cells left of the middle go to owner 1 and the rest to owner 2; with 8
					// columns that is x 0 to 3 against 4 to 7. The unit type is the colour name
					// plus "Pawn", such as "RedPawn".
					sim.board.GetCell(x, z).element = sim.CreateElement(sim.staticGameData.unitTypes[color + "Pawn"], x < sim.board.columnCount / 2 ? 1 : 2);
				}
		}

		// a line of three on row z after Swap(2, z, 2, z + 1)
		public static SwapGameCommand LineOnRow(Games.M3W.Sim.GameSimulation sim, int z)
		{
			// (1,z) takes the colour of (0,z), and (2,z+1) already has colors[(2z+4) mod 4], the
			// same colour. For z = 0, swapping Red from (2,1) into (2,0) gives three Reds at x 0
			// to 2.
			PaintM3W(sim, (1, z, colors[2 * z % 4]));
			return Swap(2, z, 2, z + 1);
		}

		public static List<IEvent> Record(IHaveEvents sim)
		{
			var events = new List<IEvent>();
			// Only events raised after this call are captured, and the list keeps growing as the
			// simulation runs.
			sim.eventMessenger.AddAnyEventListener(events.Add);
			return events;
		}

		public static List<Games.Common.Data.Actions.GameActionData> Actions(Framework.GameCore.Data.Events.PlayerTurnFinishedGameEvent turn)
		{
			// The cast throws if the turn result is not a PlayerTurnResult.
			return ((PlayerTurnResult)turn.turnResult).actionList;
		}

		public static T Send<T>(IGameSimulation sim, T command, int playerId) where T : GameCommandBase
		{
			command.roomId = sim.battleId;
			command.playerId = playerId;
			sim.AddGameCommand(command);
			return command;
		}

		public static SwapGameCommand Swap(int x1, int z1, int x2, int z2)
		{
			return new SwapGameCommand { cells = new List<CellPoint> { new CellPoint(x1, z1), new CellPoint(x2, z2) } };
		}

		// lets frames pass until the condition holds
		public static void RunUntil(IGameSimulation sim, Func<bool> condition, int seconds = 30)
		{
			var watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed.TotalSeconds > seconds)
					throw new TimeoutException();
				sim.Update();
				// The condition is checked before each Update, so a condition that already holds
				// returns without running a frame. Each pass sleeps about 20 ms until the time
				// limit throws.
				Thread.Sleep(20);
			}
		}
	}
}

/*
 * checks skills of the match-three battle by playing whole turns in a simulation built with the
 * Battles helpers. Each test starts the battle and records its events. It sends commands through
 * Turn, then reads tower health, the units on the board or the actions of the last finished turn.
 * Turn waits on the recorded events, so each command must finish a turn before the next is sent,
 * and LineCells reads only the turn that finished last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Games.Common.Data.Actions;
using Games.M3W.Data.Actions;
using Games.M3W.Data.Commands;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Sim;
using Xunit;
using static Tests.Battles;

namespace Tests
{
	public class M3WSkillTests
	{
		static Unit UnitAt(GameSimulation sim, int x, int z)
		{
			return (Unit)sim.board.GetCell(x, z).element;
		}

		/// <summary>
		/// walks columns in the outer loop and rows in the inner one; an empty cell yields null
		/// rather than being skipped
		/// </summary>
		static IEnumerable<Unit> Units(GameSimulation sim)
		{
			for (var x = 0; x < sim.board.columnCount; x++)
				for (var z = 0; z < sim.board.rowCount; z++)
					yield return UnitAt(sim, x, z);
		}

		static Player Caster(GameSimulation sim) { return (Player)sim.GetPlayer(1); }
		static Player Opponent(GameSimulation sim) { return (Player)sim.GetPlayer(2); }

		static SkillApplyDataBase Cell(int x, int z) { return new CellSkillApplyData { cellPoint = new CellPoint(x, z) }; }
		static SkillApplyDataBase Tower(int row, int player) { return new TowerSkillApplyData { towerRow = row, towerPlayer = player }; }

		// sends a player's command and lets the simulation take it when the last turn's show is over
		static void Turn(GameSimulation sim, List<Framework.Common.IEvent> events, Framework.GameCore.Data.GameCommandBase command, int playerId)
		{
			// counted before sending, so only a turn finished after this command ends the wait;
			// events must be the list recorded from this same sim, or the count never grows
			var turns = events.OfType<PlayerTurnFinishedGameEvent>().Count();
			Send(sim, command, playerId);
			RunUntil(sim, () => events.OfType<PlayerTurnFinishedGameEvent>().Count() > turns);
		}

		static ApplySkillGameCommand Skill(string id, SkillApplyDataBase data)
		{
			// the id is written into the given data object itself, which is then wrapped
			data.id = id;
			return new ApplySkillGameCommand { data = data };
		}

		// cells of the turn's lines on a row, as the simulation counts them: a cell of two crossing lines once a match
		static int LineCells(List<Framework.Common.IEvent> events, int row)
		{
			// distinct x is taken per match action: in one action, a horizontal line over
			// (1,0)..(3,0) crossed by a vertical line through (3,0) gives 3 on row 0, while a cell
			// found in two match actions counts twice
			return Actions(events.OfType<PlayerTurnFinishedGameEvent>().Last()).OfType<MatchActionData>()
				.Sum(m => m.matches.SelectMany(l => l.matches).Where(c => c.z == row).Select(c => c.x).Distinct().Count());
		}

		[Fact]
		public void TowerEffectsChangeWhatLinesDo()
		{
			var sim = M3W(8, 5, 30, Hero("RedHero", 20, "ShieldOneTower", "RepairOneTower", "SabotageOneTower"), Hero("GreenHero", 0));
			var events = Record(sim);
			sim.Start();

			// sabotage doubles the damage of lines
			Turn(sim, events, Skill("SabotageOneTower", Tower(0, 2)), 1);
			Turn(sim, events, Skill("ShieldOneTower", Tower(1, 1)), 1);
			Turn(sim, events, LineOnRow(sim, 0), 1);
			// sabotage on the opponent's row 0 doubles the damage, so a line of 4 cells leaves 30
			// - 8 = 22
			Assert.Equal(30 - 2 * LineCells(events, 0), Opponent(sim).towers[0].health);

			// a shielded tower takes no damage; the others do
			Turn(sim, events, LineOnRow(sim, 1), 2);
			Assert.Equal(30, Caster(sim).towers[1].health);
			Turn(sim, events, new Games.Common.Data.Commands.SkipTurnGameCommand(), 1);
			// read just before player 2's line, so the expected value does not depend on earlier
			// turns
			var health = Caster(sim).towers[2].health;
			Turn(sim, events, LineOnRow(sim, 2), 2);
			health -= LineCells(events, 2);
			Assert.Equal(health, Caster(sim).towers[2].health);

			// a repairing tower heals from its own player's lines
			Turn(sim, events, Skill("RepairOneTower", Tower(2, 1)), 1);
			var opponentTower = Opponent(sim).towers[2].health;
			Turn(sim, events, LineOnRow(sim, 2), 1);
			// healing is capped at 30 by Math.Min; the opponent's tower on the same row keeps its
			// health, so the caster's line on the repaired row does not hit it
			Assert.Equal(Math.Min(30, health + LineCells(events, 2)), Caster(sim).towers[2].health);
			Assert.Equal(opponentTower, Opponent(sim).towers[2].health);
		}

		[Fact]
		public void StunRowStunsTheUnitsOfARowWithAnEmptyCell()
		{
			var sim = M3W(8, 5, 10, Hero("RedHero", 20, "StunRow"), Hero("GreenHero", 0));
			var events = Record(sim);
			sim.Start();
			// emptied after Start, so row 0 has a gap and the check below expects one stun effect
			// per remaining unit, 7
			sim.board.GetCell(7, 0).element = null;

			Turn(sim, events, Skill("StunRow", new RowSkillApplyData { row = 0 }), 1);

			Assert.Equal(20 - sim.staticGameData.skillTypes["StunRow"].manaCost, Caster(sim).hero.mana);
			Assert.Equal(7, Actions(events.OfType<PlayerTurnFinishedGameEvent>().Last()).OfType<StunRowSkillApplyActionData>().Single().effects.Count);
		}

		[Fact]
		public void BattleDisposedBeforeItsStartReleasesItsParts()
		{
			var sim = M3W(8, 5, 10, Hero("RedHero", 0), Hero("GreenHero", 0));
			sim.Dispose();
			Assert.True(sim.isDisposed);
			Assert.Null(sim.eventMessenger);
		}

		[Fact]
		public void ShieldedUnitSurvivesALine()
		{
			var sim = M3W(8, 5, 10, Hero("RedHero", 20, "ShieldOneUnit"), Hero("GreenHero", 0));
			var events = Record(sim);
			sim.Start();
			// the line and the unit are taken before the shield turn, so the same unit object is
			// then looked for after that line is played
			var line = LineOnRow(sim, 0);
			var shielded = UnitAt(sim, 0, 0);

			Turn(sim, events, Skill("ShieldOneUnit", Cell(0, 0)), 1);
			Turn(sim, events, line, 1);

			// (0,0) is in the first matched line, yet the shielded unit is still on the board
			Assert.Contains(Actions(events.OfType<PlayerTurnFinishedGameEvent>().Last()).OfType<MatchActionData>().First().matches[0].matches, c => c.x == 0 && c.z == 0);
			Assert.Contains(shielded, Units(sim));
		}
	}
}

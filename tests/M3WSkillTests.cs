using System;
using System.Collections.Generic;
using System.Linq;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Games.Common.Data;
using Games.Common.Data.Actions;
using Games.M3W.Data;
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

		static IEnumerable<Unit> Units(GameSimulation sim)
		{
			for (var x = 0; x < sim.board.columnCount; x++)
				for (var z = 0; z < sim.board.rowCount; z++)
					yield return UnitAt(sim, x, z);
		}

		static Player Caster(GameSimulation sim) { return (Player)sim.GetPlayer(1); }
		static Player Opponent(GameSimulation sim) { return (Player)sim.GetPlayer(2); }

		static bool Has(IEnumerable<Games.M3W.Sim.Effects.EffectBase> effects, string type)
		{
			return effects.Any(e => e.type.id == type);
		}

		static SkillApplyDataBase Cell(int x, int z) { return new CellSkillApplyData { cellPoint = new CellPoint(x, z) }; }
		static SkillApplyDataBase Tower(int row, int player) { return new TowerSkillApplyData { towerRow = row, towerPlayer = player }; }

		// each skill: its apply data, and what it must have changed (units before the skill, the simulation, its action)
		public static IEnumerable<object[]> Skills()
		{
			yield return Case("DamageOneUnit", Cell(2, 2), (before, sim, action) =>
				Assert.DoesNotContain(before[(2, 2)], Units(sim)));
			yield return Case("DamageArea", Cell(2, 2), (before, sim, action) =>
			{
				Assert.Equal(9, ((DamageAreaSkillApplyActionData)action).cellResults.Count);
				foreach (var x in new[] { 1, 2, 3 })
					foreach (var z in new[] { 1, 2, 3 })
						Assert.DoesNotContain(before[(x, z)], Units(sim));
			});
			yield return Case("RepaintOneUnit", Cell(2, 2), (before, sim, action) =>
				Assert.Equal("RedPawn", ((UnitData)((RepaintOneUnitSkillApplyActionData)action).newUnit).unitType));
			yield return Case("PromoteOneUnit", Cell(2, 2), (before, sim, action) =>
				Assert.Equal("BlueBishop", ((UnitData)((PromoteOneUnitSkillApplyActionData)action).newUnit).unitType));
			yield return Case("DefenceLine", new LineSkillApplyData { column = 0 }, (before, sim, action) =>
				Assert.All(Enumerable.Range(0, 5), z => Assert.Equal(1, UnitAt(sim, 0, z).unitType.grade)));
			yield return Case("ShieldOneUnit", Cell(2, 2), (before, sim, action) =>
				Assert.True(Has(before[(2, 2)].effects, "UnitShield")));
			yield return Case("StunOneUnit", Cell(2, 2), (before, sim, action) =>
				Assert.True(Has(before[(2, 2)].effects, "UnitStun")));
			yield return Case("StunRow", new RowSkillApplyData { row = 1 }, (before, sim, action) =>
				Assert.All(Enumerable.Range(0, 8), x => Assert.True(Has(UnitAt(sim, x, 1).effects, "UnitStun"))));
			yield return Case("ShieldOneTower", Tower(1, 1), (before, sim, action) =>
				Assert.True(Has(Caster(sim).towers[1].effects, "TowerShield")));
			yield return Case("RepairOneTower", Tower(1, 1), (before, sim, action) =>
				Assert.True(Has(Caster(sim).towers[1].effects, "TowerRepair")));
			yield return Case("SabotageOneTower", Tower(1, 2), (before, sim, action) =>
				Assert.True(Has(Opponent(sim).towers[1].effects, "TowerSabotage")));
			yield return Case("ShieldAllTowers", new SimpleSkillApplyData(), (before, sim, action) =>
				Assert.All(Caster(sim).towers, t => Assert.True(Has(t.effects, "TowerShield"))));
			yield return Case("RepairAllTowers", new SimpleSkillApplyData(), (before, sim, action) =>
				Assert.All(Caster(sim).towers, t => Assert.True(Has(t.effects, "TowerRepair"))));
			yield return Case("SabotageAllTowers", new SimpleSkillApplyData(), (before, sim, action) =>
				Assert.All(Opponent(sim).towers, t => Assert.True(Has(t.effects, "TowerSabotage"))));
		}

		static object[] Case(string skill, SkillApplyDataBase data, Action<Dictionary<(int, int), Unit>, GameSimulation, SkillApplyActionData> check)
		{
			data.id = skill;
			return new object[] { skill, data, check };
		}

		[Theory]
		[MemberData(nameof(Skills))]
		public void ActiveSkillChangesTheBoardAndCostsMana(string skill, SkillApplyDataBase data, Action<Dictionary<(int, int), Unit>, GameSimulation, SkillApplyActionData> check)
		{
			var sim = M3W(8, 5, 10, Hero("RedHero", 20, skill));
			var events = Record(sim);
			sim.Start();
			PaintM3W(sim);
			var before = new Dictionary<(int, int), Unit>();
			for (var x = 0; x < 8; x++)
				for (var z = 0; z < 5; z++)
					before[(x, z)] = UnitAt(sim, x, z);

			Send(sim, new ApplySkillGameCommand { data = data }, 1);
			sim.Update();

			var action = Actions(events.OfType<PlayerTurnFinishedGameEvent>().Single()).OfType<SkillApplyActionData>().Single();
			Assert.Equal(skill, action.skillId);
			Assert.Equal(20 - sim.staticGameData.skillTypes[skill].manaCost, Caster(sim).hero.mana);
			check(before, sim, action);
		}

		// sends a player's command and lets the simulation take it when the last turn's show is over
		static void Turn(GameSimulation sim, List<Framework.Common.IEvent> events, Framework.GameCore.Data.GameCommandBase command, int playerId)
		{
			var turns = events.OfType<PlayerTurnFinishedGameEvent>().Count();
			Send(sim, command, playerId);
			RunUntil(sim, () => events.OfType<PlayerTurnFinishedGameEvent>().Count() > turns);
		}

		static ApplySkillGameCommand Skill(string id, SkillApplyDataBase data)
		{
			data.id = id;
			return new ApplySkillGameCommand { data = data };
		}

		// cells of the turn's lines on a row, as the simulation counts them: a cell of two crossing lines once a match
		static int LineCells(List<Framework.Common.IEvent> events, int row)
		{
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
			Assert.Equal(30 - 2 * LineCells(events, 0), Opponent(sim).towers[0].health);

			// a shielded tower takes no damage; the others do
			Turn(sim, events, LineOnRow(sim, 1), 2);
			Assert.Equal(30, Caster(sim).towers[1].health);
			Turn(sim, events, new Games.Common.Data.Commands.SkipTurnGameCommand(), 1);
			var health = Caster(sim).towers[2].health;
			Turn(sim, events, LineOnRow(sim, 2), 2);
			health -= LineCells(events, 2);
			Assert.Equal(health, Caster(sim).towers[2].health);

			// a repairing tower heals from its own player's lines
			Turn(sim, events, Skill("RepairOneTower", Tower(2, 1)), 1);
			var opponentTower = Opponent(sim).towers[2].health;
			Turn(sim, events, LineOnRow(sim, 2), 1);
			Assert.Equal(Math.Min(30, health + LineCells(events, 2)), Caster(sim).towers[2].health);
			Assert.Equal(opponentTower, Opponent(sim).towers[2].health);
		}

		[Fact]
		public void ShieldedUnitSurvivesALine()
		{
			var sim = M3W(8, 5, 10, Hero("RedHero", 20, "ShieldOneUnit"), Hero("GreenHero", 0));
			var events = Record(sim);
			sim.Start();
			var line = LineOnRow(sim, 0);
			var shielded = UnitAt(sim, 0, 0);

			Turn(sim, events, Skill("ShieldOneUnit", Cell(0, 0)), 1);
			Turn(sim, events, line, 1);

			Assert.Contains(Actions(events.OfType<PlayerTurnFinishedGameEvent>().Last()).OfType<MatchActionData>().First().matches[0].matches, c => c.x == 0 && c.z == 0);
			Assert.Contains(shielded, Units(sim));
		}

		[Theory]
		[InlineData("Match4Bishop", ElementColor.Green, 1)]
		[InlineData("Match5Knight", ElementColor.Red, 2)]
		public void PassiveSkillLeavesAStrongerUnitOnALongLine(string skill, ElementColor fifth, int grade)
		{
			var sim = M3W(8, 5, 10, Hero("RedHero", 0, skill));
			var events = Record(sim);
			sim.Start();
			// row 0: R R B R x with a red unit above B; x red makes a line of five, green one of four
			PaintM3W(sim, (1, 0, ElementColor.Red), (3, 0, ElementColor.Red), (4, 0, fifth));

			Send(sim, Swap(2, 0, 2, 1), 1);
			sim.Update();

			var fill = Actions(events.OfType<PlayerTurnFinishedGameEvent>().Single()).OfType<AfterMatchFillActionData>().First();
			var unit = (UnitData)fill.elements.Values.Single();
			Assert.Equal(sim.staticGameData.unitTypes[unit.unitType].grade, grade);
			Assert.Equal(ElementColor.Red, sim.staticGameData.unitTypes[unit.unitType].color);
		}
	}
}

/*
 * Recolors the unit in a chosen cell to the casting hero's color while keeping its grade, by
 * replacing the unit object. After bounds and empty-cell checks, it looks up the unit type
 * matching the hero color and the old grade. It then frees the old element, creates a unit from a
 * ShortUnitData of the old unit carrying the new type id, and queues an action. ShiftElements runs
 * last.
 */
using System.Linq;
using Framework.GameCore.Data;
using Games.Common.Data;
using Games.M3W.Data.Actions;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Sim;

namespace Games.M3W.Sim.Skills
{
	public class RepaintOneUnitSkill : SkillBase
	{
		public RepaintOneUnitSkill(Data.Static.SkillType type, Player player) : base(type, player)
		{
		
		}

		public override bool Apply(SkillApplyDataBase applyData)
		{
			CellSkillApplyData data = (CellSkillApplyData)applyData;

			if (data.cellPoint.x < 0 || data.cellPoint.x >= _player.gameSimulation.board.columnCount
				|| data.cellPoint.z < 0 || data.cellPoint.z >= _player.gameSimulation.board.rowCount)
			{
				return false;
			}

			var cell = _player.gameSimulation.board.GetCell(data.cellPoint.x, data.cellPoint.z);

			if (cell.element == null)
			{
				return false;
			}

			// No owner check: any unit in range can be repainted.
			var oldUnit = (Unit) cell.element;

			var oldUnitGrade = oldUnit.unitType.grade;

			var staticData = _player.gameSimulation.staticGameData;

			// If the unit already has the hero's color, its own type matches, so it is still
			// replaced by a new unit and an action is queued.
			var newUnitType = staticData.unitTypes.Values.FirstOrDefault(ut => ut.color == _player.hero.type.color && ut.grade == oldUnitGrade);

			// No type with the hero's color at this grade returns false before the board changes.
			if (newUnitType == null)
			{
				return false;
			}

			_player.gameSimulation.FreeElement(cell.element);
			cell.element = null;

			var state = new ShortUnitData(oldUnit, new CellPoint(cell.column, cell.row));
			state.unitType = newUnitType.id;
			var unit = _player.gameSimulation.CreateUnit(state	);

			cell.element = unit;

			var actionData = new RepaintOneUnitSkillApplyActionData()
			{
				playerId = _player.id,
				skillId = type.id,
				visTime = type.visTime,
				cellPoint = data.cellPoint.MakeClone(),
				newUnit = unit.GetData()				
			};

			_player.gameSimulation.AddAction(actionData, type.visTime);
			_player.gameSimulation.ShiftElements();

			return true;
		}
	}
}

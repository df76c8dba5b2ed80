/*
 * Upgrades each grade-0 unit the casting player owns in one board column to the grade-1 unit type
 * of the same color. Instead of changing a unit in place, it replaces the unit object. Apply
 * validates the column and walks every row. For each qualifying unit it takes a ShortUnitData
 * snapshot with the new type id, frees the old element and creates a new unit from the snapshot.
 * It records each new unit's data keyed by cell. Finally it queues a single action carrying the
 * skill's visTime and calls ShiftElements.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.GameCore.Data;
using Games.Common.Data;
using Games.Common.Data.Actions;
using Games.Common.Sim;
using Games.M3W.Data;
using Games.M3W.Data.Actions;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Data.Static;
using Games.M3W.Sim;

namespace Games.M3W.Sim.Skills
{
	public class DefenceLineSkill : SkillBase
	{
		public DefenceLineSkill(SkillType type, Player player) : base(type, player)
		{
			
		}

		public override bool Apply(SkillApplyDataBase applyData)
		{
			LineSkillApplyData data = (LineSkillApplyData)applyData;

			// An out-of-range column returns false before anything on the board changes.
			if (data.column < 0 || data.column >= _player.gameSimulation.board.columnCount)
			{
				return false;
			}

			var elements = new Dictionary<CellPoint, ElementData>();
			var staticData = _player.gameSimulation.staticGameData;

			for (int r = 0; r < _player.gameSimulation.board.rowCount; r++)
			{
				var cell = _player.gameSimulation.board.GetCell(data.column, r);

				if (cell.element == null)
				{
					continue;
				}

				// Every non-null element in the column is cast to Unit; an element of another type
				// would throw InvalidCastException here.
				var unit = (Unit) cell.element;

				var owner = _player.gameSimulation.GetPlayer(unit.playerId);

				if (owner.id != this._player.id)
				{
					continue;
				}

				// grade 0 only
				if (unit.unitType.grade > 0)
				{
					continue;
				}

				var unitColor = unit.unitType.color;

				// FirstOrDefault takes the first grade-1 type of this color in the enumeration
				// order of unitTypes.Values; when none exists the unit is left unchanged.
				var newUnitType = staticData.unitTypes.Values.FirstOrDefault(ut => (ut.grade == 1 && ut.color == unitColor));

				if (newUnitType == null)
				{
					continue;
				}

				// The snapshot is built from the old unit before FreeElement releases it, then
				// only its type id is swapped.
				var state = new ShortUnitData(unit, new CellPoint(cell.column, cell.row));
				state.unitType = newUnitType.id;

				_player.gameSimulation.FreeElement(cell.element);
				cell.element = null;

				var newUnit = _player.gameSimulation.CreateUnit(state);

				cell.element = newUnit;

				// Each row yields a different CellPoint, so the keys added in one call do not
				// repeat.
				elements.Add(new CellPoint(cell.column, cell.row), cell.element.GetData());
			}

			// If no cell qualified, elements is empty but the action is still queued and Apply
			// returns true.
			var actionData = new DefenceLineSkillApplyActionData()
			{
				playerId = _player.id,
				skillId = type.id,
				visTime = type.visTime,
				elements = elements
			};

			_player.gameSimulation.AddAction(actionData, type.visTime);
			_player.gameSimulation.ShiftElements();			

			return true;
		}
	}
}

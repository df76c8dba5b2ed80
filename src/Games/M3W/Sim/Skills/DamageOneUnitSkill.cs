/*
 * Active skill that hits one chosen cell. The unit there is freed. If its grade is above 0 and a
 * type one grade lower of the same color exists, it is rebuilt as that type with its owner and
 * effects. The result is sent as an action, and then the board is shifted.
 */
using System.Linq;
using Framework.GameCore.Data;
using Games.Common.Data;
using Games.Common.Data.Actions;
using Games.Common.Sim;
using Games.M3W.Data.Actions;
using Games.M3W.Data.Skills;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Data.Static;

namespace Games.M3W.Sim.Skills
{
    public class DamageOneUnitSkill : SkillBase
    {
        public DamageOneUnitSkill(SkillType type, Player player) : base(type, player) { }

        public override bool Apply(SkillApplyDataBase applyData)
        {
            var cellSkillApplyData = (CellSkillApplyData) applyData;

            var cell = _player.gameSimulation.board.GetCell(cellSkillApplyData.cellPoint.x, cellSkillApplyData.cellPoint.z);
            // A null or empty target returns false, so GameSimulation charges no mana, though the
            // turn still ends.
            if (cell == null || cell.element == null)
                return false;

            var staticGameData = _player.gameSimulation.staticGameData;

            var cellResult = new CellActionResult {cellPoint = new CellPoint(cell.column, cell.row)};
            var unit = (Unit) cell.element;
            ShortUnitData unitData = null;
            // Grade-0 units are removed outright, while a grade-2 unit becomes the grade-1 unit of
            // its color.
            if (unit.unitType.grade > 0)
            {
                var grade = unit.unitType.grade - 1;
                var color = unit.unitType.color;
                var unitType = staticGameData.unitTypes.Values.FirstOrDefault(ut => ut.grade == grade && ut.color == color);
                if (unitType != null)
                {
                    unitData = new ShortUnitData(unit, new CellPoint(cell.column, cell.row));
                    unitData.unitType = unitType.id;
                }
            }

            _player.gameSimulation.FreeElement(cell.element);
            cell.element = null;

            if (unitData != null)
            {
                var newUnit = _player.gameSimulation.CreateUnit(unitData);
                cell.element = newUnit;
                cellResult.newElement = newUnit.GetData();
            }

            var data = new DamageOneUnitSkillApplyActionData
            {
                playerId = _player.id,
                skillId = type.id,
                visTime = type.visTime,
                result = cellResult.MakeClone()
            };

            _player.gameSimulation.AddAction(data, type.visTime);

            // Shifting comes after the action, so the action shows the board before units move.
            _player.gameSimulation.ShiftElements();

            return true;
        }
    }
}

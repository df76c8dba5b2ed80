/*
 * Adds a UnitShield effect to the unit in one chosen cell. After checking the bounds, with x as
 * the column and z as the row, it rejects an empty cell. It then attaches the effect to the unit
 * and queues an action before calling ShiftElements.
 */
using Games.Common.Data;
using Games.M3W.Data.Actions;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Sim.Effects;

namespace Games.M3W.Sim.Skills
{
	public class ShieldOneUnitSkill : SkillBase
	{
		public ShieldOneUnitSkill(Data.Static.SkillType type, Player player) : base(type, player)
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

			var staticData = this._player.gameSimulation.staticGameData;

			// There is no owner check, so any unit on the board can be shielded; the cast assumes
			// the element is a Unit.
			var unit = (Unit) cell.element;
			EffectBase effect = unit.AddEffect(staticData.effectTypes["UnitShield"]);

			// The action identifies the target by unit.id rather than by the requested cell.
			var actionData = new ShieldOneUnitSkillApplyActionData()
			{
				playerId = this._player.id,
				skillId = this.type.id,
				visTime = this.type.visTime,
				elementId = unit.id,
				effect = effect.GetData()
			};

			_player.gameSimulation.AddAction(actionData, this.type.visTime);
			_player.gameSimulation.ShiftElements();

			return true;
		}
	}
}

/*
 * Stuns every unit in one board row, whoever owns it. It validates the row index and walks each
 * column. For every occupied cell it adds a UnitStun effect and stores the effect data keyed by
 * unit id. It then queues one action and calls ShiftElements.
 */
using System.Collections.Generic;
using Games.Common.Data;
using Games.M3W.Data.Actions;
using Games.M3W.Data.Effects;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Sim.Effects;

namespace Games.M3W.Sim.Skills
{
	public class StunRowSkill : SkillBase
	{
		public StunRowSkill(Data.Static.SkillType type, Player player) : base(type, player)
		{
		
		}

		public override bool Apply(SkillApplyDataBase applyData)
		{
			RowSkillApplyData data = (RowSkillApplyData)applyData;

			if (data.row < 0 || data.row >= this._player.gameSimulation.board.rowCount)
			{
				return false;
			}
			// Keyed by unit id, so Dictionary.Add would throw ArgumentException if two cells held
			// units sharing an id.
			var effects = new Dictionary<int, EffectData>();

			var staticData = this._player.gameSimulation.staticGameData;

			for (int c = 0; c < this._player.gameSimulation.board.columnCount; c++)
			{
				var cell = _player.gameSimulation.board.GetCell(c, data.row);

				if (cell.element == null)
				{
					continue;
				}

				var unit = (Unit) cell.element;

				EffectBase effect = unit.AddEffect(staticData.effectTypes["UnitStun"]);
				effects.Add(unit.id, effect.GetData());
			
			}

			// A row with no units still yields an action with an empty dictionary, and Apply
			// returns true.
			var actionData = new StunRowSkillApplyActionData()
			{
				playerId = this._player.id,
				skillId = this.type.id,
				visTime = this.type.visTime,
				
				effects = effects
			};

			_player.gameSimulation.AddAction(actionData, this.type.visTime);
			_player.gameSimulation.ShiftElements();

			return true;
		}
	}
}

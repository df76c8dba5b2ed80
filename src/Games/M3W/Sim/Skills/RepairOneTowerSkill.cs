/*
 * Adds one TowerRepair effect to a tower chosen by player id and row index, then queues an action
 * recording that player, row and effect, and calls ShiftElements.
 */
using Games.Common.Data;
using Games.M3W.Data.Actions;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Sim.Effects;

namespace Games.M3W.Sim.Skills
{
	public class RepairOneTowerSkill : SkillBase
	{
		public RepairOneTowerSkill(Data.Static.SkillType type, Player player) : base(type, player)
		{
		
		}

		public override bool Apply(SkillApplyDataBase applyData)
		{
			TowerSkillApplyData data = (TowerSkillApplyData)applyData;

			Player towerPlayer = (Player) this._player.gameSimulation.GetPlayer(data.towerPlayer);
			// The player id comes from the request, so either player's tower can be targeted; a
			// missing player or a row outside 0 to Count-1 returns false.
			if (towerPlayer == null || data.towerRow < 0 || data.towerRow >= towerPlayer.towers.Count)
			{
				return false;
			}

			Tower tower  = towerPlayer.towers[data.towerRow];

			var staticData = this._player.gameSimulation.staticGameData;
			// There is no health check here, so a tower at zero health still receives the effect.
			EffectBase effect = tower.AddEffect(staticData.effectTypes["TowerRepair"]);

			var actionData = new RepairOneTowerSkillApplyActionData()
			{
				playerId = this._player.id,
				skillId = this.type.id,
				visTime = this.type.visTime,

				towerPlayer = towerPlayer.id,
				towerRow = data.towerRow,
				effect = effect.GetData()
			};

			_player.gameSimulation.AddAction(actionData, this.type.visTime);
			_player.gameSimulation.ShiftElements();

			return true;
		}
	}
}

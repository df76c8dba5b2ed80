/*
 * Adds a TowerShield effect to each living tower of the casting player and queues one action
 * listing the results. The effects list stays index-aligned with the towers list. Any tower with
 * health at or below zero gets a null entry instead of an effect.
 */
using System.Collections.Generic;
using Games.Common.Data;
using Games.M3W.Data.Actions;
using Games.M3W.Data.Effects;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Sim.Effects;

namespace Games.M3W.Sim.Skills
{
	public class ShieldAllTowersSkill : SkillBase
	{
		public ShieldAllTowersSkill(Data.Static.SkillType type, Player player) : base(type, player)
		{
		
		}

		public override bool Apply(SkillApplyDataBase applyData)
		{
			// The caster's own towers are always the target; applyData is not read.
			Player towerPlayer = this._player;
			var staticData = this._player.gameSimulation.staticGameData;
			var effects = new List<EffectData>();

			for (int i = 0; i < towerPlayer.towers.Count; i++)
			{
				Tower tower = towerPlayer.towers[i];

				if(tower.health <= 0)
				{
					// Example: tower healths 0, 4 give effects [null, shield], preserving the row
					// index.
					effects.Add(null);
					continue;
				}

				EffectBase effect = tower.AddEffect(staticData.effectTypes["TowerShield"]);

				effects.Add( effect.GetData() );
			}

			var actionData = new ShieldAllTowersSkillApplyActionData()
			{
				playerId = this._player.id,
				skillId = this.type.id,
				visTime = this.type.visTime,

				towerPlayer = towerPlayer.id,
				effects = effects
			};

			_player.gameSimulation.AddAction(actionData, this.type.visTime);
			_player.gameSimulation.ShiftElements();

			return true;
		}
	}
}

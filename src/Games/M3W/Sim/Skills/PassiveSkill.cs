/*
 * A skill that cannot be cast: Apply always throws InvalidOperationException instead of returning
 * true or false.
 */
using System;
using Games.Common.Data;
using Games.Common.Data.Actions;
using Games.Common.Sim;
using Games.M3W.Data.Actions;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Data.Static;

namespace Games.M3W.Sim.Skills
{
	public class PassiveSkill : SkillBase
	{
		public PassiveSkill(SkillType type, Player player) : base(type, player)
		{
		
		}

		public override bool Apply(SkillApplyDataBase data)
		{
			throw new InvalidOperationException();
		}
	}
}

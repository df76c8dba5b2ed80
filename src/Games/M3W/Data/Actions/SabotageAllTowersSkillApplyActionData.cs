/*
 * Records the target player and the effects list of a sabotage-all-towers skill; cloning runs the
 * base chain first, then copies the list.
 */
using System.Collections.Generic;
using Games.M3W.Data.Effects;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	[ProtoContract]
	public class SabotageAllTowersSkillApplyActionData : SkillApplyActionData
	{
		[ProtoMember(2)] public int towerPlayer;
		[ProtoMember(3)] public List<EffectData> effects;

		public SabotageAllTowersSkillApplyActionData()
		{}

		public override GameActionData MakeClone()
		{
			var clone = new SabotageAllTowersSkillApplyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (SabotageAllTowersSkillApplyActionData)target;

			clone.towerPlayer = towerPlayer;

			// Only a non-null list is rebuilt, and a null entry is carried over as null instead of
			// cloned, so every entry keeps its index.
			if (effects != null)
			{
				clone.effects = new List<EffectData>();
				foreach (var effect in effects)
					clone.effects.Add((effect != null) ? effect.MakeClone() : null);
			}
		}
	}
}

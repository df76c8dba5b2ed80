/*
 * Holds the player and the effect list for a shield-all-towers skill, and copies them after the
 * base fields in CopyParametersTo.
 */
using System.Collections.Generic;
using Games.M3W.Data.Effects;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	[ProtoContract]
	public class ShieldAllTowersSkillApplyActionData : SkillApplyActionData
	{
		/// <summary>
		/// Tags 2 and 3 are the serialized identities of these fields and must stay fixed.
		/// </summary>
		[ProtoMember(2)] public int towerPlayer;
		[ProtoMember(3)] public List<EffectData> effects;

		public ShieldAllTowersSkillApplyActionData()
		{ }

		public override GameActionData MakeClone()
		{
			var clone = new ShieldAllTowersSkillApplyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (ShieldAllTowersSkillApplyActionData)target;

			clone.towerPlayer = towerPlayer;

			// A missing list remains null, and null items survive as nulls.
			if (effects != null)
			{
				clone.effects = new List<EffectData>();
				foreach (var effect in effects)
					clone.effects.Add((effect != null) ? effect.MakeClone() : null);
			}
		}
	}
}

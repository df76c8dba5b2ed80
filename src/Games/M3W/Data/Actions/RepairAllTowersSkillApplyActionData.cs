/*
 * Records the tower player and a list of effects for a repair-all-towers skill, and copies them
 * after the inherited skill fields.
 */
using System.Collections.Generic;
using Games.M3W.Data.Effects;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	[ProtoContract]
	public class RepairAllTowersSkillApplyActionData : SkillApplyActionData
	{
		/// <summary>
		/// Tags start at 2; changing a tag breaks reading data serialized earlier.
		/// </summary>
		[ProtoMember(2)] public int towerPlayer;
		[ProtoMember(3)] public List<EffectData> effects;

		public RepairAllTowersSkillApplyActionData()
		{}

		public override GameActionData MakeClone()
		{
			var clone = new RepairAllTowersSkillApplyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (RepairAllTowersSkillApplyActionData)target;

			clone.towerPlayer = towerPlayer;

			// A null list stays null, and null entries are kept as null rather than cloned.
			if (effects != null)
			{
				clone.effects = new List<EffectData>();
				foreach (var effect in effects)
					clone.effects.Add((effect != null) ? effect.MakeClone() : null);
			}
		}
	}
}

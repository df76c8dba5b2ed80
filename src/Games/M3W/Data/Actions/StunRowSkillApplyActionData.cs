/*
 * Holds stun effects keyed by an integer for a row-stun skill, and clones the map after the
 * inherited fields.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using Games.Common.Data;
using Games.M3W.Data.Effects;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	[ProtoContract]
	public class StunRowSkillApplyActionData : SkillApplyActionData
	{
		[ProtoMember(1)] public Dictionary<int, EffectData> effects;

		public StunRowSkillApplyActionData()
		{ }

		public override GameActionData MakeClone()
		{
			var clone = new StunRowSkillApplyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (StunRowSkillApplyActionData)target;

			// A null map stays null; keys are copied as ints and each value is cloned, so values
			// must be non-null.
			if (effects != null)
			{
				clone.effects = new Dictionary<int, EffectData>();
				foreach (var pair in effects)
					clone.effects.Add(pair.Key, pair.Value.MakeClone());
			}
		}
	}
}

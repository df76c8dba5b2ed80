/*
 * Holds the stunned element id and its effect for a one-unit stun; cloning copies the base skill
 * fields, then the id and a cloned effect.
 */
using Framework.GameCore.Data;
using Games.Common.Data;
using Games.M3W.Data.Effects;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	[ProtoContract]
	public class StunOneUnitSkillApplyActionData : SkillApplyActionData
	{
		[ProtoMember(1)] public int elementId;
		[ProtoMember(2)] public EffectData effect;

		public StunOneUnitSkillApplyActionData()
		{}

		public override GameActionData MakeClone()
		{
			var clone = new StunOneUnitSkillApplyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (StunOneUnitSkillApplyActionData)target;

			clone.elementId = elementId;
			// effect has to be non-null here, because it is cloned unchecked.
			clone.effect = effect.MakeClone();
		}
	}
}

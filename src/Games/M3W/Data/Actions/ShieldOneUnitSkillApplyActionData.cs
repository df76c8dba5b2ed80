/*
 * Holds the id of the shielded element and its effect, and copies both after the inherited skillId
 * and visTime.
 */
using Framework.GameCore.Data;
using Games.M3W.Data.Effects;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	[ProtoContract]
	public class ShieldOneUnitSkillApplyActionData : SkillApplyActionData
	{
		[ProtoMember(1)] public int elementId;
		[ProtoMember(2)] public EffectData effect;

		public ShieldOneUnitSkillApplyActionData()
		{ }

		public override GameActionData MakeClone()
		{
			var clone = new ShieldOneUnitSkillApplyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (ShieldOneUnitSkillApplyActionData)target;

			clone.elementId = elementId;
			// A clone needs effect assigned; the integer id is copied by value.
			clone.effect = effect.MakeClone();
		}
	}
}

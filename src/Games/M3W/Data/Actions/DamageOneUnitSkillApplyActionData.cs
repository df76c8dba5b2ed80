/*
 * Records the single-cell result of a one-target skill; cloning copies the inherited skill fields
 * first, then clones the result.
 */
using Games.Common.Data;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	[ProtoContract]
	public class DamageOneUnitSkillApplyActionData : SkillApplyActionData
	{
		[ProtoMember(1)] public CellActionResult result;

		public DamageOneUnitSkillApplyActionData()
		{}

		public override GameActionData MakeClone()
		{
			var clone = new DamageOneUnitSkillApplyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (DamageOneUnitSkillApplyActionData)target;

			// A clone requires result to be set, since it is dereferenced without a null check.
			clone.result = result.MakeClone();
		}
	}
}

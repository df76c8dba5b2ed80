/*
 * Describes a promote skill result as the target cell plus the unit placed there, and clones both
 * after the inherited skill fields.
 */
using Framework.GameCore.Data;
using Games.Common.Data;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	[ProtoContract]
	public class PromoteOneUnitSkillApplyActionData : SkillApplyActionData
	{
		[ProtoMember(1)] public CellPoint cellPoint;
		[ProtoMember(2)] public ElementData newUnit;

		public PromoteOneUnitSkillApplyActionData()
		{}

		public override GameActionData MakeClone()
		{
			var clone = new PromoteOneUnitSkillApplyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (PromoteOneUnitSkillApplyActionData)target;

			// Both cellPoint and newUnit must be set, because each is cloned without a null check.
			clone.cellPoint = cellPoint.MakeClone();
			clone.newUnit = newUnit.MakeClone();
		}
	}
}

/*
 * Targets a skill at one row index; cloning copies the base id, then the row.
 */
using Framework.GameCore.Data;
using ProtoBuf;

namespace Games.M3W.Data.Skills.ApplyData
{
	[ProtoContract]
	public class RowSkillApplyData : SkillApplyDataBase
	{
		[ProtoMember(1)] public int row;

		public RowSkillApplyData()
		{}

		public override SkillApplyDataBase MakeClone()
		{
			var clone = new RowSkillApplyData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(SkillApplyDataBase target)
		{
			base.CopyParametersTo(target);

			var clone = (RowSkillApplyData)target;

			// The row is copied as given, with no bounds check here.
			clone.row = row;
		}
	}
}

/*
 * Targets a skill at one column by index; cloning copies the base id, then the column value.
 */
using Framework.GameCore.Data;
using ProtoBuf;

namespace Games.M3W.Data.Skills.ApplyData
{
	[ProtoContract]
	public class LineSkillApplyData : SkillApplyDataBase
	{
		[ProtoMember(1)] public int column;

		public LineSkillApplyData()
		{}

		public override SkillApplyDataBase MakeClone()
		{
			var clone = new LineSkillApplyData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(SkillApplyDataBase target)
		{
			base.CopyParametersTo(target);

			var clone = (LineSkillApplyData)target;

			// This is a plain int copy, and no range check against the board is made here.
			clone.column = column;
		}
	}
}

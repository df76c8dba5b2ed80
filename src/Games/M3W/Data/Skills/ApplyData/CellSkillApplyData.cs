/*
 * Targets a skill at one cell; cloning copies the base id, then clones cellPoint, which must be
 * set.
 */
using Framework.GameCore.Data;
using ProtoBuf;

namespace Games.M3W.Data.Skills.ApplyData
{
	[ProtoContract]
	public class CellSkillApplyData : SkillApplyDataBase
	{
		/// <summary>
		/// Tag 1 here lives in this subtype's own message, separate from the base id's tag 1.
		/// </summary>
		[ProtoMember(1)] public CellPoint cellPoint;

		public CellSkillApplyData()
		{}

		public override SkillApplyDataBase MakeClone()
		{
			var clone = new CellSkillApplyData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(SkillApplyDataBase target)
		{
			base.CopyParametersTo(target);

			var clone = (CellSkillApplyData)target;

			clone.cellPoint = cellPoint.MakeClone();
		}
	}
}

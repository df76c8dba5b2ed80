/*
 * Describes a repaint skill result as a cell and its replacement unit; cloning copies the
 * inherited skill fields, then clones both.
 */
using Framework.GameCore.Data;
using Games.Common.Data;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	[ProtoContract]
	public class RepaintOneUnitSkillApplyActionData : SkillApplyActionData
	{
		[ProtoMember(1)] public CellPoint cellPoint;
		[ProtoMember(2)] public ElementData newUnit;

		public RepaintOneUnitSkillApplyActionData()
		{}

		public override GameActionData MakeClone()
		{
			var clone = new RepaintOneUnitSkillApplyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (RepaintOneUnitSkillApplyActionData)target;

			// Neither field is null-checked, so a clone needs both cellPoint and newUnit assigned.
			clone.cellPoint = cellPoint.MakeClone();
			clone.newUnit = newUnit.MakeClone();
		}
	}
}

/*
 * Records the per-cell results of an area skill for serialization. MakeClone creates a blank
 * instance and CopyParametersTo fills it: base fields first, then a fresh list.
 */
using System.Collections.Generic;
using Games.Common.Data;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	[ProtoContract]
	public class DamageAreaSkillApplyActionData : SkillApplyActionData
	{
		[ProtoMember(1)] public List<CellActionResult> cellResults;

		public DamageAreaSkillApplyActionData()
		{}

		public override GameActionData MakeClone()
		{
			var clone = new DamageAreaSkillApplyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (DamageAreaSkillApplyActionData)target;

			// A null list stays null on the clone, and each entry is copied by its own MakeClone.
			if (cellResults != null)
			{
				clone.cellResults = new List<CellActionResult>();
				foreach (var cellResult in cellResults)
					clone.cellResults.Add(cellResult.MakeClone());
			}
		}
	}
}

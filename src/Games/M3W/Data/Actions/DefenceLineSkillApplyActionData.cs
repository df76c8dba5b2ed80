/*
 * Records elements keyed by cell for a defence-line skill and clones them, inherited fields first,
 * then the map.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using Games.Common.Data;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	[ProtoContract]
	public class DefenceLineSkillApplyActionData : SkillApplyActionData
	{
		[ProtoMember(1)] public Dictionary<CellPoint, ElementData> elements;

		public DefenceLineSkillApplyActionData()
		{}

		public override GameActionData MakeClone()
		{
			var clone = new DefenceLineSkillApplyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (DefenceLineSkillApplyActionData)target;

			// A null map stays null; otherwise each key and value is cloned, so the copy shares no
			// entry objects with the source.
			if (elements != null)
			{
				clone.elements = new Dictionary<CellPoint, ElementData>();
				foreach (var pair in elements)
					clone.elements.Add(pair.Key.MakeClone(), pair.Value.MakeClone());
			}
		}
	}
}

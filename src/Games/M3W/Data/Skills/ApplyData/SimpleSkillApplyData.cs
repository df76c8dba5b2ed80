/*
 * A skill request with no target data: MakeClone copies only the id, through the base
 * CopyParametersTo.
 */
using Framework.GameCore.Data;
using ProtoBuf;

namespace Games.M3W.Data.Skills.ApplyData
{
	[ProtoContract]
	public class SimpleSkillApplyData : SkillApplyDataBase
	{
		public SimpleSkillApplyData()
		{}

		public override SkillApplyDataBase MakeClone()
		{
			var clone = new SimpleSkillApplyData();
			CopyParametersTo(clone);
			return clone;
		}
	}
}

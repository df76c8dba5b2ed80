/*
 * Base for skill requests. It holds the skill id and registers the five subtypes, and each
 * subclass calls this CopyParametersTo first so that the id is copied.
 */
using ProtoBuf;

namespace Games.M3W.Data.Skills.ApplyData
{
	[ProtoContract]
	[ProtoInclude(1001, typeof(SimpleSkillApplyData))]
	[ProtoInclude(1002, typeof(CellSkillApplyData))]
	[ProtoInclude(1003, typeof(LineSkillApplyData))]
	[ProtoInclude(1004, typeof(RowSkillApplyData))]
	[ProtoInclude(1005, typeof(TowerSkillApplyData))]
	public abstract class SkillApplyDataBase
	{
		[ProtoMember(1)] public string id;

		protected SkillApplyDataBase()
		{}

		public abstract SkillApplyDataBase MakeClone();

		protected virtual void CopyParametersTo(SkillApplyDataBase target)
		{
			target.id = id;
		}
	}
}

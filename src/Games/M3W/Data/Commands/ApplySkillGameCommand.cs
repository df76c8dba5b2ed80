/*
 * Wraps a skill application request in a game command of type ApplySkill; cloning copies the base
 * command fields, then clones data.
 */
using Framework.GameCore.Data;
using Framework.Photon;
using Games.Common.Data;
using Games.M3W.Data.Skills.ApplyData;
using ProtoBuf;

namespace Games.M3W.Data.Commands
{
	[ProtoContract]
	public class ApplySkillGameCommand : GameCommandBase
	{
		public override byte type
		{
			get { return (byte)GameCommandType.ApplySkill; }
		}

		[ProtoMember(1)] public SkillApplyDataBase data;

		public ApplySkillGameCommand()
		{}

		public override ProtoOperationRequest MakeClone()
		{
			var clone = new ApplySkillGameCommand();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoOperationRequest target)
		{
			base.CopyParameters(target);

			var clone = (ApplySkillGameCommand)target;

			// MakeClone is abstract on data, so the copy keeps its concrete subtype; data must not
			// be null.
			clone.data = data.MakeClone();
		}
	}
}

/*
 * Targets a skill at a tower given by towerRow and towerPlayer; cloning copies the base id, then
 * both ints.
 */
using Framework.GameCore.Data;
using ProtoBuf;

namespace Games.M3W.Data.Skills.ApplyData
{
	[ProtoContract]
	public class TowerSkillApplyData : SkillApplyDataBase
	{
		[ProtoMember(1)] public int towerRow;
		[ProtoMember(2)] public int towerPlayer;

		public TowerSkillApplyData()
		{ }

		public override SkillApplyDataBase MakeClone()
		{
			var clone = new TowerSkillApplyData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(SkillApplyDataBase target)
		{
			base.CopyParametersTo(target);

			var clone = (TowerSkillApplyData)target;

			// Both are plain value copies, so the clone shares nothing with the source.
			clone.towerRow = towerRow;
			clone.towerPlayer = towerPlayer;
		}
	}
}

using Games.M3W.Data.Effects;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	[ProtoContract]
	public class RepairOneTowerSkillApplyActionData : SkillApplyActionData
	{
		[ProtoMember(1)] public int towerRow;
		[ProtoMember(2)] public int towerPlayer;
		[ProtoMember(3)] public EffectData effect;

		public RepairOneTowerSkillApplyActionData()
		{}

		public override GameActionData MakeClone()
		{
			var clone = new RepairOneTowerSkillApplyActionData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (RepairOneTowerSkillApplyActionData)target;

			clone.towerRow = towerRow;
			clone.towerPlayer = towerPlayer;
			// effect must not be null, because it is cloned with no check. The two ints copy by
			// value.
			clone.effect = effect.MakeClone();
		}
	}
}

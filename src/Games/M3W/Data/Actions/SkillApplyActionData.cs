/*
 * Base for skill-result actions: it fixes the action type to ApplySkill, holds the skill id and
 * visTime, and registers the concrete subtypes with protobuf-net. Subclasses chain
 * CopyParametersTo so that these two fields are copied before their own.
 */
using Games.Common.Data;
using Games.Common.Data.Actions;
using ProtoBuf;

namespace Games.M3W.Data.Actions
{
	/// <summary>
	/// The ProtoInclude numbers select the subtype when deserializing, so each must stay unique and
	/// unchanged; they sit above the base's own tags 1 and 2.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(1001, typeof(DamageOneUnitSkillApplyActionData))]
	[ProtoInclude(1002, typeof(DamageAreaSkillApplyActionData))]
	[ProtoInclude(1003, typeof(RepaintOneUnitSkillApplyActionData))]
	[ProtoInclude(1004, typeof(PromoteOneUnitSkillApplyActionData))]
	[ProtoInclude(1005, typeof(DefenceLineSkillApplyActionData))]
	[ProtoInclude(1006, typeof(ShieldOneUnitSkillApplyActionData))]
	[ProtoInclude(1007, typeof(StunOneUnitSkillApplyActionData))]
	[ProtoInclude(1008, typeof(StunRowSkillApplyActionData))]
	[ProtoInclude(1009, typeof(ShieldOneTowerSkillApplyActionData))]
	[ProtoInclude(1010, typeof(RepairOneTowerSkillApplyActionData))]
	[ProtoInclude(1011, typeof(SabotageOneTowerSkillApplyActionData))]
	[ProtoInclude(1012, typeof(ShieldAllTowersSkillApplyActionData))]
	[ProtoInclude(1013, typeof(RepairAllTowersSkillApplyActionData))]
	[ProtoInclude(1014, typeof(SabotageAllTowersSkillApplyActionData))]
	public abstract class SkillApplyActionData : GameActionData
	{
		[ProtoMember(1)] public string skillId;
		[ProtoMember(2)] public float visTime;

		protected SkillApplyActionData()
		{ }

		/// <summary>
		/// Every subtype reports this one type byte; in serialized data the concrete class is
		/// chosen by its ProtoInclude tag.
		/// </summary>
		public override byte type
		{
			get { return (byte)GameActionType.ApplySkill; }
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var clone = (SkillApplyActionData)target;

			clone.skillId = skillId;
			clone.visTime = visTime;
		}
	}
}

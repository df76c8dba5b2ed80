/*
 * Serializable summary of a battle room that carries member counts instead of member data.
 */
using ProtoBuf;

namespace Framework.Photon.Data.Battle
{
	[ProtoContract]
	public class ShortBattleLobbyData
	{
		[ProtoMember(1)]
		public string battleId;

		[ProtoMember(2)]
		public BattleDescriptionBase battleDescription;

		[ProtoMember(3)]
		public RoomState roomState;

		[ProtoMember(4)]
		public int memberCount;

		[ProtoMember(5)]
		public int onlineMemberCount;

		public ShortBattleLobbyData MakeClone()
		{
			// battleDescription must be non-null, since it is cloned rather than shared.
			return new ShortBattleLobbyData
			{
				battleId=battleId,
				battleDescription=battleDescription.MakeClone(),
				roomState=roomState,
				memberCount=memberCount,
				onlineMemberCount=onlineMemberCount
			};
		}

		public override string ToString()
		{
			return string.Format("[ShortBattleLobbyData battleId={0}, roomState={1}, battleDescription={2}, memberCount={3}, onlineMemberCount={4}]", battleId, roomState, battleDescription, memberCount, onlineMemberCount);
		}
	}
}

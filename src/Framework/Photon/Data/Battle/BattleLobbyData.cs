/*
 * Serializable lobby state of one battle room, with deep cloning and a short text form for logs.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Framework.Photon.Data.Battle
{
	[ProtoContract]
	public class BattleLobbyData
	{
		/// <summary>
		/// ProtoMember numbers identify the fields on the wire, so both ends must agree on them.
		/// </summary>
		[ProtoMember(1)]
		public string battleId;

		[ProtoMember(2)]
		public BattleDescriptionBase battleDescription;

		[ProtoMember(3)]
		public RoomState roomState;

		[ProtoMember(4)]
		public Dictionary<string, RoomMemberData> members;

		public BattleLobbyData MakeClone()
		{
			// battleDescription must be non-null here; it and each member are copied through their
			// own MakeClone, not shared.
			var clone = new BattleLobbyData
			{
				battleId=battleId,
				battleDescription=battleDescription.MakeClone(),
				roomState=roomState
			};
			if (members != null)
			{
				clone.members = new Dictionary<string, RoomMemberData>();
				foreach (var key in members.Keys)
				{
					clone.members[key] = members[key].MakeClone();
				}
			}
			return clone;
		}

		public override string ToString()
		{
			// Prints only the member count, 0 when members is null.
			return string.Format("[BattleLobbyData battleId={0}, roomState={1}, battleDescription={2}, members={3}]", battleId, roomState, battleDescription, members != null ? members.Count : 0);
		}
	}
}

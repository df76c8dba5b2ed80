/*
 * Protobuf contract for one member of a room: the room, the user with name and role, and whether
 * they are in it now; MakeClone gives a field-by-field copy and ToString a one-line text form.
 */
using ProtoBuf;

namespace Framework.Photon.Data
{
	[ProtoContract]
	public class RoomMemberData
	{
		/// <summary>
		/// Tags 1 to 5 are the wire numbers, so renumbering one breaks reading data encoded
		/// earlier.
		/// </summary>
		[ProtoMember(1)]
		public string roomId;

		[ProtoMember(2)]
		public string userId;

		[ProtoMember(3)]
		public string userName;

		[ProtoMember(4)]
		public RoomMemberRole memberRole;

		[ProtoMember(5)]
		public bool currentlyInRoom;

		public RoomMemberData MakeClone()
		{
			return new RoomMemberData
			{
				roomId=roomId,
				userId=userId,
				userName=userName,
				memberRole=memberRole,
				currentlyInRoom=currentlyInRoom
			};
		}

		public override string ToString()
		{
			return string.Format("[RoomMemberData roomId={0}, userId={1}, userName={2}, memberRole={3}, currentlyInRoom={4}]", roomId, userId, userName, memberRole, currentlyInRoom);
		}
	}
}

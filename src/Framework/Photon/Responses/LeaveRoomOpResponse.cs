/*
 * Reports the member who left a room as a protobuf-net response tagged with
 * CommonOpCode.LeaveRoom. Its shape, cloning and printing mirror JoinRoomOpResponse; only the op
 * code differs.
 */
using Framework.Photon.Data;
using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Framework.Photon.Responses
{
	[ProtoContract]
	public class LeaveRoomOpResponse : ProtoOperationResponse
	{
		[ProtoMember(1)]
		public RoomMemberData memberData;

		public LeaveRoomOpResponse()
		{
			opCode = (byte)CommonOpCode.LeaveRoom;
		}

		public override ProtoOperationResponse MakeClone()
		{
			// The clone receives its own copy of memberData, so changing the clone leaves this
			// response untouched; memberData must be non-null.
			var response = new LeaveRoomOpResponse
			{
				opCode=opCode,
				roomId=roomId,
				requestId=requestId,
				returnCode=returnCode,
				debugMessage=debugMessage,
				memberData=memberData.MakeClone()
			};
			return response;
		}

		public override string ToString()
		{
			return string.Format( "[LeaveRoomOpResponse opCode={0}, roomId={1}, requestId={2}, returnCode={3}, battleLobbyData={4}]" , opCode, roomId, requestId, returnCode, memberData );
		}
	}
}

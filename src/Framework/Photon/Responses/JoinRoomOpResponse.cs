/*
 * Reports the member who joined a room as a protobuf-net response. It is tagged with the same
 * JoinRoom op code as JoinLobbyRoomOpResponse, but its payload is a single RoomMemberData rather
 * than lobby data.
 */
using Framework.Photon.Data;
using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Framework.Photon.Responses
{
	[ProtoContract]
	public class JoinRoomOpResponse : ProtoOperationResponse
	{
		[ProtoMember(1)]
		public RoomMemberData memberData;

		public JoinRoomOpResponse()
		{
			opCode = (byte)CommonOpCode.JoinRoom;
		}

		public override ProtoOperationResponse MakeClone()
		{
			// memberData is deep-copied through its own MakeClone and must therefore be set; the
			// other fields are copied as they are.
			var response = new JoinRoomOpResponse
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
			return string.Format( "[JoinRoomOpResponse opCode={0}, roomId={1}, requestId={2}, returnCode={3}, battleLobbyData={4}]" , opCode, roomId, requestId, returnCode, memberData );
		}
	}
}

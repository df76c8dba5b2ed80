/*
 * Replies to joining a lobby room with the full battle lobby data, serialized by protobuf-net. It
 * shares the CommonOpCode.JoinRoom op code with JoinRoomOpResponse, so the op code alone does not
 * tell these two replies apart.
 */
using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Framework.Photon.Responses
{
	[ProtoContract]
	public class JoinLobbyRoomOpResponse : ProtoOperationResponse
	{
		[ProtoMember( 1 )]
		public BattleLobbyData battleLobbyData;

		public JoinLobbyRoomOpResponse()
		{
			opCode = (byte)CommonOpCode.JoinRoom;
		}

		public override ProtoOperationResponse MakeClone()
		{
			// battleLobbyData is cloned unguarded, so it must be assigned before MakeClone is
			// used.
			var response = new JoinLobbyRoomOpResponse
			{
				opCode=opCode,
				roomId=roomId,
				requestId=requestId,
				returnCode=returnCode,
				debugMessage=debugMessage,
				battleLobbyData=battleLobbyData.MakeClone()
			};
			return response;
		}

		public override string ToString()
		{
			// debugMessage is copied by MakeClone but is not part of this log text.
			return string.Format( "[JoinLobbyRoomOpResponse opCode={0}, roomId={1}, requestId={2}, returnCode={3}, battleLobbyData={4}]" , opCode, roomId, requestId, returnCode, battleLobbyData );
		}
	}
}

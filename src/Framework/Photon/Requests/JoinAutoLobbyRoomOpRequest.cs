/*
 * Protobuf request carrying a game type and a player description; it uses the same JoinRoom opcode
 * as JoinRoomOpRequest.
 */
using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Framework.Photon.Requests
{
	[ProtoContract]
	public class JoinAutoLobbyRoomOpRequest : ProtoOperationRequest
	{
		[ProtoMember(1)]
		public string gameType;

		[ProtoMember(2)]
		public PlayerDescriptionBase playerDescription;

		public JoinAutoLobbyRoomOpRequest()
		{
			opCode = (byte)CommonOpCode.JoinRoom;
		}
	}
}

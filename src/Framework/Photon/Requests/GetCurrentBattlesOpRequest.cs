/*
 * Lobby request without fields; the GetCurrentBattles opcode is its whole content.
 */
using ProtoBuf;

namespace Framework.Photon.Requests
{
	[ProtoContract]
	public class GetCurrentBattlesOpRequest : ProtoOperationRequest
	{
		public GetCurrentBattlesOpRequest()
		{
			opCode = (byte)LobbyOpCode.GetCurrentBattles;
		}
	}
}

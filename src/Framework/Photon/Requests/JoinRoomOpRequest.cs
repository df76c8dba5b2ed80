/*
 * Request without fields whose content is the JoinRoom opcode.
 */
using ProtoBuf;

namespace Framework.Photon.Requests
{
	[ProtoContract]
	public class JoinRoomOpRequest : ProtoOperationRequest
	{
		public JoinRoomOpRequest()
		{
			opCode = (byte)CommonOpCode.JoinRoom;
		}
	}
}

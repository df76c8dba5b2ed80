/*
 * Request without fields, told apart only by its LeaveRoom opcode.
 */
using ProtoBuf;

namespace Framework.Photon.Requests
{
	[ProtoContract]
	public class LeaveRoomOpRequest : ProtoOperationRequest
	{
		public LeaveRoomOpRequest()
		{
			opCode = (byte)CommonOpCode.LeaveRoom;
		}
	}
}

/*
 * Protobuf request with no fields; only its GetUserData opcode tells it apart.
 */
using ProtoBuf;

namespace Framework.Photon.Requests.DB
{
	[ProtoContract]
	public class GetUserDataOpRequest : ProtoOperationRequest
	{
		public GetUserDataOpRequest()
		{
			opCode = (byte)CommonOpCode.GetUserData;
		}
	}
}

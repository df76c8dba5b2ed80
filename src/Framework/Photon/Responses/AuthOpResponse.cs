/*
 * Protobuf operation response carrying a single long time stamp.
 */
using ProtoBuf;

namespace Framework.Photon.Responses
{
	[ProtoContract]
	public class AuthOpResponse : ProtoOperationResponse
	{
		[ProtoMember(1)]
		public long timeStamp;
	}
}

/*
 * Protobuf operation request carrying user auth data, with the Auth opcode set on construction.
 */
using Framework.Photon.Data.Users;
using ProtoBuf;

namespace Framework.Photon.Requests
{
	[ProtoContract]
	public class AuthOpRequest : ProtoOperationRequest
	{
		[ProtoMember(1)]
		public UserAuthData authData;

		public AuthOpRequest()
		{
			opCode = (byte)CommonOpCode.Auth;
		}
	}
}

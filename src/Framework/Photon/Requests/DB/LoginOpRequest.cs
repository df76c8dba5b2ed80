/*
 * Protobuf request carrying login data under the Login opcode, set in the constructor.
 */
using Framework.Photon.Data.Users;
using ProtoBuf;

namespace Framework.Photon.Requests.DB
{
	[ProtoContract]
	public class LoginOpRequest : ProtoOperationRequest
	{
		[ProtoMember(1)]
		public UserLoginData loginData;

		public LoginOpRequest()
		{
			opCode = (byte)CommonOpCode.Login;
		}
	}
}

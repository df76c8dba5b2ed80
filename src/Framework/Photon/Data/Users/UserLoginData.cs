/*
 * Protobuf contract with the user id and auth type for login.
 */
using ProtoBuf;

namespace Framework.Photon.Data.Users
{
	[ProtoContract]
	public class UserLoginData
	{
		[ProtoMember(1)]
		public string userId;

		[ProtoMember(2)]
		public string authType;
	}
}

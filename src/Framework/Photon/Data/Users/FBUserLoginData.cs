/*
 * Login data extended with an access token as protobuf member 1.
 */
using ProtoBuf;

namespace Framework.Photon.Data.Users
{
	[ProtoContract]
	public class FBUserLoginData : UserLoginData
	{
		[ProtoMember(1)]
		public string accessToken;
	}
}

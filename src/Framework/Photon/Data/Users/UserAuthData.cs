/*
 * Protobuf contract naming a user and auth type; MakeClone copies both fields.
 */
using ProtoBuf;

namespace Framework.Photon.Data.Users
{
	[ProtoContract]
	public class UserAuthData
	{
		[ProtoMember(1)]
		public string userId;

		[ProtoMember(2)]
		public string authType;

		public UserAuthData MakeClone()
		{
			return new UserAuthData
			{
				userId=userId,
				authType=authType
			};
		}
	}
}

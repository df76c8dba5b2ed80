/*
 * Protobuf contract for a user's social profile (id, names, photo URL), with a display name, a
 * field-by-field copy and a one-line text form.
 */
using ProtoBuf;

namespace Framework.Photon.Data.Users
{
	[ProtoContract]
	public class UserSocialData
	{
		[ProtoMember(1)]
		public string userId;

		[ProtoMember(2)]
		public string nickName;

		[ProtoMember(3)]
		public string firstName;

		[ProtoMember(4)]
		public string lastName;

		[ProtoMember(5)]
		public string photoUrl;

		public string screenName
		{
			get
			{
				// A non-empty nickname wins; otherwise first and last name are joined by a space,
				// so "Ann" with a null last name gives "Ann ".
				if (!string.IsNullOrEmpty(nickName))
				{
					return nickName;
				}
				return firstName + " " + lastName;
			}
		}

		public UserSocialData MakeClone()
		{
			return new UserSocialData
			{
				userId=userId,
				nickName=nickName,
				firstName=firstName,
				lastName=lastName,
				photoUrl=photoUrl
			};
		}

		public override string ToString()
		{
			return string.Format("[UserSocialData userId={0}, nickName={1}, firstName={2}, lastName={3}, photoUrl={4}]", userId, nickName, firstName, lastName, photoUrl);
		}
	}
}

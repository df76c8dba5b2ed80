/*
 * Serializable player entry of a battle: user id, user name and player type, with a virtual copy
 * method.
 */
using Framework.GameCore;
using ProtoBuf;

namespace Framework.Photon.Data.Battle
{
	[ProtoContract]
	public class PlayerDescriptionBase
	{
		[ProtoMember(1)]
		public string userId;

		[ProtoMember(2)]
		public string userName;

		[ProtoMember(3)]
		public PlayerType type;

		public virtual PlayerDescriptionBase MakeClone()
		{
			return new PlayerDescriptionBase
			{
				userId=userId,
				userName=userName,
				type=type
			};
		}
	}
}

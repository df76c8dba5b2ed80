/*
 * Adds a hero to the inherited player description; MakeClone copies the identity fields and clones
 * the hero, which must be set.
 */
using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Games.M3W.Data
{
	[ProtoContract]
	public class PlayerDescription : PlayerDescriptionBase
	{
		[ProtoMember(1)] public HeroData hero;

		public PlayerDescription()
		{}

		public override PlayerDescriptionBase MakeClone()
		{
			return new PlayerDescription
			{
				userId = userId,
				userName = userName,
				type = type,
				hero = hero.MakeClone()
			};
		}

		/// <summary>
		/// hero prints through HeroData's default ToString, which gives its type name.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[PlayerDescription userId={0} userName={1} type={2} hero={3}]", 
				userId, userName, type, hero);
		}
	}
}

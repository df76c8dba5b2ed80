/*
 * Holds a hero's type, skill list and mana values; MakeClone copies the scalars and rebuilds the
 * skills list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Games.M3W.Data
{
	[ProtoContract]
	public class HeroData
	{
		[ProtoMember(1)] public string type;
		[ProtoMember(2)] public List<string> skills;
		[ProtoMember(3)] public int mana;
		[ProtoMember(4)] public int maxMana;
		[ProtoMember(5)] public int manaPerRound;

		public HeroData()
		{ }

		public HeroData MakeClone()
		{
			var clone = new HeroData
			{
				type = type,
				mana = mana,
				maxMana = maxMana,
				manaPerRound = manaPerRound
			};

			// A null list stays null; the strings are shared, which is harmless because strings
			// are immutable.
			if (skills != null)
			{
				clone.skills = new List<string>();
				foreach (var skill in skills)
					clone.skills.Add(skill);
			}

			return clone;
		}
	}
}

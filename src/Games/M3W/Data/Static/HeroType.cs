/*
 * Describes a hero kind by id, color, skill list and mana values; MakeClone copies the scalars and
 * builds a new skills list.
 */
using System.Collections.Generic;
using Games.Common.Data;
using ProtoBuf;

namespace Games.M3W.Data.Static
{
	[ProtoContract]
	public class HeroType
	{
		[ProtoMember(1)] public string id;
		[ProtoMember(2)] public ElementColor color;
		[ProtoMember(3)] public List<string> skills;
		[ProtoMember(4)] public int mana;
		[ProtoMember(5)] public int manaPerRound;

		public HeroType()
		{
		}

		public HeroType MakeClone()
		{
			var clone = new HeroType
			{
				id = id,
				color = color,
				mana = mana,
				manaPerRound = manaPerRound
			};

			// A null list stays null, and an empty one becomes a new empty list.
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

/*
 * Describes a skill kind by id, active flag, mana cost, visTime and name; MakeClone copies all
 * five fields into a new instance.
 */
using ProtoBuf;

namespace Games.M3W.Data.Static
{
	[ProtoContract]
	public class SkillType
	{
		[ProtoMember(1)] public string id;
		[ProtoMember(2)] public bool active;
		[ProtoMember(3)] public int manaCost;
		[ProtoMember(4)] public float visTime;
		[ProtoMember(5)] public string name;

		public SkillType()
		{
		}

		public SkillType MakeClone()
		{
			var clone = new SkillType
			{
				id = id,
				active = active,
				manaCost = manaCost,
				visTime = visTime,
				name = name
			};

			return clone;
		}
	}
}
